/*
 * Maps rows of the DailyMissionInfoTable table to DBC_DailyMissionInfoTable objects keyed by
 * MissionId and caches them in static fields. Each object carries mission text in three languages,
 * a step type with seven parameters and three reward slots. MissionDesc and StepDesc pick the text
 * for RsLanguage.CurrentLanguage. GetData and GetAll(int) answer per-id lookups with one query per
 * missing id. GetAll() loads the whole table and regroups it by MissionId. Clear and LoadByEditor
 * reset or refill the caches.
 */
namespace ZenteDex.GameData
{
    using System.Data;
    using System.Collections.Generic;
    using System.Text;

    public class DBC_DailyMissionInfoTable : DBC_Base
    {
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        private static List<DBC_DailyMissionInfoTable> ms_CashedList;
        /// <summary>
        /// Each MissionId maps to a list. A full read puts every row sharing an id in it, while a
        /// single-id query stores its own result, which may be empty.
        /// </summary>
        private static Dictionary<int, List<DBC_DailyMissionInfoTable>> ms_CashedDic;

        /// <summary>
        /// There are 32 columns, read by Create at indexes 0 to 31 in this exact order. Adding or
        /// moving a name here requires the same change there.
        /// </summary>
        public static string _ColumnNames = "MissionId,MissionType,ReqLevel,IsEssential,MissionDesc_Kor,MissionDesc_Eng,MissionDesc_Jpn,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepType,Value1,Value2,Value3,Value4,Value5,Value6,Value7,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,IsShow,IsTestData";
        public static string _QuotedTableName = "DailyMissionInfoTable";
        public static string _KeyName = "MissionId";

        public int MissionId { get; set; }
        public int MissionType { get; set; }
        public int ReqLevel { get; set; }
        public bool IsEssential { get; set; }
        public string MissionDesc_Kor { get; set; }
        public string MissionDesc_Eng { get; set; }
        public string MissionDesc_Jpn { get; set; }
        public string StepDesc_Kor { get; set; }
        public string StepDesc_Eng { get; set; }
        public string StepDesc_Jpn { get; set; }
        /// <summary>
        /// A public field, not a property, filled from column 10 by casting the stored integer.
        /// </summary>
        public Ref_StepType StepType;
        public int Value1 { get; set; }
        public int Value2 { get; set; }
        public int Value3 { get; set; }
        public int Value4 { get; set; }
        public int Value5 { get; set; }
        public int Value6 { get; set; }
        public string Value7 { get; set; }
        /// <summary>
        /// The three reward slots each use four columns: type, status value, item id and item
        /// count.
        /// </summary>
        public Ref_RewardType RewType1;
        public int RewStatusValue1 { get; set; }
        public int RewItemId1 { get; set; }
        public int RewItemCnt1 { get; set; }
        public Ref_RewardType RewType2;
        public int RewStatusValue2 { get; set; }
        public int RewItemId2 { get; set; }
        public int RewItemCnt2 { get; set; }
        public Ref_RewardType RewType3;
        public int RewStatusValue3 { get; set; }
        public int RewItemId3 { get; set; }
        public int RewItemCnt3 { get; set; }
        public bool IsShow { get; set; }
        public bool IsTestData { get; set; }

		/// <summary>
		/// Picks the description column for the current language. _Kor gives MissionDesc_Kor, _Jpn
		/// gives MissionDesc_Jpn, and any value outside the three cases falls back to
		/// MissionDesc_Eng.
		/// </summary>
		public string MissionDesc {
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:		return MissionDesc_Kor;
				case RsLanguage.eDefine._Eng:		return MissionDesc_Eng;
				case RsLanguage.eDefine._Jpn:		return MissionDesc_Jpn;
				}
				return MissionDesc_Eng;
			}
		}

		/// <summary>
		/// Uses the same language rule as MissionDesc, with StepDesc_Eng as the fallback.
		/// </summary>
		public string StepDesc {
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:		return StepDesc_Kor;
				case RsLanguage.eDefine._Eng:		return StepDesc_Eng;
				case RsLanguage.eDefine._Jpn:		return StepDesc_Jpn;
				}
				return StepDesc_Eng;
			}
		}

        /// <summary>
        /// Only MissionId, MissionType and ReqLevel are written out.
        /// </summary>
        public override string ToString()
        {
            string s = "DBC_DailyMissionInfoTable[";
            s += "MissionId=" + MissionId.ToString() + ", ";
            s += "MissionType=" + MissionType.ToString() + ", ";
            s += "ReqLevel=" + ReqLevel.ToString();
            s += "]";
            return s;
        }

        protected static void InitDB(){
            if(!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null) {
                    RsSqliteDBMgr.Instance.Log("DBC_DailyMissionInfoTable:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// With several rows under one MissionId, the first row read is returned. Pass false for
        /// IsOutputLog to make a missing id silent.
        /// </summary>
        public static DBC_DailyMissionInfoTable GetData(int key_MissionId, bool IsOutputLog = true)
        {
            List<DBC_DailyMissionInfoTable> retDatas = GetAll(key_MissionId);
            if (retDatas != null && retDatas.Count > 0) {
                return retDatas [0];
            }

            if (IsOutputLog) {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionInfoTable::GetData(MissionId={0})  Failed!!!", key_MissionId));
            }            
            return null;
        }
        public static List<DBC_DailyMissionInfoTable> GetAll(int key_MissionId)
        {
            if (ms_CashedDic == null) {
                ms_CashedDic = new Dictionary<int, List<DBC_DailyMissionInfoTable>>();
            }
            // Any stored list, including an empty one, is returned without touching the database.
            if (!ms_CashedDic.ContainsKey(key_MissionId)) {
                InitDB();
                if (ms_DB != null) {
                    // For MissionId 1001 the condition is MissionId=1001.
                    string sql = RsSqliteUtil.ToSelectStatement (_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_MissionId) );
                    // The list is stored before it is returned, so the caller holds the same
                    // instance as the cache.
                    var retList = ConvertToList (ms_DB.Execute (sql));
                    ms_CashedDic.Add(key_MissionId, retList);
                    return retList;
                }
            } else {
                return ms_CashedDic [key_MissionId];
            }
            // Only reached when the database handle is null. That happens after a failed InitDB,
            // which is not retried until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionInfoTable::GetAll(MissionId={0})  Failed!!!",key_MissionId));
            return null;
        }
        public static List<DBC_DailyMissionInfoTable> GetAll()
        {
            if (ms_CashedList == null) {
                InitDB();
                if ( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    // ToSelectStatement gets a null condition here, so the full table is
                    // requested.
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));

                    // Builds a new dictionary from the full list, replacing anything earlier
                    // single-id lookups cached. Rows with a null MissionId were read as 0 and land
                    // under key 0.
                    ms_CashedDic = new Dictionary<int, List<DBC_DailyMissionInfoTable>>();
                    for (int i = 0; i < ms_CashedList.Count; i++) {
                        DBC_DailyMissionInfoTable aData = ms_CashedList[i];
                        if (aData == null) {
                            continue;
                        }
                        if (!ms_CashedDic.ContainsKey(aData.MissionId) ) {
                            ms_CashedDic.Add(aData.MissionId, new List<DBC_DailyMissionInfoTable> ());
                        }
                        ms_CashedDic[aData.MissionId].Add(aData);
                    }
                    
                    return ms_CashedList;
                }
            } else {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionInfoTable::GetAll()"));
            return null;
        }

        /// <summary>
        /// Builds one object from the first row only and disposes the reader. An empty result is
        /// logged and yields null.
        /// </summary>
        private static DBC_DailyMissionInfoTable ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionInfoTable::ConvertTo    Failed !!!"));
                return null;
            }
        }
        /// <summary>
        /// The reader is wrapped in using, so it is disposed once all rows are read. A null reader
        /// returns an empty list.
        /// </summary>
        private static List<DBC_DailyMissionInfoTable> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DailyMissionInfoTable> retList = new List<DBC_DailyMissionInfoTable>();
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

        private static DBC_DailyMissionInfoTable Create(IDataReader dataReader)
        {
            DBC_DailyMissionInfoTable retData = new DBC_DailyMissionInfoTable();
            
            // Integer and boolean columns are copied only when not null. Otherwise the property
            // keeps its default of 0 or false.
            if (!dataReader.IsDBNull(0)) { retData.MissionId = dataReader.GetInt32 (0); }
            if (!dataReader.IsDBNull(1)) { retData.MissionType = dataReader.GetInt32 (1); }
            if (!dataReader.IsDBNull(2)) { retData.ReqLevel = dataReader.GetInt32 (2); }
            if (!dataReader.IsDBNull(3)) { retData.IsEssential = dataReader.GetBoolean (3); }
            // Every text column, the six descriptions and Value7, turns a null into string.Empty,
            // so MissionDesc and StepDesc never return null for a created row.
            if (dataReader.IsDBNull(4)) { retData.MissionDesc_Kor = string.Empty; }
            else { retData.MissionDesc_Kor = dataReader.GetString(4); }
            
            if (dataReader.IsDBNull(5)) { retData.MissionDesc_Eng = string.Empty; }
            else { retData.MissionDesc_Eng = dataReader.GetString(5); }
            
            if (dataReader.IsDBNull(6)) { retData.MissionDesc_Jpn = string.Empty; }
            else { retData.MissionDesc_Jpn = dataReader.GetString(6); }
            
            if (dataReader.IsDBNull(7)) { retData.StepDesc_Kor = string.Empty; }
            else { retData.StepDesc_Kor = dataReader.GetString(7); }
            
            if (dataReader.IsDBNull(8)) { retData.StepDesc_Eng = string.Empty; }
            else { retData.StepDesc_Eng = dataReader.GetString(8); }
            
            if (dataReader.IsDBNull(9)) { retData.StepDesc_Jpn = string.Empty; }
            else { retData.StepDesc_Jpn = dataReader.GetString(9); }
            
            // The cast keeps any stored integer, even one with no named member in Ref_StepType. A
            // null column leaves the enum at its zero value.
            if (!dataReader.IsDBNull(10)) { retData.StepType = (Ref_StepType) dataReader.GetInt32 (10); }
            if (!dataReader.IsDBNull(11)) { retData.Value1 = dataReader.GetInt32 (11); }
            if (!dataReader.IsDBNull(12)) { retData.Value2 = dataReader.GetInt32 (12); }
            if (!dataReader.IsDBNull(13)) { retData.Value3 = dataReader.GetInt32 (13); }
            if (!dataReader.IsDBNull(14)) { retData.Value4 = dataReader.GetInt32 (14); }
            if (!dataReader.IsDBNull(15)) { retData.Value5 = dataReader.GetInt32 (15); }
            if (!dataReader.IsDBNull(16)) { retData.Value6 = dataReader.GetInt32 (16); }
            // Value7 is the only text parameter; Value1 to Value6 are integers at indexes 11 to
            // 16.
            if (dataReader.IsDBNull(17)) { retData.Value7 = string.Empty; }
            else { retData.Value7 = dataReader.GetString(17); }
            
            // Slot n starts at index 18 + 4 × (n − 1), so slot 2 begins at 22 and slot 3 at 26.
            // Each slot runs type, status value, item id, count.
            if (!dataReader.IsDBNull(18)) { retData.RewType1 = (Ref_RewardType) dataReader.GetInt32 (18); }
            if (!dataReader.IsDBNull(19)) { retData.RewStatusValue1 = dataReader.GetInt32 (19); }
            if (!dataReader.IsDBNull(20)) { retData.RewItemId1 = dataReader.GetInt32 (20); }
            if (!dataReader.IsDBNull(21)) { retData.RewItemCnt1 = dataReader.GetInt32 (21); }
            if (!dataReader.IsDBNull(22)) { retData.RewType2 = (Ref_RewardType) dataReader.GetInt32 (22); }
            if (!dataReader.IsDBNull(23)) { retData.RewStatusValue2 = dataReader.GetInt32 (23); }
            if (!dataReader.IsDBNull(24)) { retData.RewItemId2 = dataReader.GetInt32 (24); }
            if (!dataReader.IsDBNull(25)) { retData.RewItemCnt2 = dataReader.GetInt32 (25); }
            if (!dataReader.IsDBNull(26)) { retData.RewType3 = (Ref_RewardType) dataReader.GetInt32 (26); }
            if (!dataReader.IsDBNull(27)) { retData.RewStatusValue3 = dataReader.GetInt32 (27); }
            if (!dataReader.IsDBNull(28)) { retData.RewItemId3 = dataReader.GetInt32 (28); }
            if (!dataReader.IsDBNull(29)) { retData.RewItemCnt3 = dataReader.GetInt32 (29); }
            // IsShow and IsTestData are the last two columns, at indexes 30 and 31.
            if (!dataReader.IsDBNull(30)) { retData.IsShow = dataReader.GetBoolean (30); }
            if (!dataReader.IsDBNull(31)) { retData.IsTestData = dataReader.GetBoolean (31); }
            
            return retData;
        }

        /// <summary>
        /// Drops both caches and the handle, and clears ms_InitDB so the next lookup reopens the
        /// database.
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
			// A non-forced load is skipped whenever ms_CashedDic exists, even if it holds only
			// single-id results and not the full table.
			if ( force == false
				&& ms_CashedDic != null) {
				return;
				}
			Clear();

			// The table is disposed both before the bytes are registered and after GetAll has read
			// them. The data then stays only in the static caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
				GetAll();
			} else {
				RsSqliteDBMgr.Instance.Log("DBC_DailyMissionInfoTable ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
    }

}
