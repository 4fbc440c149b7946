/*
 * Loads daily reward rows from a SQLite table through RsSqliteDBMgr and keeps them in static
 * caches, keyed by DailyRewId, that every caller shares. A row carries its day, descriptions in
 * three languages, icon and atlas data, a reward type and value, and four pipe-separated integer
 * lists that are parsed into arrays. GetData and the keyed GetAll fetch one id and cache its rows.
 * The unkeyed GetAll reads the whole table and rebuilds the keyed cache from it. Clear resets the
 * caches and the handle, and LoadByEditor registers a database from bytes, fills the caches and
 * then disposes the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace ZenteDex.GameData
{
    public class DBC_DailyReward : DBC_Base
    {
        public int DailyRewId { get; set; }

        public int DailyRewDay { get; set; }

        /// <summary>
        /// Picks the description for RsLanguage.CurrentLanguage; any language other than Korean,
        /// English or Japanese falls back to the English text. Create stores string.Empty for NULL
        /// description columns, so rows read from the table never return null here.
        /// </summary>
        public string RewDesc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return RewDesc_Kor;
                    case RsLanguage.eDefine._Eng:
                        return RewDesc_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return RewDesc_Jpn;
                    default:
                        return RewDesc_Eng;
                }
            }
        }

        public string RewDesc_Kor { get; set; }

        public string RewDesc_Eng { get; set; }

        public string RewDesc_Jpn { get; set; }

        public string IconId { get; set; }

        public Type_AtlasType AtlasType;
        public int NpcId { get; set; }

        public Ref_RewardType RewType;

        public int RewStatusValue { get; set; }

        /// <summary>
        /// These arrays start empty, so a NULL column leaves a zero-length array rather than null.
        /// Each array is read from its own column, and nothing checks that the id and count arrays,
        /// or the NPC id and value arrays, have equal lengths.
        /// </summary>
        public int[] RewItemIdArray = new int[] { };
        public int[] RewItemCntArray = new int[] { };

        public int[] RewGfNpcIdArray = new int[] { };
        public int[] RewGfValueArray = new int[] { };

        public bool IsTestData { get; set; }


        /// <summary>
        /// Shows only the id, the day and the Korean description; a null Korean text is left out.
        /// </summary>
        public override string ToString()
        {
            string strRet = "DBC_DailyReward[";

            strRet += "DailyRewId=";
            strRet += DailyRewId.ToString();
            strRet += ", ";
            strRet += "DailyRewDay=";
            strRet += DailyRewDay.ToString();
            strRet += ", ";
            strRet += "RewDesc_Kor=";
            if (RewDesc_Kor != null)
            {
                strRet += RewDesc_Kor;
            }
            strRet += "]";
            return strRet;
        }


        /// <summary>
        /// Set after the first InitDB call whether or not a handle came back, so a failed fetch is
        /// not repeated until Clear resets it.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;

        private static List<DBC_DailyReward> ms_CashedList;
        /// <summary>
        /// Rows grouped by DailyRewId, filled per id by GetAll(int) or all at once by GetAll(),
        /// which replaces the dictionary.
        /// </summary>
        private static Dictionary<int, List<DBC_DailyReward>> ms_CashedDic;

        /// <summary>
        /// This order fixes the ordinals Create reads: 0 is DailyRewId, 10 to 13 are the
        /// pipe-separated lists and 14 is IsTestData. Reordering names here without changing Create
        /// puts values in the wrong members.
        /// </summary>
        public static string _ColumnNames = "DailyRewId," +
                                            "DailyRewDay," +
                                            "RewDesc_Kor," +
                                            "RewDesc_Eng," +
                                            "RewDesc_Jpn," +
                                            "IconId," +
                                            "AtlasType," +
                                            "NpcId," +
                                            "RewType," +
                                            "RewStatusValue," +
                                            "RewItemId," +
                                            "RewItemCnt," +
                                            "RewGfNpcId," +
                                            "RewGfValue," +
                                            "IsTestData";


        public static string _QuotedTableName = "DailyReward";
        public static string _KeyName = "DailyRewId";


        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_DailyReward:InitDB Failed!!!");
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first cached row for the id. A missing id or a missing database gives null,
        /// with a log line unless IsOutputLog is false.
        /// </summary>
        public static DBC_DailyReward GetData(int key_DailyRewId, bool IsOutputLog = true)
        {
            List<DBC_DailyReward> ListData = GetAll(key_DailyRewId);
            if ((ListData != null) && (0 < ListData.Count))
            {
                return ListData[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyReward::GetData(DailyRewId={0})  Failed!!!", key_DailyRewId));
            }
            return null;
        }


        public static List<DBC_DailyReward> GetAll(int key_DailyRewId)
        {
            // dic
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_DailyReward>>();
            }
            // An id with no rows caches an empty list, so repeated misses for that id do not query
            // the database again.
            if (ms_CashedDic.ContainsKey(key_DailyRewId) == false)
            {
                InitDB();
                // For id 7 the condition passed to ToSelectStatement is the text DailyRewId=7.
                if (ms_DB != null)
                {
                    // create select statement
                    string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_DailyRewId));
                    // execute and convert to List
                    var tmplist = ConvertToList(ms_DB.Execute(sqlStatement));
                    ms_CashedDic.Add(key_DailyRewId, tmplist);
                    return tmplist;
                }
            }
            else
            {
                return ms_CashedDic[key_DailyRewId];
            }
            // Reached when the id is uncached and no handle exists. Nothing is cached in this
            // case, but InitDB does not fetch the handle again until Clear runs.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyReward::GetAll(DailyRewId={0})  Failed!!!", key_DailyRewId));
            return null;
        }


        /// <summary>
        /// Loads the whole table once; later calls return the same list object, which is shared
        /// with every other caller.
        /// </summary>
        public static List<DBC_DailyReward> GetAll()
        {
            // list
            if (ms_CashedList == null)
            {
                // initialize
                InitDB();
                if (ms_DB != null)
                {
                    // create select statement
                    string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    // execute and convert to List
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlStatement));
                    // dic
                    ms_CashedDic = new Dictionary<int, List<DBC_DailyReward>>();
                    // Replaces the keyed cache built by earlier GetAll(int) calls; rows that share
                    // an id end up in one list, in reader order.
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_DailyReward item = ms_CashedList[i];
                        if (item != null)
                        {
                            // dic
                            if (ms_CashedDic.ContainsKey(item.DailyRewId) == false)
                            {
                                ms_CashedDic.Add(item.DailyRewId, new List<DBC_DailyReward>());
                            }
                            ms_CashedDic[item.DailyRewId].Add(item);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyReward::GetAll()"));
            return null;
        }


        /// <summary>
        /// Reads only the first row and disposes the reader; when no row comes back it logs and
        /// returns null.
        /// </summary>
        private static DBC_DailyReward ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;
            using (dataReader)
            {
                // read
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyReward::ConvertTo    Failed !!!"));
                return null;
            }
        }


        /// <summary>
        /// A null reader gives an empty list; otherwise the reader is disposed once all rows are
        /// read.
        /// </summary>
        private static List<DBC_DailyReward> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DailyReward> objList = new List<DBC_DailyReward>();
            if (dataReader == null) return objList;
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    objList.Add(Create(dataReader));
                }
            }
            return objList;
        }


        /// <summary>
        /// Reads each column by ordinal, so _ColumnNames and these indices must change together.
        /// Numeric NULLs leave defaults such as 0 or false, string NULLs become string.Empty, and
        /// NULL list columns keep the empty arrays from the field initializers.
        /// </summary>
        private static DBC_DailyReward Create(IDataReader dataReader)
        {
            DBC_DailyReward data = new DBC_DailyReward();
            // 0. DailyRewId
            if (dataReader.IsDBNull(0) == false)
            {
                data.DailyRewId = dataReader.GetInt32(0);
            }
            // 1. DailyRewDay
            if (dataReader.IsDBNull(1) == false)
            {
                data.DailyRewDay = dataReader.GetInt32(1);
            }
            // 2. RewDesc_Kor
            if (dataReader.IsDBNull(2))
            {
                data.RewDesc_Kor = string.Empty;
            }
            else
            {
                data.RewDesc_Kor = dataReader.GetString(2);
            }
            // 3. RewDesc_Eng
            if (dataReader.IsDBNull(3))
            {
                data.RewDesc_Eng = string.Empty;
            }
            else
            {
                data.RewDesc_Eng = dataReader.GetString(3);
            }
            // 4. RewDesc_Jpn
            if (dataReader.IsDBNull(4))
            {
                data.RewDesc_Jpn = string.Empty;
            }
            else
            {
                data.RewDesc_Jpn = dataReader.GetString(4);
            }
            // 5. IconId
            if (dataReader.IsDBNull(5))
            {
                data.IconId = string.Empty;
            }
            else
            {
                data.IconId = dataReader.GetString(5);
            }
            // 6. AtlasType
            if (dataReader.IsDBNull(6) == false)
            {
                data.AtlasType = (Type_AtlasType)dataReader.GetInt32(6);
            }
            // 7. NpcId
            if (dataReader.IsDBNull(7) == false)
            {
                data.NpcId = dataReader.GetInt32(7);
            }
            // 8. RewType
            if (dataReader.IsDBNull(8) == false)
            {
                data.RewType = (Ref_RewardType)dataReader.GetInt32(8);
            }
            // 9. RewStatusValue
            if (dataReader.IsDBNull(9) == false)
            {
                data.RewStatusValue = dataReader.GetInt32(9);
            }
            // 10. RewItemId
            {
                // A text such as 101|205|3 splits on the pipe into {101, 205, 3}. int.Parse throws
                // on any token that is not an integer, including the single empty token that an
                // empty string splits into. That exception escapes Create, and the using block in
                // ConvertToList still disposes the reader.
                var rawString = string.Empty;
                if (dataReader.IsDBNull(10))
                {
                    rawString = string.Empty;
                }
                else
                {
                    rawString = dataReader.GetString(10);
                    var tokens = rawString.Split('|');
                    var len = tokens.Length;
                    data.RewItemIdArray = new int[len];
                    for (int i = 0; i < len; i++)
                    {
                        data.RewItemIdArray[i] = int.Parse(tokens[i]);
                    }
                }
            }
            // 11. RewItemCnt
            {
                // Parsed the same way as column 10; for instance 1|5 becomes {1, 5}. It is linked
                // to RewItemIdArray only by index position.
                var rawString = string.Empty;
                if (dataReader.IsDBNull(11))
                {
                    rawString = string.Empty;
                }
                else
                {
                    rawString = dataReader.GetString(11);
                    var tokens = rawString.Split('|');
                    var len = tokens.Length;
                    data.RewItemCntArray = new int[len];
                    for (int i = 0; i < len; i++)
                    {
                        data.RewItemCntArray[i] = int.Parse(tokens[i]);
                    }
                }
            }
            // 12. RewGfNpcId
            {
                // Same pipe-separated parsing as columns 10 and 11, here for the NPC id list.
                var rawString = string.Empty;
                if (dataReader.IsDBNull(12))
                {
                    rawString = string.Empty;
                }
                else
                {
                    rawString = dataReader.GetString(12);
                    var tokens = rawString.Split('|');
                    var len = tokens.Length;
                    data.RewGfNpcIdArray = new int[len];
                    for (int i = 0; i < len; i++)
                    {
                        data.RewGfNpcIdArray[i] = int.Parse(tokens[i]);
                    }
                }
            }
            // 13. RewGfValue
            {
                // Same parsing as the columns before it; a NULL keeps the empty array from the
                // field initializer.
                var rawString = string.Empty;
                if (dataReader.IsDBNull(13))
                {
                    rawString = string.Empty;
                }
                else
                {
                    rawString = dataReader.GetString(13);
                    var tokens = rawString.Split('|');
                    var len = tokens.Length;
                    data.RewGfValueArray = new int[len];
                    for (int i = 0; i < len; i++)
                    {
                        data.RewGfValueArray[i] = int.Parse(tokens[i]);
                    }
                }
            }
            // A NULL here leaves IsTestData false.
            if (dataReader.IsDBNull(14) == false)
            {
                data.IsTestData = dataReader.GetBoolean(14);
            }
            return data;
        }


        /// <summary>
        /// Resets the caches, the handle and ms_InitDB, so the next lookup fetches the database
        /// from the manager again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false and the keyed cache present, it returns without reloading. Otherwise it
        /// clears the caches, disposes any database under this table name, registers the bytes and
        /// reads the full table into the caches, then disposes the database again.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force && (ms_CashedDic != null))
            {
                return;
            }
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_DailyReward ResisterDB Failed!!!");
            }
            // CleanUP
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

    }
}
