/*
 * Keeps a serialized array of UI sound entries, copies it in Awake into a dictionary keyed by
 * SoundName, and plays an entry's AudioSource prefab through RsSoundMgr when asked by name or by
 * eRsUISound. The single instance is reached through Get, which creates it lazily from a bundled
 * prefab or as a bare GameObject and keeps it across scene loads. ArrayToDic, GetSoundData and
 * DicToArray work as one cycle: every entry is marked for deletion, entries fetched through
 * GetSoundData are unmarked, and DicToArray rebuilds the array from the unmarked dictionary
 * entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// UI Sound Manager
/// </summary>
[ExecuteInEditMode]
public class RsUISoundManager : RsMonoSingleton
{
    static RsUISoundManager m_Instance = null;


    /// <summary>
    /// Cleared on application quit so that Get does not create a new instance during shutdown;
    /// nothing in this class sets it back to true.
    /// </summary>
    static bool m_IsAllowMake = true;

    /// <summary>
    /// Reports whether an instance exists without creating one, unlike Get.
    /// </summary>
    public static bool IsInstancing
    {
        get
        {
            return (null != m_Instance) ? true : false;
        }
    }

    public static RsUISoundManager Get
    {
        get
        {
            // Creation happens only when no instance exists, creation is allowed and
            // RsGlobalGameStatusMgr reports CurrentStatusIsAssetBundleAfter. Otherwise the current
            // instance is returned, which may be null.
            if (null == m_Instance &&
                true == m_IsAllowMake && 
                true == RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter)
            {
                GameObject go = RsUtil.PrefabToGameObject("Singleton/RsUISoundManager", eBundleNameType.Singleton_UISound, false);
                if (null == go)
                {
                    // Without the prefab, a new object carrying only this component is used, so it
                    // starts with no sound entries.
                    go = new GameObject();
                    go.name = "RsUISoundManager";
                    go.AddComponent<RsUISoundManager>();
                    m_Instance = go.GetComponent<RsUISoundManager>();
                    DontDestroyOnLoad(go);
                }
                else
                {
                    m_Instance = go.GetComponent<RsUISoundManager>();
                    DontDestroyOnLoad(go);
                }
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

    public void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
    
    
    /// <summary>
    /// 에디터용 값
    /// </summary>
	public RsUISoundData[] UISoundDatas;

    /// <summary>
    /// Array to Dic
    /// </summary>
    public void ArrayToDic()
    {
        // The first entry for a SoundName wins and later duplicates stay out of the dictionary.
        // Every non-null entry is still marked IsEditorDelete, so only entries later fetched
        // through GetSoundData survive DicToArray. A null SoundName would make ContainsKey throw.
        UISoundDataDic.Clear();

        if (null != UISoundDatas)
        {
            for (int index = 0; index < UISoundDatas.Length; ++index)
            {
                if (null != UISoundDatas[index])
                {
                    if (!UISoundDataDic.ContainsKey(UISoundDatas[index].SoundName))
                    {
                        UISoundDataDic.Add(UISoundDatas[index].SoundName, UISoundDatas[index]);
                    }
                    UISoundDatas[index].IsEditorDelete = true;
                }
            }
        }
    }
    
    bool IsDirty = false;

    /// <summary>
    /// Dic to Array
    /// </summary>
    /// <param name="editorDirty"> prefab dity 라고 DB로 수정했을때 위치 입니다. </param>
    public bool DicToArray(bool editorDirty)
    {
        // An array entry that is still marked means it was not fetched since ArrayToDic, so the
        // array must be rebuilt. editorDirty forces the rebuild in any case.
        if (null != UISoundDatas)
        {
            for (int index = 0; index < UISoundDatas.Length; index++)
            {
                if (null != UISoundDatas[index])
                {
                    if (UISoundDatas[index].IsEditorDelete == true)
                    {
                        IsDirty = true;
                    }
                }
            }
        }

        // 값 갱신
        var enumerator = (System.Collections.IDictionaryEnumerator)UISoundDataDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var pairItem = enumerator.Value as RsUITweenButtonData;
            if (null != pairItem)
            {
                if (true == pairItem.IsEditorRemove)
                {
                    IsDirty = true;
                    break;
                }
            }
        }

        if (IsDirty || editorDirty)
        {
            // The new array holds at most one entry per dictionary key. Old duplicates and
            // still-marked entries drop out, and entries created by GetSoundData with bMake are
            // added.
            List<RsUISoundData> ListItems = UISoundDataDic.Values.ToList<RsUISoundData>();

            List<RsUISoundData> LisToReturn = new List<RsUISoundData>();
            for (int index = 0; index < ListItems.Count; ++index)
            {
                if (false == ListItems[index].IsEditorDelete)
                {
                    LisToReturn.Add(ListItems[index]);
                }
            }
            UISoundDatas = LisToReturn.ToArray();
            IsDirty = false;
            return true;
        }
        return false;
    }

    

    Dictionary<string, RsUISoundData> UISoundDataDic =  new Dictionary<string, RsUISoundData>();

    /// <summary>
    /// A lookup counts as a use and unmarks the entry. With bMake, an unknown name gets a new entry
    /// with no prefab, stored under that name and kept by the next DicToArray; without bMake the
    /// result is null.
    /// </summary>
    public RsUISoundData GetSoundData(string soundTypeName, bool bMake)
    {
        if (null != UISoundDataDic)
        {
            RsUISoundData Item;
            if (UISoundDataDic.TryGetValue(soundTypeName, out Item))
            {
                Item.IsEditorDelete = false;
                return Item;
            }
            if (bMake)
            {
                Item = new RsUISoundData();
                Item.IsEditorDelete = false;
                Item.SoundName = soundTypeName;
                UISoundDataDic[soundTypeName] = Item;
                return Item;
            }
        }
        return null;
    }





    // Reset
    private void Awake()
	{
        // Array ==> Dictionary
        ArrayToDic();
    }

    /// <summary>
    /// RsUISoundManager에 등록된 Sound를 아너지고옴
    /// 예) 버튼 클릭시 사운드
    /// </summary>
    /// <param name="soundType"> enum 설정된 사운드 </param>
    public void PlaySound(eRsUISound soundType)
    {
        // The enum is converted to its name by RsEnum.eRsUISound_GetName and then looked up like
        // any other name.
        PlaySound(RsEnum.eRsUISound_GetName(soundType));
    }

    public void PlaySound(string soundTypeName)
    {
        // Empty names and "None" are ignored, as are names with no entry. For a found entry, its
        // Prefab is passed to RsSoundMgr.
        if (string.IsNullOrEmpty(soundTypeName) || soundTypeName == "None")
        {
            return;
        }
        RsUISoundData Item;
        if (UISoundDataDic.TryGetValue(soundTypeName,out Item))
        {
            RsSoundMgr.Get.Play(Item.Prefab);
        }
    }
}
