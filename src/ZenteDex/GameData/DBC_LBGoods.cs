/*
 * Reads the LBGoods table into DBC_LBGoods objects, keyed by LBRewardId, several of which may
 * share one key. Lookups flow from GetData to GetAll(key), which queries only keys not yet in the
 * static dictionary, while GetAll() loads the full table and regroups it by LBRewardId. Create
 * maps each reader row to an entity, casting one integer column to Ref_LBCapsuleType and splitting
 * a '|' separated column into an integer array. InitDB obtains the database once from
 * RsSqliteDBMgr; Clear resets the caches and the database; LoadByEditor loads all rows from raw
 * bytes and disposes the table afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;
using ZenteDex.GameData;


namespace ZenteDex.GameData {
public class DBC_LBGoods : DBC_Base {
    /// <summary>
    /// Order gives the indexes Create uses: LBRewardId 0, LBItemLimitTime 6, IsTestData 9; both
    /// must change together.
    /// </summary>
    public static string  _ColumnNames     = "LBRewardId,LBId,ItemId,ItemValue,LBItemGrade,LBItemLimit,LBItemLimitTime,LBMustItem,SortIndex,IsTestData";
    public static string  _QuotedTableName = "LBGoods";
    /// <summary>
    /// Key for the WHERE clause in GetAll(int) and the field GetAll() groups the dictionary by.
    /// </summary>
    public static string  _KeyName          = "LBRewardId";

    /// <summary>
    /// Marks that InitDB has run; it stays true after a failed GetDB until Clear.
    /// </summary>
    private static bool ms_InitDB = false;
    private static RsSqliteDB ms_DB = null;

    /// <summary>
    /// Full table after GetAll(), else null.
    /// </summary>
    private static List<DBC_LBGoods> ms_CashedList;
    /// <summary>
    /// Several goods rows can share one LBRewardId, so each key maps to a list; queried keys with
    /// no rows hold empty lists.
    /// </summary>
    private static Dictionary<int, List<DBC_LBGoods>> ms_CashedDic;

    public DBC_LBGoods() {
    }

    public int LBRewardId { get; set; }

    /// <summary>
    /// Set by casting the integer in column 4; left at its default when that column is null.
    /// </summary>
    public Ref_LBCapsuleType LBItemGrade;
    /// <summary>
    /// Starts empty so a row with a null or empty limit-time column still has a non-null array.
    /// </summary>
    public Int32[] LBItemLimitTimeArray = new Int32[0];
    public int LBId { get; set; }
    public int ItemId { get; set; }
    public int ItemValue { get; set; }
    public int LBItemLimit { get; set; }
    public bool LBMustItem { get; set; }
    public int SortIndex { get; set; }
    public bool IsTestData { get; set; }

    /// <summary>
    /// Lists only LBRewardId, LBId and ItemId, e.g. DBC_LBGoods[LBRewardId=5, LBId=1, ItemId=100].
    /// </summary>
    public override string ToString() {
        string str = "DBC_LBGoods[";
        str += "LBRewardId=";
        str += LBRewardId.ToString();
        str += ", ";
        str += "LBId=";
        str += LBId.ToString();
        str += ", ";
        str += "ItemId=";
        str += ItemId.ToString();
        str += "]";
        return str;
    }

    /// <summary>
    /// The database is requested at most once between Clears; a null result is logged and left for
    /// callers to check.
    /// </summary>
    protected static void InitDB() {
        if (ms_InitDB == false) {
            ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
            ms_InitDB = true;

            if (ms_DB == null) {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBGoods:InitDB Failed!!!"));
            }
        }
    }

    /// <summary>
    /// Returns only the first of possibly several goods for the reward id, in reader order; use
    /// GetAll(key) to get all of them.
    /// </summary>
    public static DBC_LBGoods GetData(int key_LBRewardId, bool IsOutputLog = true) {
        List<DBC_LBGoods> list = GetAll(key_LBRewardId);
        if (list != null  &&  list.Count > 0) {
            return list[0];
        }
        if (IsOutputLog == true) {
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBGoods::GetData(LBRewardId={0})  Failed!!!", key_LBRewardId));
        }
        return null;
    }

    /// <summary>
    /// First query for a key stores its rows, even zero rows, so repeat calls return the same list
    /// without querying. Returns null without caching when no database could be obtained.
    /// </summary>
    public static List<DBC_LBGoods> GetAll(int key_LBRewardId) {
        if (ms_CashedDic == null) {
            ms_CashedDic = new Dictionary<int, List<DBC_LBGoods>>();
        }

        if (ms_CashedDic.ContainsKey(key_LBRewardId) == false) {
            InitDB();

            if (ms_DB != null) {
                // Key 42 produces the condition LBRewardId=42.
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_LBRewardId));
                List<DBC_LBGoods> resultList = ConvertToList(ms_DB.Execute(sql));
                ms_CashedDic.Add(key_LBRewardId, resultList);
                return resultList;
            }
        }
        else {
            return ms_CashedDic[key_LBRewardId];
        }

        RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBGoods::GetAll(LBRewardId={0})  Failed!!!", key_LBRewardId));
        return null;
    }


    /// <summary>
    /// Caches the whole table on first success; later calls return that same list.
    /// </summary>
    public static List<DBC_LBGoods> GetAll() {
        if (ms_CashedList == null) {
            InitDB();

            if (ms_DB != null) {
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                // Rebuilt from the full list, so entries cached earlier by GetAll(int) are
                // replaced with the objects in ms_CashedList.
                ms_CashedDic = new Dictionary<int, List<DBC_LBGoods>>();
                for (int i = 0; i < ms_CashedList.Count; ++i) {
                    DBC_LBGoods entity = ms_CashedList[i];
                    if (entity != null) {
                        if (!ms_CashedDic.ContainsKey(entity.LBRewardId)) {
                            ms_CashedDic.Add(entity.LBRewardId, new List<DBC_LBGoods>());
                        }
                        ms_CashedDic[entity.LBRewardId].Add(entity);
                    }
                }
                return ms_CashedList;
            }
        }
        else {
            return ms_CashedList;
        }

        // Reached only when the database is missing; the list stays null for a retry.
        RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBGoods::GetAll()"));
        return null;
    }

    /// <summary>
    /// Reads one row at most and disposes the reader; no row means a log line and null.
    /// </summary>
    private static DBC_LBGoods ConvertTo(IDataReader dataReader) {
        if (dataReader == null) {
            return null;
        }

        using (dataReader) {
            if (dataReader.Read()) {
                return Create(dataReader);
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBGoods::ConvertTo    Failed !!!"));
            return null;
        }
    }

    /// <summary>
    /// Null reader gives an empty list; otherwise every row is read and the reader disposed.
    /// </summary>
    private static List<DBC_LBGoods> ConvertToList(IDataReader dataReader) {
        List<DBC_LBGoods> resultList = new List<DBC_LBGoods>();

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

    /// <summary>
    /// Null integer and boolean columns keep 0 and false; ItemValue and LBItemLimit are read as
    /// Int32.
    /// </summary>
    private static DBC_LBGoods Create(IDataReader dataReader) {
        DBC_LBGoods Entity = new DBC_LBGoods();
        if (!dataReader.IsDBNull(0)) { Entity.LBRewardId = dataReader.GetInt32(0); }
        if (!dataReader.IsDBNull(1)) { Entity.LBId = dataReader.GetInt32(1); }
        if (!dataReader.IsDBNull(2)) { Entity.ItemId = dataReader.GetInt32(2); }
        if (!dataReader.IsDBNull(3)) { Entity.ItemValue = dataReader.GetInt32(3); }
        if (!dataReader.IsDBNull(4)) { Entity.LBItemGrade = (Ref_LBCapsuleType)dataReader.GetInt32(4); }
        if (!dataReader.IsDBNull(5)) { Entity.LBItemLimit = dataReader.GetInt32(5); }
        // Parses a '|' separated list of integers, for example "10|20|30" gives {10, 20, 30}.
        // An empty string gives an empty array. Int32.Parse throws on an empty piece or non-number,
        // so a trailing '|' fails the whole load.
        string strLBItemLimitTime = string.Empty;
        if ( dataReader.IsDBNull(6) || dataReader.GetString(6).Length == 0 ) { strLBItemLimitTime = string.Empty; }
        else                               { strLBItemLimitTime = dataReader.GetString(6);
                                            string[] bufLBItemLimitTime = strLBItemLimitTime.Split('|');
                                            int arrayLength = bufLBItemLimitTime.Length;
                                            Entity.LBItemLimitTimeArray = new Int32[arrayLength];
                                            for (int j = 0; j < arrayLength; ++j) {
                                                Entity.LBItemLimitTimeArray[j] = Int32.Parse(bufLBItemLimitTime[j]);
                                            }}
        // Columns 7 and 9 are read with GetBoolean, so the stored values must convert to bool.
        if (!dataReader.IsDBNull(7)) { Entity.LBMustItem = dataReader.GetBoolean(7); }
        if (!dataReader.IsDBNull(8)) { Entity.SortIndex = dataReader.GetInt32(8); }
        if (!dataReader.IsDBNull(9)) { Entity.IsTestData = dataReader.GetBoolean(9); }

        return Entity;
    }

    /// <summary>
    /// After this, InitDB may fetch the database again and both caches load anew.
    /// </summary>
    public static void Clear() {
        ms_CashedList = null;
        ms_CashedDic = null;

        ms_DB = null;
        ms_InitDB = false;
    }

    /// <summary>
    /// Skips all work only when force is false and ms_CashedDic already exists. Loading happens
    /// through GetAll(), and the table is disposed afterwards, so the rows live only in the caches.
    /// </summary>
    public static void LoadByEditor(byte[] bytes, bool force = true) {
        if (force == false  &&  ms_CashedDic != null) {
            return;
        }
        Clear();

        // Removes any table previously registered under this name before registering the new
        // bytes.
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
            GetAll();
        }
        else {
            RsSqliteDBMgr.Instance.Log("DBC_LBGoods ResisterDB Failed!!!");
        }

        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
    }
}

}
