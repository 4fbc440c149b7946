/*
 * Keeps one persistent RsGameDataMgr that owns the SQL table list and drives its setup and
 * loading. Get creates the instance from a prefab only in play mode, only while creation is
 * allowed and only before loading has started. Init runs once per instance, guarded by m_bInit: it
 * routes RsSqliteDBMgr logging to empty handlers, re-registers the tables and, when CustomData is
 * set, builds a default DB file. _LoadAll stores a progress printer that Update feeds each frame.
 * Clear releases the SQLite manager and the static reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using ZenteDex.GameData;

[System.Serializable]
[ExecuteInEditMode()]
public class RsGameDataMgr : MonoBehaviour
{
    private static RsGameDataMgr m_Instance = null;

    public static bool IsInstancing
    {
        get
        {
            return (m_Instance != null) ? true : false;
        }
    }

    /// <summary>
    /// Cleared on application quit, so Get cannot create a new instance during shutdown.
    /// </summary>
    static bool m_IsAllowMake = true;

    /// <summary>
    /// Set as soon as loading starts; from then on, Get never creates an instance, even if the old
    /// one is gone.
    /// </summary>
    public static bool m_IsDBCLoadComplete = false;

    public static RsGameDataMgr Get
    {
        get
        {
            // In edit mode, Get returns the stored instance or null and never loads the prefab.
            if (!Application.isPlaying)
                return m_Instance;

            if (m_Instance == null && m_IsAllowMake == true)
            {
                if (!m_IsDBCLoadComplete)
                {
                    GameObject instanceMainData = RsUtil.PrefabToGameObject("RsGameDataMgr", eBundleNameType.Singleton_GameData, false);
                    if (instanceMainData == null)
                        return m_Instance;

                    m_Instance = instanceMainData.GetComponent<RsGameDataMgr>();
                    if (m_Instance != null)
                        DontDestroyOnLoad(instanceMainData);

                    // A new instance starts uninitialised, so its Init will run the full setup.
                    if (m_Instance != null)
                        m_Instance.m_bInit = false;
                }
            }
            return m_Instance;
        }
    }

    private bool m_bInit = false;

    [Header("암호화 여부")]
    public bool UseEncryption = false;

    [Header("SQL 리스트")]
    [SerializeField]
    public DBC_SQL_Table_List m_DBC_SQL_List = null;

    public void OnDestroy()
    {
        Clear(false);
    }

    public void OnApplicationQuit()
    {
        // Set before Clear, so OnDestroy running later in shutdown cannot cause the instance to be
        // rebuilt.
        m_IsAllowMake = false;
        Clear(true);
    }

    public void Clear(bool dbData)
    {
        if(dbData == true)
            ClearData();

        //2021.05.15 sqlite 종료.
        if ((m_Instance == null || m_Instance == this) && RsSqliteDBMgr.Instance != null)
            RsSqliteDBMgr.Instance.Clear();

        // Only the current singleton clears the static reference, so destroying a stray copy
        // leaves it in place.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
        m_bInit = false;
    }

    public void ClearData()
    {
        if (m_DBC_SQL_List != null)
            m_DBC_SQL_List.Clear();
    }

    public void Init()
    {

        if (m_bInit == false)
        {
            //log 설정
            RsSqliteDBMgr.m_LogFunc_Normal = LogNormal;
            RsSqliteDBMgr.m_LogFunc_Warning = LogWarning;
            RsSqliteDBMgr.m_LogFunc_Error = LogError;

            m_bInit = true;
            float timeMain = Time.realtimeSinceStartup;
            m_DBC_SQL_List.Clear();
            m_DBC_SQL_List.RegisterAll(UseEncryption);


            //2021.05.15
            //UserData, UserBank 용 DB파일이 없다면 최초실행 때 생성해주자.
            if(CustomData != null)
                RsSqliteDBMgr.Instance.MakeDefaultDBFile(UseEncryption, CustomData);

            float etimeMain = Time.realtimeSinceStartup;
        }
    }

    public static void LogNormal(string error)
    {
    }

    public static void LogWarning(string error)
    {
    }

    public static void LogError(string error)
    {
    }

    public static byte[] CustomData = null; //2021.05.15 테스트중

    RsProgressPrint MyPrint = null; //2021.05.22

    public void LoadAll()
    {
        m_IsDBCLoadComplete = true;
        m_DBC_SQL_List.GetAll();
    }

    //2021.05.23
    public IEnumerator _LoadAll(RsProgressPrint print)
    {
        MyPrint = print;

        m_IsDBCLoadComplete = true;
        // The flag is already true while the table coroutine runs, so Get will not build a second
        // instance during the load.
        yield return StartCoroutine(m_DBC_SQL_List._GetAll(30));
    }

    public void Update()
    {
        // Progress is printed only after _LoadAll has set a printer.
        if(MyPrint != null)
            MyPrint.Output(m_DBC_SQL_List.getAllPercent, false);
    }
}
