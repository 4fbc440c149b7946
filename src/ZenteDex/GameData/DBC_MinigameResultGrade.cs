/*
 * Loads the MinigameResultGrade SQLite table, where each row pairs an integer Value with a Name,
 * into DBC_MinigameResultGrade objects. The rows are kept in static caches: a list of all rows and
 * a dictionary from Value to the rows carrying it. GetData(value) goes through GetAll(value),
 * which queries and caches one key on first use. GetAll() loads the whole table once and regroups
 * it by Value. InitDB fetches the database handle once per cache lifetime, Clear resets it, and
 * LoadByEditor loads the database from bytes.
 */
namespace ZenteDex.GameData
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// ミニゲームリザルト評価テーブル
    /// </summary>
    public class DBC_MinigameResultGrade : DBC_Base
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
        private static System.Collections.Generic.List<DBC_MinigameResultGrade> ms_CashedList;

        /// <summary>
        /// キーごとのキャッシュ
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameResultGrade>> ms_CashedDic;

        #endregion // データメンバー

        #region プロパティ

        /// <summary>
        /// [必須] [PK] 評価名の添え字
        /// データベースにキーとして定義されています
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// [必須] 評価名 
        /// </summary>
        public string Name { get; set; }

        #endregion // プロパティ

        #region 関数

        /// <summary>
        /// 文字列化
        /// </summary>
        public override string ToString()
        {
            // A null Name is skipped rather than appended. The text always ends with a separator
            // before the bracket, as in DBC_MinigameResultGrade[Value=1, Name=A, ].
            string Out = "DBC_MinigameResultGrade[";

            Out += "Value=";
            Out += Value.ToString();
            Out += ", ";
            Out += "Name=";
            if (Name != null)
            {
                Out += Name;
            }
            Out += ", ";
            Out += "]";

            return Out;
        }

        #region static

        /// <summary>
        /// DBを初期化する
        /// </summary>
        protected static void InitDB()
        {
            // The flag is set even when the handle is null, so the lookup and its failure log
            // happen once until Clear.
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_MinigameResultGrade:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// 全レコード（PKが一致するもの）のデータの取得関数
        /// </summary>
        /// <param name="key_Value">[PK] 評価名の添え字 PRIMARY KEY</param>
        /// <param name="IsOutputLog">データ取得失敗時にログを出すかどうか</param>
        public static DBC_MinigameResultGrade GetData(int key_Value, bool IsOutputLog = true)
        {
            // Returns the first row stored for the value. It returns null, with an optional log,
            // when the handle is missing or no row matches.
            System.Collections.Generic.List<DBC_MinigameResultGrade> list = GetAll(key_Value);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                if (IsOutputLog == true)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameResultGrade::GetData(Value={0})  Failed!!!",  key_Value));
                }
            }

            return null;
        }

        /// <summary>
        /// 全レコード（PKが一致するもの）のデータの取得関数
        /// </summary>
        /// <param name="key_Value">[PK] 評価名の添え字 PRIMARY KEY</param>
        public static System.Collections.Generic.List<DBC_MinigameResultGrade> GetAll(int key_Value)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameResultGrade>>();
            }

            // A cached entry is returned even when it is empty, so a value with no row is queried
            // only once per cache lifetime.
            if (ms_CashedDic.ContainsKey(key_Value) == false)
            {
                InitDB();

                if (ms_DB != null)
                {
                    // For example, key 2 yields the filter Value=2 against the Value column.
                    string stmnt = RsSqliteUtil.ToSelectStatement(
                            _ColumnNames,
                            _QuotedTableName,
                            string.Format("{0}={1}", _KeyName, key_Value));

                    System.Collections.Generic.List<DBC_MinigameResultGrade> Out = ConvertToList(ms_DB.Execute(stmnt));

                    ms_CashedDic.Add(key_Value, Out);

                    return Out;
                }
            }
            else
            {
                return ms_CashedDic[key_Value];
            }

            // Reached only for an uncached key with a null handle. Nothing is cached, so the key
            // is checked again on the next call.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameResultGrade::GetAll(Value={0})  Failed!!!",  key_Value));
            return null;
        }

        /// <summary>
        /// 全レコードの取得関数
        /// </summary>
        public static System.Collections.Generic.List<DBC_MinigameResultGrade> GetAll()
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
                    // Rebuilt from the full list, discarding entries added by GetAll(key). Rows
                    // with a repeated Value are grouped into one list in reader order.
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameResultGrade>>();
                    
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_MinigameResultGrade Data = ms_CashedList[i];
                        if (Data != null)
                        {
                            if (ms_CashedDic.ContainsKey(Data.Value) == false)
                            {
                                ms_CashedDic.Add(Data.Value, new System.Collections.Generic.List<DBC_MinigameResultGrade>());  
                            }                            

                            ms_CashedDic[Data.Value].Add(Data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                // Once loaded, the same list instance is returned until Clear.
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameResultGrade::GetAll()"));
            return null;
        }




        /// <summary>
        /// Create reads Value at ordinal 0 and Name at ordinal 1, so this order must stay in step
        /// with it.
        /// </summary>
        public static string _ColumnNames = "Value,Name";
        public static string _QuotedTableName = "MinigameResultGrade";
        public static string _KeyName = "Value";

        /// <summary>
        /// １件変換
        /// </summary>
        private static DBC_MinigameResultGrade ConvertTo(System.Data.IDataReader dataReader)
        {
            if (dataReader == null)
            {
                return null;
            }

            using (dataReader)
            {
                if (dataReader.Read() == true)
                {
                    return Create(dataReader);
                }
                // Logged only when the reader exists but has no row; a null reader returns null
                // without a log.
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameResultGrade::ConvertTo" + "    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// 全件変換
        /// </summary>
        private static System.Collections.Generic.List<DBC_MinigameResultGrade> ConvertToList(System.Data.IDataReader dataReader)
        {
            System.Collections.Generic.List<DBC_MinigameResultGrade> Out = new System.Collections.Generic.List<DBC_MinigameResultGrade>();
            // A null reader gives an empty list rather than null.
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
        private static DBC_MinigameResultGrade Create(System.Data.IDataReader dataReader)
        {
            // A null Value leaves 0, so such a row is grouped under key 0. A null Name becomes an
            // empty string, so Name is never null for rows loaded here.
            DBC_MinigameResultGrade		Out = new DBC_MinigameResultGrade();

            // Value
            if (dataReader.IsDBNull(0) == false)
            {
                Out.Value = dataReader.GetInt32(0);
            }

            // Name
            if (dataReader.IsDBNull(1) == true)
            {
                Out.Name = string.Empty;
            }
            else
            {
                Out.Name = dataReader.GetString(1);
            }

            return Out;
        }

        /// <summary>
        /// キャッシュをクリアする
        /// </summary>
        public static void Clear()
        {
            // Dropping the handle and resetting the flag makes the next query fetch the handle
            // again and rebuild the caches.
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
            // With force set to false, an existing per-key dictionary blocks the reload, even one
            // created by a keyed lookup that found nothing.
            if (force == false && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            // これが無いとデータベースが変更されず、古いdbのまま参照されます
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // Every row is preloaded only after a successful registration. On failure the caches
            // stay empty after the Clear above.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_MinigameResultGrade ResisterDB Failed!!!");
            }

            // The registration is released after the full load, and the rows remain available from
            // the static caches.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        #endregion

        #endregion // 関数
    };
}
