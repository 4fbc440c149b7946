using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ExecuteInEditMode]
public class RsGlobalGameStatusMgr : MonoBehaviour
{
    private static RsGlobalGameStatusMgr m_Instance;
    private static bool m_IsAllowMake = true;

    public static bool IsInstancing { get { return m_Instance != null; } }

    [NonSerialized]
    public bool IsFriendHome;
    [NonSerialized]
    public bool IsStartFromLogin;
    [NonSerialized]
    public CDDailyResetTimer DailyResetTimer = new CDDailyResetTimer();

    Dictionary<eRsGameStatus, Dictionary<eRsGameStatus, bool>> m_StatusAllowDic = new Dictionary<eRsGameStatus, Dictionary<eRsGameStatus, bool>>();
    eRsGameStatus m_currentStatus;
    RsTaskGroup PlayingStartTaskGroup;
    bool IsDevShowLoginButton = true;
    [NonSerialized]
    public int deviceMemTotal = 0;
    [NonSerialized]
    public eRsMemory MemoryKind = eRsMemory.None;

    float startTime;
    protected bool IsInitComponent = false;
    bool IsLogOut = false;
    bool IsLeave = false;

    #region GC / UnLoad 강제실행함수 flag
    List<string> triggersErrorNames;
    public static bool Need_UnLoad = false;
    public static bool Need_GC = false;
    public static bool IsGC_ImageUrlLoadMgr = false;
    public static bool IsGC_Tk2dMaterialMgr = false;
    public static bool IsGC_SkeletonDataMgr = false;
    public static bool IsGC_RendererClippingByNGUI = false;
    public static bool IsGC_TextureDestroy = false;
    public static bool IsGC_RoomEdit = false;
    public static bool IsGC_UIModeInit = false;
    #endregion GC / UnLoad 강제실행함수 flag

    float testGCElapsedSeconds;
    float texture_GCElapsedSeconds;
    float min_GCElapsedSeconds;
    float min_UnLoadElapsedSeconds;
    bool isBeginAssetBundleAll;
    private UnityEngine.Object[] ShaderObjects;
    private List<RsTask_ResourcesLoadAsync> PreLoadingAsyncList;
    bool IsPlayingStartEndTask;
    public Coroutine NoticeBarProcess_Coroutine;
    bool m_InitNoticeBar = false;

    string testText;

    public static RsGlobalGameStatusMgr Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject go = new GameObject();
                go.name = "RsGlobalGameStatusMgr";
                m_Instance = go.AddComponent<RsGlobalGameStatusMgr>();
                m_Instance.Init();
                m_Instance.InitStatusAllow();
                DontDestroyOnLoad(go);

                // 절전모드 사용하지 않음
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            return m_Instance;
        }
    }

    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    void InitStatusAllow()
    {
        RegisterStatusAllow(eRsGameStatus.None,                     eRsGameStatus.Splash);
        RegisterStatusAllow(eRsGameStatus.None,                     eRsGameStatus.Login);
        RegisterStatusAllow(eRsGameStatus.None,                     eRsGameStatus.InitGame);
        RegisterStatusAllow(eRsGameStatus.Splash,                   eRsGameStatus.LoadingLogin);
        RegisterStatusAllow(eRsGameStatus.LogOut,                   eRsGameStatus.LoadingLogin);
        RegisterStatusAllow(eRsGameStatus.ReLogin,                  eRsGameStatus.LoadingLogin);
        RegisterStatusAllow(eRsGameStatus.Leave,                    eRsGameStatus.LoadingLogin);
        RegisterStatusAllow(eRsGameStatus.LoadingLogin,             eRsGameStatus.Login);
        RegisterStatusAllow(eRsGameStatus.Login,                    eRsGameStatus.Login_Kakao);
        RegisterStatusAllow(eRsGameStatus.Login,                    eRsGameStatus.Login_Welvevio);
        RegisterStatusAllow(eRsGameStatus.Login,                    eRsGameStatus.Login_Device);
        RegisterStatusAllow(eRsGameStatus.Login,                    eRsGameStatus.VersionCheck);
        RegisterStatusAllow(eRsGameStatus.Login,                    eRsGameStatus.LoadingPrologue);
        RegisterStatusAllow(eRsGameStatus.Login,                    eRsGameStatus.Login_Failed);
        RegisterStatusAllow(eRsGameStatus.Login_Kakao,              eRsGameStatus.VersionCheck);
        RegisterStatusAllow(eRsGameStatus.Login_Kakao,              eRsGameStatus.Login_Failed);
        RegisterStatusAllow(eRsGameStatus.Login_Welvevio,               eRsGameStatus.VersionCheck);
        RegisterStatusAllow(eRsGameStatus.Login_Welvevio,               eRsGameStatus.Login_Failed);
        RegisterStatusAllow(eRsGameStatus.Login_Device,             eRsGameStatus.VersionCheck);
        RegisterStatusAllow(eRsGameStatus.Login_Device,             eRsGameStatus.Login_Failed);
        RegisterStatusAllow(eRsGameStatus.Login_Failed,             eRsGameStatus.Login_Kakao);
        RegisterStatusAllow(eRsGameStatus.Login_Failed,             eRsGameStatus.Login_Device);
        RegisterStatusAllow(eRsGameStatus.VersionCheck,             eRsGameStatus.InitGame);
        RegisterStatusAllow(eRsGameStatus.InitGame,                 eRsGameStatus.GameServerConnect);
        RegisterStatusAllow(eRsGameStatus.InitGame,                 eRsGameStatus.LoadingPrologue); // 튜토리얼
        RegisterStatusAllow(eRsGameStatus.InitGame,                 eRsGameStatus.PlayingStart);    // 튜토리얼 : 신규
        RegisterStatusAllow(eRsGameStatus.GameServerConnect,        eRsGameStatus.Login);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect,        eRsGameStatus.LoadingHome); // 튜토리얼 : 완료
        RegisterStatusAllow(eRsGameStatus.GameServerConnect,        eRsGameStatus.LoadingPrologue); // 튜토리얼
        RegisterStatusAllow(eRsGameStatus.GameServerConnect,        eRsGameStatus.LogOut);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect,        eRsGameStatus.ReLogin);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect,        eRsGameStatus.ReConnect);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect,        eRsGameStatus.Leave);
        RegisterStatusAllow(eRsGameStatus.LoadingPrologue,          eRsGameStatus.Prologue);
        RegisterStatusAllow(eRsGameStatus.Prologue,                 eRsGameStatus.ReLogin);     // 튜토리얼
        RegisterStatusAllow(eRsGameStatus.Prologue,                 eRsGameStatus.Prologue_AfterCreateAccount);
        RegisterStatusAllow(eRsGameStatus.Prologue_AfterCreateAccount, eRsGameStatus.PlayingStart); // 튜토리얼 : 신규
        RegisterStatusAllow(eRsGameStatus.LoadingHome,              eRsGameStatus.PlayingStart);
        RegisterStatusAllow(eRsGameStatus.PlayingStart,             eRsGameStatus.PlayingTutorial);
        RegisterStatusAllow(eRsGameStatus.PlayingStart,             eRsGameStatus.Playing);
        RegisterStatusAllow(eRsGameStatus.PlayingStart,             eRsGameStatus.ReLogin);     // 튜토리얼
        RegisterStatusAllow(eRsGameStatus.PlayingTutorial,          eRsGameStatus.Playing);
        RegisterStatusAllow(eRsGameStatus.PlayingTutorial,          eRsGameStatus.ReLogin);     // 튜토리얼
        RegisterStatusAllow(eRsGameStatus.PlayingTutorial,          eRsGameStatus.ReConnect);   // 튜토리얼
        RegisterStatusAllow(eRsGameStatus.Playing,                  eRsGameStatus.LogOut);
        RegisterStatusAllow(eRsGameStatus.Playing,                  eRsGameStatus.ReLogin);
        RegisterStatusAllow(eRsGameStatus.Playing,                  eRsGameStatus.ReConnect);
        RegisterStatusAllow(eRsGameStatus.Playing,                  eRsGameStatus.Leave);
        RegisterStatusAllow(eRsGameStatus.ReConnect,                eRsGameStatus.GameServerConnect);
    }

    public void RegisterStatusAllow(eRsGameStatus from, eRsGameStatus to)
    {
        Dictionary<eRsGameStatus, bool> fromDic = null;
        if (m_StatusAllowDic.TryGetValue(from, out fromDic) == false)
        {
            fromDic = new Dictionary<eRsGameStatus, bool>();
            m_StatusAllowDic.Add(from, fromDic);
        }
        fromDic.Add(to, true);
    }

    bool IsStatusAllow(eRsGameStatus from, eRsGameStatus to)
    {
        Dictionary<eRsGameStatus, bool> fromDic = null;
        if (m_StatusAllowDic.TryGetValue(from, out fromDic) && fromDic.ContainsKey(to))
        {
            return true;
        }
        return false;
    }

    public void Init()
    {
		RsLanguage.CurrentLanguage = RsLanguage.eDefine._Jpn;
        SafeValueTick.ApplicationIsPlaying = Application.isPlaying;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;

        bool meminfo_success = meminfo.getMemInfo();
        if (!meminfo_success)
        {
            UnityEngine.Debug.Log("Could not get Memory Info");
        }
        deviceMemTotal = (meminfo.minf.memtotal / 1024);
    }

    void SetFrame()
    {
        if (RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON)
        {
            Application.targetFrameRate = Constants.FpsHigh;
        }
        else
        {
            Application.targetFrameRate = Constants.FpsLow;
        }
    }

    #region GameStatus

    public void InitGameComponent()
    {
        string currentMethod = "Start";
        try
        {
            currentMethod = "CDFriendAdd.Get.InviteFriendRewardMaster";
            CDFriendAdd.Get.InviteFriendRewardMaster = null;

            if (IsInitComponent == false)
            {
                currentMethod = "RsGlobalTimeMgr.Get.Init";
                RsGlobalTimeMgr.Get.Init();

                currentMethod = "RsGameDataMgr.Get.Init";
                if (RsGameDataMgr.m_IsDBCLoadComplete == false) RsGameDataMgr.Get.Init();

                currentMethod = "RsUIGlobalCommon.Get.Init";
                RsUIGlobalCommon.Get.Init();

                currentMethod = "RsNetwork.Get";
                if (RsNetwork.Kind == eRsNetworkKind.Client || RsNetwork.Kind == eRsNetworkKind.None)
                {
                    currentMethod = "RsGlobalLocalDBMgr.Get.LoadConfig";
                    RsGlobalLocalDBMgr.Get.LoadConfig();
                }

                currentMethod = "RsGlobalUserMgr.Get.Init";
                RsGlobalUserMgr.Get.Init();

                currentMethod = "RsLocalNotificationMgr.Get.Init";
                RsLocalNotificationMgr.Get.Init();

                currentMethod = "Complete";
                IsInitComponent = true;
            }
        }
        catch(Exception e)
        {
            RsUtil.Fabric_ExceptionTrace(string.Format("RsGlobalGameStatusMgr.InitGameComponent[{0}]", currentMethod), e.ToString(), e.StackTrace);
        }
    }

    public void InitFreeBundleData()
    {
        RsFreeBundleDataManager.Get.InitData();
    }

    public void ClearGameComponent()
    {
        if (IsInitComponent == true)
        {
            RsObjectHandler.DespawnAllObject();

            if (RsTutorialManager.IsInstancing) { DestroyObject(RsTutorialManager.GET.gameObject); }

            if (RsPanoramaManager.GET != null) RsPanoramaManager.GET.StopPanrama();

            if (RsPrologueMgr.IsInstancing) { DestroyObject(RsPrologueMgr.Get.gameObject); }
            
            if (RsCashPromotionMgr.IsInstancing) { DestroyObject(RsCashPromotionMgr.Get.gameObject); }

            if (RsGlobalUserMgr.IsInstancing) { DestroyObject(RsGlobalUserMgr.Get.gameObject); }
            RsStringFormat.Clear();

            if (RsGlobalTimeMgr.IsInstancing) { DestroyObject(RsGlobalTimeMgr.Get.gameObject); }

            if (RsUIGlobalDialogMgr.IsInstancing) { DestroyObject(RsUIGlobalDialogMgr.Get.gameObject); }

            if (RsUIGlobalWindowMgr.IsInstancing) { DestroyObject(RsUIGlobalWindowMgr.Get.gameObject); }

            if (RsUITweenAnimManager.IsInstancing) { DestroyObject(RsUITweenAnimManager.Get.gameObject); }

            if (RsUIAtlasManager.IsInstancing) { DestroyObject(RsUIAtlasManager.Get.gameObject); }

            if (RsIndicatorCharMoveMgr.IsInstancing) { DestroyObject(RsIndicatorCharMoveMgr.Get.gameObject); }

            if (RsUISoundManager.IsInstancing) { DestroyObject(RsUISoundManager.Get.gameObject); }

            if (RsSoundMgr.IsInstancing) { DestroyObject(RsSoundMgr.Get.gameObject); }

            if (RsPrefabPool.IsInstancing) { DestroyObject(RsPrefabPool.Get.gameObject); }

            if (RsEffectPool.IsInstancing) { DestroyObject(RsEffectPool.Get.gameObject); }

            if (RsLoadAsset.IsInstancing) { DestroyObject(RsLoadAsset.Instance.gameObject); }

            if (ObjectManager.instance != null) { ObjectManager.instance.ClearAllObject(); }

            RsGameDataMgr.m_IsDBCLoadComplete = false;
            if (RsGameDataMgr.IsInstancing)
            {
                RsGameDataMgr.Get.ClearData();
                DestroyObject(RsGameDataMgr.Get.gameObject);
            }

            if (RsSqliteDBMgr.IsInstancing)
            {
                RsSqliteDBMgr.Instance.Clear();
            }

            if (RsNetworkEtcData.IsInstancing) { DestroyObject(RsNetworkEtcData.Get.gameObject); }

            if (RsLuckyBoxMgr.IsInstancing) { DestroyObject(RsLuckyBoxMgr.Get.gameObject); }

            if (RsRoomBgCameraCtrl.IsInstancing) { DestroyObject(RsRoomBgCameraCtrl.Get.gameObject); }

            if (RsGlobalSettingDepthMgr.IsInstancing) { DestroyObject(RsGlobalSettingDepthMgr.Get.gameObject); }

            if (CDEditMode.Get != null) CDEditMode.Get.Reset();

            RsSkeletonDataMgr.ClearAll();
            RsNetGameData.Clear();

            RsTk2dMaterialMgr.ClearAll();

            // Tk2dCollection의 CommonMesh를 정리하고 Tk2dMesh를 강제로 Destory한 후 에셋번들을 전부 GC처리한다.
            if (RsLoadAsset.IsInstancing)
            {
                RsTk2dCollectionMgr.DestroyAllCommonMesh();
                RsLoadAsset.Instance.ClearCashingObject();
                RsUtil.DestroyAllAssetBundle(true);
                RsTk2dCollectionMgr.UnRegisterAll();
            }
            IsInitComponent = false;
        }

        ShaderObjects = null;
        PreLoadingAsyncList = null;
    }

    public bool CurrentStatusIsSplashAfter
    {
        get
        {
            if ( m_currentStatus < eRsGameStatus.LoadingLogin ) return false;
            return true;
        }
    }

    public bool CurrentStatusIsAssetBundleAfter
    {
        get
        {
            if ( m_currentStatus <= eRsGameStatus.GameServerConnect ) return false;
            return true;
        }
    }

    public bool CurrentStatusIsPlaying
    {
        get
        {
            if (m_currentStatus == eRsGameStatus.PlayingTutorial || m_currentStatus == eRsGameStatus.Playing) return true;
            return false;
        }
    }

    public eRsGameStatus CurrentStatus
    {
        get { return m_currentStatus; }
        set
        {
            if (m_currentStatus != value)
            {
				bool isAllow = true;
				if( value == eRsGameStatus.ReConnect)
				{
					if( m_currentStatus != eRsGameStatus.PlayingTutorial && m_currentStatus != eRsGameStatus.Playing)
					{
						isAllow = false;
					}
				}

				if( isAllow )
				{
                    eRsGameStatus LastStatus = m_currentStatus;
                    m_currentStatus = value;

                    if (LastStatus != m_currentStatus)
                    {
                        if (LastStatus == eRsGameStatus.VersionCheck)
                        {
                            RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._VersionCheck, false);
                        }
                    }

                    if (RsStartBase.CurrentStart != null) RsStartBase.CurrentStart.OnStatusChanged(LastStatus, m_currentStatus);

                    switch (value)
                    {
                        case eRsGameStatus.None:
                            {
                                break;
                            }
                        case eRsGameStatus.Splash:
                            {
                                if (!WelvevioBridge.IsInitialized)
                                {
                                    WelvevioBridge.Init();
                                }

                                if (!Facebook.Unity.FB.IsInitialized)
                                {
                                    Facebook.Unity.FB.Init(() =>
                                    {
                                        Facebook.Unity.FB.ActivateApp();
                                    });
                                }
                            }
                            break;
                        case eRsGameStatus.LoadingLogin:
                            {
                                UnityEngine.SceneManagement.SceneManager.LoadScene(eRsSceneType.MainLogin.ToString());
                            }
                            break;
                        case eRsGameStatus.Login:
                            {
                                StartCoroutine(_Login());
                            }
                            break;
                        case eRsGameStatus.Login_Kakao:
                            break;
                        case eRsGameStatus.Login_Welvevio:
                            {
                                RsPlatformMgr.Get.DoPlatformLoginWelvevio();
                            }
                            break;
                        case eRsGameStatus.Login_Device:
                            break;
                        case eRsGameStatus.VersionCheck:
                            {
                                if (RsUIGlobalCommon.Get.IsGlobalInputLock(eRsLock._VersionCheck))
                                {
                                    RsUtil.Fabric_Exception("RsGlobalGameStatusMgr.CurrentStatus", "IsGlobalInputLock(eRsLock._VersionCheck) = true");
                                }
                                else
                                {
                                    RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._VersionCheck, true);
                                    StartCoroutine(_VersionCheck());
                                }
                            }
                            break;
                        case eRsGameStatus.InitGame:
                            {
                                InitGameComponent();
                            }
                            break;
                        case eRsGameStatus.GameServerConnect:
                            {
                                RsRequest.InitValue();
                                if (string.IsNullOrEmpty(RsNetwork.Get.UserID) == false)
                                {
                                    RsRequest.Do_Login();
                                }
                                else
                                {
                                    RsString.MsgBoxOk("InValid PlayerID!!", (msgBox, result) =>
                                    {
                                        if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit();
                                    });
                                }
                            }
                            break;
                        case eRsGameStatus.LoadingPrologue:
                            {
                                List<RsTask_Base> taskOpening = new List<RsTask_Base>();
                                taskOpening.Add(new RsTask_PreLoadingGameData(10000));

                                if (RsPlatformMgr.Get.UsePreLoading)
                                {
                                    taskOpening.Add(new RsTask_Enumerator(_WaitPreLoadingAsync(), 10, 0));
                                }
                                taskOpening.Add(new RsTask_LoadingPrologue());

                                CDLoading.Get.TipDesc = RsString.Get(Ref_FreeBundleString.Loading_Opening);
                                RsUIGlobalCommon.Get.Loading(eRsSceneType.MainPrologue, eRsLoadingOption.LoadLevel | eRsLoadingOption.FadeInOut | eRsLoadingOption.Tip_Priority, taskOpening);
                            }
                            break;
                        case eRsGameStatus.Prologue:
                            {
                                // 튜토리얼 초기화
                                ResetLocalDatas();

                                RsUIWindow.ShowWindow(RsPrologueMgr.WindowPrologue);
                                RsPrologueMgr.Get.PlayPrologue();
                            }
                            break;
                        case eRsGameStatus.Prologue_AfterCreateAccount:
                            {
                                RsUIMode.End(eRsUIMode.AccountCreate, RsUIMode.eOption.useWindowTask);
                                RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Account_Create);
                                RsUIWindow.ShowWindow(RsPrologueMgr.WindowPrologue);

                                if (null != RsPrologueMgr.WindowPrologue)
                                {
                                    RsPrologueMgr.WindowPrologue.SetCharacterObjectHandler();
                                }

                                RsPrologueMgr.Get.NickName = CDAccountCreate.Get.NickName;
                                if (RsPrologueMgr.Get.IsSkipAll)
                                {
                                    RsPrologueMgr.Get.PlayLoadingHome();
                                }
                                else
                                {
                                    RsPrologueMgr.Get.PlayNextPrologueStep();
                                }
                            }
                            break;
                        case eRsGameStatus.LoadingHome:
                            {
                                RsUIGlobalCommon.Get.Loading(eRsSceneType.MainRoom, eRsLoadingOption.LoadLevel | eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, null, null);
                            }
                            break;
                        case eRsGameStatus.PlayingStart:
                            {
                                RsGlobalSettingDepthMgr.Get.Init();

                                if (RsInputManager.instance != null)
                                {
                                    RsInputManager.instance.ClearLastTouchCount();
                                }

                                RsTask.Get.AddTaskAtNext(new RsTask_PreLoadingGameData(10000));
                                if (RsPlatformMgr.Get.UsePreLoading)
                                {
                                    RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_WaitPreLoadingAsync(), 10, 0));
                                }

                                if (RsPlatformMgr.Get.UseDestroyUIPrefab == false)
                                {
                                    RsTask.Get.AddTaskAtNext(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Farming));
                                }
                                RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_PlayingStart(), 1000, 10000));
                            }
                            break;
                        case eRsGameStatus.PlayingTutorial:
                            {
                                if (RsInputManager.instance != null)
                                {
                                    RsInputManager.instance.ClearLastTouchCount();
                                }
                            }
                            break;
                        case eRsGameStatus.Playing:
                            {
                                if (RsInputManager.instance != null)
                                {
                                    RsInputManager.instance.ClearLastTouchCount();
                                }
                            }
                            break;
                        case eRsGameStatus.LogOut:
                            RsGlobalLocalDBMgr.Get.SaveConfig();
                            RsGlobalLocalDBMgr.Get.GameOption.LastUserID = string.Empty;
                            RsGlobalLocalDBMgr.Get.SaveOption();
                            IsLogOut = true;
                            CurrentStatus = eRsGameStatus.LoadingLogin;
                            break;
                        case eRsGameStatus.ReLogin:
                            if (RsTaskGroupManager.IsInstancing) RsTaskGroupManager.Get.StopAllTaskGroup();
                            if (RsNetwork.IsInstancing) RsNetwork.Get.StopAllCoroutines();
                            StopAllCoroutines();
                            RsUIGlobalCommon.Get.ClearGlobalInputLock();
                            RsUIGlobalCommon.Get.ClearPacketWaitWindow();
                            RsGlobalLocalDBMgr.Get.SaveConfig();
                            RsGlobalLocalDBMgr.Get.GameOption.LastUserID = string.Empty;
                            RsGlobalLocalDBMgr.Get.SaveOption();
                            CurrentStatus = eRsGameStatus.LoadingLogin;
                            break;
                        case eRsGameStatus.Leave:
                            if (RsTaskGroupManager.IsInstancing) RsTaskGroupManager.Get.StopAllTaskGroup();
                            if (RsNetwork.IsInstancing) RsNetwork.Get.StopAllCoroutines();
                            StopAllCoroutines();
                            RsUIGlobalCommon.Get.ClearGlobalInputLock();
                            RsUIGlobalCommon.Get.ClearPacketWaitWindow();
                            RsGlobalLocalDBMgr.Get.SaveConfig();
                            RsGlobalLocalDBMgr.Get.GameOption.LastUserID = string.Empty;
                            RsGlobalLocalDBMgr.Get.SaveOption();
                            IsLeave = true;
                            CurrentStatus = eRsGameStatus.LoadingLogin;
                            break;
                        case eRsGameStatus.ReConnect:
                            {
                                if (RsTaskGroupManager.IsInstancing) RsTaskGroupManager.Get.StopAllTaskGroup();
                                if (RsNetwork.IsInstancing) RsNetwork.Get.StopAllCoroutines();
                                RsUIGlobalCommon.Get.ClearGlobalInputLock();
                                RsUIGlobalCommon.Get.ClearPacketWaitWindow();
                                AddGameServerReConnectTask();
                            }
                            break;
                    }
                }
            }
        }
    }

    private IEnumerator _Login()
    {
        // 오프닝이 끝날때 까지 상황을 체크
        while (RsUIRootSplash.isSplashFinish == false) yield return true;

        RsUIGlobalCommon.Get.InitLoading();
        RsPlatformMgr.Get.Init();

        // 게임 컴포넌트 Release
        ClearGameComponent();
        yield return null;

        //FreeBundle UIString 로드
        InitFreeBundleData();

        if (IsLogOut)
        {
            IsLogOut = false;
            bool isWaitMsgBox = true;
            RsString.MsgBox(Ref_FreeBundleString.Option_Logout_Success, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.OK) isWaitMsgBox = false;
            });
            while (isWaitMsgBox) yield return null;
        }
        else if (IsLeave)
        {
            IsLeave = false;
            bool isWaitMsgBox = true;
            RsString.MsgBox(Ref_FreeBundleString.Option_Deactivate_Success, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.OK) isWaitMsgBox = false;
            });
            while (isWaitMsgBox) yield return null;
        }

        RsPlatformMgr.Get.DoPlatformStartWelvevio();
    }

    private bool SettingPlayerInfo()
    {
        if (RsRequest.IsHaveLoginData)
        {
            bool isSetData = false;

            IsStartFromLogin = true;

            if( RsNetwork.Kind == eRsNetworkKind.Client && RsRequest.LoginDBUser != null )
            {
                RsGlobalUserMgr.Get.MyData.SetByDB( RsRequest.LoginDBUser );
                RsGlobalUserMgr.Get.SettingContext();
                isSetData = true;
            }
            else if( RsNetwork.Kind == eRsNetworkKind.Valrinor && RsRequest.LoginRes_Valrinor != null )
            {
                ++SafeValueTick.ignoreScan;
                RsNetFunction.CopyTo(RsServerConstants.Get, RsRequest.LoginRes_Valrinor.gmAdminCode);
                --SafeValueTick.ignoreScan;

                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    CDShopNpc.Get.LoginResDailyReset = RsRequest.LoginRes_Valrinor.dailyReset;
                    RsBillingMgr.Get.SetSaleGroup(RsServerConstants.Get.CASH_GOODS_SALE_GROUP, RsServerConstants.Get.PRESENT_SHOP_SALE_GROUP);
                }

                RsGlobalUserMgr.Get.MyData.SetByDB( RsRequest.LoginRes_Valrinor.userInfo, RsRequest.LoginRes_Valrinor.userFieldData );

                RsNetwork.Get.UserID = RsRequest.LoginRes_Valrinor.userInfo.profile.playerId;

                // 200857 마켓 책상 슬롯 개수 정보 세팅
                if (RsRequest.LoginRes_Valrinor.userInfo != null)
                {
                    CDMarket.Get.SetTodayMarketPurchaseCount(RsRequest.LoginRes_Valrinor.userInfo.marketUseLimitCount, true); // 마켓 오늘 구매개수 계산

                    if (RsRequest.LoginRes_Valrinor.userInfo.gameData != null)
                    {
                        CDMarket.Get.SetMyMarketSlotInfo(RsRequest.LoginRes_Valrinor.userInfo.gameData.userMarketId); // 마켓 광장 정보 세팅
                    }
                }

                if (RsRequest.LoginRes_Valrinor.periodicQuests != null && RsRequest.LoginRes_Valrinor.periodicQuests.Count > 0) RsGlobalUserMgr.Get.MyData.Quest.SetByDB(RsRequest.LoginRes_Valrinor.periodicQuests);
                if (RsRequest.LoginRes_Valrinor.periodicAchievements != null && RsRequest.LoginRes_Valrinor.periodicAchievements.Count > 0) RsGlobalUserMgr.Get.MyData.Achievement.SetLimitTimes_Valrinor(RsRequest.LoginRes_Valrinor.periodicAchievements);

                RsGlobalUserMgr.Get.SettingContext();
                isSetData = true;
            }

            RsRequest.IsHaveLoginData = false;
            RsRequest.LoginDBUser = null;
            RsRequest.LoginRes_Valrinor = null;
            return isSetData;
        }
        else
        {
            if (RsNetwork.Kind == eRsNetworkKind.None)
            {
                IsStartFromLogin = false;

                RsNetwork.Kind = eRsNetworkKind.Client;
                RsGlobalLocalDBMgr.IsLocalDbAvailable = true;

                // LocalDB Profile 정보 갱신
                RsDBUser dbUser = null;
                if(!RsGlobalLocalDBMgr.Get.UserDB.GetData(RsNetwork.Get.UserID, ref dbUser))
                {
					dbUser = new RsDBUser(true, RsNetwork.Get.UserID, 3000);
					dbUser.Profile.NickName = RsNetwork.Get.UserID;
					RsGlobalLocalDBMgr.Get.UserDB.RegisterData(RsNetwork.Get.UserID, dbUser);
                }

                if (dbUser.UpdateUserInfo(eRsDBUpdate.All, true))
                {
                    RsGlobalLocalDBMgr.Get.UserDB.SetData(RsNetwork.Get.UserID, dbUser);
                }

                RsGlobalLocalDBMgr.IsLocalDbAvailable = false;

                RsGlobalUserMgr.Get.MyData.SetByDB(dbUser);
                RsGlobalUserMgr.Get.SettingContext();
                return true;
            }
        }
        return false;
    }
    #endregion GameStatus

    void Awake()
    {
        // NZServer Log
        RsAWSMgr.Get.Init();

        // 게임내 최종 입력 키보드 값 변형 리스너 추가
        UIInput.onCustomValidate = RsUnicode.Get.RemoveSurrogatePair;
        RsGlobalLocalDBMgr.LoadDebugLogOption();

        // 특정 UI 제한 리스너 추가
        RsUIGlobalWindowMgr.OnEvent_CheckedLimitOption += OnEvent_CheckedLimitOption;
        RsUIGlobalWindowMgr.OnEvent_CheckedLimitOption_Window += OnEvent_CheckedLimitOption_Window;
        RsUIGlobalWindowMgr.OnEvent_ShowHideBatchProcessingAfter += OnEvent_ShowHideBatchProcessingAfter;
        RsUIGlobalWindowMgr.OnEvent_PerformanceOption += OnEvent_PerformanceOption;
        RsUIMode.OnEvent_UIModeInit += OnEvent_UIModeInit;

        RsNetwork.Get.BasePreCommonRes += GameServer_BasePreCommonRes;
        RsNetwork.Get.BasePostCommonRes += GameServer_BasePostCommonRes;

        Application.logMessageReceivedThreaded += OnLogMessageReceivedThreaded;
    }

    void OnLogMessageReceivedThreaded(string logString, string stackTrace, LogType type)
    {
        // Exception 발생시 서버에 로그를 전송시켜준다
        if (type == LogType.Exception)
        {
            Write_ActionLog_Exception(logString, stackTrace);
        }
    }

    private DateTime lastSendTime = DateTime.UtcNow;

    public void Write_ActionLog_Exception(string logString, string stackTrace)
    {
        if ((DateTime.UtcNow - lastSendTime).TotalSeconds < 3.0)
            return;

        if (RsPlatformMgr.IsInstancing)
        {
            string subdata = string.Empty;
            if (string.IsNullOrEmpty(stackTrace) == false)
            {
                if (stackTrace.Length > 4096)
                {
                    subdata = stackTrace.Substring(0, 4096);
                }
                else
                {
                    subdata = stackTrace;
                }
                subdata = subdata.Replace("`", string.Empty);
            }
            RsPlatformMgr.Get.HttpPutLog(logString);
        }

        RsGlobalLocalDBMgr.Get.SaveExceptionXml(this.name, stackTrace, RsNetwork.CurrentRequestNames);

        lastSendTime = DateTime.UtcNow;
    }

    private Dictionary<string, DateTime> saveExceptionXmlDic = new Dictionary<string, DateTime>();


    void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }

        RsUIGlobalWindowMgr.OnEvent_CheckedLimitOption -= OnEvent_CheckedLimitOption;
        RsUIGlobalWindowMgr.OnEvent_CheckedLimitOption_Window -= OnEvent_CheckedLimitOption_Window;
        RsUIGlobalWindowMgr.OnEvent_ShowHideBatchProcessingAfter -= OnEvent_ShowHideBatchProcessingAfter;
        RsUIGlobalWindowMgr.OnEvent_PerformanceOption -= OnEvent_PerformanceOption;
        RsUIMode.OnEvent_UIModeInit -= OnEvent_UIModeInit;

        if (RsNetwork.IsInstancing)
        {
            RsNetwork.Get.BasePreCommonRes -= GameServer_BasePreCommonRes;
            RsNetwork.Get.BasePostCommonRes -= GameServer_BasePostCommonRes;
        }

        Application.logMessageReceivedThreaded -= OnLogMessageReceivedThreaded;
    }

    void Start()
    {
        RsNetwork.Get.RegisterDefaultPreCommonResponse(m_Instance.GameServer_PreCommonResult);
        RsNetwork.Get.RegisterDefaultPostCommonResponse(m_Instance.GameServer_PostCommonResult);
        RsNetwork.Get.RegisterRefreshGameData(RsRequest.OnRes_ResetDailyGameData);
    }

    void Update()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor && CurrentStatusIsPlaying && RsPlatformMgr.Get.TestGCSeconds > 0.0f)
        {
            testGCElapsedSeconds += Time.fixedDeltaTime;
            if (RsPlatformMgr.Get.TestGCSeconds < testGCElapsedSeconds)
            {
                testGCElapsedSeconds = 0.0f;
                Need_GC = true;
            }
        }

        texture_GCElapsedSeconds += Time.fixedDeltaTime;
        min_GCElapsedSeconds += Time.fixedDeltaTime;
        min_UnLoadElapsedSeconds += Time.fixedDeltaTime;

        if (IsGC_TextureDestroy == true && 10.0f < texture_GCElapsedSeconds)
        {
            Need_GC = true;
            Need_UnLoad = true;
            IsGC_TextureDestroy = false;
            texture_GCElapsedSeconds = 0.0f;
        }

        if (IsGC_RendererClippingByNGUI == true)
        {
            Need_UnLoad = true;
            IsGC_RendererClippingByNGUI = false;
        }

        if (IsGC_Tk2dMaterialMgr == true || IsGC_SkeletonDataMgr == true)
        {
            Need_GC = true;
            Need_UnLoad = true;
            IsGC_Tk2dMaterialMgr = false;
            IsGC_SkeletonDataMgr = false;
        }

        if (IsGC_RoomEdit == true)
        {
            Need_GC = true;
            IsGC_RoomEdit = false;
        }

		if (IsGC_UIModeInit == true)
		{
			Need_GC = true;
			Need_UnLoad = true;
			IsGC_UIModeInit = false;
		}

        if (Need_UnLoad == true && min_UnLoadElapsedSeconds > 1.0f)
        {
            Resources.UnloadUnusedAssets();
            Need_UnLoad = false;
            min_UnLoadElapsedSeconds = 0.0f;
        }

        if (Need_GC == true && min_GCElapsedSeconds > 1.0f)
        {
            System.GC.Collect();
            Need_GC = false;
            min_GCElapsedSeconds = 0.0f;
        }

        if (Input.GetKeyDown(KeyCode.Escape) == true && CurrentStatusIsSplashAfter == true)
        {
            UICamera.ClearAllTouch(UICamera.eClear.All);
            RsUITouchHider.HideAll();

            if (Constants.IsStartTutorial) return;

            // 최우선 제일위
            if (RsUIGlobalCommon.Get.ExecuteBackButton() == false)
            {
                // 우선
                if (RsUIBackButtonHandler.BlockExecuteBackButtonHandler == false && RsUIBackButtonHandler.ExecuteBackButtonHandler() == false)
                {
                    if (RsUIGlobalCommon.Get.IsHaveMsgBox(Ref_FreeBundleString.Game_Quit_Ask))
                    {
                        RsUIMessageBox msgBox = RsUIGlobalCommon.Get.GetMsgBox(Ref_FreeBundleString.Game_Quit_Ask);
                        if (null != msgBox)
                        {
                            msgBox.OnButtonCancel();
                        }
                    }
                    else
                    {
                        RsUIGlobalCommon.Get.MsgBox(Ref_FreeBundleString.Game_Quit_Ask, (msgBox, result) =>
                        {
                            if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit();
                        });
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
    }

    void SettingPlatformOption()
    {
        Screen.sleepTimeout = RsPlatformMgr.Get.SleepTimeout;

        // 메모리 종류 계산
        if (deviceMemTotal <= RsPlatformMgr.Get.SystemMemory_Low)
        {
            MemoryKind = eRsMemory.Low;
        }
        else if (deviceMemTotal < RsPlatformMgr.Get.SystemMemory_High)
        {
            MemoryKind = eRsMemory.Mid;
        }
        else
        {
            MemoryKind = eRsMemory.High;
        }

        ObjectPoolManager.UseSpawnPool = true;
        ObjectPoolManager.IsDestroyAllDespawned = RsPlatformMgr.Get.DestroyAllDespawned_Field && MemoryKind == eRsMemory.Low;
        ObjectPoolManager.UseCachingLoad = RsPlatformMgr.Get.UseCachingLoad;
        RsPrefabPool.UseSpawnPool = true;
        RsPrefabPool.IsDestroyAllDespawned = RsPlatformMgr.Get.DestroyAllDespawned_UI && MemoryKind == eRsMemory.Low;
        RsPrefabPool.UseCachingLoad = RsPlatformMgr.Get.UseCachingLoad;
        RsUILayout.IsDestroyAllDespawned = RsPlatformMgr.Get.DestroyAllDespawned_Layout && MemoryKind == eRsMemory.Low;
        RsUIPanelFieldBalloon.IsDestroyAllDespawned = RsPlatformMgr.Get.DestroyAllDespawned_Balloon && MemoryKind == eRsMemory.Low;

        Constants.UseSortingOrder = RsPlatformMgr.Get.UseSortingOrder;
        Constants.FpsLow = RsPlatformMgr.Get.FpsLow;
        Constants.FpsHigh = RsPlatformMgr.Get.FpsHigh;

        SkeletonRenderer.UseLateUpdateLimit = RsPlatformMgr.Get.UseLateUpdateLimit;

        // 네트워크 OS별 설정
        RsNetwork.RetryAllowSeconds = RsPlatformMgr.Get.RetryAllowSeconds;
        RsNetwork.RetryCount = RsPlatformMgr.Get.RetryCount;
        RsNetwork.RequestConnectionWaitSeconds = RsPlatformMgr.Get.RequestConnectionWaitSeconds;
        RsNetwork.UseNewProtocolParser = RsPlatformMgr.Get.UseNewProtocolParser;
        RsNetwork.DebugProtocolName = RsPlatformMgr.Get.DebugProtocolName;
        RsNetwork.DebugProtocolError = RsPlatformMgr.Get.DebugProtocolError;

        RsObjectHandler.ZValueAutoSettingGap = RsPlatformMgr.Get.ZValueAutoSettingGap;

        if (MemoryKind == eRsMemory.Low && RsPlatformMgr.Get.UseDestroyUIDrawCall)
        {
            UIDrawCall.UseInActiveList = false;
        }
        else
        {
            UIDrawCall.UseInActiveList = true;
        }

        if (MemoryKind == eRsMemory.Low && RsPlatformMgr.Get.UseDestroyUIPrefab)
        {
            RsUIGlobalWindowMgr.UseDestroyUIPrefab = true;
        }
        else
        {
            RsUIGlobalWindowMgr.UseDestroyUIPrefab = false;
        }

        // 우선순위 XmlFile Not Exist
        if (RsGlobalLocalDBMgr.IsOptionXmlExist == false)
        {
            if (MemoryKind == eRsMemory.Low)
            {
                RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON = RsPlatformMgr.Get.Default_MemLow_FpsHigh;
                RsGlobalLocalDBMgr.Get.GameOption.Set_High_Texture = RsPlatformMgr.Get.Default_MemLow_TexHigh;
            }
            else if (MemoryKind == eRsMemory.Mid)
            {
                RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON = RsPlatformMgr.Get.Default_MemMid_FpsHigh;
                RsGlobalLocalDBMgr.Get.GameOption.Set_High_Texture = RsPlatformMgr.Get.Default_MemMid_TexHigh;
            }
            else if (MemoryKind == eRsMemory.High)
            {
                RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON = RsPlatformMgr.Get.Default_MemHigh_FpsHigh;
                RsGlobalLocalDBMgr.Get.GameOption.Set_High_Texture = RsPlatformMgr.Get.Default_MemHigh_TexHigh;
            }
            RsGlobalLocalDBMgr.Get.SaveOption();
            RsGlobalLocalDBMgr.IsOptionXmlExist = true;
        }

        if (RsGlobalLocalDBMgr.Get.GameOption.Set_High_Texture)
        {
            RsLoadAsset.Quality = eBundleQuality.High;
            UIAtlas.AssetBundle_AtlasQuality = eUIAtlasQuality.High;
        }
        else
        {
            RsLoadAsset.Quality = eBundleQuality.Low;
            UIAtlas.AssetBundle_AtlasQuality = eUIAtlasQuality.Low;
        }

        RsUtil.UseFabricLog = RsPlatformMgr.Get.UseFabricLog;
        RsUtil.UseFabricProtocol = RsPlatformMgr.Get.UseFabricProtocol;
        RsUtil.UseFabricException = RsPlatformMgr.Get.UseFabricException;
        
        RsAssetBundlesMgr.AssetBundleUnloadWithDestroy = RsPlatformMgr.Get.AssetBundleUnloadWithDestroy;
    }

    private IEnumerator _VersionCheck()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SettingPlatformOption();
            RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._GetLoadingImage, true);
            GetLoadingImageReq req = new GetLoadingImageReq();
            yield return RsNetwork.Get.RequestValrinor<GetLoadingImageRes>(req, OnRes_GetLoadingImage, 0, false, 0, true);
            RsUIGlobalCommon.Get.SetActivePacketWaitPlatform(eRsLock._GetLoadingImage, false);
        }

        yield return null;
        eAssetBuldleLoadType loadType = RsLoadAsset.Instance.buildinfo.CurrentAssetBundleLoadType;
        if (loadType == eAssetBuldleLoadType.Resources_Prefab)
        {
            AddGameServerConnectTask();
        }
        else if (loadType == eAssetBuldleLoadType.Local_Bundle)
        {
            yield return StartCoroutine(RsLoadAsset.Instance.Init());
            
            AddGameServerConnectTask();

        }
        else
        {
            
            RsPatcher Patch = RsPatcher.Instance;
            yield return StartCoroutine(Patch.PatchCheck());
            bool allowCutomByte = false;
            allowCutomByte = false;
            RsGameDataMgr.CustomData = null;
            if (allowCutomByte)
            {
                string url = RsPlatformMgr.Get.CustomBytesUrl;
                if (string.IsNullOrEmpty(url) == false)
                {
                    yield return StartCoroutine(Patch.LoadCustomBytes(RsPlatformMgr.Get.CustomBytesUrl));
                }
            }

            if (Patch.EnableDownLoad)
            {
                if (Patch.DownLoadFileCount > 0)
                {
                    yield return StartCoroutine(Patch.PatchAsk());

                    // 용량체크
                    if (Patch.CheckDiskSpace())
                    {
                        AddGameServerConnectTask(Patch);
                    }
                    else
                    {
                        RsString.MsgBox(Ref_FreeBundleString.NOT_ENOUGH_STORAGE, (msgBox, result) =>
                        {
                            if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit();
                        });
                    }
                }
                else
                {
                    yield return StartCoroutine(RsLoadAsset.Instance.Init());
                    Patch.Finish();
                    AddGameServerConnectTask();
                }
            }
        }
    }

    private eCommonResponse OnRes_GetLoadingImage(Ref_CmdResult cmdResult, GetLoadingImageRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            CDLoading.Get.NGWordURL = data.bannedWordUrl;
            CDLoading.Get.LuckyBoxGuideUrl = data.luckyBoxGuideUrl;
            CDLoading.Get.ArticleInfos = data.loadingArticles;
            CDLoading.Get.ImageInfos = data.loadingImages;
            CDLoading.Get.SettingTipInfo();
            CDInducingImage.Get.ImageInfos = data.inducingImages;

            RsUtil.AllowTestData = data.isTestData;
            CDLoading.Get.UpdateVersoinText();
            if (data.loadingImages != null)
            {
                for (int i = 0; i < data.loadingImages.Count; ++i)
                {
                    LoadingImage loadingImage = data.loadingImages[i];
                    if(loadingImage == null || !loadingImage.isShow)
                    {
                        continue;
                    }
                    string url = RsUtil.GetProfileImageUrl(loadingImage.imageUrl, true);
                    if (null == RsUrlImageLoadManager.Get.GetCashingImage(url))
                    {
                        RsUrlImageLoadManager.Get.ReserveLoadImage(url);
                    }
                }
            }

            RsUIGlobalCommon.Get.SettingLoadingImage();

            return eCommonResponse.PassThrough;
        }

        return eCommonResponse.PassThrough;
    }

    void AddGameServerConnectTask(RsPatcher patcher = null)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // RawAtlas Unload 체크 대기시간
            if (MemoryKind == eRsMemory.Low)
            {
                RsTk2dMaterialMgr.UnLoadWaitSeconds = RsPlatformMgr.Get.RawRemoveSeconds_Low;
            }
            else if (MemoryKind == eRsMemory.Mid)
            {
                RsTk2dMaterialMgr.UnLoadWaitSeconds = RsPlatformMgr.Get.RawRemoveSeconds_Mid;
            }
            else if (MemoryKind == eRsMemory.High)
            {
                RsTk2dMaterialMgr.UnLoadWaitSeconds = RsPlatformMgr.Get.RawRemoveSeconds_High;
            }
            else
            {
                RsTk2dMaterialMgr.UnLoadWaitSeconds = RsPlatformMgr.Get.RawRemoveSeconds_Low;
            }

            // RawAtlas 동시로딩 갯수설정
            RsTk2dMaterialMgr.RawAsyncLoadingCount = RsPlatformMgr.Get.RawAsyncLoadingCount;
            if (RsTk2dMaterialMgr.RawAsyncLoadingCount > 0 && RsUtil.IsCanLoadAsync)
            {
                RsTk2dMaterialMgr.LoadType = RsTk2dMaterialMgr.eLoadType.Async;
            }
            else
            {
                RsTk2dMaterialMgr.LoadType = RsTk2dMaterialMgr.eLoadType.Normal;
            }

            // Atlas 사용유무 설정
            RsTk2dMaterialMgr.AllowMaterialForceUnLoad = RsPlatformMgr.Get.AllowMaterialForceUnLoad;
            RsTk2dMaterialMgr.AllowDestroyAssetMaterial = RsPlatformMgr.Get.AllowDestroyAssetMaterial;

            // NGUI Atlas Unload 체크 대기시간
            if (RsTk2dMaterialMgr.UnLoadWaitSeconds > 0)
            {
                RsUIAtlasMaterialMgr.UnLoadWaitSeconds = RsTk2dMaterialMgr.UnLoadWaitSeconds + 2.0f; // 2초의 여유시간을 추가해준다.
            }
            else
            {
                RsUIAtlasMaterialMgr.UnLoadWaitSeconds = 0.0f; // 0일 경우는 체크를 하지 않고 UnLoad
            }
        }

        List<RsTask_Base> taskConnect = new List<RsTask_Base>();

        if (patcher != null)
        {
            taskConnect.Add(new RsTask_AssetbundlePatch(patcher, 30000));
        }

        if (RsUtil.IsCanLoadAsync) taskConnect.Add(new RsTask_Enumerator(_ShaderLoading(), 100, 0));

        if ( RsUtil.IsCanLoadAsync && RsPlatformMgr.Get.UsePreLoading )
        {
            taskConnect.Add(new RsTask_Enumerator(_StartPreLoadingAsync(), 1, 0));
        }
        else
        {
            // 항상 처리를 타야함 Loading Process Value
            RsUIGlobalCommon.Get.SetResourceLoadingProgressValue(1.0f, true);
        }

        taskConnect.Add(new RsTask_GameStatus(eRsGameStatus.InitGame, 200, 1000));
        taskConnect.Add(new RsTask_GameStatus(eRsGameStatus.GameServerConnect, 100, 10000));

        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, taskConnect);
    }

    IEnumerator _ShaderLoading()
    {
        if (RsAssetBundlesMgr.AssetBundleManifestObject == null)
        {
            bool isMsgBoxClick = false;
            string errorValue = string.Format("Type={0}", (int)AssetBundleMgrErrorType.AssetBundleManifest);
            RsString.MsgBoxAddString(Ref_FreeBundleString.Patch_Failed, errorValue, (msgBox, result) =>
            {
                isMsgBoxClick = true;
                if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit();
            });
            while (!isMsgBoxClick) yield return null;
        }

        isBeginAssetBundleAll = true;
        RsUtil.BeginAssetBundleAll(RsPlatformMgr.Get.UseUIBundleUnLoad);

        yield return null;
    }

    IEnumerator _StartPreLoadingAsync()
    {
        RsSkeletonDataMgr.ClearAll();
        PreLoadingAsyncList = new List<RsTask_ResourcesLoadAsync>();

        #region Rendering L1 (State/Project/Depth Change)
        {
            RsTask_ResourcesLoadAsync loadAysnc = new RsTask_ResourcesLoadAsync(null, 100);
            loadAysnc.AddLoadInfoAll(eBundleNameType.sp_com01);
            PreLoadingAsyncList.Add(loadAysnc);
        }
        #endregion Rendering L1 (State/Project/Depth Change)

        #region Rendering L2 (Shader Change/Batching)
        {
            RsTask_ResourcesLoadAsync loadAsync = new RsTask_ResourcesLoadAsync(null, 300);
            loadAsync.AddLoadInfoAll(eBundleNameType.sp_girl01);
            loadAsync.AddLoadInfoAll(eBundleNameType.sp_boy01);
            loadAsync.AddLoadInfoAll(eBundleNameType.sp_ui, false);
            PreLoadingAsyncList.Add(loadAsync);
        }
        #endregion Rendering L2 (Shader Change/Batching)

        RsUIGlobalCommon.Get.ResourceLoadingTaskGroup(PreLoadingAsyncList.ToArray());
        yield return null;
    }

    IEnumerator _WaitPreLoadingAsync()
    {
        if (RsPlatformMgr.Get.UsePreLoading == false) yield break;

        while (PreLoadingAsyncList != null && PreLoadingAsyncList.Count > 0)
        {
            bool allComplete = true;
            for (int i = 0; i < PreLoadingAsyncList.Count; ++i)
            {
                RsTask_ResourcesLoadAsync loadAsyncTask = PreLoadingAsyncList[i];
                if (loadAsyncTask == null) continue;
                if (loadAsyncTask.CurrentStatus != RsTask_ResourcesLoadAsync.eStatus.Complete)
                {
                    allComplete = false;
                }
            }

            if (allComplete)
            {
                break;
            }
            yield return null;
        }

        yield return StartCoroutine(RsGlobalUserMgr.Get.ResourcesCashingProcess());

        while (RsSkeletonDataMgr.IsLoadFinished == false) yield return null;
    }

    void AddGameServerReConnectTask(RsPatcher patcher = null)
    {
        List<RsTask_Base> taskConnect = new List<RsTask_Base>();
        taskConnect.Add(new RsTask_Enumerator(SpawnFriendVisitManager(), 100, 0));
        taskConnect.Add(new RsTask_Enumerator(ResetTutorialManager(), 100, 0));
        taskConnect.Add(new RsTask_Enumerator(ResetNPCManager(), 100, 0));
        taskConnect.Add(new RsTask_GameStatus(eRsGameStatus.GameServerConnect, 100, 10000));
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, taskConnect);
    }

    #region PlayingStart    

    IEnumerator _PlayingStart()
    {
        if (SettingPlayerInfo())
        {
            float elapsedTimes = 0.0f;

            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                while (RsRequest.IsWaitExtraData)
                {
                    if (RsGameServerMessage.Get.IsHaveValue<FriendInfosGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<GoodsDiscountRateInfoGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<BlockingIdsGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<BlockerIdsGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<UserRequestResultGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<UserMarketSalesGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<FoodInfosGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<UserAchievementInfoGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<UserTutorialsGsm>()
                        && RsGameServerMessage.Get.IsHaveValue<TimelineInfoGsm>()
                        )
                    {
                        RsRequest.IsWaitExtraData = true;
                        break;
                    }
                    else
                    {
                        elapsedTimes += Time.unscaledDeltaTime;
                        if (elapsedTimes > 3.0f)
                        {
                            StringBuilder strBuilder = new StringBuilder();
                            strBuilder.Append("Login Extra Data Recv Failed !!");
                            if (!RsGameServerMessage.Get.IsHaveValue<GoodsDiscountRateInfoGsm>()) strBuilder.Append("\nGoodsDiscountRateInfoGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<FriendInfosGsm>()) strBuilder.Append("\nFriendInfosGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<BlockingIdsGsm>()) strBuilder.Append("\nBlockingIdsGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<BlockerIdsGsm>()) strBuilder.Append("\nBlockerIdsGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<UserRequestResultGsm>()) strBuilder.Append("\nUserRequestResultGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<UserMarketSalesGsm>()) strBuilder.Append("\nUserMarketSalesGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<FoodInfosGsm>()) strBuilder.Append("\nFoodInfosGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<UserAchievementInfoGsm>()) strBuilder.Append("\nUserAchievementInfoGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<UserTutorialsGsm>()) strBuilder.Append("\nUserTutorialsGsm");
                            if (!RsGameServerMessage.Get.IsHaveValue<TimelineInfoGsm>()) strBuilder.Append("\nTimelineInfoGsm");

                            RsUtil.Fabric_Exception("Login Extra Data Recv Failed !!", strBuilder.ToString());
                            RsRequest.IsWaitExtraData = false;
                            break;
                        }
                        yield return null;
                    }
                }

                RsGameServerMessage.Get.ExecuteLater<GoodsDiscountRateInfoGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<FriendInfosGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<BlockingIdsGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<BlockerIdsGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<UserRequestResultGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<UserMarketSalesGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<FoodInfosGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<UserAchievementInfoGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<UserTutorialsGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<TimelineInfoGsm>(true, true, eGSMExecuteKind.Immediate);
				RsGameServerMessage.Get.ExecuteLater<GuestBookInfoGsm>(true, true, eGSMExecuteKind.Immediate);   // 200243 방명록 개편

                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    RsNetValrinorMsg_Post.LoadUnreadMessage();
                }
            }

            RsTask_BillingInit BillingInit = new RsTask_BillingInit();
            StartCoroutine(BillingInit._DoTask());

            StartCoroutine(_SettingMyCharacter());

            RsGlobalLocalDBMgr.Get.GameOption.LastUserID = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            RsGlobalLocalDBMgr.Get.GameOption.IsLastServerNetwork = (RsNetwork.Kind != eRsNetworkKind.Client);

            #region GameOption
            SetAllowGift(RsGlobalUserMgr.Get.MyData.Profile.PresentAllowType);
            RsGlobalLocalDBMgr.Get.SaveOption();
            #endregion GameOption

            if (ObjectManager.instance != null)
            {
                if (RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON)
                {
                    ObjectManager.instance.SetWanderingLock(eRsWanderingLock.LowSpec, false);
                }
                else
                {
                    ObjectManager.instance.SetWanderingLock(eRsWanderingLock.LowSpec, true);
                }
            }

            // 200498 푸시알림 클라에서만 설정으로 바뀜
            RsLocalNotificationMgr.Get.SetPushAlarm();

            RsGlobalUserMgr.Get.MyData.Home.SettingCurrentField();
            RsGlobalUserMgr.Get.MyData.CurrentPosName = RsString.Get(Ref_GameString.Room_Name, RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldName);

            RsUIMode.Init(eRsUIMode.Room);
            RsUIMode.Begin(eRsUIMode.Room);

            RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false));
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.DynamicIsFirstSet | eRsSettingFieldOption.CallGC));

            // 튜토리얼 시작
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_MainTutorialStart(), 1000, 0));

            // 업적 정보 수신
            if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.Count < 10)
            {
                RsTask.Get.Request(RsRequest.GetAchievementMap(true), false, null, 100, 0); // true : 초기받기
            }
            else
            {
                RsTask.Get.Request(RsRequest.GetUserCollectionBookItems(true), false, null, 100, 0);
            }

            // Mission Check OpenLevel
            CDDailyMissionMain.Get.CheckMissionOpenLevel();

            // 펫 정보 수신
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsPetManager.Get.initMyHome(), 100, 0));

            // 200619 강아지 테이블 기반으로 강아지 추가
            RsTask.Get.AddTaskAtNext(new RsTask_NPCManagerInit());

			// 200810 내 집 방문 NPC 일정에 맞춰서 생성
			RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(SpawnFriendVisitManager(), 100, 0));


            IsPlayingStartEndTask = false;
            RsTask.Get.AddTaskAtLast(new RsTask_Enumerator(_PlayingStartEndTask(), 0, 0));

            #region 로그인 시퀀스 - 후반
            // 튜토리얼 보상과 추첨 NPC 정보가 데이터가 준비된 다음 진행되어야 함으로 TaskGroup으로 뺀다
            if (PlayingStartTaskGroup == null) PlayingStartTaskGroup = RsTaskGroup.MakeTaskGroup("PlayingStartGroup");
            if (PlayingStartTaskGroup.Begin("PlayingStart"))
            {
                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(_WaitMainTutorial(), 100, 0));

                // 200367 프로모션 OS별 추가작업
                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(RsPlatformMgr.Get._StartingPromotion(PlayingStartTaskGroup), 100, 0));

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_LoginBonus());
                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_LoginBonusMonthly());

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_AdPromotionLogin());

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(InitTempPetTooltip(), 100, 0));
                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(InitPerfumeNotice(), 100, 0));

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_GameStatus(eRsGameStatus.Playing, 1, 1000));

                PlayingStartTaskGroup.Play("PlayingStart");

                // 초기화가 이미 되어있으면 무시처리   
                if (!m_InitNoticeBar && RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    SettingNoticeBarProcess(true);
                }
            }
            #endregion 로그인 시퀀스 - 후반

            CDAvatarPreset.Get.ClearAvartDic();
        }
        else
        {
            RsString.MsgBoxOk("PlayerInfo Failed !!", (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.OK) CurrentStatus = eRsGameStatus.ReLogin;
            }
                );
        }
    }

    private void SetAllowGift(int type)
    {
        RsGlobalLocalDBMgr.Get.GameOption.Allow_Gift = (CDGameOption.ALLOW_GIFT)(type == -1 ? (int)CDGameOption.ALLOW_GIFT.TYPE_1 : type);
    }

    IEnumerator _SettingMyCharacter()
    {
        #region Player Char Setting
        RsObjectHandler roomCharHandler = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);
        if (roomCharHandler != null)
        {
            roomCharHandler.SpawnObject();
        }
        #endregion Player Char Setting

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsKaKaoFriendInfo.Get.Clear();
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                StartCoroutine(RsPlatformMgr.Get.SetKaKaoFriendInfosWhenStartProcess());
            }
            else
            {
                RsKaKaoFriendInfo.Get.IsResponseDone = true;
            }

            StartCoroutine(RsRequestEtcData._RequestEtcData_Login());
            StartCoroutine(RsPlatformMgr.Get.GetTodayKakaoSharePromotions());
            RsPlatformMgr.Get.CheckKakaoPlusFriend();
        }
        else
        {
            // 상점 및 행사 NPC에서 판매하는 상품 정보 요청
            StartCoroutine(RsRequest._GetShopNpc_GoodsList());
            RsRequestEtcData.IsRequestEtcData_Login = true;
        }
        
        yield return null;
    }

    IEnumerator _MainTutorialStart()
    {
        // 튜토리얼 시작
        if (CameraCtrl.instance != null)
            CameraCtrl.instance.init();

        if (CameraCtrl.instance != null)
            CameraCtrl.instance.initGridMaker();

        if (RsNGWordMgr.Get != null)
        {
            RsNGWordMgr.Get.init();
        }

        SetFrame();

        CurrentStatus = eRsGameStatus.PlayingTutorial;

        if (RsTutorialManager.GET != null && RsTutorialManager.GET.Init())
        {
            RsTutorialManager.GET.InitTutorial();
        }
        
        yield break;
    }

    // note: 로그인 시퀀스 실행 후 마지막 단계
    IEnumerator _PlayingStartEndTask()
    {
        IsPlayingStartEndTask = true;
        yield break;
    }

    IEnumerator _WaitMainTutorial()
    {
        if (Get.IsStartFromLogin)
        {
            while (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom == false
              || RsUIMode.Current != eRsUIMode.Room
              || IsPlayingStartEndTask == false) yield return null;
        }

        while (RsRequest.IsRequest_GetShopNpc_GoodsList == false
            || RsRequestEtcData.IsRequestEtcData_Login == false
            || RsKaKaoFriendInfo.Get.IsResponseDone == false) yield return null;
    }

    #endregion PlayingStart

    #region Game Server Common Response

    public eCommonResponse GameServer_PreCommonResult(Type resType, Ref_CmdResult cmdResult, List<string> subParams, bool useRetry)
    {
        // 응답 결과를 튜토리얼에 저장
        if (cmdResult == Ref_CmdResult.SUCCESS && Constants.IsStartTutorial && RsTutorialManager.GET != null)
        {
            RsTutorialManager.GET.SetResStatus(resType, cmdResult);
        }

        return eCommonResponse.NextExecute;
    }

    public void GameServer_PostCommonResult(Type resType, Ref_CmdResult cmdResult, List<string> subParams, bool useRetry)
    {
        if (cmdResult == Ref_CmdResult.INVALID_SESSION_USER_ID)
        {
            RsString.MsgBox(Ref_FreeBundleString.Login_Conflict, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit();
            }
                );
        }
        else if (cmdResult == Ref_CmdResult.GAMESERVER_CALLBACK_TIMEOUT)
        {
            RsUtil.Fabric_Exception(string.Format("GameServerError [ {0} ]", resType.ToString()), string.Format("cmdResult = {0}", cmdResult));
        }
        else if (cmdResult == Ref_CmdResult.SERVER_MAINTENANCE)
        {
            if (subParams != null && subParams.Count > 0)
            {
                RsString.MsgBoxAddString(Ref_FreeBundleString.NZGameServer_Maintenance, string.Format("\n{0}", subParams[0]), (msgBox, result) =>
                {
                    if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit();
                }
                );
            }
            else
            {
                RsString.MsgBox(Ref_FreeBundleString.NZGameServer_Maintenance, (msgBox, result) =>
                {
                    if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit();
                }
                );
            }
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS && cmdResult != Ref_CmdResult.REFRESHED_GAME_DATA)
        {
            DBC_CmdResult cmdResultData = null;
            if (RsGameDataMgr.IsInstancing || RsGameDataMgr.m_IsDBCLoadComplete)
            {
                cmdResultData = DBC_CmdResult.GetData((int)cmdResult, false);
            }

            Type_CmdResultAction resultAction = Type_CmdResultAction.ReLogin;
            if (cmdResultData != null)
            {
                resultAction = cmdResultData.ResultAction;
            }

            if (resultAction != Type_CmdResultAction.None)
            {
                RsUtil.Fabric_Exception_AddString(string.Format("GameServerError [ {0} ]", resType.ToString()), string.Format("cmdResult = {0}", cmdResult), string.Format("_{0}", cmdResult.ToString()));
            }

            StartCoroutine(_GameServerError(cmdResult, subParams, resultAction));
        }
    }

    private IEnumerator _GameServerError(Ref_CmdResult cmdResult, List<string> subParams, Type_CmdResultAction resultAction)
    {
        if (resultAction == Type_CmdResultAction.None) yield break;

        bool isWaitMsgBox = true;
        RsString.MsgBox(Ref_FreeBundleString.NZGameServer_Error, (msgBox, result) =>
        {
            isWaitMsgBox = false;
        }
        , (int)cmdResult);
        while (isWaitMsgBox) yield return null;

        if (resultAction == Type_CmdResultAction.ReConnect)
        {
            CurrentStatus = eRsGameStatus.ReConnect;
        }
        else if (resultAction == Type_CmdResultAction.ReLogin)
        {
            CurrentStatus = eRsGameStatus.ReLogin;
        }
    }

    private void GameServer_BasePreCommonRes(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry)
    {
        if (CurrentStatusIsPlaying)
        {
            if (resValrinorSubInfo != null && resValrinorSubInfo.changeQuest != null)
            {
                RsGlobalUserMgr.Get.MyData.Quest.SetQuestInfo(resValrinorSubInfo.changeQuest);
            }

            if (resBase != null && resBase.ChangeQuestDict != null && resBase.ChangeQuestDict.Count > 0)
            {
                RsGlobalUserMgr.Get.MyData.Quest.SetQuestInfo(resBase.ChangeQuestDict);
            }

            if (resBase != null && resBase.ChangeAchievementDict != null && resBase.ChangeAchievementDict.Count > 0)
            {
                RsGlobalUserMgr.Get.MyData.Achievement.SetAchievementInfo(resBase.ChangeAchievementDict, true);
            }

            if (resValrinorSubInfo != null && resValrinorSubInfo.changeAchieve != null && resValrinorSubInfo.changeAchieve.Count > 0)
            {
                RsGlobalUserMgr.Get.MyData.Achievement.SetAchievementInfo(resValrinorSubInfo.changeAchieve, true);
            }

            if (resBase != null && resBase.LevelUpInfo != null) CDHudDisplay.SettingBegin(false, false, true, false, true);

            if(resValrinorSubInfo != null && resValrinorSubInfo.levelUpInfos != null && resValrinorSubInfo.levelUpInfos.Count > 0)
            {
                for(int i=0; i<resValrinorSubInfo.levelUpInfos.Count; ++i)
                {
                    LevelUpInfo info = resValrinorSubInfo.levelUpInfos[i];
                    if (info == null) continue;
                    RsAppsFlyer.TrackEvent_LevelUp(info.level);
                }
                CDHudDisplay.SettingBegin(false, false, true, false, true);
            }

            // 200555 데일리 미션
            if (resBase != null && resBase.changeDailyMissionInfo != null) CDDailyMissionMain.Get.DataInit(resBase.changeDailyMissionInfo);
            if (resValrinorSubInfo != null && resValrinorSubInfo.changeDailyMissionInfo != null) CDDailyMissionMain.Get.DataInit(resValrinorSubInfo.changeDailyMissionInfo);
        }
    }

    private void GameServer_BasePostCommonRes(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry)
    {
        if (CurrentStatusIsPlaying)
        {
            if (resBase != null && resBase.ChangeQuestDict != null && resBase.ChangeQuestDict.Count > 0)
            {
                if (RsUIMode.WindowRoomQuest.IsShowWindow && RsUIMode.WindowRoomQuest.IsListOpenState())
                {
                    RsUIMode.WindowRoomQuest.UpdateQuestList();
                }

                if (RsUIMode.WindowQuestMain.IsShowWindow)
                {
                    RsUIMode.WindowQuestMain.UpdateQuestInfo();
                }
            }

            if (resValrinorSubInfo != null && resValrinorSubInfo.changeQuest != null && resValrinorSubInfo.changeQuest.Count > 0)
            {
                if (RsUIMode.WindowRoomQuest.IsShowWindow && RsUIMode.WindowRoomQuest.IsListOpenState())
                {
                    RsUIMode.WindowRoomQuest.UpdateQuestList();
                }

                if (RsUIMode.WindowQuestMain.IsShowWindow)
                {
                    RsUIMode.WindowQuestMain.UpdateQuestInfo();
                }
            }

            if (RsGlobalUserMgr.IsInstancing && RsGlobalUserMgr.Get != null && RsGlobalUserMgr.Get.MyData != null)
                RsGlobalUserMgr.Get.MyData.Quest.UpdateStepTypeGiveItem();

            if (resBase != null && resBase.ChangeAchievementDict != null && resBase.ChangeAchievementDict.Count > 0)
            {
                if (RsUIMode.WindowAchievementMain.IsShowWindow && RsUIMode.WindowAchievementMain.IsListOpenState())
                {
                    RsUIMode.WindowAchievementMain.UpdateAchieveList();
                }
            }

            if (resValrinorSubInfo != null && resValrinorSubInfo.changeAchieve != null && resValrinorSubInfo.changeAchieve.Count > 0)
            {
                if (RsUIMode.WindowAchievementMain.IsShowWindow && RsUIMode.WindowAchievementMain.IsListOpenState())
                {
                    RsUIMode.WindowAchievementMain.UpdateAchieveList();
                }
            }

            if (resBase != null && resBase.LevelUpInfo != null) CDLevelUpResult.Get.ShowLevelUpInfo(resBase.LevelUpInfo);
            if (resValrinorSubInfo != null && resValrinorSubInfo.levelUpInfos != null) CDLevelUpResult.Get.ShowLevelUpInfo(resValrinorSubInfo.levelUpInfos);

            // 200555 데일리 미션
            if (resBase != null && resBase.changeDailyMissionInfo != null) CDDailyMissionMain.Get.DataInit(resBase.changeDailyMissionInfo);
            if (resValrinorSubInfo != null && resValrinorSubInfo.changeDailyMissionInfo != null) CDDailyMissionMain.Get.DataInit(resValrinorSubInfo.changeDailyMissionInfo);
        }
    }

    #endregion Game Server Common Response

    private void ResetLocalDatas()
    {
        string optionPath = Constants.FILE_GAMEOPTION;
        if (File.Exists(optionPath))
        {
            File.Delete(optionPath);
        }
    }

    #region Demo

    public void OnEvent_CheckedLimitOption(eRsUILimitOption checkedOption)
    {
        if ((checkedOption & eRsUILimitOption.LoginDevice) == eRsUILimitOption.LoginDevice && CurrentStatusIsAssetBundleAfter)
        {
            RsString.MsgBox(Ref_MessageBox.Guest_User_Cannot_Open, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.OK)
                {
                    RsUIMode.Begin(eRsUIMode.Setting_main, RsUIMode.eOption.useWindowTask);
                }
            });
        }
    }

    public void OnEvent_CheckedLimitOption_Window(eRsUILimitOption checkedOption, eRsWindowType windowType)
    {
        if (checkedOption != eRsUILimitOption._None && windowType == eRsWindowType.popup_CheatConsole)
        {
            RsUIGlobalCommon.Get.IsShowFps = !RsUIGlobalCommon.Get.IsShowFps;
        }
    }

    private void OnEvent_ShowHideBatchProcessingAfter(string keyName, RsUIModeArgs batchEventArgs)
    {
        if (batchEventArgs == null) return;

        if (batchEventArgs.CurrentMode == eRsUIMode.Room)
        {
            CDHudDisplay.SettingEnd();
            if (RsUIPanelResultObjMgr.Get != null && CDHudDisplay.Get != null)
            {
                if (RsUIPanelResultObjMgr.Get.GetResultObjectCount(Ref_RewardType.EXP) <= 0)
                {
                    CDHudDisplay.Get.LevelInfo.OnResultObjectIsZero();
                }

                if (RsUIPanelResultObjMgr.Get.GetResultObjectCount(Ref_RewardType.GOLD) <= 0)
                {
                    CDHudDisplay.Get.Gold.OnResultObjectIsZero();
                }

                if (RsUIPanelResultObjMgr.Get.GetResultObjectCount(Ref_RewardType.CASH) <= 0)
                {
                    CDHudDisplay.Get.Cash.OnResultObjectIsZero();
                }

                if (RsUIPanelResultObjMgr.Get.GetResultObjectCount(Ref_RewardType.HEART) <= 0)
                {
                    CDHudDisplay.Get.Heart.OnResultObjectIsZero();
                }
            }

            if (RsGlobalUserMgr.IsInstancing)
            {
                RsGlobalUserMgr.Get.FriendData.Home.ClearField();
            }

            CDEditMode.Get.EditField.ClearAll();
            CDEditMode.Get.EditInventory.ClearAll();
            CDEditMode.Get.EditCharactrEquip.Clear();

            // UI 처리용 Scroll View 초기화

            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Achievement_main);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Book_Main);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Book_NPC_Lock_Info);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Dressroom_main);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Dye_Main);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Friend_home_main);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Market_Main);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.invenroty_popup_info);
            RsUIGlobalWindowMgr.Get.ClearLayoutScrollView(eRsWindowType.Request_main);
            

            if (RsUILayout.IsDestroyAllDespawned == true)
            {
                RsUILayout.DestroyAllDespawned(true);
            }
        }
    }

    private void OnEvent_PerformanceOption(eRsPerformanceOption prevOption, eRsPerformanceOption newOption)
    {
        bool prevAlpha = ((prevOption & eRsPerformanceOption.BackgroundHide) == eRsPerformanceOption.BackgroundHide);
        bool prevFieldObject = ((prevOption & eRsPerformanceOption.FieldObjectHide) == eRsPerformanceOption.FieldObjectHide);
        bool prevSkeletonUpdateStop = ((prevOption & eRsPerformanceOption.SkeletonUpdateStop) == eRsPerformanceOption.SkeletonUpdateStop);
        bool prevObjectMove = ((prevOption & eRsPerformanceOption.ObjectMoveStop) == eRsPerformanceOption.ObjectMoveStop);

        bool newAlpha = ((newOption & eRsPerformanceOption.BackgroundHide) == eRsPerformanceOption.BackgroundHide);
        bool newFieldObject = ((newOption & eRsPerformanceOption.FieldObjectHide) == eRsPerformanceOption.FieldObjectHide);
        bool newObjectMove = ((newOption & eRsPerformanceOption.ObjectMoveStop) == eRsPerformanceOption.ObjectMoveStop);

        if (prevAlpha != newAlpha)
        {
            RsTk2dMaterialMgr.IsAllowUnRegister = false;
            if (RsFieldTileMgr.Get != null)
            {
                RsFieldTileMgr.Get.gameObject.SetActive(!newAlpha);
            }
            RsTk2dMaterialMgr.IsAllowUnRegister = true;

            if (!newAlpha)
            {
                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Background);
            }
        }

        if (prevFieldObject != newFieldObject)
        {
            RsTk2dMaterialMgr.IsAllowUnRegister = false;
            if (ObjectManager.instance != null)
            {
                ObjectManager.instance.SetObjectActiveAll(!newFieldObject);
            }

            RsObjectHandler.SetOcclusionByUI(newFieldObject);
            
            if (RsUIPanelFieldBalloon.Get != null)
            {
                RsUIPanelFieldBalloon.Get.gameObject.SetActive(!newFieldObject);
            }

            RsTk2dMaterialMgr.IsAllowUnRegister = true;
            
            if (!newFieldObject)
            {
                StartCoroutine(_SettingDepthByOcclutionUI());
            }
        }

        if (prevObjectMove != newObjectMove)
        {
            if (ObjectManager.instance != null)
            {
                ObjectManager.instance.SetWanderingLock(eRsWanderingLock.UIPerformance, newObjectMove);
            }
        }
    }

    public void OnEvent_UIModeInit(eRsUIMode initMode)
    {
        if (RsPanoramaManager.GET != null)
        {
            RsPanoramaManager.GET.PanoramaOff();
        }
    }

    private IEnumerator _SettingDepthByOcclutionUI()
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForEndOfFrame();
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
    }

    // 200397 테스트용 공지 추가
    public bool IsAllowSimpleNotice = true;
    int[] m_NoticeSequences = new int[(int)eSimpleNoticeType.Max];
    enum eSimpleNoticeType
    {
        Immediate,
        Schedule,
        Max
    }

    #endregion Demo

    public void SettingNoticeBarProcess(bool enable)
    {
        if (RsPlatformMgr.Get.UseSimpleNotice)
        {
            if (!enable)
            {
                if (NoticeBarProcess_Coroutine != null)
                {
                    StopCoroutine(NoticeBarProcess_Coroutine);
                    NoticeBarProcess_Coroutine = null;
                }
            }
            else
            {
                if(NoticeBarProcess_Coroutine != null)
                {
                    StopCoroutine(NoticeBarProcess_Coroutine);
                }
                NoticeBarProcess_Coroutine = StartCoroutine(_NoticeBarProcess());
            }
        }
        else
        {
            if (NoticeBarProcess_Coroutine != null)
            {
                StopCoroutine(NoticeBarProcess_Coroutine);
                NoticeBarProcess_Coroutine = null;
            }
        }
            
    }

    private IEnumerator _NoticeBarProcess()
    {
        m_InitNoticeBar = true;

        for (int i = 0; i < m_NoticeSequences.Length; ++i) m_NoticeSequences[i] = 0;
        while (true)
        {
            while (!CurrentStatusIsPlaying)
            {
                yield return null;
            }

            if (RsNetwork.Kind != eRsNetworkKind.Valrinor)
            {
                m_InitNoticeBar = false; //200851 CDHelpInquiry의 Deactivate에서 초기화가 되지 않아 이곳으로 변경
                NoticeBarProcess_Coroutine = null;
                yield break;
            }

            yield return new WaitForSeconds(60.0f);

            if (!RsPlatformMgr.Get.UseSimpleNotice) yield break;
            if (IsAllowSimpleNotice)
            {
                RsTask.Get.Request(_GetSimpleNotice(), false, null, 100, 0);
            }
        }
    }

    IEnumerator _GetSimpleNotice()
    {
        GetSimpleNoticeReq req = new GetSimpleNoticeReq();
        yield return RsNetwork.Get.RequestValrinor<GetSimpleNoticeRes>(req, Res_GetSimpleNotice);
    }

    eCommonResponse Res_GetSimpleNotice(Ref_CmdResult cmdResult, GetSimpleNoticeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            if (ShowNoticeBar(res.immediatelyNotice, eSimpleNoticeType.Immediate)) return eCommonResponse.PassThrough;
            if (ShowNoticeBar(res.scheduledNotice, eSimpleNoticeType.Schedule)) return eCommonResponse.PassThrough;
        }
        else if (cmdResult == Ref_CmdResult.INVALID_SESSION_USER_ID)
        {
            return eCommonResponse.NextExecute;
        }

        return eCommonResponse.PassThrough;
    }

    bool ShowNoticeBar(SimpleNotice notice, eSimpleNoticeType type)
    {
        if (notice == null) return false;

        int prevSeq = m_NoticeSequences[(int)type];
        if (prevSeq == notice.seq) return false;

        if (null != RsUIGlobalCommon.Get.WindowNoticeBar)
        {
            RsUIGlobalCommon.Get.WindowNoticeBar.SetNotice(notice.content, notice.endTime, (eSimpleNoticeType.Schedule == type));
        }

        m_NoticeSequences[(int)type] = notice.seq;
        return true;
    }

	private IEnumerator SpawnFriendVisitManager()
	{
		if (null != RsFriendAvatarManager.GET)
		{
			RsFriendAvatarManager.GET.init();
		}
		yield break;
	}

    private IEnumerator InitPerfumeNotice()
    {
        RsGlobalUserMgr.Get.MyData.Perfume.Init();
        yield break;
    }

    // 200085 서버에서 touch Lock 처리로 네트워크 끊어진 이후에 들어오지 않아서 Lock걸린 상태를 유지하고 스킵
    // 빈 데이터가 넘어 오고 있는 것에 대한 막음 처리 Response를 못 받음
    private IEnumerator ResetTutorialManager()
    {
        if (null != RsTutorialManager.GET)
        {
            RsTutorialManager.GET.ResetByReconnect();
        }
        yield break;
    }

    private IEnumerator ResetNPCManager()
    {
        if (null != RsNPCManager.Get)
        {
            RsNPCManager.Get.DespawnEveryNPC();
        }
        yield break;
    }

    private IEnumerator InitNGWordMgr()
    {
        if (null != RsNGWordMgr.Get)
        {
            RsNGWordMgr.Get.init();
        }
        yield break;
    }

	private IEnumerator InitTempPetTooltip()
	{
		if (null != RsUIMode.WindowMainMenu && RsUIMode.WindowMainMenu.IsShowWindow)
		{
			RsUIMode.WindowMainMenu.ShowTempPetEventTooltip();
		}

		yield break;
	}

    public IEnumerator _FieldPrefabLoading(CDField currentField, eRsSettingFieldOption option, RsProgressPrint print)
    {
        if (RsFieldTileMgr.Get == null || RsFieldTileMgr.Get.FieldID != currentField.Field_ID)
        {
            if (RsFieldTileMgr.Get != null)
            {
                RsObjectHandler.StopAllCoroutinesInDic();
                int removeID = RsFieldTileMgr.Get.FieldID;
                DestroyObject(RsFieldTileMgr.Get.gameObject);
                
                if (print != null) print.Output(0.1f);

                DBC_FieldList removeField = DBC_FieldList.GetData(removeID);
                if (removeField != null)
                {
                    RsLoadAsset.Instance.UnloadAssetBundle(eBundleNameType.Field.ToString());

                    if ((option & eRsSettingFieldOption.DestoryAllDespawned) == eRsSettingFieldOption.DestoryAllDespawned)
                    {
                        if (ObjectPoolManager.instance != null && ObjectPoolManager.IsDestroyAllDespawned == true)
                        {
                            ObjectPoolManager.instance.DestroyAllDespawned();
                        }

                        if (RsPrefabPool.IsInstancing && RsPrefabPool.IsDestroyAllDespawned == true)
                        {
                            RsPrefabPool.Get.DestroyAllDespawned();
                        }

                        if (RsUILayout.IsDestroyAllDespawned == true)
                        {
                            RsUILayout.DestroyAllDespawned(false);
                        }
                        
                        if (print != null) print.Output(0.2f);
                        yield return new WaitForEndOfFrame();
                    }

                    if ((option & eRsSettingFieldOption.DestroyAllDespawnedBalloon) == eRsSettingFieldOption.DestroyAllDespawnedBalloon)
                    {
                        if (RsUIPanelFieldBalloon.Get != null)
                        {
                            RsUIPanelFieldBalloon.Get.DestroyAllDespawned();
                        }
                    }
                    
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();

                    if (print != null) print.Output(0.3f);

                    if (RsPlatformMgr.Get.FieldChangeWaitSeconds > 0.0f && MemoryKind == eRsMemory.Low)
                    {
                        float remainSeconds = RsPlatformMgr.Get.FieldChangeWaitSeconds;
                        while (remainSeconds > 0.0f)
                        {
                            if (remainSeconds > 1.0f)
                            {
                                yield return new WaitForSeconds(1.0f);
                            }
                            else
                            {
                                yield return new WaitForSeconds(remainSeconds);
                            }
                            remainSeconds -= 1.0f;
                            if (print != null) print.Output(0.3f + 0.4f * (1.0f - remainSeconds/RsPlatformMgr.Get.FieldChangeWaitSeconds));
                            yield return new WaitForEndOfFrame();   // Note: Key Touch Error 임시 방어코드
                        }
                    }

                    if (print != null) print.Output(0.7f);
                    yield return new WaitForEndOfFrame();   // Note: Key Touch Error 임시 방어코드
                    RsUtil.BeginAssetBundle(eBundleNameType.Field);
                }
            }

            DBC_FieldList fieldList = DBC_FieldList.GetData(currentField.Field_ID);
            if (fieldList != null)
            {
                Instantiate(RsUtil.ResourcesLoad(fieldList.FieldPrefabName, eBundleNameType.Field, false));

                if (string.IsNullOrEmpty(fieldList.BGMPrefabName) == false)
                {
                    GameObject go = RsUtil.PrefabToGameObject(fieldList.BGMPrefabName, eBundleNameType.BGM, false);
                    if (go != null)
                    {
                        RsBGMPlay bgmPlay = go.GetComponent<RsBGMPlay>();
                        bgmPlay.Play();
                    }
                }
            }

            if (print != null) print.Output(1.0f);
        }
    }
    #region Global App Quit
#if UNITY_ANDROID
    public void RestartAppForAOS()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass intentObj = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass pendingIntentObj = new AndroidJavaClass("android.app.PendingIntent");

        AndroidJavaObject execIntent;
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        string packageName = context.Call<string>("getPackageName");
        AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");

        execIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);

        AndroidJavaObject appLauncherEventContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject PendingIntent = pendingIntentObj.CallStatic<AndroidJavaObject>("getActivity", appLauncherEventContext, 123456, execIntent, pendingIntentObj.GetStatic<int>("FLAG_CANCEL_CURRENT"));

        // android.App.AlarmManager
        AndroidJavaClass alarmManager = new AndroidJavaClass("android.app.AlarmManager");
        AndroidJavaClass system = new AndroidJavaClass("java.lang.System");
        AndroidJavaObject am = currentActivity.Call<AndroidJavaObject>("getSystemService", "alarm");
        long reqtime = system.CallStatic<long>("currentTimeMillis") + 100;
        am.Call("set", alarmManager.GetStatic<int>("RTC"), reqtime, PendingIntent);
        // android.System
        system.CallStatic("exit", 0);
    }
#endif
    #endregion
    public string dataVersion { get { return mDataVersion; } set { mDataVersion = value; } }

    protected string mDataVersion = string.Empty;

    [Conditional("UNITY_EDITOR"), Conditional("SERVER_ALPHA"), Conditional("SERVER_DEV"), Conditional("SERVER_DEV_QA"), Conditional("SERVER_QA"), Conditional("SERVER_QA2")]
    protected void InitstartTime()
    {
        startTime = Time.realtimeSinceStartup;
    }

    #region LoginTest
    public class TestLogin
    {
        public Login2Res data;
    }
    #endregion

}
