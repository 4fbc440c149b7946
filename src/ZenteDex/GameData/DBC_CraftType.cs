/*
 * Reads the CraftType table of an SQLite database, turns each row into a DBC_CraftType and keeps
 * the results in static caches. GetAll(int) serves lookups by Value and queries the database only
 * on a cache miss. GetAll() reads the whole table once and rebuilds the per-key dictionary from
 * it. Both open the database lazily through InitDB and build rows with ConvertToList and Create.
 * Clear drops all cached state, and LoadByEditor uses it to reload the table from raw bytes.
 */
namespace ZenteDex.GameData
{
    using System.Data;
    using System.Collections.Generic;
    using System.Text;

    public class DBC_CraftType : DBC_Base
    {
        /// <summary>
        /// Set on the first InitDB call even when GetDB returns null, so a failed open is not
        /// retried until Clear resets it.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        private static List<DBC_CraftType> ms_CashedList;
        /// <summary>
        /// Maps a Value to every row read with that Value. A key fetched on its own maps to
        /// whatever its query returned, which may be an empty list.
        /// </summary>
        private static Dictionary<int, List<DBC_CraftType>> ms_CashedDic;

        /// <summary>
        /// Create reads columns by position, so this order must match the indexes used there.
        /// </summary>
        public static string _ColumnNames = "Value,Name,BalloonIconName";
        public static string _QuotedTableName = "CraftType";
        public static string _KeyName = "Value";

        public int Value { get; set; }
        public string Name { get; set; }
        public string BalloonIconName { get; set; }

        public override string ToString()
        {
            string s = "DBC_CraftType[";
            s += "Value=" + Value.ToString() + ", ";
            s += "Name=" +  ((Name != null) ? Name : "") + ", ";
            s += "BalloonIconName=" +  ((BalloonIconName != null) ? BalloonIconName : "");
            s += "]";
            return s;
        }

        protected static void InitDB(){
            if(!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null) {
                    RsSqliteDBMgr.Instance.Log("DBC_CraftType:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row cached under the key, so with duplicate Values the earliest row
        /// read wins. A null or empty result gives null, and a log line unless IsOutputLog is
        /// false.
        /// </summary>
        public static DBC_CraftType GetData(int key_Value, bool IsOutputLog = true)
        {
            List<DBC_CraftType> retDatas = GetAll(key_Value);
            if (retDatas != null && retDatas.Count > 0) {
                return retDatas [0];
            }

            if (IsOutputLog) {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::GetData(Value={0})  Failed!!!", key_Value));
            }            
            return null;
        }
        public static List<DBC_CraftType> GetAll(int key_Value)
        {
            if (ms_CashedDic == null) {
                ms_CashedDic = new Dictionary<int, List<DBC_CraftType>>();
            }
            // A cached empty list also counts as a hit, so a Value with no row is queried only
            // once.
            if (!ms_CashedDic.ContainsKey(key_Value)) {
                InitDB();
                if (ms_DB != null) {
                    // The condition is the key name, an equals sign and the number, e.g. key 5
                    // gives Value=5.
                    string sql = RsSqliteUtil.ToSelectStatement (_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value) );
                    var retList = ConvertToList (ms_DB.Execute (sql));
                    ms_CashedDic.Add(key_Value, retList);
                    return retList;
                }
            } else {
                return ms_CashedDic [key_Value];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::GetAll(Value={0})  Failed!!!",key_Value));
            return null;
        }
        public static List<DBC_CraftType> GetAll()
        {
            if (ms_CashedList == null) {
                InitDB();
                if ( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));

                    // Replaces any dictionary filled by single-key lookups, so afterwards every
                    // Value present in the table is answered from memory.
                    ms_CashedDic = new Dictionary<int, List<DBC_CraftType>>();
                    for (int i = 0; i < ms_CashedList.Count; i++) {
                        DBC_CraftType aData = ms_CashedList[i];
                        if (aData == null) {
                            continue;
                        }
                        if (!ms_CashedDic.ContainsKey(aData.Value) ) {
                            ms_CashedDic.Add(aData.Value, new List<DBC_CraftType> ());
                        }
                        ms_CashedDic[aData.Value].Add(aData);
                    }
                    
                    return ms_CashedList;
                }
            } else {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::GetAll()"));
            return null;
        }

        private static DBC_CraftType ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::ConvertTo    Failed !!!"));
                return null;
            }
        }
        private static List<DBC_CraftType> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CraftType> retList = new List<DBC_CraftType>();
            if (dataReader == null)
            {
                return retList;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    retList.Add(Create(dataReader));
                }
            }
            return retList;
        }

        private static DBC_CraftType Create(IDataReader dataReader)
        {
            DBC_CraftType retData = new DBC_CraftType();
            
            // A null Value leaves the default 0, so GetAll() groups such a row under key 0. Null
            // text columns become empty strings rather than null.
            if (!dataReader.IsDBNull(0)) { retData.Value = dataReader.GetInt32 (0); }
            if (dataReader.IsDBNull(1)) { retData.Name = string.Empty; }
            else { retData.Name = dataReader.GetString(1); }
            
            if (dataReader.IsDBNull(2)) { retData.BalloonIconName = string.Empty; }
            else { retData.BalloonIconName = dataReader.GetString(2); }
            
            return retData;
        }

        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, a table already cached by either GetAll overload is kept and the
			// bytes are ignored.
			if ( force == false
				&& ms_CashedDic != null) {
				return;
				}
			Clear();

			// The previous handle is disposed before the bytes are registered. The new one is
			// disposed only after GetAll has copied the whole table into ms_CashedList and
			// ms_CashedDic.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
				GetAll();
			} else {
				RsSqliteDBMgr.Instance.Log("DBC_CraftType ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
    }

}
