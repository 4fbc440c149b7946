/*
 * Reads the LevelTable rows, one per UserLevel, into DBC_LevelTable objects and keeps them in a
 * static list and a dictionary keyed by UserLevel. GetData and GetAll(key) query a level only when
 * it is not cached yet, and GetAll() loads every level and regroups them. Create converts each
 * reader row, parsing the experience column from text into a long. InitDB, Clear and LoadByEditor
 * manage when the database is fetched, forgotten and filled from raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;
using ZenteDex.GameData;


namespace ZenteDex.GameData {
public class DBC_LevelTable : DBC_Base {
    /// <summary>
    /// Indexes in Create follow this order, UserLevel at 0 through IsTestData at 6.
    /// </summary>
    public static string  _ColumnNames     = "UserLevel,UserExp,RewCashValue,ActionPointMax,RoomMax,KakaoLvupFeed,IsTestData";
    public static string  _QuotedTableName = "LevelTable";
    /// <summary>
    /// Column in the GetAll(int) condition and the field GetAll() groups by.
    /// </summary>
    public static string  _KeyName          = "UserLevel";

    private static bool ms_InitDB = false;
    private static RsSqliteDB ms_DB = null;

    private static List<DBC_LevelTable> ms_CashedList;
    private static Dictionary<int, List<DBC_LevelTable>> ms_CashedDic;

    public DBC_LevelTable() {
    }

    public int UserLevel { get; set; }

    /// <summary>
    /// A long, parsed from text in Create, so experience values beyond the Int32 range can be held.
    /// </summary>
    public long UserExp { get; set; }
    public int RewCashValue { get; set; }
    public int ActionPointMax { get; set; }
    public int RoomMax { get; set; }
    public string KakaoLvupFeed { get; set; }
    public bool IsTestData { get; set; }

    public override string ToString() {
        string str = "DBC_LevelTable[";
        str += "UserLevel=";
        str += UserLevel.ToString();
        str += ", ";
        str += "UserExp=";
        str += UserExp.ToString();
        str += ", ";
        str += "RewCashValue=";
        str += RewCashValue.ToString();
        str += "]";
        return str;
    }

    /// <summary>
    /// Fetches the database once per Clear cycle; a null result is logged, not retried.
    /// </summary>
    protected static void InitDB() {
        if (ms_InitDB == false) {
            ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
            ms_InitDB = true;

            if (ms_DB == null) {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable:InitDB Failed!!!"));
            }
        }
    }

    /// <summary>
    /// The first row for the level, or null when the level is absent or no database is available.
    /// </summary>
    public static DBC_LevelTable GetData(int key_UserLevel, bool IsOutputLog = true) {
        List<DBC_LevelTable> list = GetAll(key_UserLevel);
        if (list != null  &&  list.Count > 0) {
            return list[0];
        }
        if (IsOutputLog == true) {
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::GetData(UserLevel={0})  Failed!!!", key_UserLevel));
        }
        return null;
    }

    /// <summary>
    /// Level 10 queried first runs a SELECT with UserLevel=10 and caches the result, empty or not;
    /// later calls for 10 return the cached list. Without a database it logs and returns null.
    /// </summary>
    public static List<DBC_LevelTable> GetAll(int key_UserLevel) {
        if (ms_CashedDic == null) {
            ms_CashedDic = new Dictionary<int, List<DBC_LevelTable>>();
        }

        if (ms_CashedDic.ContainsKey(key_UserLevel) == false) {
            InitDB();

            if (ms_DB != null) {
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_UserLevel));
                List<DBC_LevelTable> resultList = ConvertToList(ms_DB.Execute(sql));
                ms_CashedDic.Add(key_UserLevel, resultList);
                return resultList;
            }
        }
        else {
            return ms_CashedDic[key_UserLevel];
        }

        RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::GetAll(UserLevel={0})  Failed!!!", key_UserLevel));
        return null;
    }


    /// <summary>
    /// Loads all levels once; later calls return the cached list.
    /// </summary>
    public static List<DBC_LevelTable> GetAll() {
        if (ms_CashedList == null) {
            InitDB();

            if (ms_DB != null) {
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                // Rebuilt from the full list, replacing entries GetAll(int) cached before.
                ms_CashedDic = new Dictionary<int, List<DBC_LevelTable>>();
                for (int i = 0; i < ms_CashedList.Count; ++i) {
                    DBC_LevelTable entity = ms_CashedList[i];
                    if (entity != null) {
                        if (!ms_CashedDic.ContainsKey(entity.UserLevel)) {
                            ms_CashedDic.Add(entity.UserLevel, new List<DBC_LevelTable>());
                        }
                        ms_CashedDic[entity.UserLevel].Add(entity);
                    }
                }
                return ms_CashedList;
            }
        }
        else {
            return ms_CashedList;
        }

        RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::GetAll()"));
        return null;
    }

    /// <summary>
    /// Returns an entity for one row and disposes the reader; with no row it logs and returns null.
    /// </summary>
    private static DBC_LevelTable ConvertTo(IDataReader dataReader) {
        if (dataReader == null) {
            return null;
        }

        using (dataReader) {
            if (dataReader.Read()) {
                return Create(dataReader);
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::ConvertTo    Failed !!!"));
            return null;
        }
    }

    /// <summary>
    /// Empty list for a null reader; otherwise all rows, with the reader disposed afterwards.
    /// </summary>
    private static List<DBC_LevelTable> ConvertToList(IDataReader dataReader) {
        List<DBC_LevelTable> resultList = new List<DBC_LevelTable>();

        if (dataReader == null) {
            return resultList;
        }

        using (dataReader) {
            while (dataReader.Read()) {
                resultList.Add(Create(dataReader));
            }
        }

        return resultList;
    }

    private static DBC_LevelTable Create(IDataReader dataReader) {
        DBC_LevelTable Entity = new DBC_LevelTable();
        if (!dataReader.IsDBNull(0)) { Entity.UserLevel = dataReader.GetInt32(0); }
        // Column 1 is read as text and every ".0" is removed before parsing, so "1500.0" becomes
        // "1500" and UserExp is 1500. Text that still fails Int64.TryParse leaves UserExp at 0
        // without any log.
        if (!dataReader.IsDBNull(1)) { long bufLong = 0;  string value = dataReader.GetString(1); value = value.Replace(".0", string.Empty);   if (Int64.TryParse(value, out bufLong) == true) { Entity.UserExp = bufLong; } }
        if (!dataReader.IsDBNull(2)) { Entity.RewCashValue = dataReader.GetInt32(2); }
        if (!dataReader.IsDBNull(3)) { Entity.ActionPointMax = dataReader.GetInt32(3); }
        if (!dataReader.IsDBNull(4)) { Entity.RoomMax = dataReader.GetInt32(4); }
        // A null column 5 becomes string.Empty, so this property is not null on loaded rows.
        if (!dataReader.IsDBNull(5)) { Entity.KakaoLvupFeed = dataReader.GetString(5); } else { Entity.KakaoLvupFeed = string.Empty; }
        if (!dataReader.IsDBNull(6)) { Entity.IsTestData = dataReader.GetBoolean(6); }

        return Entity;
    }

    /// <summary>
    /// Also resets ms_InitDB so the next lookup asks RsSqliteDBMgr for the database again.
    /// </summary>
    public static void Clear() {
        ms_CashedList = null;
        ms_CashedDic = null;

        ms_DB = null;
        ms_InitDB = false;
    }

    /// <summary>
    /// With force false and a dictionary already present, returns immediately. Otherwise the caches
    /// are cleared, the bytes registered, every level loaded through GetAll(), and the table
    /// disposed so only the cached rows remain.
    /// </summary>
    public static void LoadByEditor(byte[] bytes, bool force = true) {
        if (force == false  &&  ms_CashedDic != null) {
            return;
        }
        Clear();

        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
            GetAll();
        }
        else {
            RsSqliteDBMgr.Instance.Log("DBC_LevelTable ResisterDB Failed!!!");
        }

        // Disposes the table on both the success and failure paths.
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
    }
}

}
