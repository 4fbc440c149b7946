/*
 * Loads the DailyMissionBoard table into DBC_DailyMissionBoard objects, keyed by BoardId, with the
 * same lazy, cached lookup scheme as the other table classes. A lookup by BoardId runs one
 * filtered query and stores its result under that key. A full read stores the list and regroups
 * all rows by BoardId. The cached lists are shared by every caller, and Clear or LoadByEditor is
 * the only way to drop them.
 */
namespace ZenteDex.GameData
{
    using System.Data;
    using System.Collections.Generic;

    public class DBC_DailyMissionBoard : DBC_Base
    {
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        /// <summary>
        /// Null means the full table has not been read. GetAll() checks this field alone, so
        /// single-key lookups never count as a full load.
        /// </summary>
        private static List<DBC_DailyMissionBoard> ms_CashedList;
        private static Dictionary<int, List<DBC_DailyMissionBoard>> ms_CashedDic;

        /// <summary>
        /// Index 0 to 3 in Create follow this order: BoardId, MissionType, OpenLevel, IsTestData.
        /// </summary>
        public static string _ColumnNames = "BoardId,MissionType,OpenLevel,IsTestData";
        public static string _QuotedTableName = "DailyMissionBoard";
        public static string _KeyName = "BoardId";

        public int BoardId { get; set; }
        public int MissionType { get; set; }
        public int OpenLevel { get; set; }
        public bool IsTestData { get; set; }

        /// <summary>
        /// Only BoardId, MissionType and OpenLevel are written out.
        /// </summary>
        public override string ToString()
        {
            string s = "DBC_DailyMissionBoard[";
            s += "BoardId=" + BoardId.ToString() + ", ";
            s += "MissionType=" + MissionType.ToString() + ", ";
            s += "OpenLevel=" + OpenLevel.ToString();
            s += "]";
            return s;
        }

        protected static void InitDB(){
            if(!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null) {
                    RsSqliteDBMgr.Instance.Log("DBC_DailyMissionBoard:InitDB Failed!!!");
                }
            }
        }

        public static DBC_DailyMissionBoard GetData(int key_BoardId, bool IsOutputLog = true)
        {
            // GetAll(int) returns null only when the database could not be opened, and an empty
            // list when no row has the BoardId. Both end here as null.
            List<DBC_DailyMissionBoard> retDatas = GetAll(key_BoardId);
            if (retDatas != null && retDatas.Count > 0) {
                return retDatas [0];
            }

            if (IsOutputLog) {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionBoard::GetData(BoardId={0})  Failed!!!", key_BoardId));
            }            
            return null;
        }
        public static List<DBC_DailyMissionBoard> GetAll(int key_BoardId)
        {
            // The dictionary is created on demand, so a key lookup before any full read starts
            // from an empty cache.
            if (ms_CashedDic == null) {
                ms_CashedDic = new Dictionary<int, List<DBC_DailyMissionBoard>>();
            }
            if (!ms_CashedDic.ContainsKey(key_BoardId)) {
                InitDB();
                if (ms_DB != null) {
                    // For BoardId 7 the condition passed to ToSelectStatement is BoardId=7.
                    string sql = RsSqliteUtil.ToSelectStatement (_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_BoardId) );
                    var retList = ConvertToList (ms_DB.Execute (sql));
                    ms_CashedDic.Add(key_BoardId, retList);
                    return retList;
                }
            } else {
                return ms_CashedDic [key_BoardId];
            }
            // Reached only when ms_DB is null. Nothing is stored for the key, so each later call
            // logs again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionBoard::GetAll(BoardId={0})  Failed!!!",key_BoardId));
            return null;
        }
        public static List<DBC_DailyMissionBoard> GetAll()
        {
            if (ms_CashedList == null) {
                InitDB();
                // If the database is missing, ms_CashedList stays null and the method falls
                // through to the log and returns null.
                if ( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));

                    // Every non-null row is appended to the list of its BoardId, keeping read
                    // order within each key.
                    ms_CashedDic = new Dictionary<int, List<DBC_DailyMissionBoard>>();
                    for (int i = 0; i < ms_CashedList.Count; i++) {
                        DBC_DailyMissionBoard aData = ms_CashedList[i];
                        if (aData == null) {
                            continue;
                        }
                        if (!ms_CashedDic.ContainsKey(aData.BoardId) ) {
                            ms_CashedDic.Add(aData.BoardId, new List<DBC_DailyMissionBoard> ());
                        }
                        ms_CashedDic[aData.BoardId].Add(aData);
                    }
                    
                    return ms_CashedList;
                }
            } else {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionBoard::GetAll()"));
            return null;
        }

        /// <summary>
        /// Reads at most the first row and disposes the reader through the using block. With no
        /// row, it logs and returns null.
        /// </summary>
        private static DBC_DailyMissionBoard ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionBoard::ConvertTo    Failed !!!"));
                return null;
            }
        }
        private static List<DBC_DailyMissionBoard> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DailyMissionBoard> retList = new List<DBC_DailyMissionBoard>();
            // A null reader gives an empty list rather than null, so GetAll(int) caches it like
            // any other result.
            if (dataReader == null)
            {
                return retList;
            }

            // The reader is disposed after the last row, even if Create throws.
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    retList.Add(Create(dataReader));
                }
            }
            return retList;
        }

        private static DBC_DailyMissionBoard Create(IDataReader dataReader)
        {
            DBC_DailyMissionBoard retData = new DBC_DailyMissionBoard();
            
            // A null integer or boolean column leaves the property at its default, 0 or false.
            if (!dataReader.IsDBNull(0)) { retData.BoardId = dataReader.GetInt32 (0); }
            if (!dataReader.IsDBNull(1)) { retData.MissionType = dataReader.GetInt32 (1); }
            if (!dataReader.IsDBNull(2)) { retData.OpenLevel = dataReader.GetInt32 (2); }
            if (!dataReader.IsDBNull(3)) { retData.IsTestData = dataReader.GetBoolean (3); }
            
            return retData;
        }

        /// <summary>
        /// After this call the next lookup runs InitDB again and asks the manager for a fresh
        /// database handle.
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
			if ( force == false
				&& ms_CashedDic != null) {
				return;
				}
			Clear();

			// The table is read into the caches only while the registered bytes are available.
			// Lookups that follow rely on what GetAll stored here.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
				GetAll();
			} else {
				RsSqliteDBMgr.Instance.Log("DBC_DailyMissionBoard ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
    }

}
