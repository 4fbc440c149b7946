/*
 * Loads the MinigameLevelTable SQLite table into DBC_MinigameLevelTable objects, each holding a
 * WorldId, a MinigameLevel and a MinigameExp value. Rows are cached statically in a flat list and
 * in a dictionary keyed by WorldId. Each dictionary entry is a list, because several rows may
 * share a WorldId. GetAll() fills both caches in one pass, GetAll(worldId) fills one entry on
 * demand, and GetData returns the first row of an entry. InitDB fetches the handle once per cache
 * lifetime, and Clear or LoadByEditor reset everything.
 */
namespace ZenteDex.GameData
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// ミニゲームレベルテーブル
    /// </summary>
    public class DBC_MinigameLevelTable : DBC_Base
    {
        #region データメンバー

        /// <summary>
        /// DB初期化済みかどうか
        /// </summary>
        private static bool ms_InitDB;

        /// <summary>
        /// 参照するDB
        /// </summary>
        private static RsSqliteDB ms_DB;

        /// <summary>
        /// 全レコードのキャッシュ
        /// </summary>
        private static System.Collections.Generic.List<DBC_MinigameLevelTable> ms_CashedList;

        /// <summary>
        /// キーごとのキャッシュ
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameLevelTable>> ms_CashedDic;

        #endregion // データメンバー

        #region プロパティ

        /// <summary>
        /// This is the lookup key for GetAll(key) and GetData and the grouping key in GetAll(). The
        /// code does not assume it is unique: rows that share a WorldId are collected into one
        /// list.
        /// </summary>
        public int WorldId { get; set; }

        /// <summary>
        /// ミニゲームレベル
        /// </summary>
        public int MinigameLevel { get; set; }

        /// <summary>
        /// ミニゲーム必要経験値
        /// </summary>
        public int MinigameExp { get; set; }

        #endregion // プロパティ

        #region 関数

        /// <summary>
        /// 文字列化
        /// </summary>
        public override string ToString()
        {
            // All three values are written out; for example, DBC_MinigameLevelTable[WorldId=2,
            // MinigameLevel=3, MinigameExp=150].
            string Out = "DBC_MinigameLevelTable[";

            Out += "WorldId=";
            Out += WorldId.ToString();
            Out += ", ";
            Out += "MinigameLevel=";
            Out += MinigameLevel.ToString();
            Out += ", ";
            Out += "MinigameExp=";
            Out += MinigameExp.ToString();
            Out += "]";

            return Out;
        }

        #region static

        /// <summary>
        /// DBを初期化する
        /// </summary>
        protected static void InitDB()
        {
            // The flag is set even when GetDB returns null, so the handle is fetched and a failure
            // is logged at most once until Clear.
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_MinigameLevelTable:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// 全レコード（PKが一致するもの）のデータの取得関数
        /// </summary>
        /// <param name="key_WorldId">[PK] PRIMARY KEY</param>
        /// <param name="IsOutputLog">データ取得失敗時にログを出すかどうか</param>
        public static DBC_MinigameLevelTable GetData(int key_WorldId, bool IsOutputLog = true)
        {
            // Returns only the first row for the world, in reader order. Use GetAll(key_WorldId)
            // to get every row that shares the WorldId.
            System.Collections.Generic.List<DBC_MinigameLevelTable> list = GetAll(key_WorldId);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                if (IsOutputLog == true)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameLevelTable::GetData(WorldId={0})  Failed!!!",  key_WorldId));
                }
            }

            return null;
        }

        /// <summary>
        /// 全レコード（PKが一致するもの）のデータの取得関数
        /// </summary>
        /// <param name="key_WorldId">[PK] PRIMARY KEY</param>
        public static System.Collections.Generic.List<DBC_MinigameLevelTable> GetAll(int key_WorldId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameLevelTable>>();
            }

            // A world queried once stays cached until Clear, even when its result is empty. When
            // the database handle is null nothing is cached, and the failure is logged below.
            if (ms_CashedDic.ContainsKey(key_WorldId) == false)
            {
                InitDB();

                if (ms_DB != null)
                {
                    // For example, key 4 yields the filter WorldId=4, which selects every row with
                    // that WorldId.
                    string stmnt = RsSqliteUtil.ToSelectStatement(
                            _ColumnNames,
                            _QuotedTableName,
                            string.Format("{0}={1}", _KeyName, key_WorldId));

                    System.Collections.Generic.List<DBC_MinigameLevelTable> Out = ConvertToList(ms_DB.Execute(stmnt));

                    ms_CashedDic.Add(key_WorldId, Out);

                    return Out;
                }
            }
            else
            {
                return ms_CashedDic[key_WorldId];
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameLevelTable::GetAll(WorldId={0})  Failed!!!",  key_WorldId));
            return null;
        }

        /// <summary>
        /// 全レコードの取得関数
        /// </summary>
        public static System.Collections.Generic.List<DBC_MinigameLevelTable> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string stmnt = RsSqliteUtil.ToSelectStatement(
                            _ColumnNames,
                            _QuotedTableName,
                            null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(stmnt));
                    // Rebuilt from the full list, so entries added earlier by GetAll(key) are
                    // replaced. With rows (1,1), (1,2) and (2,1) as WorldId,MinigameLevel, key 1
                    // maps to two rows and key 2 to one.
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameLevelTable>>();
                    
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_MinigameLevelTable Data = ms_CashedList[i];
                        if (Data != null)
                        {
                            if (ms_CashedDic.ContainsKey(Data.WorldId) == false)
                            {
                                ms_CashedDic.Add(Data.WorldId, new System.Collections.Generic.List<DBC_MinigameLevelTable>());  
                            }                            

                            ms_CashedDic[Data.WorldId].Add(Data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameLevelTable::GetAll()"));
            return null;
        }




        /// <summary>
        /// The column order must match the ordinals 0, 1 and 2 that Create reads.
        /// </summary>
        public static string _ColumnNames = "WorldId,MinigameLevel,MinigameExp";
        public static string _QuotedTableName = "MinigameLevelTable";
        public static string _KeyName = "WorldId";

        /// <summary>
        /// １件変換
        /// </summary>
        private static DBC_MinigameLevelTable ConvertTo(System.Data.IDataReader dataReader)
        {
            if (dataReader == null)
            {
                return null;
            }

            // The reader is disposed after at most one row is read. An empty reader is logged and
            // gives null.
            using (dataReader)
            {
                if (dataReader.Read() == true)
                {
                    return Create(dataReader);
                }
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameLevelTable::ConvertTo" + "    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// 全件変換
        /// </summary>
        private static System.Collections.Generic.List<DBC_MinigameLevelTable> ConvertToList(System.Data.IDataReader dataReader)
        {
            System.Collections.Generic.List<DBC_MinigameLevelTable> Out = new System.Collections.Generic.List<DBC_MinigameLevelTable>();
            // A null reader gives an empty list rather than null, which GetAll(key) then caches.
            if (dataReader == null)
            {
                return Out;
            }

            using (dataReader)
            {
                while (dataReader.Read() == true)
                {
                    Out.Add(Create(dataReader));
                }
            }

            return Out;
        }

        /// <summary>
        /// 各カラムの取得処理と格納
        /// </summary>
        private static DBC_MinigameLevelTable Create(System.Data.IDataReader dataReader)
        {
            // Each null column leaves the matching property at 0.
            DBC_MinigameLevelTable		Out = new DBC_MinigameLevelTable();

            // WorldId
            if (dataReader.IsDBNull(0) == false)
            {
                Out.WorldId = dataReader.GetInt32(0);
            }

            // MinigameLevel
            if (dataReader.IsDBNull(1) == false)
            {
                Out.MinigameLevel = dataReader.GetInt32(1);
            }

            // MinigameExp
            if (dataReader.IsDBNull(2) == false)
            {
                Out.MinigameExp = dataReader.GetInt32(2);
            }

            return Out;
        }

        /// <summary>
        /// キャッシュをクリアする
        /// </summary>
        public static void Clear()
        {
            // Resetting the flag makes the next query fetch the handle from RsSqliteDBMgr again,
            // and the caches refill lazily.
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// バイナリからStaticデータを読み込む
        /// （エディタ専用）
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // Skipped when force is false and the per-key dictionary already exists, and a single
            // GetAll(key) call is enough to create that dictionary.
            if (force == false && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            // これが無いとデータベースが変更されず、古いdbのまま参照されます
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // On success every row is preloaded into both caches. On failure they stay empty after
            // the Clear above.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_MinigameLevelTable ResisterDB Failed!!!");
            }

            // The rows loaded above stay in the static caches after the registration is released.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        #endregion

        #endregion // 関数
    };
}
