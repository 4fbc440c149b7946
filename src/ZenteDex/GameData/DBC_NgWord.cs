/*
 * Loads rows of the NgWord SQLite table into DBC_NgWord objects, each holding a word, its type
 * text and flags for nicknames, articles and test data. Caching works as in DBC_MonthlyReward: a
 * full list from GetAll(), a dictionary from NgWordId to rows filled by GetAll(int) or rebuilt by
 * GetAll(), and a database handle opened once by InitDB. Create maps reader columns by position in
 * _ColumnNames order, Clear resets every static, and LoadByEditor registers bytes as the table,
 * loads all rows, then releases the handle.
 */
namespace ZenteDex.GameData
{
    using System.Collections.Generic;
    using System.Data;

    public class DBC_NgWord : DBC_Base
    {
        /// <summary>
        /// Stays true after a failed GetDB, so InitDB does not retry until Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;

        private static List<DBC_NgWord> ms_CashedList;
        /// <summary>
        /// Keyed by NgWordId; GetAll() replaces it with a grouping of every row, while GetAll(int)
        /// adds one key per lookup.
        /// </summary>
        private static Dictionary<int, List<DBC_NgWord>> ms_CashedDic;


        //----------------------------------------------------------
        // Member Variable
        public int NgWordId { get; set; }
        public string NgWordType { get; set; }
        public string NgWord { get; set; }
        public bool IsNickname { get; set; }
        public bool IsArticle { get; set; }
        public bool IsTestData { get; set; }

        //----------------------------------------------------------
        public override string ToString()
        {
            // Shows id, type and word; the three flags are not included.
            string str = "DBC_NgWord[";

            str += "NgWordId=";
            str += NgWordId.ToString();
            str += ", ";
            str += "NgWordType=";
            if (NgWordType != null)
            {
                str += NgWordType;
            }
            str += ", ";
            str += "NgWord=";
            if (NgWord != null)
            {
                str += NgWord;
            }
            str += "]";

            return str;
        }

        //----------------------------------------------------------
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_NgWord:InitDB Failed!!!"));
                }
            }
        }

        /// <summary>
        /// First cached row for the id, or null when the id has no row or no database is available;
        /// IsOutputLog only controls the log line.
        /// </summary>
        public static DBC_NgWord GetData(int key_NgWordId, bool IsOutputLog = true)
        {
            List<DBC_NgWord> list = null;
            list = GetAll(key_NgWordId);

            if (list != null &&
                list.Count > 0)
            {
                return list[0];
            }

            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_NgWord::GetData(NgWordId={0})  Failed!!!", key_NgWordId));
            }


            return null;
        }

        public static List<DBC_NgWord> GetAll(int key_NgWordId)
        {
            if (ms_CashedDic == null)
            {

                ms_CashedDic = new Dictionary<int, List<DBC_NgWord>>();
            }

            // A cached key, even one holding an empty list, is answered without a query, so an
            // unknown id hits the database once.
            if (!ms_CashedDic.ContainsKey(key_NgWordId))
            {
                InitDB();

                if (ms_DB != null)
                {
                    // With an int key the filter is plain text such as NgWordId=12.
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_NgWordId));
                    List<DBC_NgWord> list = ConvertToList(ms_DB.Execute(query));

                    ms_CashedDic.Add(key_NgWordId, list);


                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_NgWordId];

            }


            // Reached only with no database handle; the key is not cached, so each later call for
            // it lands here again until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_NgWord::GetAll(NgWordId={0})  Failed!!!", key_NgWordId));
            return null;
        }

        public static List<DBC_NgWord> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(query));
                    // Discards entries cached by GetAll(int) and regroups all rows by id, keeping
                    // read order within each list.
                    ms_CashedDic = new Dictionary<int, List<DBC_NgWord>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        var Data = ms_CashedList[i];

                        if (Data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(Data.NgWordId))
                            {
                                ms_CashedDic.Add(Data.NgWordId, new List<DBC_NgWord>());
                            }

                            ms_CashedDic[Data.NgWordId].Add(Data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }


            // ms_CashedList stays null here, so the next call goes down the query path again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_NgWord::GetAll()"));
            return null;
        }

        //----------------------------------------------------------
        private static DBC_NgWord ConvertTo(IDataReader dataReader)
        {
            // Reads at most the first row and disposes the reader; no row means a log line and
            // null.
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_NgWord::ConvertTo    Failed !!!"));
                return null;
            }
        }

        private static List<DBC_NgWord> ConvertToList(IDataReader dataReader)
        {
            // A null reader gives an empty list, which GetAll(int) then caches for that id.
            var iDBCList = new List<DBC_NgWord>();

            if (dataReader == null)
            {
                return iDBCList;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    iDBCList.Add(Create(dataReader));
                }
            }

            return iDBCList;
        }

        private static DBC_NgWord Create(IDataReader dataReader)
        {
            var iData = new DBC_NgWord();

            // Indices follow _ColumnNames order; NULL text becomes string.Empty, and a NULL id or
            // flag keeps 0 or false.
            if (!dataReader.IsDBNull(0))
            {
                iData.NgWordId = dataReader.GetInt32(0);
            }

            if (dataReader.IsDBNull(1))
            {
                iData.NgWordType = string.Empty;
            }
            else
            {
                iData.NgWordType = dataReader.GetString(1);
            }

            if (dataReader.IsDBNull(2))
            {
                iData.NgWord = string.Empty;
            }
            else
            {
                iData.NgWord = dataReader.GetString(2);
            }

            if (!dataReader.IsDBNull(3))
            {
                iData.IsNickname = dataReader.GetBoolean(3);
            }

            if (!dataReader.IsDBNull(4))
            {
                iData.IsArticle = dataReader.GetBoolean(4);
            }

            if (!dataReader.IsDBNull(5))
            {
                iData.IsTestData = dataReader.GetBoolean(5);
            }

            return iData;
        }

        /// <summary>
        /// Resets the statics only; the database registered in the manager is left for LoadByEditor
        /// to dispose.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        //----------------------------------------------------------
        public static string _ColumnNames = "NgWordId,NgWordType,NgWord,IsNickname,IsArticle,IsTestData";
        /// <summary>
        /// Name used to get, register and dispose this table in RsSqliteDBMgr.
        /// </summary>
        public static string _QuotedTableName = "NgWord";
        public static string _KeyName = "NgWordId";
        //----------------------------------------------------------

        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // Skips the reload only when force is false and a dictionary exists, which a single
            // GetAll(int) call is enough to create.
            if (!force && ms_CashedDic != null)
                return;

            Clear();

            // The old database is disposed before the new bytes are registered under the same
            // name.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            bool bOK = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
            if (bOK)
            {
                // Loads every row into both caches before the handle is released below, so later
                // lookups of ids in the table need no database.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_NgWord ResisterDB Failed!!!");
            }

            // Also runs when registration failed; the handle is reset afterwards, so an id not
            // already cached makes the next query ask GetDB again, not query the disposed one.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            ms_DB = null;
            ms_InitDB = false;
        }

    }
}
