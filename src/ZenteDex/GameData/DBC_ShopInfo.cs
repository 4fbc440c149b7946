/*
 * Reads the ShopInfo SQLite table into DBC_ShopInfo objects keyed by TabID and caches them
 * statically. GetAll() fills a full list, GetAll(key) caches per-TabID lists, and GetData returns
 * the first row for a TabID. InitDB fetches the database from RsSqliteDBMgr once, a SELECT built
 * from _ColumnNames runs on it, and ConvertToList with Create maps each reader row to an object.
 * TabName picks one of three localized columns from RsLanguage.CurrentLanguage. LoadByEditor
 * registers a database from bytes, loads every row and disposes the database again, while Clear
 * resets all static state.
 */
namespace ZenteDex.GameData
{
    public class DBC_ShopInfo : DBC_Base
    {
        #region DataBase
        /// <summary>
        /// True after the first GetDB attempt even if it failed, so no new attempt is made until
        /// Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB;

        protected static void InitDB()
        {
            if (false == ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_ShopInfo._QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_ShopInfo:InitDB Failed!!!", new string[0]);
                }
            }
        }
        #endregion

        #region Cached
        /// <summary>
        /// Full table in query order, set only by GetAll() and returned as the same instance
        /// afterwards.
        /// </summary>
        private static System.Collections.Generic.List<DBC_ShopInfo> ms_CashedList;
        /// <summary>
        /// Per-TabID row lists. An empty list is stored for a TabID with no rows, and GetAll()
        /// replaces the whole dictionary.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopInfo>> ms_CashedDic;
        #endregion

        #region Properties
        public int TabID { get; set; }
        public string TabIcon { get; set; }
        public string TabName_Kor { get; set; }
        public string TabName_Eng { get; set; }
        public string TabName_Jpn { get; set; }
        public int NpcId { get; set; }
        public string QuestIconName { get; set; }
        public int SortIndex { get; set; }
        public bool IsTestData { get; set; }
        #endregion

        #region Multi Language Properties
        /// <summary>
        /// Kor, Eng and Jpn read their own columns, and any other language falls back to
        /// TabName_Eng.
        /// </summary>
        public string TabName
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return this.TabName_Kor;
                    case RsLanguage.eDefine._Eng: return this.TabName_Eng;
                    case RsLanguage.eDefine._Jpn: return this.TabName_Jpn;
                }

                return this.TabName_Eng;
            }
        }
        #endregion

        #region Enum Properties
        public Type_ShopType ShopType;
        public Type_TapType TapType;
        #endregion

        #region Methods
        /// <summary>
        /// Prints only TabID, ShopType and TapType.
        /// </summary>
        public override string ToString()
        {
            string message = "DBC_ShopInfo[";
            message += "TabID=";
            message += TabID.ToString();
            message += ", ";
            message += "ShopType=";
            message += ShopType.ToString();
            message += ", ";
            message += "TapType=";
            message += TapType.ToString();
            message += "]";
            return message;
        }

        #region Util
        /// <param name="key_TabID">ShopInfo.TabID</param>
        public static DBC_ShopInfo GetData(int key_TabID, bool IsOutputLog = true)
        {
            // Returns the first of possibly several rows with this TabID, or null if the lookup
            // failed or found nothing. IsOutputLog silences only this method's own log line.
            System.Collections.Generic.List<DBC_ShopInfo> retList = GetAll(key_TabID);
            if (retList != null && retList.Count > 0) 
            {
                return retList[0]; 
            }

            if (true == IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopInfo::GetData(TabID={0})  Failed!!!",
                    key_TabID), new string[0]);
            }
            return null;
        }
        /// <param name="key_TabID">ShopInfo.TabID</param>
        public static System.Collections.Generic.List<DBC_ShopInfo> GetAll(int key_TabID)
        {
            // Created on demand because it is null before any load and after Clear.
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopInfo>>();
            }
            
            // A cached empty list counts as a hit, so a missing TabID is queried once.
            if (false == ms_CashedDic.ContainsKey(key_TabID))
            {
                InitDB();
                if (ms_DB != null)
                {
                    // The condition is built as "TabID=4" for key 4.
                    string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames,
                        DBC_ShopInfo._QuotedTableName, string.Format("{0}={1}", DBC_ShopInfo._KeyName, key_TabID));
                    System.Collections.Generic.List<DBC_ShopInfo> retDataList = ConvertToList(ms_DB.Execute(sqlString));
                    // The caller receives the cached list itself, so edits to it affect later
                    // lookups.
                    ms_CashedDic.Add(key_TabID, retDataList);
                    return retDataList;
                }
            }
            else
            {
                return ms_CashedDic[key_TabID];
            }

            // Reached only when no database is available; nothing is cached, and InitDB does not
            // retry GetDB until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopInfo::GetAll(TabID={0})  Failed!!!", key_TabID), new string[0]);
            return null;
        }

        public static System.Collections.Generic.List<DBC_ShopInfo> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, DBC_ShopInfo._QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlString));
                    // Rebuilds the dictionary from the full list, discarding lists cached by
                    // GetAll(key). Rows are appended in query order, so TabIDs 2, 3, 2 give {2:
                    // [first, third], 3: [second]}.
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopInfo>>();
                    for(int i=0; i<ms_CashedList.Count; ++i)
                    {
                        DBC_ShopInfo tableData = ms_CashedList[i];
                        if (tableData != null)
                        {
                            if (false == ms_CashedDic.ContainsKey(tableData.TabID))
                            {
                                ms_CashedDic.Add(tableData.TabID, new System.Collections.Generic.List<DBC_ShopInfo>());
                            }
                            ms_CashedDic[tableData.TabID].Add(tableData);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only without a database; ms_CashedList stays null, so the next call comes
            // back here.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopInfo::GetAll()"), new string[0]);
            return null;
        }

        /// <summary>
        /// Reads a single row and disposes the reader. No rows logs and returns null; a null reader
        /// returns null without a log.
        /// </summary>
        private static DBC_ShopInfo ConvertTo(System.Data.IDataReader dataReader)
        {
            if (dataReader != null)
            {
                using (dataReader)
                {
                    if (dataReader.Read())
                    {
                        return Create(dataReader);
                    }

                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopInfo::ConvertTo    Failed !!!"), new string[0]);
                    return null;
                }
            }
            else
            {

                return null;
            }
        }

        /// <summary>
        /// Never returns null: a null reader or an empty result gives an empty list. The reader is
        /// disposed once all rows are read.
        /// </summary>
        private static System.Collections.Generic.List<DBC_ShopInfo> ConvertToList(System.Data.IDataReader dataReader)
        {
            System.Collections.Generic.List<DBC_ShopInfo> ret = new System.Collections.Generic.List<DBC_ShopInfo>();

            if (dataReader != null)
            {
                using (dataReader)
                {
                    while (dataReader.Read())
                    {
                        DBC_ShopInfo data = Create(dataReader);
                        ret.Add(data);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Indexes 0 to 10 follow the order of _ColumnNames. NULL numeric, boolean and enum columns
        /// keep their defaults, while NULL text columns become string.Empty, so objects built here
        /// never hold null strings.
        /// </summary>
        private static DBC_ShopInfo Create(System.Data.IDataReader dataReader)
        {
            DBC_ShopInfo tableData = new DBC_ShopInfo();

			if (!dataReader.IsDBNull(0)) tableData.TabID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) tableData.ShopType = (Type_ShopType)dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) tableData.TapType = (Type_TapType)dataReader.GetInt32(2);
			if (dataReader.IsDBNull(3))
			{
				tableData.TabIcon = string.Empty;
			}
			else
			{
				tableData.TabIcon = dataReader.GetString(3);
			}
			if (dataReader.IsDBNull(4))
			{
				tableData.TabName_Kor = string.Empty;
			}
			else
			{
				tableData.TabName_Kor = dataReader.GetString(4);
			}
			if (dataReader.IsDBNull(5))
			{
				tableData.TabName_Eng = string.Empty;
			}
			else
			{
				tableData.TabName_Eng = dataReader.GetString(5);
			}
			if (dataReader.IsDBNull(6))
			{
				tableData.TabName_Jpn = string.Empty;
			}
			else
			{
				tableData.TabName_Jpn = dataReader.GetString(6);
			}

			if (!dataReader.IsDBNull(7)) tableData.NpcId = dataReader.GetInt32(7);
			if (dataReader.IsDBNull(8))
			{
				tableData.QuestIconName = string.Empty;
			}
			else
			{
				tableData.QuestIconName = dataReader.GetString(8);
			}

			if (!dataReader.IsDBNull(9)) tableData.SortIndex = dataReader.GetInt32(9);
			if (!dataReader.IsDBNull(10)) tableData.IsTestData = dataReader.GetBoolean(10);
            return tableData;
        }
        #endregion

        #endregion

        #region Columns, Key, QuotedTable...
        /// <summary>
        /// Reordering these names requires the same change to the indexes in Create.
        /// </summary>
        public static string _ColumnNames = "TabID,ShopType,TapType,TabIcon,TabName_Kor,TabName_Eng,TabName_Jpn,NpcId,QuestIconName,SortIndex,IsTestData";
        public static string _QuotedTableName = "ShopInfo";
        public static string _KeyName = "TabID";
        #endregion

        #region Binary
        /// <summary>
        /// Resets the caches, the database handle and the InitDB flag, so the next lookup starts
        /// with a fresh GetDB call.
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
            // A single earlier GetAll(key) call creates the dictionary, which is enough to skip a
            // non-forced load.
            if (false == force && (null != ms_CashedDic))
            {
                return;
            }

            Clear();
            // Disposes any database already registered under this table name before the new bytes
            // are registered.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Loads all rows into both caches while the database is registered.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_ShopInfo ResisterDB Failed!!!", new string[0]);
            }

            // The cached rows stay in memory after the database is disposed, and later GetAll()
            // calls return them without touching it.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        #endregion
    }
}
