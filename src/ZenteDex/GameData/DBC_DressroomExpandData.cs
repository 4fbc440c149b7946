/*
 * Gives cached, read-only access to the DressroomExpandData rows of an SQLite table that
 * RsSqliteDBMgr manages. InitDB finds the database once, and ConvertToList turns each reader row
 * into an object through Create. GetAll(key) queries by DressroomId and caches the result per key.
 * GetAll() loads the whole table and rebuilds the per-key dictionary from it. GetData returns the
 * first row for a key. Clear resets all static state, and LoadByEditor registers a database from
 * raw bytes, fills the caches, and then disposes the database.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData {
    public class DBC_DressroomExpandData : DBC_Base {

        /// <summary>
        /// The order of these columns fixes the reader indexes that Create uses, so 0 is
        /// DressroomId and 7 is IsTestData. Reordering them here means Create must change too.
        /// </summary>
        public static string _ColumnNames = "DressroomId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng,IsTestData";
        public static string _QuotedTableName = "DressroomExpandData";
        public static string _KeyName = "DressroomId";
        /// <summary>
        /// This is set to true even when the lookup returns null. The database is therefore looked
        /// up once, and not again until Clear runs.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB;
        private static List<DBC_DressroomExpandData> ms_CashedList;
        /// <summary>
        /// Each key maps to the list its query returned, and an empty list is cached too, so a
        /// missing id is not queried a second time.
        /// </summary>
        private static Dictionary<int, List<DBC_DressroomExpandData>> ms_CashedDic;

        public int DressroomId { get; set; }

        public int MaxCnt { get; set; }

        public int AddCnt { get; set; }

        /// <summary>
        /// This is a public field rather than a property, and Create fills it by casting the
        /// integer in column 3.
        /// </summary>
        public Ref_PriceType BuyPriceType;

        public int BuyPriceValue { get; set; }

        public string BuyLabel_Kor { get; set; }

        public string BuyLabel_Eng { get; set; }

        public bool IsTestData { get; set; }

        public string BuyLabel
        {
			// Korean returns BuyLabel_Kor. English and any other language fall through to
			// BuyLabel_Eng.
			get { 
				switch ( RsLanguage.CurrentLanguage )
				{
					case RsLanguage.eDefine._Kor:
					{
					return BuyLabel_Kor; }
					case RsLanguage.eDefine._Eng:
					{
					return BuyLabel_Eng; }
				}
				return 	BuyLabel_Eng;
			}
        }

        /// <summary>
        /// Only the id and the two counts are printed. Price and labels are left out.
        /// </summary>
        public override string ToString()
        {

			string DBRet = "DBC_DressroomExpandData[";
			DBRet += "DressroomId=";
			DBRet += DressroomId.ToString();
			DBRet += ", ";

			DBRet += "MaxCnt=";
			DBRet += MaxCnt.ToString();
			DBRet += ", ";

			DBRet += "AddCnt=";
			DBRet += AddCnt.ToString();

			DBRet += "]";

            return DBRet;
        }


        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_DressroomExpandData:InitDB Failed!!!");
            }
        }

        /// <summary>
        /// Returns null both when the database is missing and when no row matches. IsOutputLog only
        /// silences this method's log, because GetAll(key) still logs when the database is missing.
        /// </summary>
        public static DBC_DressroomExpandData GetData(int key_DressroomId, bool IsOutputLog = true)
        {
            List<DBC_DressroomExpandData> retList = GetAll(key_DressroomId);

            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::GetData(DressroomId={0})  Failed!!!", key_DressroomId));

            return null;
        }

        /// <summary>
        /// For example, the first call with key 3 builds a select filtered on "DressroomId=3" and
        /// stores the result under 3. A later call returns that same list instance without a query.
        /// When the database is missing, nothing is stored, so every call logs and returns null.
        /// </summary>
        public static List<DBC_DressroomExpandData> GetAll(int key_DressroomId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_DressroomExpandData>>();
            }

            if (!ms_CashedDic.ContainsKey(key_DressroomId))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_DressroomId));
                    List<DBC_DressroomExpandData> retList = ConvertToList(ms_DB.Execute(sql));

                    ms_CashedDic.Add(key_DressroomId, retList);

                    return retList;
                }
            }
            else
            {
                return ms_CashedDic[key_DressroomId];
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::GetAll(DressroomId={0})  Failed!!!", key_DressroomId));

            return null;
        }

        /// <summary>
        /// Once ms_CashedList is set, it is returned as is. On the first load, ms_CashedDic is
        /// replaced with a fresh dictionary that groups all rows by DressroomId, which drops any
        /// lists cached earlier by key.
        /// </summary>
        public static List<DBC_DressroomExpandData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));

                    ms_CashedDic = new Dictionary<int, List<DBC_DressroomExpandData>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_DressroomExpandData data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(data.DressroomId))
                            {
                                ms_CashedDic.Add(data.DressroomId, new List<DBC_DressroomExpandData>());
                            }
                            ms_CashedDic[data.DressroomId].Add(data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::GetAll()"));
            return null;
        }

        /// <summary>
        /// Builds only the first row, and the using block disposes the reader whichever way it
        /// returns.
        /// </summary>
        private static DBC_DressroomExpandData ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        private static List<DBC_DressroomExpandData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DressroomExpandData> retList = new List<DBC_DressroomExpandData>();

            // A null reader yields an empty list, which callers then cache as "no rows".
            if (dataReader == null)
                return retList;

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    retList.Add(Create(dataReader));
                }
            }

            return retList;
        }

        /// <summary>
        /// A NULL integer or bool column leaves the default of 0 or false. A NULL label becomes an
        /// empty string, so labels are never null.
        /// </summary>
        private static DBC_DressroomExpandData Create(IDataReader dataReader)
        {
            DBC_DressroomExpandData data = new DBC_DressroomExpandData();

			if (!dataReader.IsDBNull(0))
				data.DressroomId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1))
				data.MaxCnt = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2))
				data.AddCnt = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3))
            	data.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4))
				data.BuyPriceValue = dataReader.GetInt32(4);
			if (dataReader.IsDBNull(5))
				data.BuyLabel_Kor = string.Empty;
			else
				data.BuyLabel_Kor = dataReader.GetString(5);
			if (dataReader.IsDBNull(6))
				data.BuyLabel_Eng = string.Empty;
			else
				data.BuyLabel_Eng = dataReader.GetString(6);
			if (!dataReader.IsDBNull(7))
				data.IsTestData = dataReader.GetBoolean(7);
            return data;
        }


        /// <summary>
        /// After this call, the next lookup fetches the database again and reloads from it.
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
			// With force false, the call is skipped whenever the dictionary exists, even if it
			// holds only entries cached by key.
			if (!force && ms_CashedDic != null)
				return;

			Clear();

			// Any database already registered under this name is disposed first, so the given
			// bytes take its place.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_DressroomExpandData ResisterDB Failed!!!");
			}

			// The caches filled by GetAll stay set after this dispose, so later reads of loaded
			// keys are served from memory.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
    }
}
