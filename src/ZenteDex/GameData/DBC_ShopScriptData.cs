/*
 * Reads the ShopScriptData SQLite table into DBC_ShopScriptData objects keyed by ShopScriptID and
 * caches them in a static full list and a static per-key dictionary. GetData takes the first row
 * from GetAll(key), which runs a keyed SELECT on a miss. GetAll() loads the whole table and
 * rebuilds the dictionary from it. InitDB obtains the database from RsSqliteDBMgr once per Clear
 * cycle, and Create maps each reader row, including localized script text and a '|'-separated list
 * of NpcAnim names. LoadByEditor fills the caches from a database registered from bytes, then
 * disposes that database.
 */
namespace ZenteDex.GameData
{
    public class DBC_ShopScriptData : DBC_Base
    {
        #region DataBase
        /// <summary>
        /// Becomes true after the first GetDB call even if it returned null, so a missing database
        /// is not looked up again until Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB;

        protected static void InitDB()
        {
            if (false == ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_ShopScriptData._QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_ShopScriptData:InitDB Failed!!!", new string[0]);
                }
            }
        }
        #endregion

        #region Cached
        /// <summary>
        /// All rows in query order; non-null only after a successful GetAll(), which then returns
        /// this instance on every call.
        /// </summary>
        private static System.Collections.Generic.List<DBC_ShopScriptData> ms_CashedList;
        /// <summary>
        /// ShopScriptID to its rows. Keyed lookups store their result here even when empty, and
        /// GetAll() replaces the dictionary with one built from ms_CashedList.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopScriptData>> ms_CashedDic;
        #endregion

        #region Properties
        public int ShopScriptID { get; set; }
        public int TabID { get; set; }
        public int NpcId { get; set; }
        public int NpcGFMinLv { get; set; }
        public int NpcGFMaxLv { get; set; }
        public int ItemId { get; set; }
        public string NpcScript_Kor { get; set; }
        public string NpcScript_Eng { get; set; }
        public string NpcScript_Jpn { get; set; }
        public bool IsTestData { get; set; }
        public bool IsShow { get; set; }
        #endregion

        #region Multi Language Properties
        /// <summary>
        /// Returns the column that matches RsLanguage.CurrentLanguage for Kor, Eng and Jpn, and
        /// NpcScript_Eng for any other value.
        /// </summary>
        public string NpcScript
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return this.NpcScript_Kor;
                    case RsLanguage.eDefine._Eng: return this.NpcScript_Eng;
                    case RsLanguage.eDefine._Jpn: return this.NpcScript_Jpn;
                }

                return this.NpcScript_Eng;
            }
        }
        #endregion

        #region Enum Properties
        #endregion

        #region Array Properties
        /// <summary>
        /// Starts empty rather than null, so a NULL NpcAnim column leaves a zero-length array.
        /// </summary>
        public string[] NpcAnimArray = new string[0];
        #endregion

        #region Methods
        /// <summary>
        /// Prints ShopScriptID, TabID and NpcId only.
        /// </summary>
        public override string ToString()
        {
            string message = "DBC_ShopScriptData[";
            message += "ShopScriptID=";
            message += ShopScriptID.ToString();
            message += ", ";
            message += "TabID=";
            message += TabID.ToString();
            message += ", ";
            message += "NpcId=";
            message += NpcId.ToString();
            message += "]";
            return message;
        }

        #region Util
        /// <param name="key_ShopScriptID">ShopScriptData.ShopScriptID</param>
        public static DBC_ShopScriptData GetData(int key_ShopScriptID, bool IsOutputLog = true)
        {
            // Only the first row for the key is returned, even if the query finds several. A null
            // or empty list gives null, logged unless IsOutputLog is false.
            System.Collections.Generic.List<DBC_ShopScriptData> retList = GetAll(key_ShopScriptID);
            if (retList != null && retList.Count > 0) 
            {
                return retList[0]; 
            }

            if (true == IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopScriptData::GetData(ShopScriptID={0})  Failed!!!",
                    key_ShopScriptID), new string[0]);
            }
            return null;
        }
        /// <param name="key_ShopScriptID">ShopScriptData.ShopScriptID</param>
        public static System.Collections.Generic.List<DBC_ShopScriptData> GetAll(int key_ShopScriptID)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopScriptData>>();
            }
            
            // A key whose query found no rows is cached with an empty list, so the database is not
            // asked again for it.
            if (false == ms_CashedDic.ContainsKey(key_ShopScriptID))
            {
                InitDB();
                if (ms_DB != null)
                {
                    // For key 30 the condition becomes "ShopScriptID=30".
                    string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames,
                        DBC_ShopScriptData._QuotedTableName, string.Format("{0}={1}", DBC_ShopScriptData._KeyName, key_ShopScriptID));
                    System.Collections.Generic.List<DBC_ShopScriptData> retDataList = ConvertToList(ms_DB.Execute(sqlString));
                    // The list is stored and returned as one instance, so callers share it with
                    // the cache.
                    ms_CashedDic.Add(key_ShopScriptID, retDataList);
                    return retDataList;
                }
            }
            else
            {
                return ms_CashedDic[key_ShopScriptID];
            }

            // Only reached when ms_DB is null; InitDB will not call GetDB again, so every such
            // call logs and returns null until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopScriptData::GetAll(ShopScriptID={0})  Failed!!!", key_ShopScriptID), new string[0]);
            return null;
        }

        public static System.Collections.Generic.List<DBC_ShopScriptData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, DBC_ShopScriptData._QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlString));
                    // Earlier per-key lists are discarded and rebuilt from the full list. Rows
                    // with ShopScriptID 8, 9, 8 give {8: [first, third], 9: [second]}.
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_ShopScriptData>>();
                    for(int i=0; i<ms_CashedList.Count; ++i)
                    {
                        DBC_ShopScriptData tableData = ms_CashedList[i];
                        if (tableData != null)
                        {
                            if (false == ms_CashedDic.ContainsKey(tableData.ShopScriptID))
                            {
                                ms_CashedDic.Add(tableData.ShopScriptID, new System.Collections.Generic.List<DBC_ShopScriptData>());
                            }
                            ms_CashedDic[tableData.ShopScriptID].Add(tableData);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only without a database; ms_CashedList stays null, so the next GetAll()
            // comes back through InitDB.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopScriptData::GetAll()"), new string[0]);
            return null;
        }

        /// <summary>
        /// Takes the first row only and disposes the reader; an empty reader logs and returns null,
        /// and a null reader returns null without a log.
        /// </summary>
        private static DBC_ShopScriptData ConvertTo(System.Data.IDataReader dataReader)
        {
            if (dataReader != null)
            {
                using (dataReader)
                {
                    if (dataReader.Read())
                    {
                        return Create(dataReader);
                    }

                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopScriptData::ConvertTo    Failed !!!"), new string[0]);
                    return null;
                }
            }
            else
            {

                return null;
            }
        }

        /// <summary>
        /// Returns an empty list, never null, for a null reader or a query without rows, and
        /// disposes the reader after the last row.
        /// </summary>
        private static System.Collections.Generic.List<DBC_ShopScriptData> ConvertToList(System.Data.IDataReader dataReader)
        {
            System.Collections.Generic.List<DBC_ShopScriptData> ret = new System.Collections.Generic.List<DBC_ShopScriptData>();

            if (dataReader != null)
            {
                using (dataReader)
                {
                    while (dataReader.Read())
                    {
                        DBC_ShopScriptData data = Create(dataReader);
                        ret.Add(data);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads columns by index in the order of _ColumnNames. NULL numbers and booleans keep
        /// their defaults, and NULL script text becomes string.Empty.
        /// </summary>
        private static DBC_ShopScriptData Create(System.Data.IDataReader dataReader)
        {
            DBC_ShopScriptData tableData = new DBC_ShopScriptData();

			if (!dataReader.IsDBNull(0)) tableData.ShopScriptID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) tableData.TabID = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) tableData.NpcId = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) tableData.NpcGFMinLv = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) tableData.NpcGFMaxLv = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) tableData.ItemId = dataReader.GetInt32(5);
			if (dataReader.IsDBNull(6))
			{
				tableData.NpcScript_Kor = string.Empty;
			}
			else
			{
				tableData.NpcScript_Kor = dataReader.GetString(6);
			}
			if (dataReader.IsDBNull(7))
			{
				tableData.NpcScript_Eng = string.Empty;
			}
			else
			{
				tableData.NpcScript_Eng = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8))
			{
				tableData.NpcScript_Jpn = string.Empty;
			}
			else
			{
				tableData.NpcScript_Jpn = dataReader.GetString(8);
			}

			string NpcAnimArray_Strs = string.Empty;
			if (dataReader.IsDBNull(9))
			{
				NpcAnimArray_Strs = string.Empty;
			}
			else
			{
				// NpcAnim is split on '|' with each piece kept exactly, without trimming, so
				// "idle|wave" becomes ["idle", "wave"] and "a| b" keeps the space before b.
				NpcAnimArray_Strs = dataReader.GetString(9);
				string[] NpcAnimArray_StrArray = NpcAnimArray_Strs.Split('|');
				int NpcAnimArray_Length = NpcAnimArray_StrArray.Length;;
				tableData.NpcAnimArray = new string[NpcAnimArray_Length];
			    for(int j=0; j< NpcAnimArray_Length; ++j)
				{
					tableData.NpcAnimArray[j] = NpcAnimArray_StrArray[j];
				}
			}

			if (!dataReader.IsDBNull(10)) tableData.IsTestData = dataReader.GetBoolean(10);
			if (!dataReader.IsDBNull(11)) tableData.IsShow = dataReader.GetBoolean(11);
            return tableData;
        }
        #endregion

        #endregion

        #region Columns, Key, QuotedTable...
        /// <summary>
        /// Create depends on this order, so inserting or moving a name shifts every index after it.
        /// </summary>
        public static string _ColumnNames = "ShopScriptID,TabID,NpcId,NpcGFMinLv,NpcGFMaxLv,ItemId,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,NpcAnim,IsTestData,IsShow";
        public static string _QuotedTableName = "ShopScriptData";
        public static string _KeyName = "ShopScriptID";
        #endregion

        #region Binary
        /// <summary>
        /// After this, the next lookup asks RsSqliteDBMgr for the database again and reloads from
        /// it.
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
            // Without force, an existing dictionary, even one created by a single GetAll(key),
            // makes this a no-op.
            if (false == force && (null != ms_CashedDic))
            {
                return;
            }

            Clear();
            // Disposes any database registered under this table name so the new bytes replace it.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Loads every row into both caches before the database is disposed again below.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_ShopScriptData ResisterDB Failed!!!", new string[0]);
            }

            // The cached rows stay in memory after disposal, so GetAll() and cached keys keep
            // answering from the caches.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        #endregion
    }
}
