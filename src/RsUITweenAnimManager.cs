/*
 * Holds the serialized tween presets for buttons, popup widgets and custom self animations, and
 * serves them by name through one dictionary per category. Awake copies the three arrays into the
 * dictionaries and marks every copied entry as removable. Each Get...Data lookup clears that mark
 * on the entry it returns, and forceMake adds entries that are missing. DicToArray then writes
 * back only the entries whose mark was cleared, so presets not looked up since the last ArrayToDic
 * can drop out of the arrays. In play mode, one instance is built from a bundled prefab on first
 * access and kept across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class RsUITweenAnimManager : RsMonoSingleton
{
    #region Singleton

    /// <summary>
    /// Only this field is read by IsInstancing and Get while the application is playing; the editor
    /// field covers edit mode.
    /// </summary>
    private static RsUITweenAnimManager m_InstancePlaying; // play instance
    private static RsUITweenAnimManager m_InstanceEditor; // editor instance

    /// <summary>
    /// Get checks this flag before building an instance, and OnApplicationQuit clears it, so a late
    /// access during shutdown does not spawn a new manager.
    /// </summary>
    public static bool m_IsAllowMakePlaying = true;
    public static bool m_IsAllowMakeEditor = true;

    #endregion

    #region datas_for_Button

    /// <summary>
    /// This is the serialized source that ArrayToDic reads from and DicToArray rebuilds.
    /// </summary>
    public RsUITweenButtonData[] UITweenButtonDatas;

    #endregion

    #region datas_for_Widget

    public RsUITweenWidgetData[] UITweenWidgetDatas;

    #endregion

    #region datas_for_Custom

    public RsUITweenSelfData[] UITweenCustomDatas;

    #endregion

    #region dics

    /// <summary>
    /// These maps are keyed by TweenName. They are filled by ArrayToDic and extended by the getters
    /// with forceMake, and they are the only place the getters look.
    /// </summary>
    Dictionary<string, RsUITweenButtonData> UITweenButtonDataDic = new Dictionary<string, RsUITweenButtonData>();
    Dictionary<string, RsUITweenWidgetData> UITweenWidgetDataDic = new Dictionary<string, RsUITweenWidgetData>();
    Dictionary<string, RsUITweenSelfData> UITweenCustomDataDic = new Dictionary<string, RsUITweenSelfData>();

    #endregion

    // editor_key
    const string strEditorInstanceKey = "RsUITweenAnimManager.instanceEditor.Key";

    /// <summary>
    /// Set when a getter creates a new entry, by CheckDirty, or by DicToArray when it finds an
    /// entry still marked for removal. A true value makes DicToArray rebuild the arrays, and the
    /// rebuild resets it to false.
    /// </summary>
    public bool IsDirty = false;

    /// <summary>
    /// Reports whether an instance exists for the current mode without creating one, unlike Get.
    /// </summary>
    public static bool IsInstancing
    {
        get
        {
            if (Application.isPlaying && m_InstancePlaying != null)
            {
                return true;
            }
            else if (!Application.isPlaying && m_InstanceEditor != null)
            {
                return true;
            }

            return false;
        }
    }

    // instance가 없다면 열심히 찾아서 할당해줌.
    public static RsUITweenAnimManager Get
    {
        // Outside play mode this always yields null, even when the editor instance is set.
        get
        {
            if (Application.isPlaying)
            {
                // A new instance is made only when none exists, creation is still allowed, and the
                // global status reports the asset bundle stage has been reached; otherwise the
                // current value, possibly null, is returned.
                if (null == m_InstancePlaying && m_IsAllowMakePlaying && RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter)
                {
                    // [AssetBundle] Resources.Load 차단
                    GameObject managerObject = RsUtil.PrefabToGameObject("Singleton/RsUITweenAnimManager", eBundleNameType.Singleton_UITweenAnim);
                    if (managerObject != null)
                    {
                        m_InstancePlaying = managerObject.GetComponent<RsUITweenAnimManager>();

                        // Keeps the manager alive across scene loads, so the prefab is loaded only
                        // once per play session.
                        DontDestroyOnLoad(managerObject);
                    }
                }

                return m_InstancePlaying;
            }

            return null;
        }
    }

    /// <summary>
    /// Clears the creation flag for the current mode first, so nothing recreates the manager while
    /// objects are torn down.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (Application.isPlaying)
        {
            m_IsAllowMakePlaying = false;
        }
        else
        {
            m_IsAllowMakeEditor = false;
        }

        if (m_InstancePlaying == this)
        {
            m_InstancePlaying = null;
        }

        if (m_InstanceEditor == this)
        {
            m_InstancePlaying = null;
        }
    }

    public void OnDestroy()
    {
        if (m_InstancePlaying == this)
        {
            m_InstancePlaying = null;
        }

        if (m_InstanceEditor == this)
        {
            m_InstancePlaying = null;
        }
    }

    /// <summary>
    /// Rebuilds all three dictionaries from the arrays. When two entries share a TweenName, the
    /// first one wins. Every non-null entry is marked removable, including any duplicate left out
    /// of the dictionary.
    /// </summary>
    public void ArrayToDic()
    {
        UITweenButtonDataDic.Clear();
        if (UITweenButtonDatas != null)
        {
            for (int i = 0; i < UITweenButtonDatas.Length; i++)
            {
                if (UITweenButtonDatas[i] != null)
                {
                    // For example, with entries A and A2 both named "x", only A is stored. A2 is
                    // still marked on the next line, and it will not be written back by
                    // DicToArray.
                    if (!UITweenButtonDataDic.ContainsKey(UITweenButtonDatas[i].TweenName))
                    {
                        UITweenButtonDataDic.Add(UITweenButtonDatas[i].TweenName, UITweenButtonDatas[i]);
                    }
                    // This mark means "not yet requested". The getters clear it, and DicToArray
                    // keeps only entries whose mark is false.
                    UITweenButtonDatas[i].IsEditorRemove = true;
                }
            }
        }

        UITweenWidgetDataDic.Clear();
        if (UITweenWidgetDatas != null)
        {
            for (int i = 0; i < UITweenWidgetDatas.Length; i++)
            {
                if (UITweenWidgetDatas[i] != null)
                {
                    if (!UITweenWidgetDataDic.ContainsKey(UITweenWidgetDatas[i].TweenName))
                    {
                        UITweenWidgetDataDic.Add(UITweenWidgetDatas[i].TweenName, UITweenWidgetDatas[i]);
                    }
                    UITweenWidgetDatas[i].IsEditorRemove = true;
                }
            }
        }

        UITweenCustomDataDic.Clear();
        if (UITweenCustomDatas != null)
        {
            for (int i = 0; i < UITweenCustomDatas.Length; i++)
            {
                if (UITweenCustomDatas[i] != null)
                {
                    if (!UITweenCustomDataDic.ContainsKey(UITweenCustomDatas[i].TweenName))
                    {
                        UITweenCustomDataDic.Add(UITweenCustomDatas[i].TweenName, UITweenCustomDatas[i]);
                    }
                    UITweenCustomDatas[i].IsEditorRemove = true;
                }
            }
        }

    }

    /// <summary>
    /// First scans the arrays and then the dictionaries for any entry still marked removable, and
    /// sets IsDirty if one is found. When dirty, it rebuilds each array from the dictionary entries
    /// whose mark is cleared. Call this after ArrayToDic and after the needed lookups, or every
    /// entry is still marked and counts as removed.
    /// </summary>
    public void DicToArray()
    {
        // Each scan stops at the first marked entry, because a single hit is enough to require a
        // rebuild.
        if (UITweenButtonDatas != null)
        {
            for (int i = 0; i < UITweenButtonDatas.Length; i++)
            {
                if (UITweenButtonDatas[i] != null && UITweenButtonDatas[i].IsEditorRemove == true)
                {
                    IsDirty = true;
                    break;
                }
            }
        }

        if (UITweenWidgetDatas != null)
        {
            for (int i = 0; i < UITweenWidgetDatas.Length; i++)
            {
                if (UITweenWidgetDatas[i] != null && UITweenWidgetDatas[i].IsEditorRemove == true)
                {
                    IsDirty = true;
                    break;
                }
            }
        }

        if (UITweenCustomDatas != null)
        {
            for (int i = 0; i < UITweenCustomDatas.Length; i++)
            {
                if (UITweenCustomDatas[i] != null && UITweenCustomDatas[i].IsEditorRemove == true)
                {
                    IsDirty = true;
                    break;
                }
            }
        }


        
        // Dictionary entries are scanned as well, since an entry added by forceMake exists only in
        // the dictionary.
        IDictionaryEnumerator iter = UITweenButtonDataDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var tweenData = iter.Value as RsUITweenButtonData;
            if (tweenData != null && tweenData.IsEditorRemove == true)
            {
                IsDirty = true;
                break;
            }
        }

        iter = UITweenWidgetDataDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var tweenData = iter.Value as RsUITweenWidgetData;
            if (tweenData != null && tweenData.IsEditorRemove == true)
            {
                IsDirty = true;
                break;
            }
        }

        iter = UITweenCustomDataDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var tweenData = iter.Value as RsUITweenSelfData;
            if (tweenData != null && tweenData.IsEditorRemove == true)
            {
                IsDirty = true;
                break;
            }
        }



        // This can also be true without any marked entry, for example after CheckDirty or after
        // forceMake added a new preset.
        if (IsDirty)
        {


            // The rebuilt arrays follow the dictionary's enumeration order, not the original array
            // order.
            iter = UITweenButtonDataDic.GetEnumerator();
            List<RsUITweenButtonData> tweenDatas = new List<RsUITweenButtonData>();
            while (iter.MoveNext())
            {
                var tweenData = iter.Value as RsUITweenButtonData;
                if (tweenData != null && tweenData.IsEditorRemove == false)
                {
                    tweenDatas.Add(tweenData);
                }
            }

            iter = UITweenWidgetDataDic.GetEnumerator();
            List<RsUITweenWidgetData> widgetDatas = new List<RsUITweenWidgetData>();
            while (iter.MoveNext())
            {
                var tweenData = iter.Value as RsUITweenWidgetData;
                if (tweenData != null && tweenData.IsEditorRemove == false)
                {
                    widgetDatas.Add(tweenData);
                }
            }

            iter = UITweenCustomDataDic.GetEnumerator();
            List<RsUITweenSelfData> customDatas = new List<RsUITweenSelfData>();
            while (iter.MoveNext())
            {
                var tweenData = iter.Value as RsUITweenSelfData;
                if (tweenData != null && tweenData.IsEditorRemove == false)
                {
                    customDatas.Add(tweenData);
                }
            }


            if (tweenDatas != null && tweenDatas.Count > 0)
            {
                UITweenButtonDatas = tweenDatas.ToArray();
            }

            if (widgetDatas != null && widgetDatas.Count > 0)
            {
                UITweenWidgetDatas = widgetDatas.ToArray();
            }

            if (customDatas != null && customDatas.Count > 0)
            {
                UITweenCustomDatas = customDatas.ToArray();
            }


            // Cleared only after all three arrays have been reassigned, so a later call scans
            // afresh.
            IsDirty = false;
        }
    }

    /// <summary>
    /// Forces the next DicToArray to rebuild the arrays, even when no entry is marked for removal.
    /// </summary>
    public void CheckDirty()
    {
        IsDirty = true;
    }

    /// <summary>
    /// Converts the enum value to its name through RsEnum and delegates to the string overload, so
    /// both overloads share one dictionary key space.
    /// </summary>
    public RsUITweenButtonData GetButtonData(eRsUITweenButton tweenType, bool forceMake = false)
    {
        return GetButtonData(RsEnum.eRsUITweenButton_GetName(tweenType), forceMake);
    }

    /// <summary>
    /// Looks the name up in the button dictionary. A null name makes TryGetValue throw
    /// ArgumentNullException.
    /// </summary>
    public RsUITweenButtonData GetButtonData(string tweenTypeName, bool forceMake = false)
    {
        if (UITweenButtonDataDic != null)
        {
            RsUITweenButtonData findData = null;
            if (!UITweenButtonDataDic.TryGetValue(tweenTypeName, out findData))
            {
                // Without forceMake, a missing name returns null and leaves the dictionary
                // unchanged. With it, a new entry with default animation data is added, and
                // IsDirty is set so DicToArray writes it back.
                if (forceMake == true)
                {
                    findData = new RsUITweenButtonData();
                    findData.TweenName = tweenTypeName;

                    UITweenButtonDataDic.Add(tweenTypeName, findData);
                    IsDirty = true;
                }
            }

            if (findData != null)
            {
                // Marks the returned entry as in use, so DicToArray keeps it when it rebuilds the
                // arrays.
                findData.IsEditorRemove = false;
            }

            return findData;
        }

        return null;
    }

    /// <summary>
    /// Same enum-to-name path as GetButtonData, using the widget dictionary.
    /// </summary>
    public RsUITweenWidgetData GetWidgetData(eRsUITweenWidget tweenType, bool forceMake = false)
    {
        return GetWidgetData(RsEnum.eRsUITweenWidget_GetName(tweenType), forceMake);
    }

    /// <summary>
    /// Follows the same lookup, forceMake and in-use marking rules as GetButtonData, applied to
    /// widget presets.
    /// </summary>
    public RsUITweenWidgetData GetWidgetData(string tweenTypeName, bool forceMake = false)
    {
        if (UITweenWidgetDataDic != null)
        {
            RsUITweenWidgetData findData = null;
            if (!UITweenWidgetDataDic.TryGetValue(tweenTypeName, out findData))
            {
                if (forceMake == true)
                {
                    findData = new RsUITweenWidgetData();
                    findData.TweenName = tweenTypeName;

                    UITweenWidgetDataDic.Add(tweenTypeName, findData);
                    IsDirty = true;
                }
            }

            if (findData != null)
            {
                findData.IsEditorRemove = false;
            }

            return findData;
        }

        return null;
    }

    /// <summary>
    /// Same enum-to-name path, but it reads the dictionary built from UITweenCustomDatas.
    /// </summary>
    public RsUITweenSelfData GetSelfData(eRsUITweenSelf tweenType, bool forceMake = false)
    {
        return GetSelfData(RsEnum.eRsUITweenSelf_GetName(tweenType), forceMake);
    }

    /// <summary>
    /// Follows the same lookup, forceMake and in-use marking rules as GetButtonData, applied to the
    /// custom presets.
    /// </summary>
    public RsUITweenSelfData GetSelfData(string tweenTypeName, bool forceMake = false)
    {
        if (UITweenCustomDataDic != null)
        {
            RsUITweenSelfData findData = null;
            if (!UITweenCustomDataDic.TryGetValue(tweenTypeName, out findData))
            {
                if (forceMake == true)
                {
                    findData = new RsUITweenSelfData();
                    findData.TweenName = tweenTypeName;

                    UITweenCustomDataDic.Add(tweenTypeName, findData);
                    IsDirty = true;
                }
            }

            if (findData != null)
            {
                findData.IsEditorRemove = false;
            }

            return findData;
        }

        return null;
    }

    /// <summary>
    /// Because of ExecuteInEditMode this also runs in the editor, so the dictionaries are filled
    /// before any getter is used there.
    /// </summary>
    private void Awake()
    {
        ArrayToDic();
    }
}
