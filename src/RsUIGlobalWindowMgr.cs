/*
 * Keeps one persistent HUD window manager that indexes the inspector's window and UI-mode tables
 * by name and shows, hides, toggles, creates and destroys windows through their RsUIWindowData
 * entries. Awake builds the name dictionaries, so name lookups only work after it has run. Batched
 * changes start with BeginShowHideBatchProcessing and end with EndShowHideBatchProcessing. The end
 * call snapshots and clears RsUIWindow's pending show and hide sets and stamps the shown windows
 * with a new batching number. It then queues a coroutine on the UI task group that closes, waits,
 * shows, waits again and adjusts the performance option. Limit-option checks compare per-window
 * and per-mode flags with a lazily built static flag set and report matches through static events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;

[ContextLink(typeof(ClientData))]
public class RsUIGlobalWindowMgr : MonoBehaviour {
    /// <summary>
    /// Cleared in OnApplicationQuit so that a late read of Get during shutdown does not instantiate
    /// a new manager.
    /// </summary>
    private static bool m_IsAllowMake = true;
    /// <summary>
    /// When true, AutoDestroyHideWindow destroys hidden windows that are not default-mode windows
    /// after a batch that ends in the Default mode.
    /// </summary>
    public static bool UseDestroyUIPrefab = false;

    /// <summary>
    /// Set by Get after instantiation; OnDestroy and OnApplicationQuit clear it only when the
    /// instance being torn down is this one.
    /// </summary>
    private static RsUIGlobalWindowMgr m_Instance = null;

    private RsTaskGroup m_UITaskGroup;

    /// <summary>
    /// If it is left unassigned, Awake takes the first child camera; every Show, Toggle and
    /// MakeInst call receives it.
    /// </summary>
    public Camera HudCamera;
    public RsUIWindowData[]	WindowDatas;			// 인스펙터에서 생성
    private bool IsDirty = false;
    /// <summary>
    /// Keyed by WindowName and filled by ArrayToDic; when two entries share a name, only the first
    /// one in the array is reachable by name.
    /// </summary>
    private Dictionary<string, RsUIWindowData> NameToWindowData = new Dictionary<string, RsUIWindowData>();
    // 인스펙터에서 생성
	public RsUIModeData[] ModeDatas;
    /// <summary>
    /// Keyed by ModeName and filled by ArrayToDic, with the same first-entry-wins rule for
    /// duplicate names.
    /// </summary>
    private Dictionary<string, RsUIModeData> NameToModeData = new Dictionary<string, RsUIModeData>();
    
	// Batch Process ShowHide.
    public bool IsBatchProcessDoing = false;
    /// <summary>
    /// Raised once RsUIWindow accepts the end of a batch, before the pending sets are copied and
    /// cleared.
    /// </summary>
    public static event Action<string, RsUIModeArgs> OnEvent_ShowHideBatchProcessingBefore;
    /// <summary>
    /// Raised after every window in the show set has been shown and notified, but before the wait
    /// for show animations.
    /// </summary>
    public static event Action<string, RsUIModeArgs> OnEvent_ShowHideBatchProcessingAfter;
    /// <summary>
    /// Caps each animation wait in the batch coroutine; elapsed time is counted in fixedDeltaTime
    /// steps per rendered frame.
    /// </summary>
    private const float ShowHideBatchProcessing_MaxWaitSeconds = 3f;

	public static event Action<eRsUILimitOption> OnEvent_CheckedLimitOption;
	public static event Action<eRsUILimitOption, eRsWindowType> OnEvent_CheckedLimitOption_Window;
	public static event Action<eRsUILimitOption, eRsUIMode> OnEvent_CheckedLimitOption_Mode;
	/// <summary>
	/// While false, the next read of BuildLimitOption rebuilds the cached flags; Init sets it back
	/// to false.
	/// </summary>
	public static bool mInitBuildLimitOption = false;
	private static eRsUILimitOption mBuildLimitOption = eRsUILimitOption.None;

    /// <summary>
    /// Arguments are the previous option and the option just applied to RsUtil.PerformanceOption.
    /// </summary>
    public static event Action<eRsPerformanceOption, eRsPerformanceOption> OnEvent_PerformanceOption;

    #region 스태틱 변수

    /// <summary>
    /// Lets callers test for a live instance without triggering the lazy creation that Get
    /// performs.
    /// </summary>
    public static bool IsInstancing
    {
        get
        {
            return (m_Instance != null);
        }
    }
    /// <summary>
    /// Lazily loads the "UI_Main" prefab from the UI bundle, instantiates it, keeps its
    /// RsUIGlobalWindowMgr component and marks it DontDestroyOnLoad; returns null after quit or
    /// when loading fails.
    /// </summary>
    public static RsUIGlobalWindowMgr Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake == true)
            {
                float tStart = Time.realtimeSinceStartup;
                GameObject prefab = (GameObject)RsUtil.ResourcesLoad("UI_Main", eBundleNameType.UI, false);
                float tLoad = Time.realtimeSinceStartup;

                if (prefab != null)
                {
                    // If the prefab root is active, Unity runs Awake during Instantiate, so the
                    // dictionaries are built before Get returns the instance.
                    GameObject goTheInstance = GameObject.Instantiate(prefab);

                    m_Instance = goTheInstance.GetComponent<RsUIGlobalWindowMgr>();

                    if (m_Instance == null)
                    {

                    }

                    GameObject.DontDestroyOnLoad(goTheInstance);
                }
                else
                {

                }

                // Runs whenever creation is attempted, including when the prefab failed to load.
                RsUIGlobalDialogMgr.Get.Init();
            }

            return m_Instance;
        }
    }

    #endregion

    #region 스태틱 함수
    /// <summary>
    /// Only resets the limit-option cache, so the next BuildLimitOption read reflects the platform
    /// login state at that moment.
    /// </summary>
    public void Init()
    {
		mInitBuildLimitOption = false;
    }
    void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public void Clear()
    {

    }

    #endregion

    #region 멤버 변수

    /// <summary>
    /// Created on first access; EndShowHideBatchProcessing queues its coroutines here through
    /// AddTaskAtNext.
    /// </summary>
    public RsTaskGroup UITaskGroup
    {
        get {
            if( m_UITaskGroup == null ) {
                m_UITaskGroup = RsTaskGroup.MakeTaskGroup( "UITaskGroup", null, false );
            }
            return m_UITaskGroup;
        }
    }

    /// <summary>
    /// Rebuilds both name dictionaries from the inspector arrays and skips null elements. An empty
    /// name is filled from the enum name and written back into the data object. With duplicate
    /// names, the first entry wins: two entries of the same WindowType with empty names both get
    /// the same name, but only the first is indexed. Run it again if the arrays change at runtime.
    /// </summary>
    public void ArrayToDic()
    {
        NameToWindowData.Clear();
        if (WindowDatas != null)
        {
            RsUIWindowData tData = null;
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i] != null)
                {
                    tData = WindowDatas[i];
                    string strWindowName = RsUIUtils.eRsWindowType_GetName(tData.WindowType);
                    if (string.IsNullOrEmpty(tData.WindowName))
                    {
                        tData.WindowName = strWindowName;
                    }

                    if (!NameToWindowData.ContainsKey(tData.WindowName))
                    {
                        NameToWindowData.Add(tData.WindowName, tData);
                    }
                }
            }
        }

        NameToModeData.Clear();
        if (ModeDatas != null)
        {
            RsUIModeData myData = null;
            for (int i = 0; i < ModeDatas.Length; ++i)
            {
                if (ModeDatas[i] != null)
                {
                    myData = ModeDatas[i];
                    string strModeName = RsUIUtils.eRsUIMode_GetName(myData.ModeType);
                    if (string.IsNullOrEmpty(myData.ModeName)) {
                        myData.ModeName = strModeName;
                    }

                    if (false == NameToModeData.ContainsKey(myData.ModeName)) {
                        NameToModeData.Add(myData.ModeName, myData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any indexed mode lists a window entry whose WindowType is None.
    /// </summary>
    public bool Mode_Have_WindowType_None() {
        IDictionaryEnumerator iter = NameToModeData.GetEnumerator();
        while (iter.MoveNext()) {
            RsUIModeData tData = iter.Value as RsUIModeData;
            if (tData != null && tData.ShowWindowInfos != null) {
                for (int j = 0; j < tData.ShowWindowInfos.Count; j++) {
                    RsUIModeWindowInfo wInfo = tData.ShowWindowInfos[j];
                    if (wInfo.WindowType == eRsWindowType.None) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Looks the mode up by its enum name in NameToModeData and returns null when no mode is
    /// registered under that name.
    /// </summary>
    public RsUIModeData GetModeData(eRsUIMode modeType, bool bMakeByEditor = false)
    {
        RsUIModeData tData;
        string strModeName = RsUIUtils.eRsUIMode_GetName(modeType);
        if (NameToModeData.TryGetValue(strModeName, out tData))
        {
            return tData;
        }

        return null;
    }

    /// <summary>
    /// Returns the CustomSubState of the first entry in the current UI mode that matches
    /// windowType, or null when the mode is not registered or does not list the window.
    /// </summary>
    private string GetCustomSubStateByCurrentUIMode(eRsWindowType windowType) {
        RsUIModeData tData = GetModeData(RsUIMode.Current);
        if (tData != null) {
            for (int i = 0; i < tData.ShowWindowInfos.Count; ++i) {
                RsUIModeWindowInfo wInfo = tData.ShowWindowInfos[i];
                if (wInfo.WindowType == windowType) {
                    return wInfo.CustomSubState;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup as the type overload, but it matches entries by WindowName, so entries named
    /// differently from the enum name can still be found.
    /// </summary>
    private string GetCustomSubStateByCurrentUIMode(string windowName) {
        RsUIModeData tData = GetModeData(RsUIMode.Current);
        if (tData != null) {
            for (int i = 0; i < tData.ShowWindowInfos.Count; ++i) {
                RsUIModeWindowInfo wInfo = tData.ShowWindowInfos[i];
                if (wInfo.WindowName == windowName) {
                    return wInfo.CustomSubState;
                }
            }
        }
        return null;
    }

	/// <summary>
	/// show defaults to false, so a call with only a type hides the window. Both the caller's
	/// sub-state and the current mode's sub-state are passed on, and unknown names are ignored.
	/// </summary>
	public void ShowWindow(eRsWindowType windowType, bool show = false, string customSubState = null)
	{
        RsUIWindowData tData;
        string strWindowName = RsUIUtils.eRsWindowType_GetName(windowType);
        if (NameToWindowData.TryGetValue(strWindowName, out tData))
        {
            tData.Show(show, customSubState, GetCustomSubStateByCurrentUIMode(windowType), HudCamera);
        }
	}

    public void ShowWindow(string windowName, bool show, string customSubState = null)
    {
        RsUIWindowData tData;
        if (NameToWindowData.TryGetValue(windowName, out tData))
        {
            tData.Show(show, customSubState, GetCustomSubStateByCurrentUIMode(windowName), HudCamera);
        }
    }

    /// <summary>
    /// Like ShowWindow, it passes both the explicit sub-state and the current mode's sub-state; a
    /// window that is not registered is silently skipped.
    /// </summary>
    public void ToggleWindow(eRsWindowType windowType, string customSubState = null)
	{
        RsUIWindowData tData;
        string strWindowName = RsUIUtils.eRsWindowType_GetName(windowType);
        if (NameToWindowData.TryGetValue(strWindowName, out tData))
        {
            tData.Toggle(customSubState, GetCustomSubStateByCurrentUIMode(windowType), HudCamera);
        }
	}

    public void ToggleWindow(string windowName, string customSubState = null) {
        RsUIWindowData tData;
        if (NameToWindowData.TryGetValue(windowName, out tData)) {
            tData.Toggle(customSubState, GetCustomSubStateByCurrentUIMode(windowName), HudCamera);
        }
    }

    /// <summary>
    /// Every indexed window is either shown or hidden. customSubStatesByUIMode is read at the same
    /// index as windowTypes, so it must be at least as long. For example, types [A,B] with states
    /// ["x",null] show A with "x" and B with null and hide all other windows. Matching uses the
    /// enum name, so an entry with a custom WindowName never matches. A null or empty list hides
    /// everything.
    /// </summary>
    public void ShowWindowsByUIMode(eRsWindowType[] windowTypes, string[] customSubStatesByUIMode) {
        if (windowTypes == null || windowTypes.Length <= 0) {
            HideWindows();
        }
        else {
            // The Show calls run between BeginAssetBundle and EndAssetBundle for the UI bundle, so
            // any windows created in this pass load inside that bracket.
            RsUtil.BeginAssetBundle(eBundleNameType.UI);

            IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
            while (iter.MoveNext()) {
                RsUIWindowData tData = iter.Value as RsUIWindowData;
                if (tData != null) {
                    bool showWindow = false;
                    eRsWindowType cType = eRsWindowType.None;
                    string customStateByUIMode = string.Empty;
                    for (int j = 0; j < windowTypes.Length; j++) {
                        cType = windowTypes[j];
                        if (RsUIUtils.eRsWindowType_GetName(cType) == tData.WindowName) {
                            showWindow = true;
                            customStateByUIMode = customSubStatesByUIMode[j];
                            break;
                        }
                    }

                    tData.Show(showWindow, null, customStateByUIMode, HudCamera);
                }
            }

            RsUtil.EndAssetBundle(eBundleNameType.UI);
        }
    }

    /// <summary>
    /// Only entries that already have an instance are closed; bForce picks ForceCloseWindow instead
    /// of CloseWindow.
    /// </summary>
    public void HideWindows(bool bForce = false)
    {
        if (null == NameToWindowData) {
            return;
        }

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext() )
        {
            RsUIWindowData tData = iter.Value as RsUIWindowData;
            if (tData != null && tData.Inst != null)
            {
                if (bForce)
                {
                    RsUIWindow.ForceCloseWindow(tData.Inst);
                }
                else
                {
                    RsUIWindow.CloseWindow(tData.Inst);
                }
            }
        }
    }

    public void DestroyWindow(eRsWindowType windowType)
    {
        RsUIWindowData tData;
        string strWindowName = RsUIUtils.eRsWindowType_GetName(windowType);
        if (NameToWindowData.TryGetValue(strWindowName, out tData))
        {
            if (tData != null)
            {
                tData.Destroy();
            }
        }
    }

    public void DestroyWindow(string windowName)
    {
        RsUIWindowData tData;
        if (NameToWindowData.TryGetValue(windowName, out tData))
        {
            if (tData != null)
            {
                tData.Destroy();
            }
        }
    }

    /// <summary>
    /// Collects the WindowType of every indexed entry in the group, in dictionary enumeration
    /// order; entries hidden by a duplicate name are not included.
    /// </summary>
    public List<eRsWindowType> GetWindowTypeList(eRsWindowGroup group) {
        List<eRsWindowType> windowTypeList = new List<eRsWindowType>();
        if (null == NameToWindowData) {
            return windowTypeList;
        }

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext()) {
            RsUIWindowData tData = iter.Value as RsUIWindowData;
            if (tData != null && tData.GroupType == group) {
                windowTypeList.Add(tData.WindowType);
            }
        }

        return windowTypeList;
    }

    /// <summary>
    /// Creates, then hides, the instance of every indexed entry of this type that has no instance
    /// yet and has a non-empty PrefabName; entries that already exist are left alone.
    /// </summary>
    public void MakeWindow(eRsWindowType windowType) {
        if (null == NameToWindowData) {
            return;
        }

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext()) {
            RsUIWindowData tData = iter.Value as RsUIWindowData;
            if (tData != null && tData.WindowType == windowType && tData.Inst == null && tData.PrefabName != null && tData.PrefabName.Length > 0) {
                RsUIWindow window = tData.MakeInst<RsUIWindow>(HudCamera);
                if (window != null) {
                    window.HideForAccess();
                }
            }
        }
    }

    /// <summary>
    /// For an existing instance, it checks for a T component on its GameObject and returns Inst
    /// cast with as. Otherwise it creates the instance from the prefab and hides it with
    /// HideForAccess. Each failure path logs a critical exception and returns null.
    /// </summary>
    protected T GetWindow<T>(RsUIWindowData windowData, eRsWindowType windowType) where T : RsUIWindow
    {
        if (windowData.Inst != null)
        {
            T compoent = windowData.Inst.GetComponent<T>();

            if (compoent != null)
            {
                return windowData.Inst as T;
            }
            else
            {
                //Error.
                RsDebug.Fabric_Critical_Exception( string.Format( "RsUIGlobalWindowMgr.GetWindow(), GetComponent have not Component!!! windowType={0}, InstanceType={1}", windowType, typeof(T).ToString() ) );
            }
        }
        else
        {
            if (windowData.PrefabName != null && windowData.PrefabName.Length > 0)
            {
                T tWindow = windowData.MakeInst<T>(HudCamera);

                if (tWindow != null)
                {
                    tWindow.HideForAccess();
                }
                else {
                    RsDebug.Fabric_Critical_Exception( string.Format( "RsUIGlobalWindowMgr.GetWindow() MakeInst have not Component!!! windowType={0}, InstanceType={1}", windowType, typeof(T).ToString() ) );
                }

                return tWindow;
            }
            else
            {
                //Error.
                RsDebug.Fabric_Critical_Exception (string.Format( "RsUIGlobalWindowMgr.GetWindow() prefab is null!!! windowType={0}, InstanceType={1}", windowType, typeof(T).ToString() ) );
            }
        }

        return null;
    }


    /// <summary>
    /// Because the protected overload creates missing windows, calling this builds the window
    /// hidden if it was not made yet.
    /// </summary>
    public T GetWindow<T>(eRsWindowType windowType) where T : RsUIWindow
    {
        RsUIWindowData tData;
        string strWindowName = RsUIUtils.eRsWindowType_GetName(windowType);
        if (NameToWindowData.TryGetValue(strWindowName, out tData))
        {
            return GetWindow<T>(tData, windowType);
        }

        return null;
    }

    /// <summary>
    /// Case-insensitive substring match on PrefabName; for example "shop" matches "UI_ShopMain".
    /// </summary>
    public List<RsUIWindowData> GetWindowDatasByPrefabName(string prefabName) {
        List<RsUIWindowData> tWindowDatas = new List<RsUIWindowData>();
        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext()) {
            RsUIWindowData tData = iter.Value as RsUIWindowData;
            if (tData != null && tData.PrefabName.ToLower().Contains(prefabName.ToLower())) {
                tWindowDatas.Add(tData);
            }
        }
        return tWindowDatas;
    }

    /// <summary>
    /// Scans WindowDatas directly, not the dictionary, so entries shadowed by a duplicate name also
    /// count; true if any entry of the type has an instance.
    /// </summary>
    public bool IsHaveWindow(eRsWindowType windowType)
    {
        if (WindowDatas != null)
        {
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i].WindowType == windowType)
                {
                    if (WindowDatas[i].Inst != null)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True if any array entry of this type has an instance whose IsShowWindow is set.
    /// </summary>
    public bool IsShowWindow(eRsWindowType windowType)
    {
        if (WindowDatas != null)
        {
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i].WindowType == windowType)
                {
                    if (WindowDatas[i].Inst != null)
                    {
                        if (WindowDatas[i].Inst.IsShowWindow)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Follows array order and can list a type more than once when several entries share it.
    /// </summary>
    public List<eRsWindowType> GetShowWindowList() {
        List<eRsWindowType> showWindows = new List<eRsWindowType>();
        if (WindowDatas != null) {
            for (int i = 0; i < WindowDatas.Length; i++) {
                if (WindowDatas[i].Inst != null) {
                    if (WindowDatas[i].Inst.IsShowWindow) {
                        showWindows.Add(WindowDatas[i].WindowType);
                    }
                }
            }
        }
        return showWindows;
    }

    /// <summary>
    /// Pending batch state wins over current visibility. A window queued in the pending show set
    /// counts as shown, and one queued in the hide set counts as hidden, even while it is still
    /// visible. Only otherwise is IsShowWindow used. The pending dictionaries are keyed by
    /// GetInstanceID.
    /// </summary>
    public bool IsShowWindowWithBatchProcessing(eRsWindowType windowType)
    {
        if (WindowDatas != null)
        {
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i].WindowType == windowType)
                {
                    if (WindowDatas[i].Inst != null)
                    {
                        if (RsUIWindow.mShowBatchWindows.ContainsKey(WindowDatas[i].Inst.GetInstanceID()))
                        {
                            return true;
                        }
                        else if (RsUIWindow.mHideBatchWindows.ContainsKey(WindowDatas[i].Inst.GetInstanceID()))
                        {
                            return false;
                        }
                    }

                    if (WindowDatas[i].Inst != null)
                    {
                        if (WindowDatas[i].Inst.IsShowWindow)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

/// <summary>
/// The IsHaveWindow check keeps GetWindow from creating a window just to clear it.
/// </summary>
public void ClearLayoutScrollView(eRsWindowType windowType, bool withDrawItem = true)
    {
        if (IsHaveWindow(windowType))
        {
            RsUIWindow tWindow = GetWindow<RsUIWindow>(windowType);
            if (tWindow != null)
            {
                tWindow.ClearLayoutScrollView(withDrawItem);
            }
        }
    }
    #endregion

    #region Batch Process ShowHide.
    /// <summary>
    /// RsUIWindow decides whether the batch opens; the flag is only set when it accepts keyName.
    /// </summary>
    public void BeginShowHideBatchProcessing(string keyName)
    {
        if (RsUIWindow.BeginShowHideBatchProcessing(keyName))
        {
            IsBatchProcessDoing = true;
        }
        else
        {

        }
    }

    /// <summary>
    /// Does nothing unless RsUIWindow accepts the end for keyName. The pending sets are copied and
    /// cleared so a new batch can collect while the coroutine works on the snapshot. The batch
    /// takes the current batching number, which is then incremented, and every window in the show
    /// set is stamped with it.
    /// </summary>
    public void EndShowHideBatchProcessing(string keyName, RsUIModeArgs batchEventArgs, bool useTask = true) {
        if (RsUIWindow.EndShowHideBatchProcessing(keyName)) {

            if (OnEvent_ShowHideBatchProcessingBefore != null) {
                OnEvent_ShowHideBatchProcessingBefore(keyName, batchEventArgs);
            }

            Dictionary<int, RsUIWindow> hideWindows = new Dictionary<int, RsUIWindow>(RsUIWindow.mHideBatchWindows);
            Dictionary<int, RsUIWindow> showWindows = new Dictionary<int, RsUIWindow>(RsUIWindow.mShowBatchWindows);

            RsUIWindow.mShowBatchWindows.Clear();
            RsUIWindow.mHideBatchWindows.Clear();

            IsBatchProcessDoing = false;

            // Example: if mUIStartBatchingNumber is 7, this batch uses 7 and the next batch will
            // use 8.
            long batchingNumber = RsUIWindow.mUIStartBatchingNumber;
            RsUIWindow.mUIStartBatchingNumber++;
            if (showWindows.Count > 0) {
                IDictionaryEnumerator e = showWindows.GetEnumerator();
                while (e.MoveNext()) {
                    RsUIWindow wind = e.Value as RsUIWindow;
                    if (wind != null) {
                        wind.MyShowBatchingNumber = batchingNumber;
                    }
                }
            }

            RsTask_Enumerator task = new RsTask_Enumerator(_ShowHideBatchProcessing(batchingNumber, keyName, batchEventArgs, hideWindows, showWindows), 100);
            // The check task is added to the global task queue only when useTask is set and that
            // queue can take tasks; the coroutine is queued either way.
            if (useTask && RsTask.Get.CanAddTask) {
                RsTask.Get.AddTaskAtNext(new RsTask_CheckUIBatchingNumber(batchingNumber));
            }
            AddTaskAtNext(task);
        }
        else
        {

        }
    }

    /// <summary>
    /// Inserts the task right after the current one when the group is running. Otherwise it tries
    /// to begin the group, appends the task and plays it. Returns false when the group can neither
    /// take the task nor begin.
    /// </summary>
    bool AddTaskAtNext(RsTask_Base task) {
        if (UITaskGroup.CanAddTask) {
            return UITaskGroup.AddTaskAtNext(task);
        } else if (UITaskGroup.Begin("UITaskGroup", null)) {
            UITaskGroup.AddTaskAtLast(task);
            UITaskGroup.Play("UITaskGroup");
            return true;
        }
        return false;
    }

    private IEnumerator _ShowHideBatchProcessing(long batchingNumber, string keyName, RsUIModeArgs args, Dictionary<int, RsUIWindow> hideWindows, Dictionary<int, RsUIWindow> showWindows)
    {
        RsUIModeArgs currentArgs = args;

        RsUIWindow.mUseShowHideBatchCoroutine = true;
       
        // While windows change, the option keeps only the flags shared by the previous option and
        // the show set's combined flags. Once shows finish, it is set to the show set's flags.
        // Example: prev A|B and next B|C give B during the change and B|C after. During a
        // tutorial, next is None.
        eRsPerformanceOption prevPerfOption = RsUtil.PerformanceOption;
        eRsPerformanceOption nextPerfOption = eRsPerformanceOption.None;

        if (!Constants.IsStartTutorial)
        {
            foreach (KeyValuePair<int, RsUIWindow> pair in showWindows) {
                RsUIWindow wind = pair.Value;
                if (wind != null) {
                    nextPerfOption |= wind.MyPerformanceOption;
                }
            }
        }
        else {
            nextPerfOption = eRsPerformanceOption.None;
        }

        RsUtil.PerformanceOption = prevPerfOption & nextPerfOption;

        if (OnEvent_PerformanceOption != null) {
            OnEvent_PerformanceOption(prevPerfOption, RsUtil.PerformanceOption);
        }

        // Every window in the hide set is closed first; the flag records whether any of them
        // entered the HideAction state and needs waiting for.
        bool bHaveHideAction = false;
        if (hideWindows.Count > 0)
        {
            foreach (KeyValuePair<int, RsUIWindow> pair in hideWindows)
            {
                RsUIWindow window = pair.Value;
                if (window != null)
                {
                    RsUIWindow.CloseWindow(window);
                    if (window.CurUIState == RsUIWindow.UIState.HideAction) {
                        bHaveHideAction = true;
                    }
                }
            }
            
            // Waiting for the end of the frame gives the close calls a frame before hide states
            // are polled.
            yield return new WaitForEndOfFrame();

            if (bHaveHideAction) {
                bool HideActionFinish = false;
                float fHideElapsedSeconds = 0.0f;

                // Polls each frame until no hidden window is still in HideAction. With
                // fixedDeltaTime 0.02, the 3-second cap is 150 frames whatever the real frame
                // rate.
                while (!HideActionFinish) {
                    yield return null;
                    fHideElapsedSeconds += Time.fixedDeltaTime;
                    HideActionFinish = true; // 아직 끝이 아닌 애가 있는지 판단, 초기값은 일단 true로 두겠음.

                    foreach (KeyValuePair<int, RsUIWindow> pair in hideWindows)
                    {
                        RsUIWindow window = pair.Value;
                        if (window != null)
                        {
                            if (window.CurUIState == RsUIWindow.UIState.HideAction) {
                                HideActionFinish = false;
                            }
                        }
                    }
                    
                    //3초가 지나는 경우는 그냥 닫는다.
                    if (fHideElapsedSeconds >= ShowHideBatchProcessing_MaxWaitSeconds) {
                        string strRemain = string.Empty;
                        foreach (KeyValuePair<int, RsUIWindow> pair in hideWindows)
                        {
                            RsUIWindow window = pair.Value;
                            if (window != null)
                            {
                                if (window.CurUIState == RsUIWindow.UIState.HideAction) {
                                    strRemain += string.Format("[ {0} ]",window.name);
                                }
                            }
                        }
                        // Past the cap, the wait ends even though some windows are still
                        // animating, and the batch goes on to show windows.
                        HideActionFinish = true;
                        break;
                    }
                }
            }
        }


        // Every window is shown before any of them receives OnShowBatchProcessing, so handlers see
        // the whole show set already opened.
        foreach (KeyValuePair<int, RsUIWindow> pair in showWindows)
        {
            RsUIWindow window = pair.Value;
            RsUIWindow.ShowWindow(window);
        }


        foreach (KeyValuePair<int, RsUIWindow> pair in showWindows)
        {
            RsUIWindow window = pair.Value;
            if (window != null)
            {
                window.OnShowBatchProcessing(keyName, currentArgs);
            }
        }

        if (OnEvent_ShowHideBatchProcessingAfter != null) {
            OnEvent_ShowHideBatchProcessingAfter(keyName, currentArgs);
        }

        // Cleared before the wait for show animations, so show requests made from here on no
        // longer see the batch coroutine as active.
        RsUIWindow.mUseShowHideBatchCoroutine = false;

        // The completed number only moves forward, so a batch that finishes late never lowers it
        // below a newer batch's number.
        if (RsUIWindow.mUICompleteBatchingNumber < batchingNumber) {
            RsUIWindow.mUICompleteBatchingNumber = batchingNumber;
        }

        bool showActionFinish = false;
        float fShowElapsedSeconds = 0.0f;

        // Unlike the hide wait, this loop always runs at least one frame and polls ShowAction with
        // the same 3-second cap.
        while (!showActionFinish) {
            yield return null;
            fShowElapsedSeconds += Time.fixedDeltaTime;
            showActionFinish = true;
            
            foreach (KeyValuePair<int, RsUIWindow> pair in showWindows)
            {
                RsUIWindow window = pair.Value;
                if (window != null)
                {
                    if (window.CurUIState == RsUIWindow.UIState.ShowAction) {
                        showActionFinish = false;
                    }
                }
            }
            
            //3초가 지나는 경우는 그냥 닫는다.
            if (fShowElapsedSeconds >= ShowHideBatchProcessing_MaxWaitSeconds) {
                string strRemain = string.Empty;
                foreach (KeyValuePair<int, RsUIWindow> pair in showWindows)
                {
                    RsUIWindow window = pair.Value;
                    if (window != null)
                    {
                        if (window.CurUIState == RsUIWindow.UIState.ShowAction) {
                            strRemain += string.Format("[ {0} ]",window.name);
                        }
                    }
                }
                showActionFinish = true;
                break;
            }
        }

        prevPerfOption = RsUtil.PerformanceOption;
        RsUtil.PerformanceOption = nextPerfOption;

        if (OnEvent_PerformanceOption != null) {
            OnEvent_PerformanceOption(prevPerfOption, RsUtil.PerformanceOption);
        }

        // Hidden windows are only cleaned up when the batch's target mode is Default.
        if (currentArgs.CurrentMode == RsUIMode.Default) {
            AutoDestroyHideWindow(batchingNumber);
        }
    }
    #endregion

	#region 가능한 UI 메뉴 체크

	/// <summary>
	/// Always holds AOS and Live, plus exactly one of LoginDevice, LoginKakao or Local chosen by
	/// the platform manager's login type. The result is cached until Init resets
	/// mInitBuildLimitOption.
	/// </summary>
	public static eRsUILimitOption BuildLimitOption {
		get {
			if( !mInitBuildLimitOption ) {
				mBuildLimitOption = eRsUILimitOption.None;
				mBuildLimitOption |= eRsUILimitOption.AOS;
				mBuildLimitOption |= eRsUILimitOption.Live;
				// 로컬 회원 체크
				if (RsPlatformMgr.Get.IsIdpDevice) {
					mBuildLimitOption |= eRsUILimitOption.LoginDevice;
				} else if (RsPlatformMgr.Get.IsIdpKakao2) {
					mBuildLimitOption |= eRsUILimitOption.LoginKakao;
				} else {
					mBuildLimitOption |= eRsUILimitOption.Local;
				}
				mInitBuildLimitOption = true;
			}
			return mBuildLimitOption;
		}
	}

    /// <summary>
    /// True only when a Default-mode entry in ModeDatas lists this window type with IsDefaultShow
    /// set.
    /// </summary>
    private bool IsDefaultModeWindow(eRsWindowType windowType) {
        for (int i = 0; i < ModeDatas.Length; ++i) {
            RsUIModeData tData = ModeDatas[i];
            if (tData != null) {
                for (int j = 0; j < tData.ShowWindowInfos.Count; j++) {
                    if (tData.ModeType == RsUIMode.Default) {
                        if (tData.ShowWindowInfos[j].IsDefaultShow && tData.ShowWindowInfos[j].WindowType == windowType) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

	/// <summary>
	/// True when the window is registered and its LimitOptionOr shares a flag with
	/// BuildLimitOption. The static check raises OnEvent_CheckedLimitOption on any match; callback
	/// adds the window event.
	/// </summary>
	public bool IsCheckLimitOption(eRsWindowType windowType, bool callback = false) {
        RsUIWindowData tData;
        string strWindowName = RsUIUtils.eRsWindowType_GetName(windowType);
        if (NameToWindowData.TryGetValue(strWindowName, out tData) && IsCheckLimitOption(tData.LimitOptionOr)) {
            if (callback) {
                Call_CheckLimitOption_Window(tData.LimitOptionOr, windowType);
            }
            return true;
        }
		return false;
	}

	/// <summary>
	/// The mode's own flags are checked first. Otherwise it checks every default-shown window the
	/// mode lists, skipping None entries. The inner window check always passes callback as true, so
	/// window events fire even when this call's callback is false; the mode event carries the
	/// mode's flags.
	/// </summary>
	public bool IsCheckLimitOption(eRsUIMode modeType, bool callback) {
        RsUIModeData tData;
        string strModeName = RsUIUtils.eRsUIMode_GetName(modeType);
        if (NameToModeData.TryGetValue(strModeName, out tData)) {
			if( IsCheckLimitOption(tData.LimitOptionOr) ) {
				if( callback ) {
					Call_CheckLimitOption_Mode( tData.LimitOptionOr, modeType );
				}
				return true;
			}
			for( int i=0; i<tData.ShowWindowInfos.Count; i++ ) {
                RsUIModeWindowInfo modeWindowInfo = tData.ShowWindowInfos[i];
				if( modeWindowInfo.WindowType == eRsWindowType.None ) {
					continue;
				}
				if( modeWindowInfo.IsDefaultShow && this.IsCheckLimitOption( modeWindowInfo.WindowType, true ) ) {
					if (callback) {
						Call_CheckLimitOption_Mode(tData.LimitOptionOr, modeType);
					}
					return true;
				}
			}
        }
        return false;
	}

    /// <summary>
    /// Matches when the intersection is non-empty and reports that intersection. Example: build
    /// AOS|Live|Local with option Local|LoginKakao reports Local and returns true.
    /// </summary>
    public static bool IsCheckLimitOption(eRsUILimitOption option) {
		if( (BuildLimitOption & option) != eRsUILimitOption.None ) {
            if (OnEvent_CheckedLimitOption != null) {
                OnEvent_CheckedLimitOption((BuildLimitOption & option));
            }
			return true;
		}
		return false;
    }

	/// <summary>
	/// Static raiser for the window event; it does nothing when there are no subscribers.
	/// </summary>
	public static void Call_CheckLimitOption_Window(eRsUILimitOption option, eRsWindowType windowType) {
		if( OnEvent_CheckedLimitOption_Window != null ) {
			OnEvent_CheckedLimitOption_Window( option, windowType );
		}
	}
	/// <summary>
	/// Static raiser for the mode event; it does nothing when there are no subscribers.
	/// </summary>
	public static void Call_CheckLimitOption_Mode(eRsUILimitOption option, eRsUIMode modeType) {
		if( OnEvent_CheckedLimitOption_Mode != null ) {
			OnEvent_CheckedLimitOption_Mode( option, modeType );
		}
	}

    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Publishes the HUD camera to RsCamera and sets its far clip to 30 before building the name
    /// dictionaries. Having a UIPanel on this same object is reported as a critical exception.
    /// </summary>
    void Awake()
    {
        if (HudCamera == null)
        {
            HudCamera = gameObject.GetComponentInChildren<Camera>();
        }
        RsCamera.mHudCamera = HudCamera;
        RsCamera.mHudCamera.farClipPlane = 30;
        
        ArrayToDic();

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            //Error.
            RsDebug.Fabric_Critical_Exception("RsUIGlobalWindowMgr have UIPanel !!!!");
        }
    }

    /// <summary>
    /// Only active when UseDestroyUIPrefab is set. It destroys hidden windows that are not
    /// default-mode windows and were last stamped at or before this batch. Example: with current
    /// number 5, a window stamped 6 by a newer batch is kept.
    /// </summary>
    private void AutoDestroyHideWindow(long currentBatchingNumber) {
        if (UseDestroyUIPrefab) {
            IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
            while (iter.MoveNext()) {
                RsUIWindowData tData = iter.Value as RsUIWindowData;
                if (tData != null && tData.Inst != null) {
                    if (tData.Inst.CurUIState == RsUIWindow.UIState.Hide && !IsDefaultModeWindow(tData.Inst.MyWindowType)) {
                        if (tData.Inst.MyShowBatchingNumber <= currentBatchingNumber) {
                            tData.Destroy();
                        }
                    }
                }
            }
        }
    }
    #endregion
	public static string PrefabPath = "Prefabs_UI/UI_Main";
}
