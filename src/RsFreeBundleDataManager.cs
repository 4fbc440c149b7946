/*
 * Keeps one persistent manager object that is created the first time Get is used. On creation it
 * registers the bytes of its assigned text asset with RsSqliteDBMgr as the DBC_FreeBundleString
 * table, loads all rows, and then answers row lookups by Ref_FreeBundleString id. Get builds the
 * object from a prefab through RsUtil.PrefabToGameObject or, failing that, from an empty
 * GameObject. Both paths run InitData and keep the object across scene loads.
 */
using UnityEngine;

using ZenteDex.GameData;

public class RsFreeBundleDataManager : MonoBehaviour
{
    protected bool bInitData = false;
    /// <summary>
    /// True only while InitData is running.
    /// </summary>
    public bool IsInitDataDoing { get { return bInitData; } }

    /// <summary>
    /// When this is left unassigned, as on the path that adds the component by code, registration
    /// is skipped and an error is logged.
    /// </summary>
    public TextAsset m_Ref_FreeBundleString;

    private static RsFreeBundleDataManager m_instance = null;
    /// <summary>
    /// Returns the current instance without creating one; it is null before the first Get.
    /// </summary>
    public static RsFreeBundleDataManager Inst { get { return m_instance;}}

    // ----------------------------------------------------------
    // 싱글톤 획득.
    // ----------------------------------------------------------
    private static bool m_Instancing = false;
    /// <summary>
    /// m_Instancing is set on the first call and never cleared in this class. So after
    /// OnApplicationQuit sets m_instance to null, Get returns null instead of building a second
    /// instance.
    /// </summary>
    public static RsFreeBundleDataManager Get
    {
        get
        {
            if (m_instance == null && m_Instancing == false)
            {
                m_Instancing = true;
                GameObject freebundleMgr = RsUtil.PrefabToGameObject("Singleton/RsFreeBundleDataManager", false); 
                if (freebundleMgr == null)
                {
                    freebundleMgr = new GameObject();
                    freebundleMgr.name = "RsFreeBundleDataManager";
                    freebundleMgr.AddComponent<RsFreeBundleDataManager>();
                    m_instance = freebundleMgr.GetComponent<RsFreeBundleDataManager>();
                    m_instance.InitData();
                    DontDestroyOnLoad(freebundleMgr);
                }
                else
                {
                    m_instance = freebundleMgr.GetComponent<RsFreeBundleDataManager>();
                    m_instance.InitData();
                    DontDestroyOnLoad(freebundleMgr);
                }
            }

            return m_instance;
        }
    }

    private void Awake()
    {
    }

    // ----------------------------------------------------------
    // 싱글턴 해제.
    // ----------------------------------------------------------
    public void OnApplicationQuit()
    {
        m_instance = null;
    }

    public void InitData()
    {
        bInitData = true;

        // The short-circuit keeps ResisterDBFile from being called when the asset is null. GetAll
        // still runs after a failed registration.
        if (m_Ref_FreeBundleString == null ||
            !RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FreeBundleString._QuotedTableName, m_Ref_FreeBundleString.bytes))
        {
            Debug.LogError("DBC_Ref_FreeBundleString ResisterDB Failed!!!");
        }
        DBC_FreeBundleString.GetAll();

        bInitData = false;
    }
    public DBC_FreeBundleString GetStringData(Ref_FreeBundleString stringID, bool bMake=false)
    {
        // The enum id is passed as its integer value to select the row.
        return DBC_FreeBundleString.GetData((int) stringID, true);
    }
}
