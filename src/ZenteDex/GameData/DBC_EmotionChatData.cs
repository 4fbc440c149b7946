/*
 * Loads EmotionChatData rows from an SQLite table through RsSqliteDBMgr into static caches.
 * GetAll() reads the whole table and groups rows by EChatId, GetAll(key) queries and caches one
 * key at a time, and GetData picks the first match. The database reference is resolved lazily and
 * only once until Clear resets it, and LoadByEditor swaps in a database built from bytes and
 * preloads everything.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData {
    public class DBC_EmotionChatData : DBC_Base {

        /// <summary>
        /// Create reads the reader by position, so this order (EChatId, ChatWord, Animname, isShow,
        /// IsTestData) has to match it.
        /// </summary>
        public static string _ColumnNames = "EChatId,ChatWord,Animname,isShow,IsTestData";
        public static string _QuotedTableName = "EmotionChatData";
        public static string _KeyName = "EChatId";
        /// <summary>
        /// Becomes true after the first lookup whether or not it succeeded, which stops repeated
        /// lookups of a missing database.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB;
        private static List<DBC_EmotionChatData> ms_CashedList;
        private static Dictionary<int, List<DBC_EmotionChatData>> ms_CashedDic;

        public int EChatId { get; set; }

        public string ChatWord { get; set; }

        public string Animname { get; set; }

        public bool isShow { get; set; }

        public bool IsTestData { get; set; }

        /// <summary>
        /// Null strings print as nothing after "ChatWord=" or "Animname=". The two bool columns are
        /// not included.
        /// </summary>
        public override string ToString()
        {

			string DBRet = "DBC_EmotionChatData[";
			DBRet += "EChatId=";
			DBRet += EChatId.ToString();
			DBRet += ", ";

			DBRet += "ChatWord=";
			if ( ChatWord != null )
			{
				DBRet += ChatWord;
			}
			DBRet += ", ";

			DBRet += "Animname=";
			if ( Animname != null )
			{
				DBRet += Animname;
			}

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
                    RsSqliteDBMgr.Instance.Log("DBC_EmotionChatData:InitDB Failed!!!");
            }
        }

        /// <summary>
        /// Gives the first row cached for the id, or null if the list is empty or could not be
        /// loaded.
        /// </summary>
        public static DBC_EmotionChatData GetData(int key_EChatId, bool IsOutputLog = true)
        {
            List<DBC_EmotionChatData> retList = GetAll(key_EChatId);

            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_EmotionChatData::GetData(EChatId={0})  Failed!!!", key_EChatId));

            return null;
        }

        /// <summary>
        /// Results are cached under the requested key even when the query matches nothing. A repeat
        /// call therefore returns the stored empty list without touching the database.
        /// </summary>
        public static List<DBC_EmotionChatData> GetAll(int key_EChatId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_EmotionChatData>>();
            }

            if (!ms_CashedDic.ContainsKey(key_EChatId))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_EChatId));
                    List<DBC_EmotionChatData> retList = ConvertToList(ms_DB.Execute(sql));

                    ms_CashedDic.Add(key_EChatId, retList);

                    return retList;
                }
            }
            else
            {
                return ms_CashedDic[key_EChatId];
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_EmotionChatData::GetAll(EChatId={0})  Failed!!!", key_EChatId));

            return null;
        }

        /// <summary>
        /// The first successful call replaces ms_CashedDic with one built from the full table, so
        /// rows sharing an EChatId end up in one list in reader order. If the database is missing,
        /// null is returned, nothing is cached, and the next call tries again.
        /// </summary>
        public static List<DBC_EmotionChatData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));

                    ms_CashedDic = new Dictionary<int, List<DBC_EmotionChatData>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_EmotionChatData data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(data.EChatId))
                            {
                                ms_CashedDic.Add(data.EChatId, new List<DBC_EmotionChatData>());
                            }
                            ms_CashedDic[data.EChatId].Add(data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_EmotionChatData::GetAll()"));
            return null;
        }

        /// <summary>
        /// Reads at most one row and logs when the reader has none.
        /// </summary>
        private static DBC_EmotionChatData ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_EmotionChatData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// The reader is disposed after every row has been read, and a null reader gives back an
        /// empty list.
        /// </summary>
        private static List<DBC_EmotionChatData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_EmotionChatData> retList = new List<DBC_EmotionChatData>();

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
        /// Text columns that are NULL become string.Empty. NULL bool columns stay false.
        /// </summary>
        private static DBC_EmotionChatData Create(IDataReader dataReader)
        {
            DBC_EmotionChatData data = new DBC_EmotionChatData();

			if (!dataReader.IsDBNull(0))
				data.EChatId = dataReader.GetInt32(0);
			if (dataReader.IsDBNull(1))
				data.ChatWord = string.Empty;
			else
				data.ChatWord = dataReader.GetString(1);
			if (dataReader.IsDBNull(2))
				data.Animname = string.Empty;
			else
				data.Animname = dataReader.GetString(2);
			if (!dataReader.IsDBNull(3))
				data.isShow = dataReader.GetBoolean(3);
			if (!dataReader.IsDBNull(4))
				data.IsTestData = dataReader.GetBoolean(4);
            return data;
        }


        /// <summary>
        /// Drops the cached rows and the database reference so they are rebuilt on the next call.
        /// </summary>
        public static void Clear()
        {
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

        /// <summary>
        /// Does nothing if force is false and a dictionary already exists. Otherwise it resets,
        /// registers the bytes under the table name, preloads through GetAll, and disposes the
        /// database again, leaving the caches filled.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null)
				return;

			Clear();

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_EmotionChatData ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
