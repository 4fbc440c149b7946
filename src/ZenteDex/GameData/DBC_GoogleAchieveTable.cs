/*
 * Holds one row of the GoogleAchieveTable SQLite table and serves read-only, lazily cached lookups
 * over it through static members. InitDB asks RsSqliteDBMgr for the table's database once.
 * GetAll(key) queries the rows for one googleAchiID and keeps them per key. GetAll() reads the
 * whole table and rebuilds the per-key dictionary from it. Clear resets all static state, and
 * LoadByEditor registers a database from bytes, preloads every row, then disposes the
 * registration.
 */
namespace ZenteDex.GameData
{
    public class DBC_GoogleAchieveTable : DBC_Base
    {
        public DBC_GoogleAchieveTable( ) : base()
        { }

        public int googleAchiID { set; get; }
        public string googleAchiID_Beta { set; get; }
        public string googleAchiID_Live { set; get; }
        /// <summary>
        /// A plain field, not a property. Create casts column 3's integer to the enum; a NULL
        /// column leaves the enum's zero value.
        /// </summary>
        public Type_GoogleAchieveSteptype steptype;
        public bool IsTestData { set; get; }

        /// <summary>
        /// Prints googleAchiID and both string ids only, not steptype or IsTestData. A null id
        /// prints nothing after its '=', e.g. "googleAchiID=7, googleAchiID_Beta=,
        /// googleAchiID_Live=abc".
        /// </summary>
        public override string ToString()
        {
            string szText = "DBC_GoogleAchieveTable[";
                   szText += "googleAchiID=";
            szText += googleAchiID.ToString();
            szText += ", ";
                   szText += "googleAchiID_Beta=";
            if(googleAchiID_Beta != null)
            {
            szText += googleAchiID_Beta;
            }
            szText += ", ";
                   szText += "googleAchiID_Live=";
            if(googleAchiID_Live != null)
            {
            szText += googleAchiID_Live;
            }
            szText += "]";
			return szText;
        }

        /// <summary>
        /// This order fixes the ordinals Create reads: 0 googleAchiID, 1 Beta, 2 Live, 3 steptype,
        /// 4 IsTestData. Changing one without the other misreads every row.
        /// </summary>
        public static string _ColumnNames = "googleAchiID,googleAchiID_Beta,googleAchiID_Live,steptype,IsTestData";
        public static string _QuotedTableName = "GoogleAchieveTable";
        public static string _KeyName = "googleAchiID";
        /// <summary>
        /// Set to true once GetDB has been tried, even when it returned null. Until Clear or
        /// LoadByEditor resets it, a failed database is not requested again and lookups keep
        /// returning null.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static System.Collections.Generic.List<DBC_GoogleAchieveTable> ms_CashedList = null;
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_GoogleAchieveTable>> ms_CashedDic = null;
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_GoogleAchieveTable:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first cached row for the key, so with duplicate googleAchiID rows the one
        /// read first wins. It returns null both for an unknown key and for an unavailable
        /// database. IsOutputLog=false silences only this method's log, not the one GetAll(key)
        /// writes.
        /// </summary>
        public static DBC_GoogleAchieveTable GetData(int key_googleAchiID, bool IsOutputLog = true)
        {
            var list = GetAll(key_googleAchiID);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GoogleAchieveTable::GetData(googleAchiID={0})  Failed!!!", key_googleAchiID));
            }
            return null;
        }

        /// <summary>
        /// A cached key is served from memory. Otherwise the method builds the WHERE clause from
        /// _KeyName (key 1001 gives "googleAchiID=1001") and caches the resulting list even when it
        /// is empty, so a missing key is queried only once. Without a database nothing is cached
        /// and null is returned.
        /// </summary>
        public static System.Collections.Generic.List<DBC_GoogleAchieveTable> GetAll(int key_googleAchiID)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_GoogleAchieveTable>>();
            }
            if (!ms_CashedDic.ContainsKey(key_googleAchiID))
            {
                InitDB();
                if (ms_DB != null)
                {
                    var sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_googleAchiID));
                    var list = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic.Add(key_googleAchiID, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_googleAchiID];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GoogleAchieveTable::GetAll(googleAchiID={0})  Failed!!!", key_googleAchiID));
            return null;
        }

        /// <summary>
        /// Reads the table once and hands the same list instance to every later caller. The new
        /// dictionary replaces any per-key results cached before and groups rows by googleAchiID in
        /// read order. Keys that are absent from the table get no entry, so GetAll(key) still
        /// queries the database for them.
        /// </summary>
        public static System.Collections.Generic.List<DBC_GoogleAchieveTable> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_GoogleAchieveTable>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_GoogleAchieveTable data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(data.googleAchiID))
                            {
                                ms_CashedDic.Add(data.googleAchiID, new System.Collections.Generic.List<DBC_GoogleAchieveTable>());
                            }
                            ms_CashedDic[data.googleAchiID].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GoogleAchieveTable::GetAll()"));
            return null;
        }

        private static DBC_GoogleAchieveTable ConvertTo(System.Data.IDataReader dataReader)
        {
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GoogleAchieveTable::ConvertTo    Failed !!!"));
                return null;
            }
        }

        private static System.Collections.Generic.List<DBC_GoogleAchieveTable> ConvertToList(System.Data.IDataReader dataReader)
        {
            var list = new System.Collections.Generic.List<DBC_GoogleAchieveTable>();

            if (dataReader == null)
            {
                return list;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    list.Add(Create(dataReader));
                }
            }
            return list;
        }

        /// <summary>
        /// NULL strings become string.Empty. NULL integer, enum and bool columns are skipped and
        /// keep 0, the zero enum value and false.
        /// </summary>
        private static DBC_GoogleAchieveTable Create(System.Data.IDataReader dataReader)
        {
            var data = new DBC_GoogleAchieveTable();
            if(!dataReader.IsDBNull( 0 ))
            {
                data.googleAchiID = dataReader.GetInt32( 0 )	;
            }
            if(dataReader.IsDBNull( 1 ))
            {
                data.googleAchiID_Beta = string.Empty;
            }
            else
            {
                data.googleAchiID_Beta = dataReader.GetString( 1 )	;
            }
            if(dataReader.IsDBNull( 2 ))
            {
                data.googleAchiID_Live = string.Empty;
            }
            else
            {
                data.googleAchiID_Live = dataReader.GetString( 2 )	;
            }
            if(!dataReader.IsDBNull( 3 ))
            {
                data.steptype = (Type_GoogleAchieveSteptype)dataReader.GetInt32( 3 )	;
            }
            if(!dataReader.IsDBNull( 4 ))
            {
                data.IsTestData = dataReader.GetBoolean( 4 )	;
            }

            return data;
        }

        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, the load is skipped as soon as ms_CashedDic exists, and a single
        /// GetAll(key) call is enough to create it.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force && ms_CashedDic != null)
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
                RsSqliteDBMgr.Instance.Log("DBC_GoogleAchieveTable ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // Resetting the handle and the flag makes the next uncached lookup ask RsSqliteDBMgr
            // for the database again, instead of reusing the handle taken before disposal.
            ms_DB = null;
            ms_InitDB = false;
        }

    }
}
