/*
 * Loads rows of the MonthlyReward SQLite table into DBC_MonthlyReward objects and keeps them in
 * two static caches: a full list filled by GetAll() and a dictionary from DailyRewId to the
 * matching rows. GetData and GetAll(int) check the dictionary first and, on a miss, open the table
 * once through InitDB, run a keyed SELECT and cache the result. Create builds each object from a
 * reader row by column position, so its indices must stay in the order of _ColumnNames. Clear
 * resets all static state, and LoadByEditor registers a table from bytes, fills both caches, then
 * releases the database handle.
 */
namespace ZenteDex.GameData
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class DBC_MonthlyReward : DBC_Base
    {
        /// <summary>
        /// Set by the first InitDB call even when GetDB returns null, so a failed open is not
        /// retried until Clear resets it.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;

        /// <summary>
        /// Null until GetAll() succeeds; once set, GetAll() returns this same list without querying
        /// again.
        /// </summary>
        private static List<DBC_MonthlyReward> ms_CashedList;
        /// <summary>
        /// Maps DailyRewId to every row with that id; GetAll(int) adds entries one key at a time,
        /// and GetAll() replaces the whole dictionary with a grouping of all rows.
        /// </summary>
        private static Dictionary<int, List<DBC_MonthlyReward>> ms_CashedDic;


        //----------------------------------------------------------
        // Member Variable
        public int DailyRewId { get; set; }
        public int DailyRewDay { get; set; }
        public string RewDesc_Kor { get; set; }
        public string RewDesc_Eng { get; set; }
        public string RewDesc_Jpn { get; set; }
        public string IconId { get; set; }
        public Type_AtlasType AtlasType;
        public int NpcId { get; set; }
        public Ref_RewardType RewType;
        public int RewStatusValue { get; set; }
        /// <summary>
        /// Columns 10 to 13 fill these four arrays; a NULL column leaves the empty array from this
        /// initializer, so callers get length 0 rather than null.
        /// </summary>
        public int[] RewItemIdArray = new int[0];
        public int[] RewItemCntArray = new int[0];
        public int[] RewGfNpcIdArray = new int[0];
        public int[] RewGfValueArray = new int[0];
        public bool Effect { get; set; }
        public bool IsTestData { get; set; }

        //----------------------------------------------------------
        // Additional Member
        public string RewDesc
        {
            get
            {
                // Picks the description column for the active language; any language other than
                // the three listed gets the English text.
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return RewDesc_Kor;
                    case RsLanguage.eDefine._Eng: return RewDesc_Eng;
                    case RsLanguage.eDefine._Jpn: return RewDesc_Jpn;
                    default:
                        return RewDesc_Eng;
                }
            }
        }

        //----------------------------------------------------------
        public override string ToString()
        {
            // Includes only the id, the day and the Korean description; the other fields are left
            // out of the text.
            string str = "DBC_MonthlyReward[";

            str += "DailyRewId=";
            str += DailyRewId.ToString();
            str += ", ";
            str += "DailyRewDay=";
            str += DailyRewDay.ToString();
            str += ", ";
            str += "RewDesc_Kor=";
            if (RewDesc_Kor != null)
            {
                str += RewDesc_Kor;
            }
            str += "]";

            return str;
        }

        //----------------------------------------------------------
        protected static void InitDB()
        {
            // Only the first call after start or after Clear asks the manager for the handle;
            // later calls keep whatever that call returned, null included.
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_MonthlyReward:InitDB Failed!!!"));
                }
            }
        }

        /// <summary>
        /// Returns the first cached row for the id, so when several rows share one DailyRewId the
        /// rest are reached only through GetAll(int). Null means either no such row or no database;
        /// IsOutputLog only controls the log line.
        /// </summary>
        public static DBC_MonthlyReward GetData(int key_DailyRewId, bool IsOutputLog = true)
        {
            List<DBC_MonthlyReward> list = null;
            list = GetAll(key_DailyRewId);

            if (list != null &&
                list.Count > 0)
            {
                return list[0];
            }

            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_MonthlyReward::GetData(DailyRewId={0})  Failed!!!", key_DailyRewId));
            }


            return null;
        }

        public static List<DBC_MonthlyReward> GetAll(int key_DailyRewId)
        {
            if (ms_CashedDic == null)
            {

                ms_CashedDic = new Dictionary<int, List<DBC_MonthlyReward>>();
            }

            // A key already present is answered from memory even when its list is empty, so an id
            // missing from the table is queried only once.
            if (!ms_CashedDic.ContainsKey(key_DailyRewId))
            {
                InitDB();

                if (ms_DB != null)
                {
                    // The key is an int, so the filter is just the column name, '=' and the
                    // number, for example DailyRewId=5.
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_DailyRewId));
                    List<DBC_MonthlyReward> list = ConvertToList(ms_DB.Execute(query));

                    // The list is cached even when empty; Add cannot collide because the key was
                    // checked missing above.
                    ms_CashedDic.Add(key_DailyRewId, list);


                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_DailyRewId];

            }


            // Reached only when the key was not cached and no database handle exists; nothing is
            // cached, so later calls with the same key land here again until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MonthlyReward::GetAll(DailyRewId={0})  Failed!!!", key_DailyRewId));
            return null;
        }

        public static List<DBC_MonthlyReward> GetAll()
        {
            // Once set, the full list is served from memory; rows changed in the table afterwards
            // are not seen until Clear or LoadByEditor.
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(query));
                    // Replaces any dictionary built by GetAll(int), so per-key entries are rebuilt
                    // from the full list; rows sharing an id end up in one list in read order.
                    ms_CashedDic = new Dictionary<int, List<DBC_MonthlyReward>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        var Data = ms_CashedList[i];

                        if (Data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(Data.DailyRewId))
                            {
                                ms_CashedDic.Add(Data.DailyRewId, new List<DBC_MonthlyReward>());
                            }

                            ms_CashedDic[Data.DailyRewId].Add(Data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }


            // Reached when no database handle exists; ms_CashedList stays null, so the next call
            // tries again, but InitDB will not call GetDB until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MonthlyReward::GetAll()"));
            return null;
        }

        //----------------------------------------------------------
        private static DBC_MonthlyReward ConvertTo(IDataReader dataReader)
        {
            // Reads at most one row and disposes the reader either way; a reader with no rows logs
            // and yields null.
            if (dataReader == null)
            {
                return null;
            }

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_MonthlyReward::ConvertTo    Failed !!!"));
                return null;
            }
        }

        private static List<DBC_MonthlyReward> ConvertToList(IDataReader dataReader)
        {
            var iDBCList = new List<DBC_MonthlyReward>();

            // If Execute hands back null, the result is an empty list rather than null, which
            // GetAll(int) then caches for that key.
            if (dataReader == null)
            {
                return iDBCList;
            }

            // Disposing the reader ends the query; every row has already been copied into new
            // objects by then.
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    iDBCList.Add(Create(dataReader));
                }
            }

            return iDBCList;
        }

        private static DBC_MonthlyReward Create(IDataReader dataReader)
        {
            // Column positions follow _ColumnNames: 0 is DailyRewId, 1 is DailyRewDay and so on. A
            // NULL integer, enum or bool column leaves the default 0 or false, while a NULL text
            // column becomes string.Empty.
            var iData = new DBC_MonthlyReward();

            if (!dataReader.IsDBNull(0))
            {
                iData.DailyRewId = dataReader.GetInt32(0);
            }

            if (!dataReader.IsDBNull(1))
            {
                iData.DailyRewDay = dataReader.GetInt32(1);
            }

            if (dataReader.IsDBNull(2))
            {
                iData.RewDesc_Kor = string.Empty;
            }
            else
            {
                iData.RewDesc_Kor = dataReader.GetString(2);
            }

            if (dataReader.IsDBNull(3))
            {
                iData.RewDesc_Eng = string.Empty;
            }
            else
            {
                iData.RewDesc_Eng = dataReader.GetString(3);
            }

            if (dataReader.IsDBNull(4))
            {
                iData.RewDesc_Jpn = string.Empty;
            }
            else
            {
                iData.RewDesc_Jpn = dataReader.GetString(4);
            }

            if (dataReader.IsDBNull(5))
            {
                iData.IconId = string.Empty;
            }
            else
            {
                iData.IconId = dataReader.GetString(5);
            }

            if (!dataReader.IsDBNull(6))
            {
                // The stored int is cast without a range check, so a number with no named enum
                // member is still assigned.
                iData.AtlasType = (Type_AtlasType)dataReader.GetInt32(6);
            }

            if (!dataReader.IsDBNull(7))
            {
                iData.NpcId = dataReader.GetInt32(7);
            }

            if (!dataReader.IsDBNull(8))
            {
                iData.RewType = (Ref_RewardType)dataReader.GetInt32(8);
            }

            if (!dataReader.IsDBNull(9))
            {
                iData.RewStatusValue = dataReader.GetInt32(9);
            }

            {
                var tempString = string.Empty;

                if (dataReader.IsDBNull(10))
                {
                    tempString = string.Empty;
                }
                else
                {
                    {
                        tempString = dataReader.GetString(10);
                        // The column holds integers joined by '|'; for example "101|205|7" gives
                        // the three-element array {101, 205, 7}. Each piece goes through
                        // int.Parse, which throws FormatException for any piece that is not
                        // integer text, ending the whole load.
                        string[] splitArray = tempString.Split('|');
                        int iSize = splitArray.Length;

                        iData.RewItemIdArray = new int[iSize];
                        for (int i = 0; i < iSize; ++i)
                        {
                            var Val0 = int.Parse(splitArray[i]);

                            iData.RewItemIdArray[i] = Val0;
                        }
                    }
                }
            }        

            {
                var tempString = string.Empty;

                if (dataReader.IsDBNull(11))
                {
                    tempString = string.Empty;
                }
                else
                {
                    {
                        tempString = dataReader.GetString(11);
                        // Same '|'-separated integer format as column 10, parsed into
                        // RewItemCntArray by index.
                        string[] splitArray = tempString.Split('|');
                        int iSize = splitArray.Length;

                        iData.RewItemCntArray = new int[iSize];
                        for (int i = 0; i < iSize; ++i)
                        {
                            var Val0 = int.Parse(splitArray[i]);

                            iData.RewItemCntArray[i] = Val0;
                        }
                    }
                }
            }        

            {
                var tempString = string.Empty;

                if (dataReader.IsDBNull(12))
                {
                    tempString = string.Empty;
                }
                else
                {
                    {
                        tempString = dataReader.GetString(12);
                        // Same '|'-separated integer format, parsed into RewGfNpcIdArray.
                        string[] splitArray = tempString.Split('|');
                        int iSize = splitArray.Length;

                        iData.RewGfNpcIdArray = new int[iSize];
                        for (int i = 0; i < iSize; ++i)
                        {
                            var Val0 = int.Parse(splitArray[i]);

                            iData.RewGfNpcIdArray[i] = Val0;
                        }
                    }
                }
            }        

            {
                var tempString = string.Empty;

                if (dataReader.IsDBNull(13))
                {
                    tempString = string.Empty;
                }
                else
                {
                    {
                        tempString = dataReader.GetString(13);
                        // Same '|'-separated integer format, parsed into RewGfValueArray.
                        string[] splitArray = tempString.Split('|');
                        int iSize = splitArray.Length;

                        iData.RewGfValueArray = new int[iSize];
                        for (int i = 0; i < iSize; ++i)
                        {
                            var Val0 = int.Parse(splitArray[i]);

                            iData.RewGfValueArray[i] = Val0;
                        }
                    }
                }
            }        

            if (!dataReader.IsDBNull(14))
            {
                iData.Effect = dataReader.GetBoolean(14);
            }

            if (!dataReader.IsDBNull(15))
            {
                iData.IsTestData = dataReader.GetBoolean(15);
            }

            return iData;
        }

        /// <summary>
        /// Drops both caches and the handle without disposing the database in the manager; the next
        /// query runs InitDB and GetDB again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        //----------------------------------------------------------
        public static string _ColumnNames = "DailyRewId,DailyRewDay,RewDesc_Kor,RewDesc_Eng,RewDesc_Jpn,IconId,AtlasType,NpcId,RewType,RewStatusValue,RewItemId,RewItemCnt,RewGfNpcId,RewGfValue,Effect,IsTestData";
        /// <summary>
        /// Name under which RsSqliteDBMgr gets, registers and disposes this table's database.
        /// </summary>
        public static string _QuotedTableName = "MonthlyReward";
        /// <summary>
        /// Column used in the WHERE clause of GetAll(int); it is the same field that keys the
        /// dictionary.
        /// </summary>
        public static string _KeyName = "DailyRewId";
        //----------------------------------------------------------

        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // With force false the reload is skipped whenever the dictionary exists, including
            // when only GetAll(int) created it.
            if (!force && ms_CashedDic != null)
                return;

            // Caches are cleared before the old database is disposed and replaced, so no cached
            // row outlives the data it came from.
            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            bool bOK = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
            if (bOK)
            {
                // Fills both caches from the new bytes while the database is still registered, so
                // lookups of ids in the table are served from memory after the handle is disposed
                // below.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_MonthlyReward ResisterDB Failed!!!");
            }

            // Runs on failure too; the handle is dropped so a key not yet cached afterwards runs
            // InitDB again instead of using the disposed database.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            ms_DB = null;
            ms_InitDB = false;
        }

    }
}
