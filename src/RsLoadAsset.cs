/*
 * A persistent singleton component that forwards bundle load and unload calls to RsAssetBundlesMgr
 * and keeps an in-memory cache of loaded objects. Every public bundle method first passes the name
 * through GetAssetbundleQualityName, so callers give base names and the cache's outer key is the
 * mapped name while the inner key is the lowercased asset name. The loading methods load the
 * bundle, look it up in m_LoadedAssetBundles, read the assets or start an async request, and then
 * call UnloadAssetBundle with false before returning. BuildInfo is built lazily from a Resources
 * prefab, and a static helper re-resolves renderer shaders by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RsLoadAsset : BaseLoader
{
    private static RsLoadAsset m_Instance;
    /// <summary>
    /// Cleared on quit, so the Instance getter stops building a new object during shutdown and
    /// returns null instead.
    /// </summary>
    private static bool m_IsAllowMake = true;
    /// <summary>
    /// Global and read on every name mapping, so changing it between a load and its unload maps the
    /// same base name to a different bundle.
    /// </summary>
    public static eBundleQuality Quality = eBundleQuality.High;

    public enum eState
    {
        FullVersion = 0,
        Patch_NeedUpdate = 1,
        Patch_Complete = 2,
    }

    [HideInInspector]
    public float fLoadTime = 0f;
    [HideInInspector]
    public float fUnLoadTime = 0f;

    public static bool IsInstancing { get { return (m_Instance != null) ? true : false; } }
    public static RsLoadAsset Instance
    {
        get
        {
            // Prefers the prefab at Singleton/RsLoadAsset; only when RsUtil returns null is a bare
            // GameObject built with the component. Either way the object survives scene loads.
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject pool = RsUtil.PrefabToGameObject("Singleton/RsLoadAsset", eBundleNameType.None);
                if (pool == null)
                {
                    pool = new GameObject();
                    pool.name = "RsLoadAsset";
                    pool.AddComponent<RsLoadAsset>();
                    m_Instance = pool.GetComponent<RsLoadAsset>();

                    DontDestroyOnLoad(pool);
                }
                else
                {
                    m_Instance = pool.GetComponent<RsLoadAsset>();
                    DontDestroyOnLoad(pool);
                }

            }

            return m_Instance;
        }
    }

    /// <summary>
    /// After quit the getter never recreates the singleton; only the current instance clears the
    /// static reference, here and in OnDestroy.
    /// </summary>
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

    //로드/언로드 시간을 뽑아 봅니다.
    [HideInInspector]
    public float LoadTime { set { fLoadTime = value; } }
    [HideInInspector]
    public float UnLoadTime { set { fUnLoadTime = value; } }

    //bundle 구축 정보자
    private BuildInfo mbuildinfo;
    public BuildInfo buildinfo
    {
        // Built on first read: the Resources prefab is instantiated as a child of this object and
        // flagged IsBundleLoad. If the prefab can't be loaded, null is returned and the next read
        // tries again.
        get
        {
            //loadassetter로부터 참조할수 있도록 한다
            if (mbuildinfo == null)
            {
                GameObject pool = (GameObject)Resources.Load("Prefabs/RsBuildInfo");
                if (pool != null)
                {
                    //load한 game object를 프리팹처럼 붙인다
                    GameObject info = GameObject.Instantiate(pool);
                    if (info != null)
                    {
                        mbuildinfo = info.GetComponent<BuildInfo>();
                    }
                    info.transform.parent = transform;
                    if (mbuildinfo != null)
                    {
                        mbuildinfo.IsBundleLoad = true;
                    }
                }
            }
            return mbuildinfo;
        }
    }


    // Caching된 Object를 보관하기 위한 Dictionary.
    public Dictionary<string, Dictionary<string, UnityEngine.Object>> CashingAssetObjectDic = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();

    //=============================================================================================================================================================================
    void Awake()
    {
    }

    //=============================================================================================================================================================================
    public IEnumerator Init()
    {
        yield return StartCoroutine(Initialize());
    }

    /// <summary>
    /// Lowercases the name; when the name as passed starts with raw_ (case-sensitive check) and
    /// isn't a raw_atlas bundle, it drops everything from the first dot and appends the quality
    /// suffix. With High quality, raw_Bg.png becomes raw_bg.high and UI_Main becomes ui_main.
    /// Mapping its own output again gives the same name while Quality is unchanged, so methods that
    /// hand an already-mapped name to another mapping method still hit the same key.
    /// </summary>
    public string GetAssetbundleQualityName(string assetBundleName)
    {
        string bundleName = assetBundleName.ToLower();
        if (assetBundleName.StartsWith("raw_") == true && bundleName.StartsWith("raw_atlas") == false)
        {
            //확장자를 떼주고
            if (bundleName.Contains("."))
            {
                string[] nameSplit = bundleName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                bundleName = nameSplit[0];
            }

            if (Quality == eBundleQuality.High)
            {
                bundleName += ".high";
            }
            else
            {
                bundleName += ".low";
            }
        }
        return bundleName;
    }

    #region Asset Bundle 메니징

    /// <summary>
    /// AssetBundle에서 에셋을 가져옵니다.
    /// </summary>
    public void LoadAssetBundle(string assetBundleName)
    {
        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        RsAssetBundlesMgr.LoadAssetBundle(assetBundleName);
    }

    /// <summary>
    /// 번들 언로드
    /// </summary>
    public void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects = false)
    {
        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        RsAssetBundlesMgr.UnloadAssetBundle(assetBundleName, unloadAllLoadedObjects);
    }

    /// <summary>
    /// Live에 있는 모든 에셋 번들 언로드
    /// </summary>
    public void UnloadAllAssetBundle(bool unloadAllLoadedObjects)
    {
        // No name mapping here; the manager acts on all its bundles.
        RsAssetBundlesMgr.UnloadAllAssetBundle(unloadAllLoadedObjects);
    }

    /// <summary>
    /// Live + Progress에 있는 모든 에셋 번들 제거
    /// </summary>
    public void DestroyAllAssetBundle(bool unloadAllLoadedObjects)
    {
        RsAssetBundlesMgr.DestroyAllAssetBundle(unloadAllLoadedObjects);
    }

    #endregion Asset Bundle 메니징

    #region 에셋 캐싱
    /// <summary>
    /// 해당 에셋 번들과 오브젝트가 캐싱되어 있는지 검사합니다.
    /// </summary>
    public bool IsHaveCashingObject(string assetBundleName, string assetName)
    {
        // Asset names are lowercased both when stored and when looked up, so cache matching
        // ignores case.
        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        Dictionary<string, UnityEngine.Object> assetDic = null;
        if(CashingAssetObjectDic.TryGetValue(assetBundleName, out assetDic) == false)
        {
            return false;
        }

        return assetDic.ContainsKey(assetName.ToLower());
    }

    /// <summary>
    /// Dictionary에 보관된 Object를 가져옵니다.
    /// </summary>
    public UnityEngine.Object GetCashingObject(string assetBundleName, string assetName)
    {
        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        Dictionary<string, UnityEngine.Object> assetDic = null;
        if(CashingAssetObjectDic.TryGetValue(assetBundleName, out assetDic) == false)
        {
            return null;
        }

        UnityEngine.Object retObject = null;
        if(assetDic.TryGetValue(assetName.ToLower(), out retObject))
        {
            return retObject;
        }

        return null;
    }

    /// <summary>
    /// Object를 캐싱해둡니다.
    /// </summary>
    public void AddCashingObject(string assetBundleName, string assetName, UnityEngine.Object obj)
    {
        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        // raw_ bundles are never cached, so useCashing has no effect for them and each call loads
        // from the bundle again.
        if (assetBundleName.StartsWith("raw_") == true)
        {
            //캐시볼 필요 없다.
            return;
        }

        Dictionary<string, UnityEngine.Object> assetDic = null;
        if(CashingAssetObjectDic.TryGetValue(assetBundleName, out assetDic) == false)
        {
            assetDic = new Dictionary<string, UnityEngine.Object>();
            CashingAssetObjectDic[assetBundleName] = assetDic;
        }

        // Overwrites any object already cached under the same lowercased name; a null object is
        // stored as well.
        assetDic[assetName.ToLower()] = obj;
    }

    /// <summary>
    /// 이 에쎗번들의 캐쉬데이터를 날린다
    /// </summary>
    public bool ClearCashingObject(string assetBundleName)
    {
        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        if (assetBundleName.StartsWith("raw_") == true)
        {
            //캐시볼 필요 없다.
            return false;
        }
        if (CashingAssetObjectDic.ContainsKey(assetBundleName) == true)
        {
            // True only when an entry for the mapped bundle existed; the objects are only dropped
            // from the dictionary, nothing here unloads them.
            return CashingAssetObjectDic.Remove(assetBundleName);
        }
        return false;
    }

    /// <summary>
    /// 이 오브젝트의 캐쉬데이터를 날린다
    /// </summary>
    public void RemoveCashingObject(string assetBundleName, string assetName)
    {
        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        if (assetBundleName.StartsWith("raw_") == true)
        {
            //캐시볼 필요 없다.
            return;
        }
        Dictionary<string, UnityEngine.Object> assetDic = null;
        if (CashingAssetObjectDic.TryGetValue(assetBundleName, out assetDic) == false)
        {
            return;
        }

        UnityEngine.Object retObject = null;
        if (assetDic.TryGetValue(assetName.ToLower(), out retObject))
        {
            // An emptied inner dictionary stays in place, so the bundle key remains but the asset
            // lookup fails.
            assetDic.Remove(assetName.ToLower());
            return;
        }
    }

    /// <summary>
    /// 모든 오브젝트 캐시 데이터를 날린다
    /// </summary>
    public void ClearCashingObject()
    {
        // Drops every cached reference for all bundles at once; no bundle is unloaded.
        CashingAssetObjectDic.Clear();
    }
    #endregion 에셋 캐싱

    #region bundle 에셋 불러오기

    /// <summary>
    /// Load Asset한다
    /// </summary>
    public UnityEngine.Object GetAssetBundle(string assetBundleName, string assetName, bool useCashing = false)
    {
        if (string.IsNullOrEmpty(assetBundleName)) { return null; }
        if (string.IsNullOrEmpty(assetName)) { return null; }

        // The cache check takes the unmapped name and maps it itself.
        if (useCashing == true && IsHaveCashingObject(assetBundleName, assetName) == true)
        {
            //캐쉬할 떄 return른다.
            return GetCashingObject(assetBundleName, assetName);
        }

        UnityEngine.Object obj = null;

        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        RsAssetBundlesMgr.LoadAssetBundle(assetBundleName);

        LoadedAssetBundle _cbund = null;
        RsAssetBundlesMgr.m_LoadedAssetBundles.TryGetValue(assetBundleName, out _cbund);

        if (_cbund != null && _cbund.m_AssetBundle != null)
        {
            AssetBundleRequest request = _cbund.m_AssetBundle.LoadAssetAsync(assetName);
            // Reading asset on an AssetBundleRequest waits until the load is done, so the object
            // comes back synchronously despite the async call.
            obj = request.asset;
        }

        if (useCashing == true)
        {
            // A failed load caches null too, and later cached calls then return that null from the
            // cache without loading again.
            AddCashingObject(assetBundleName, assetName, obj);
        }

        // Every load path in this region ends with this unload passing false, matching the load
        // made at its start.
        RsAssetBundlesMgr.UnloadAssetBundle(assetBundleName, false);

        return obj;
    }

    public UnityEngine.Object[] GetAllAssetBundles(string assetBundleName)
    {
        if (string.IsNullOrEmpty(assetBundleName)) { return null; }

        UnityEngine.Object[] objs = null;

        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        RsAssetBundlesMgr.LoadAssetBundle(assetBundleName);

        LoadedAssetBundle _cbund = null;
        RsAssetBundlesMgr.m_LoadedAssetBundles.TryGetValue(assetBundleName, out _cbund);

        if (_cbund != null && _cbund.m_AssetBundle != null)
        {
            // Each non-null asset is cached under its own name whether or not the caller wants
            // caching; raw_ bundles are still skipped by AddCashingObject.
            objs = _cbund.m_AssetBundle.LoadAllAssets();

            if (objs != null)
            {
                for (int n = 0; n < objs.Length; n++)
                {
                    if (objs[n] != null)
                        AddCashingObject(assetBundleName, objs[n].name, objs[n]);
                }
            }
        }

        RsAssetBundlesMgr.UnloadAssetBundle(assetBundleName, false);

        return objs;
    }

    /// <summary>
    /// Load Asset Async한다
    /// </summary>
    public AssetBundleRequest GetAssetBundleAsync(string assetBundleName, string assetName)
    {
        // Only the asset name is checked; a null bundle name reaches ToLower in the mapping and
        // throws.
        if (string.IsNullOrEmpty(assetName)) { return null; }

        AssetBundleRequest request = null;

        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        RsAssetBundlesMgr.LoadAssetBundle(assetBundleName);

        LoadedAssetBundle _cbund = null;
        RsAssetBundlesMgr.m_LoadedAssetBundles.TryGetValue(assetBundleName, out _cbund);

        if (_cbund != null)
        {
            if (_cbund.m_AssetBundle != null)
            {
                // The request is returned still in progress; null comes back when the bundle isn't
                // in m_LoadedAssetBundles after the load.
                request = _cbund.m_AssetBundle.LoadAssetAsync(assetName);
            }
        }

        RsAssetBundlesMgr.UnloadAssetBundle(assetBundleName, false);

        return request;
    }

    /// <summary>
    /// Load Asset Async한다
    /// </summary>
    public AssetBundleRequest GetAssetBundleAsyncAll(string assetBundleName)
    {
        // No name check, and unlike GetAllAssetBundles the results aren't cached.
        AssetBundleRequest request = null;

        assetBundleName = GetAssetbundleQualityName(assetBundleName);
        RsAssetBundlesMgr.LoadAssetBundle(assetBundleName);

        LoadedAssetBundle _cbund = null;
        RsAssetBundlesMgr.m_LoadedAssetBundles.TryGetValue(assetBundleName, out _cbund);

        if (_cbund != null && _cbund.m_AssetBundle != null)
        {
            request = _cbund.m_AssetBundle.LoadAllAssetsAsync();
        }

        RsAssetBundlesMgr.UnloadAssetBundle(assetBundleName, false);

        return request;
    }
    #endregion bundle 에셋 불러오기

    #region Shader에 관련된 명령어

    /// <summary>
    /// GO가 Shader name에 의해서 Shader.Find받던것을, Remote에서 다운받은 Asset Bundle에 넣어둔 shader 끌고오도록 한다.
    /// </summary>
    /// <param name="go"></param>
    public static void _refresh_shader(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        // Passing true includes inactive children.
        Renderer [] renders = go.GetComponentsInChildren<Renderer>(true);

        for (int i = 0; i < renders.Length; i++)
        {
            // Each material's shader is replaced with whatever Shader.Find returns for the same
            // name; materials whose shader name isn't found keep their current shader. Because
            // sharedMaterials holds the shared Material objects, the change reaches every renderer
            // using them.
            for (int j = 0; j < renders[i].sharedMaterials.Length; j++)
            {
                Material mat = renders[i].sharedMaterials[j];
                if(mat != null && mat.shader != null)
                {
                    string shadername = mat.shader.name;
                    Shader shader = Shader.Find(shadername);
                    if(shader != null)
                    {
                        // 프리팹 shader 가 번들 shader 로 갱신된다.
                        renders[i].sharedMaterials[j].shader = shader;
                    }
                }
            }
        }
    }
    #endregion Shader에 관련된 명령어
}
