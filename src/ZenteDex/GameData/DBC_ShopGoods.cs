/*
 * Loads rows of the ShopGoods SQLite table into DBC_ShopGoods objects and keeps them in two static
 * caches: a list of every row, and a dictionary that groups rows by ShopID. A lookup goes from
 * GetData to GetAll(key) to InitDB, which fetches the database from RsSqliteDBMgr once. A SELECT
 * built from _ColumnNames then runs on it, and ConvertToList and Create turn the reader into
 * objects. GetAll() fills both caches in one pass, while GetAll(key) queries and caches one key at
 * a time. Clear resets all static state, and LoadByEditor registers a database from bytes, reads
 * the whole table into the caches and disposes the database again.
 */
namespace ZenteDex.GameData
{
    public class DBC_ShopGoods : DBC_Base
    {
        #region DataBase
        /// <summary>
        /// Set to true after the first GetDB call whether or not it returned a database, so a
        /// failed lookup is not retried until Clear resets it.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB;

        /// <summary>
        /// Calls GetDB at most once per Clear cycle; callers must still check ms_DB for null
        /// afterwards, as both GetAll overloads do.
        /// </summary>
        protected static void InitDB()
        {
            if (false == ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_ShopGoods._QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_ShopGoods:InitDB Failed!!!", new string[0]);
                }
            }
        }
        #endregion

        #region Cached
        /// <summary>
        /// Every row of the table in query order; null until GetAll() succeeds, then the same
        /// instance is returned on every call.
        /// </summary>
        private static System.Collections.Generic.List<DBC_ShopGoods> ms_CashedList;
        /// <summary>
        /// Rows grouped by ShopID. GetAll(key) fills it one key at a time, storing empty lists for
        /// keys with no rows, while GetAll() replaces it wholesale.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopGoods>> ms_CashedDic;
        #endregion

        #region Properties
        public int ShopID { get; set; }
        public int TabID { get; set; }
        public int ItemId { get; set; }
        public int ItemValue { get; set; }
        public int StockTime { get; set; }
        public bool IsPass { get; set; }
        public int PassPriceType { get; set; }
        public int PassPriceValue { get; set; }
        public bool IsTestData { get; set; }
        public int ShopSortIndex { get; set; }
        #endregion

        #region Enum Properties
        public Type_ShopType ShopType;
        public Type_BuyMethodType BuyMethodType;
        #endregion

        #region Array Properties
        /// <summary>
        /// Starts empty rather than null, so a NULL IsAppointed column leaves a zero-length array.
        /// </summary>
        public bool[] IsAppointedArray = new bool[0];
        public int[] DailyRateArray = new int[0];
        #endregion

        #region Methods
        /// <summary>
        /// Shows only ShopID, ShopType and TabID, so rows that share those three values print the
        /// same.
        /// </summary>
        public override string ToString()
        {
            string message = "DBC_ShopGoods[";
            message += "ShopID=";
            message += ShopID.ToString();
            message += ", ";
            message += "ShopType=";
            message += ShopType.ToString();
            message += ", ";
            message += "TabID=";
            message += TabID.ToString();
            message += "]";
            return message;
        }

        #region Util
        /// <param name="key_ShopID">ShopGoods.ShopID</param>
        public static DBC_ShopGoods GetData(int key_ShopID, bool IsOutputLog = true)
        {
            // Several rows can share a ShopID; only the first in query order is returned. Returns
            // null when the list is null (no database) or empty. IsOutputLog false silences only
            // this method's log, not the one GetAll writes when the database is missing.
            System.Collections.Generic.List<DBC_ShopGoods> retList = GetAll(key_ShopID);
            if (retList != null && retList.Count > 0) 
            {
                return retList[0]; 
            }

            if (true == IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopGoods::GetData(ShopID={0})  Failed!!!",
                    key_ShopID), new string[0]);
            }
            return null;
        }
        /// <param name="key_ShopID">ShopGoods.ShopID</param>
        public static System.Collections.Generic.List<DBC_ShopGoods> GetAll(int key_ShopID)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopGoods>>();
            }
            
            // A cached empty list counts as a hit, so a ShopID with no rows is queried only once.
            if (false == ms_CashedDic.ContainsKey(key_ShopID))
            {
                InitDB();
                if (ms_DB != null)
                {
                    // The WHERE condition comes out as "ShopID=12" for key 12.
                    string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames,
                        DBC_ShopGoods._QuotedTableName, string.Format("{0}={1}", DBC_ShopGoods._KeyName, key_ShopID));
                    System.Collections.Generic.List<DBC_ShopGoods> retDataList = ConvertToList(ms_DB.Execute(sqlString));
                    // The cached list is the instance handed to the caller, so changes the caller
                    // makes show up in later lookups.
                    ms_CashedDic.Add(key_ShopID, retDataList);
                    return retDataList;
                }
            }
            else
            {
                return ms_CashedDic[key_ShopID];
            }

            // Reached only when no database was obtained; nothing is cached, and InitDB will not
            // call GetDB again, so each later call for this key just logs and returns null.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopGoods::GetAll(ShopID={0})  Failed!!!", key_ShopID), new string[0]);
            return null;
        }

        public static System.Collections.Generic.List<DBC_ShopGoods> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, DBC_ShopGoods._QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlString));
                    // Replaces any dictionary built by earlier GetAll(key) calls, appending rows
                    // in query order. Rows with ShopID 5, 5, 7 give {5: [first, second], 7:
                    // [third]}.
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopGoods>>();
                    for(int i=0; i<ms_CashedList.Count; ++i)
                    {
                        DBC_ShopGoods tableData = ms_CashedList[i];
                        if (tableData != null)
                        {
                            if (false == ms_CashedDic.ContainsKey(tableData.ShopID))
                            {
                                ms_CashedDic.Add(tableData.ShopID, new System.Collections.Generic.List<DBC_ShopGoods>());
                            }
                            ms_CashedDic[tableData.ShopID].Add(tableData);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopGoods::GetAll()"), new string[0]);
            return null;
        }

        /// <summary>
        /// Reads only the first row and disposes the reader. A reader with no rows is logged and
        /// yields null; a null reader yields null without a log.
        /// </summary>
        private static DBC_ShopGoods ConvertTo(System.Data.IDataReader dataReader)
        {
            if (dataReader != null)
            {
                using (dataReader)
                {
                    if (dataReader.Read())
                    {
                        return Create(dataReader);
                    }

                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopGoods::ConvertTo    Failed !!!"), new string[0]);
                    return null;
                }
            }
            else
            {

                return null;
            }
        }

        /// <summary>
        /// Always returns a list, which is empty for a null reader or no rows, and disposes the
        /// reader after reading every row.
        /// </summary>
        private static System.Collections.Generic.List<DBC_ShopGoods> ConvertToList(System.Data.IDataReader dataReader)
        {
            System.Collections.Generic.List<DBC_ShopGoods> ret = new System.Collections.Generic.List<DBC_ShopGoods>();

            if (dataReader != null)
            {
                using (dataReader)
                {
                    while (dataReader.Read())
                    {
                        DBC_ShopGoods data = Create(dataReader);
                        ret.Add(data);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Column indexes follow the order of _ColumnNames, so the two must change together. A NULL
        /// column leaves the field at its default: 0, false, enum value 0 or an empty array.
        /// </summary>
        private static DBC_ShopGoods Create(System.Data.IDataReader dataReader)
        {
            DBC_ShopGoods tableData = new DBC_ShopGoods();

			if (!dataReader.IsDBNull(0)) tableData.ShopID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) tableData.ShopType = (Type_ShopType)dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) tableData.TabID = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) tableData.ItemId = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) tableData.ItemValue = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) tableData.BuyMethodType = (Type_BuyMethodType)dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) tableData.StockTime = dataReader.GetInt32(6);
			if (!dataReader.IsDBNull(7)) tableData.IsPass = dataReader.GetBoolean(7);
			if (!dataReader.IsDBNull(8)) tableData.PassPriceType = dataReader.GetInt32(8);
			if (!dataReader.IsDBNull(9)) tableData.PassPriceValue = dataReader.GetInt32(9);
			string IsAppointedArray_Strs = string.Empty;
			if (dataReader.IsDBNull(10))
			{
				IsAppointedArray_Strs = string.Empty;
			}
			else
			{
				IsAppointedArray_Strs = dataReader.GetString(10);
				// IsAppointed holds integers joined by '|', and any nonzero piece is true, so
				// "1|0|2" becomes [true, false, true]. A piece int.Parse cannot read throws
				// FormatException and stops the whole load.
				string[] IsAppointedArray_StrArray = IsAppointedArray_Strs.Split('|');
				int IsAppointedArray_Length = IsAppointedArray_StrArray.Length;;
				tableData.IsAppointedArray = new bool[IsAppointedArray_Length];
			    for(int j=0; j< IsAppointedArray_Length; ++j)
				{
					tableData.IsAppointedArray[j] = int.Parse(IsAppointedArray_StrArray[j]) == 0 ? false : true;
				}
			}
			string DailyRateArray_Strs = string.Empty;
			if (dataReader.IsDBNull(11))
			{
				DailyRateArray_Strs = string.Empty;
			}
			else
			{
				DailyRateArray_Strs = dataReader.GetString(11);
				// Same '|' format as IsAppointed, so "10|25" becomes [10, 25].
				string[] DailyRateArray_StrArray = DailyRateArray_Strs.Split('|');
				int DailyRateArray_Length = DailyRateArray_StrArray.Length;;
				tableData.DailyRateArray = new int[DailyRateArray_Length];
			    for(int j=0; j< DailyRateArray_Length; ++j)
				{
					tableData.DailyRateArray[j] = int.Parse(DailyRateArray_StrArray[j]);
				}
			}

			if (!dataReader.IsDBNull(12)) tableData.IsTestData = dataReader.GetBoolean(12);
			if (!dataReader.IsDBNull(13)) tableData.ShopSortIndex = dataReader.GetInt32(13);
            return tableData;
        }
        #endregion

        #endregion

        #region Columns, Key, QuotedTable...
        /// <summary>
        /// The position of each name here is the column index Create reads.
        /// </summary>
        public static string _ColumnNames = "ShopID,ShopType,TabID,ItemId,ItemValue,BuyMethodType,StockTime,IsPass,PassPriceType,PassPriceValue,IsAppointed,DailyRate,IsTestData,ShopSortIndex";
        public static string _QuotedTableName = "ShopGoods";
        public static string _KeyName = "ShopID";
        #endregion

        #region Binary
        /// <summary>
        /// Drops both caches and the database handle and resets the InitDB flag, so the next lookup
        /// asks RsSqliteDBMgr for the database again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // The dictionary already exists after a single GetAll(key) call, which is enough to
            // skip a non-forced load.
            if (false == force && (null != ms_CashedDic))
            {
                return;
            }

            Clear();
            // Any database already registered under this table name is disposed before the bytes
            // are registered in its place.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills both caches while the database is registered; the cached objects stay in
                // memory after it is disposed below.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_ShopGoods ResisterDB Failed!!!", new string[0]);
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // ms_InitDB stays true with ms_DB null, so a GetAll(key) for a ShopID missing from the
            // cache logs and returns null instead of querying.
            ms_DB = null;
        }

        #endregion
    }
}
