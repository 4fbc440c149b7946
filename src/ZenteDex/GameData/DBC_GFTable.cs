/*
 * Loads rows of the GF level table from a database obtained through RsSqliteDBMgr and keeps them
 * in static caches for the life of the process. GetAll(key) and GetAll() call InitDB to fetch the
 * database. They build a query with RsSqliteUtil.ToSelectStatement and turn each reader row into
 * an object in Create, matching columns by position. GetData returns the first row cached for a
 * level, and GFName picks the name column for the current language. Clear resets all static state,
 * and LoadByEditor registers a database from raw bytes, fills the caches, then disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// GF 테이블
    /// </summary>
    public class DBC_GFTable : DBC_Base
    {
        /// <summary>
        /// Set once InitDB has asked for the database, even when the answer was null, so a missing
        /// database is only requested again after Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Every row from the full-table query, null until GetAll() succeeds. GetAll() hands out
        /// this same list instance, so a caller that changes it changes the cache.
        /// </summary>
        static List<DBC_GFTable> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by GFLv. GetAll(key) fills it one key at a time, and GetAll() rebuilds it
        /// whole, replacing any entries cached before.
        /// </summary>
        static Dictionary<System.Int32, List<DBC_GFTable>> ms_CashedDic = null;

        /// <summary>
        /// The order here must match the ordinals read in Create: GFLv is column 0, GFExp 1, the
        /// three names 2 to 4 and IsTestData 5.
        /// </summary>
        public static string _ColumnNames = "GFLv,GFExp,GFName_Kor,GFName_Eng,GFName_Jpn,IsTestData";
        public static string _QuotedTableName = "GFTable";
        public static string _KeyName = "GFLv";

        #region Properties
        // GFLv
        public int GFLv { get; set; }

        // GF 경험치
        public int GFExp { get; set; }

        // GF Name(한글)
        public string GFName_Kor { get; set; }

        // GF Name(영문)
        public string GFName_Eng { get; set; }

        // GF Name(일본어)
        public string GFName_Jpn { get; set; }

        // IsTestData
        public bool IsTestData { get; set; }
        #endregion

        #region Custom Properties
        public string GFName
        {
            get
            {
                // Any language other than the three listed falls back to the English name.
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return GFName_Kor;
                    case RsLanguage.eDefine._Eng: return GFName_Eng;
                    case RsLanguage.eDefine._Jpn: return GFName_Jpn;
                    default: return GFName_Eng;
                }
            }
        }
        #endregion

        public override string ToString()
        {
            string output = "DBC_GFTable[";
            output += "GFLv=";
            output += GFLv;
            output += ", ";
            output += "GFExp=";
            output += GFExp;
            output += ", ";
            output += "GFName_Kor=";
            if (GFName_Kor != null)
                output += GFName_Kor;
            output += "]";
            return output;
        }

        protected static void InitDB()
        {
            // Only the first call asks the manager; later calls keep whatever ms_DB holds,
            // including null.
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_GFTable:InitDB Failed!!!");
            }
        }

        static public DBC_GFTable GetData(int key_GFLv, bool IsOutputLog = true)
        {
            // When several rows share a level, the first in reader order is returned.
            List<DBC_GFTable> List = GetAll(key_GFLv);
            if (List != null && List.Count > 0)
                return List[0];

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GFTable::GetData(GFLv={0})  Failed!!!", key_GFLv));
            return null;
        }
        static public List<DBC_GFTable> GetAll(int key_GFLv)
        {
            if (ms_CashedDic == null)
                ms_CashedDic = new Dictionary<int, List<DBC_GFTable>>();
            // Each key is queried once and its list answers later calls, even when empty, so a
            // level with no rows keeps returning an empty list and GetData logs a failure each
            // time.
            if (!ms_CashedDic.ContainsKey(key_GFLv))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    // The filter joins the key column and the number with "=", so level 5 gives
                    // the condition GFLv=5.
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_GFLv));
                    List<DBC_GFTable> newList = ConvertToList(ms_DB.Execute(SQL));
                    ms_CashedDic.Add(key_GFLv, newList);
                    return newList;
                }
            }
            else
                return ms_CashedDic[key_GFLv];
            // Reached only when no database could be obtained; nothing is cached, so every later
            // call for this key ends here until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GFTable::GetAll(GFLv={0})  Failed!!!", key_GFLv));
            return null;
        }
        static public List<DBC_GFTable> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(SQL));

                    // A new dictionary is built from the full list, dropping keys loaded earlier
                    // by GetAll(key). Rows with GFLv 1, 1 and 2 end up as key 1 with two rows and
                    // key 2 with one, each in reader order.
                    ms_CashedDic = new Dictionary<int, List<DBC_GFTable>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_GFTable newData = ms_CashedList[i];
                        if (newData != null)
                        {
                            if (!ms_CashedDic.ContainsKey(newData.GFLv))
                                ms_CashedDic.Add(newData.GFLv, new List<DBC_GFTable>());
                            ms_CashedDic[newData.GFLv].Add(newData);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GFTable::GetAll()"));
            return null;
        }
        static DBC_GFTable ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;

            // The using block disposes the reader whether a row was found or not.
            using (dataReader)
            {
                if (dataReader.Read())
                    return Create(dataReader);
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GFTable::ConvertTo    Failed !!!"));
            }
            return null;
        }
        static List<DBC_GFTable> ConvertToList(IDataReader dataReader)
        {
            List<DBC_GFTable> item = new List<DBC_GFTable>();
            if (dataReader == null)
                return item;

            using (dataReader)
            {
                // A null reader gives an empty list, not null, so GetAll never caches null from
                // here.
                while (dataReader.Read())
                    item.Add(Create(dataReader));
            }
            return item;
        }

        static DBC_GFTable Create(IDataReader dataReader)
        {
            DBC_GFTable newData = new DBC_GFTable();
            // Null numeric and boolean columns keep the defaults 0 and false. Null name columns
            // become empty strings, so GFName gives "" rather than null for rows read here.
            if (!dataReader.IsDBNull(0))
                newData.GFLv = dataReader.GetInt32(0);
            if (!dataReader.IsDBNull(1))
                newData.GFExp = dataReader.GetInt32(1);
            if (dataReader.IsDBNull(2))
                newData.GFName_Kor = string.Empty;
            else
                newData.GFName_Kor = dataReader.GetString(2);
            if (dataReader.IsDBNull(3))
                newData.GFName_Eng = string.Empty;
            else
                newData.GFName_Eng = dataReader.GetString(3);
            if (dataReader.IsDBNull(4))
                newData.GFName_Jpn = string.Empty;
            else
                newData.GFName_Jpn = dataReader.GetString(4);
            if (!dataReader.IsDBNull(5))
                newData.IsTestData = dataReader.GetBoolean(5);

            return newData;
        }

        public static void Clear()
        {
            // Resetting ms_InitDB makes the next lookup fetch the database from the manager again.
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // With force false, a dictionary already built by either GetAll overload is kept and
            // the bytes are ignored.
            if (!force && ms_CashedDic != null)
                return;
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GFTable._QuotedTableName);
            // GetAll() runs while the registered database is live, so both caches are filled
            // before the DisposeDB call that follows.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GFTable._QuotedTableName, bytes))
                DBC_GFTable.GetAll();
            else
                RsSqliteDBMgr.Instance.Log("DBC_GFTable ResisterDB Failed!!!");
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GFTable._QuotedTableName);
        }
    }
}
