/*
 * Loads rows of the LBCapsuleType table into DBC_LBCapsuleType objects, each holding a Value key,
 * three name columns and four icon columns, and caches them statically. A key lookup goes through
 * GetData and GetAll(key): the first query for a key selects its rows and stores them in a
 * dictionary. GetAll() reads the whole table into a list and regroups it into the dictionary.
 * InitDB fetches the database from RsSqliteDBMgr once, Clear forgets all of it, and LoadByEditor
 * loads every row from supplied bytes before disposing the table again.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;
using ZenteDex.GameData;


namespace ZenteDex.GameData {
public class DBC_LBCapsuleType : DBC_Base {
    /// <summary>
    /// Create reads these by index, 0 for Value through 7 for XLargeIcon, so the order here and in
    /// Create must stay the same.
    /// </summary>
    public static string  _ColumnNames     = "Value,Name_Kor,Name_Eng,Name_Jpn,SmallIcon,MediumIcon,LargeIcon,XLargeIcon";
    /// <summary>
    /// Table name in generated SELECT statements and the name used with RsSqliteDBMgr for GetDB,
    /// ResisterDBFile and DisposeDB.
    /// </summary>
    public static string  _QuotedTableName = "LBCapsuleType";
    /// <summary>
    /// Column compared against the key in GetAll(int); it matches the Value field GetAll() groups
    /// by.
    /// </summary>
    public static string  _KeyName          = "Value";

    /// <summary>
    /// Becomes true after the first InitDB call whether GetDB succeeded or not; only Clear sets it
    /// back to false.
    /// </summary>
    private static bool ms_InitDB = false;
    private static RsSqliteDB ms_DB = null;

    /// <summary>
    /// Holds the full table after GetAll(); stays null until then or after Clear.
    /// </summary>
    private static List<DBC_LBCapsuleType> ms_CashedList;
    /// <summary>
    /// One list of rows per Value; GetAll(int) adds keys lazily, including keys with no rows as
    /// empty lists, and GetAll() rebuilds it from the full list.
    /// </summary>
    private static Dictionary<int, List<DBC_LBCapsuleType>> ms_CashedDic;

    public DBC_LBCapsuleType() {
    }

    public int Value { get; set; }

    public string Name_Kor { get; set; }
    public string Name_Eng { get; set; }
    public string Name_Jpn { get; set; }
    public string SmallIcon { get; set; }
    public string MediumIcon { get; set; }
    public string LargeIcon { get; set; }
    public string XLargeIcon { get; set; }

    /// <summary>
    /// Falls back to Name_Eng for a language outside the three cases; an empty name column is
    /// returned as "" for its own language, not replaced.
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
    /// Icons are left out; Value 2 with names "X" and "Y" prints DBC_LBCapsuleType[Value=2,
    /// Name_Kor=X, Name_Eng=Y].
    /// </summary>
    public override string ToString() {
        string str = "DBC_LBCapsuleType[";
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
    /// Runs its body only once between Clears; when GetDB returns null the failure is logged and
    /// ms_DB stays null, which the callers check.
    /// </summary>
    protected static void InitDB() {
        if (ms_InitDB == false) {
            ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
            ms_InitDB = true;

            if (ms_DB == null) {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBCapsuleType:InitDB Failed!!!"));
            }
        }
    }

    /// <summary>
    /// Gives the first row the reader returned for the key, or null when there is none or no
    /// database; IsOutputLog false removes only this method's log line.
    /// </summary>
    public static DBC_LBCapsuleType GetData(int key_Value, bool IsOutputLog = true) {
        List<DBC_LBCapsuleType> list = GetAll(key_Value);
        if (list != null  &&  list.Count > 0) {
            return list[0];
        }
        if (IsOutputLog == true) {
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBCapsuleType::GetData(Value={0})  Failed!!!", key_Value));
        }
        return null;
    }

    /// <summary>
    /// Rows for a new key are queried once and cached, empty or not, so later calls for the same
    /// key return the same list instance. If the database could not be obtained it logs and returns
    /// null, and nothing is cached.
    /// </summary>
    public static List<DBC_LBCapsuleType> GetAll(int key_Value) {
        if (ms_CashedDic == null) {
            ms_CashedDic = new Dictionary<int, List<DBC_LBCapsuleType>>();
        }

        if (ms_CashedDic.ContainsKey(key_Value) == false) {
            InitDB();

            if (ms_DB != null) {
                // Builds the condition by formatting the key into the text, so key 12 gives
                // Value=12.
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
                List<DBC_LBCapsuleType> resultList = ConvertToList(ms_DB.Execute(sql));
                ms_CashedDic.Add(key_Value, resultList);
                return resultList;
            }
        }
        else {
            return ms_CashedDic[key_Value];
        }

        RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBCapsuleType::GetAll(Value={0})  Failed!!!", key_Value));
        return null;
    }


    /// <summary>
    /// Loads every row once; later calls return the cached list without querying.
    /// </summary>
    public static List<DBC_LBCapsuleType> GetAll() {
        if (ms_CashedList == null) {
            InitDB();

            if (ms_DB != null) {
                string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                // Replaces the dictionary, discarding entries GetAll(int) created, so every key
                // maps to objects that are also in ms_CashedList.
                ms_CashedDic = new Dictionary<int, List<DBC_LBCapsuleType>>();
                for (int i = 0; i < ms_CashedList.Count; ++i) {
                    DBC_LBCapsuleType entity = ms_CashedList[i];
                    if (entity != null) {
                        if (!ms_CashedDic.ContainsKey(entity.Value)) {
                            ms_CashedDic.Add(entity.Value, new List<DBC_LBCapsuleType>());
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

        // Only reached when no database is available; the list stays null so a later call retries.
        RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBCapsuleType::GetAll()"));
        return null;
    }

    /// <summary>
    /// Returns an entity for the first row only and disposes the reader; logs and returns null when
    /// there is no row.
    /// </summary>
    private static DBC_LBCapsuleType ConvertTo(IDataReader dataReader) {
        if (dataReader == null) {
            return null;
        }

        using (dataReader) {
            if (dataReader.Read()) {
                return Create(dataReader);
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_LBCapsuleType::ConvertTo    Failed !!!"));
            return null;
        }
    }

    /// <summary>
    /// Disposes the reader after reading it to the end; a null reader yields an empty list.
    /// </summary>
    private static List<DBC_LBCapsuleType> ConvertToList(IDataReader dataReader) {
        List<DBC_LBCapsuleType> resultList = new List<DBC_LBCapsuleType>();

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
    /// Each null text column, names and icons alike, becomes string.Empty; a null Value stays 0.
    /// </summary>
    private static DBC_LBCapsuleType Create(IDataReader dataReader) {
        DBC_LBCapsuleType Entity = new DBC_LBCapsuleType();
        if (!dataReader.IsDBNull(0)) { Entity.Value = dataReader.GetInt32(0); }
        if (!dataReader.IsDBNull(1)) { Entity.Name_Kor = dataReader.GetString(1); } else { Entity.Name_Kor = string.Empty; }
        if (!dataReader.IsDBNull(2)) { Entity.Name_Eng = dataReader.GetString(2); } else { Entity.Name_Eng = string.Empty; }
        if (!dataReader.IsDBNull(3)) { Entity.Name_Jpn = dataReader.GetString(3); } else { Entity.Name_Jpn = string.Empty; }
        if (!dataReader.IsDBNull(4)) { Entity.SmallIcon = dataReader.GetString(4); } else { Entity.SmallIcon = string.Empty; }
        if (!dataReader.IsDBNull(5)) { Entity.MediumIcon = dataReader.GetString(5); } else { Entity.MediumIcon = string.Empty; }
        if (!dataReader.IsDBNull(6)) { Entity.LargeIcon = dataReader.GetString(6); } else { Entity.LargeIcon = string.Empty; }
        if (!dataReader.IsDBNull(7)) { Entity.XLargeIcon = dataReader.GetString(7); } else { Entity.XLargeIcon = string.Empty; }

        return Entity;
    }

    /// <summary>
    /// Resetting ms_InitDB is what lets the next lookup fetch the database again.
    /// </summary>
    public static void Clear() {
        ms_CashedList = null;
        ms_CashedDic = null;

        ms_DB = null;
        ms_InitDB = false;
    }

    /// <summary>
    /// Returns early only when force is false and ms_CashedDic exists. Otherwise it clears,
    /// disposes any registered table, registers the bytes, loads all rows through GetAll() and
    /// disposes the table; the rows remain in the caches.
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
            // The caches stay empty here, since Clear ran before registration was attempted.
            RsSqliteDBMgr.Instance.Log("DBC_LBCapsuleType ResisterDB Failed!!!");
        }

        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
    }
}

}
