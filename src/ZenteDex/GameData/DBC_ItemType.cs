/*
 * Maps rows of the ItemType table, obtained through RsSqliteDBMgr, to DBC_ItemType objects and
 * keeps them in two static caches: a list of every row and a dictionary from Value to the rows
 * with that Value. GetData calls GetAll(key), which calls InitDB once to get the database, builds
 * a SELECT with RsSqliteUtil and passes the reader to ConvertToList, which builds one entity per
 * row through Create. GetAll() loads the whole table and rebuilds the dictionary from it. Clear
 * drops both caches and the database reference so the next lookup loads again. LoadByEditor
 * registers the table from raw bytes, loads every row into the caches, then disposes the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;
using ZenteDex.GameData;


namespace ZenteDex.GameData {
public class DBC_ItemType : DBC_Base {
    /// <summary>
    /// Create reads columns by position in this order, so Value is index 0 and SortIndex is index
    /// 5; a new column must be added here and in Create at the same position.
    /// </summary>
    public static string  _ColumnNames     = "Value,Name_Kor,Name_Eng,Name_Jpn,MediumIcon,SortIndex";
    /// <summary>
    /// Used as the table name in SELECT statements and as the name under which RsSqliteDBMgr
    /// registers, returns and disposes the database.
    /// </summary>
    public static string  _QuotedTableName = "ItemType";
    /// <summary>
    /// Column named in the WHERE clause of GetAll(int); GetAll() groups the dictionary by the same
    /// field, Value.
    /// </summary>
    public static string  _KeyName          = "Value";

    /// <summary>
    /// Set to true after the first InitDB attempt even when GetDB returns null, so GetDB is not
    /// asked again until Clear resets it.
    /// </summary>
    private static bool ms_InitDB = false;
    private static RsSqliteDB ms_DB = null;

    /// <summary>
    /// Filled only by GetAll(); null means the full table has not been loaded yet.
    /// </summary>
    private static List<DBC_ItemType> ms_CashedList;
    /// <summary>
    /// Filled one key at a time by GetAll(int) and replaced as a whole by GetAll(); a key that was
    /// queried but has no rows maps to an empty list.
    /// </summary>
    private static Dictionary<int, List<DBC_ItemType>> ms_CashedDic;

    public DBC_ItemType() {
    }

    public int Value { get; set; }

    public string Name_Kor { get; set; }
    public string Name_Eng { get; set; }
    public string Name_Jpn { get; set; }
    public string MediumIcon { get; set; }
    public Int32 SortIndex { get; set; }

    /// <summary>
    /// Returns the column for RsLanguage.CurrentLanguage, and Name_Eng for any other language;
    /// Create stores null columns as empty strings, so an absent translation yields "" rather than
    /// the Name_Eng fallback.
    /// </summary>
    public string Name {
        get {
            switch (RsLanguage.CurrentLanguage) {
                case RsLanguage.eDefine._Kor:   { return Name_Kor; }
                case RsLanguage.eDefine._Eng:   { return Name_Eng; }
                case RsLanguage.eDefine._Jpn:   { return Name_Jpn; }
            }
            return Name_Eng;
        }
    }

    /// <summary>
    /// Shows only Value, Name_Kor and Name_Eng; Value 3 with names "A" and "B" gives
    /// DBC_ItemType[Value=3, Name_Kor=A, Name_Eng=B].
    /// </summary>
    public override string ToString() {
        string str = "DBC_ItemType[";
        str += "Value=";
        str += Value.ToString();
        str += ", ";
        str += "Name_Kor=";
        if (Name_Kor != null) {
            str += Name_Kor;
        }
        str += ", ";
        str += "Name_Eng=";
        if (Name_Eng != null) {
            str += Name_Eng;
        }
        str += "]";
        return str;
    }

    /// <summary>
    /// Callers test ms_DB for null after calling this, because a failed GetDB is only logged.
    /// </summary>
    protected static void InitDB() {
        if (ms_InitDB == false) {
            ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
            ms_InitDB = true;

            if (ms_DB == null) {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType:InitDB Failed!!!"));
            }
        }
    }

    /// <summary>
    /// With several rows for one Value, the first row the reader returned wins. IsOutputLog false
    /// silences only this method's log; GetAll(int) still logs when the database is unavailable.
    /// </summary>
    public static DBC_ItemType GetData(int key_Value, bool IsOutputLog = true) {
        List<DBC_ItemType> list = GetAll(key_Value);
        if (list != null  &&  list.Count > 0) {
            return list[0];
        }
        if (IsOutputLog == true) {
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::GetData(Value={0})  Failed!!!", key_Value));
        }
        return null;
    }

    /// <summary>
    /// A key found in ms_CashedDic is served without a query. Otherwise the rows are selected and
    /// cached even when there are none, so a missing key is queried only once. When no database is
    /// available it logs and returns null without caching.
    /// </summary>
    public static List<DBC_ItemType> GetAll(int key_Value) {
        if (ms_CashedDic == null) {
            ms_CashedDic = new Dictionary<int, List<DBC_ItemType>>();
        }

        if (ms_CashedDic.ContainsKey(key_Value) == false) {
            InitDB();

            if (ms_DB != null) {
                // The key is written straight into the condition; key 7 gives the condition
                // Value=7.
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
                List<DBC_ItemType> resultList = ConvertToList(ms_DB.Execute(sql));
                ms_CashedDic.Add(key_Value, resultList);
                return resultList;
            }
        }
        else {
            return ms_CashedDic[key_Value];
        }

        RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::GetAll(Value={0})  Failed!!!", key_Value));
        return null;
    }


    /// <summary>
    /// Later calls return the same list instance, so a caller that changes the list changes the
    /// cache.
    /// </summary>
    public static List<DBC_ItemType> GetAll() {
        if (ms_CashedList == null) {
            InitDB();

            if (ms_DB != null) {
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                // Per-key entries made earlier by GetAll(int) are dropped and rebuilt from the
                // full list, so both caches hold the same objects.
                ms_CashedDic = new Dictionary<int, List<DBC_ItemType>>();
                for (int i = 0; i < ms_CashedList.Count; ++i) {
                    DBC_ItemType entity = ms_CashedList[i];
                    if (entity != null) {
                        if (!ms_CashedDic.ContainsKey(entity.Value)) {
                            ms_CashedDic.Add(entity.Value, new List<DBC_ItemType>());
                        }
                        ms_CashedDic[entity.Value].Add(entity);
                    }
                }
                return ms_CashedList;
            }
        }
        else {
            return ms_CashedList;
        }

        // Reached only when no database is available; ms_CashedList stays null, so the next call
        // tries to load again.
        RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::GetAll()"));
        return null;
    }

    /// <summary>
    /// Reads at most one row, disposing the reader either way; with no row it logs and returns
    /// null.
    /// </summary>
    private static DBC_ItemType ConvertTo(IDataReader dataReader) {
        if (dataReader == null) {
            return null;
        }

        using (dataReader) {
            if (dataReader.Read()) {
                return Create(dataReader);
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::ConvertTo    Failed !!!"));
            return null;
        }
    }

    /// <summary>
    /// A null reader gives an empty list, not null, which is why GetAll(int) caches empty results
    /// for keys with no rows.
    /// </summary>
    private static List<DBC_ItemType> ConvertToList(IDataReader dataReader) {
        List<DBC_ItemType> resultList = new List<DBC_ItemType>();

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
    /// Null integer columns keep the default 0 and null text columns become string.Empty.
    /// </summary>
    private static DBC_ItemType Create(IDataReader dataReader) {
        DBC_ItemType Entity = new DBC_ItemType();
        if (!dataReader.IsDBNull(0)) { Entity.Value = dataReader.GetInt32(0); }
        if (!dataReader.IsDBNull(1)) { Entity.Name_Kor = dataReader.GetString(1); } else { Entity.Name_Kor = string.Empty; }
        if (!dataReader.IsDBNull(2)) { Entity.Name_Eng = dataReader.GetString(2); } else { Entity.Name_Eng = string.Empty; }
        if (!dataReader.IsDBNull(3)) { Entity.Name_Jpn = dataReader.GetString(3); } else { Entity.Name_Jpn = string.Empty; }
        if (!dataReader.IsDBNull(4)) { Entity.MediumIcon = dataReader.GetString(4); } else { Entity.MediumIcon = string.Empty; }
        if (!dataReader.IsDBNull(5)) { Entity.SortIndex = dataReader.GetInt32(5); }

        return Entity;
    }

    /// <summary>
    /// Also lets InitDB ask RsSqliteDBMgr for the database again on the next lookup.
    /// </summary>
    public static void Clear() {
        ms_CashedList = null;
        ms_CashedDic = null;

        ms_DB = null;
        ms_InitDB = false;
    }

    /// <summary>
    /// With force false, returns at once if any lookup has already created ms_CashedDic. Otherwise
    /// the loaded rows stay only in the static caches, because the table is disposed at the end.
    /// </summary>
    public static void LoadByEditor(byte[] bytes, bool force = true) {
        if (force == false  &&  ms_CashedDic != null) {
            return;
        }
        Clear();

        // Disposes any table already registered under this name before the new bytes take its
        // place.
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
            GetAll();
        }
        else {
            RsSqliteDBMgr.Instance.Log("DBC_ItemType ResisterDB Failed!!!");
        }

        // Runs whether or not registration succeeded, so the table is not kept registered after
        // the load.
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
    }
}

}
