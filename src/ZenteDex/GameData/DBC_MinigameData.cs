/*
 * Maps rows of the MinigameData SQLite table to DBC_MinigameData objects and keeps them in two
 * static caches shared by all callers. One cache is a flat list of every row, and the other is a
 * dictionary from MinigameId to the rows with that id. GetAll() fills both caches from one
 * unfiltered select. GetAll(key) fills single dictionary entries on demand, and GetData picks the
 * first row of such an entry. Each query first calls InitDB, which fetches the database handle
 * once, then ConvertToList, which turns each reader row into an object through Create. Clear
 * resets all cached state, and LoadByEditor registers a database image from bytes and preloads
 * every row.
 */
namespace ZenteDex.GameData
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// ミニゲームテーブル
    /// </summary>
    public class DBC_MinigameData : DBC_Base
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
        private static System.Collections.Generic.List<DBC_MinigameData> ms_CashedList;

        /// <summary>
        /// キーごとのキャッシュ
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameData>> ms_CashedDic;

        /// <summary>
        ///  int[] 開放・イベント用データID
        /// </summary>
        public int[] OpenDataIdArray = new int[0];

        /// <summary>
        ///  int[] 
        /// </summary>
        public int[] OpenValueArray = new int[0];

        /// <summary>
        ///  int[] ミニゲーム 評価
        /// </summary>
        public int[] GradeScoreArray = new int[0];

        /// <summary>
        ///  int[] ミニゲーム 評価　値
        /// </summary>
        public int[] GradeValueArray = new int[0];

        /// <summary>
        ///  int[] 
        /// </summary>
        public int[] RewardIDArray = new int[0];

        /// <summary>
        ///  int[] 
        /// </summary>
        public int[] RewardValueArray = new int[0];

        /// <summary>
        ///  int[] 
        /// </summary>
        public int[] RewardRateArray = new int[0];

        /// <summary>
        ///  int[] 
        /// </summary>
        public int[] EventIDArray = new int[0];

        /// <summary>
        ///  int[] 
        /// </summary>
        public int[] EventValueArray = new int[0];

        /// <summary>
        ///  int[] ミニゲーム 獲得経験値
        /// </summary>
        public int[] MinigameExpArray = new int[0];

        /// <summary>
        ///   int[] ミニゲーム 獲得経験値でレベルアップしたときにユーザ獲得経験値
        /// </summary>
        public int[] UserExpArray = new int[0];

        #endregion // データメンバー

        #region プロパティ
        // 自動生成にしていな部分　引数Databaseの中で指定カラム名が発生する場合は注意すること！

        /// <summary>
        /// [必須] [PK] 
        /// データベースにキーとして定義されています
        /// </summary>
        public int MinigameId { get; set; }

        /// <summary>
        /// [必須] 報酬
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// [必須] 報酬（イベント）
        /// </summary>
        public int EventItemId { get; set; }

        /// <summary>
        /// [必須] 名前（韓国語）
        /// </summary>
        public string Name_Kor { get; set; }

        /// <summary>
        /// [必須] 名前（英語）
        /// </summary>
        public string Name_Eng { get; set; }

        /// <summary>
        /// [必須] 名前（日本語）
        /// </summary>
        public string Name_Jpn { get; set; }

        /// <summary>
        /// [任意] 説明（韓国語）
        /// </summary>
        public string Desc_Kor { get; set; }

        /// <summary>
        /// [任意] 説明（英語）
        /// </summary>
        public string Desc_Eng { get; set; }

        /// <summary>
        /// [任意] 説明（日本語）
        /// </summary>
        public string Desc_Jpn { get; set; }

        /// <summary>
        /// [必須] 所属ワールドID
        /// </summary>
        public int WorldId { get; set; }

        /// <summary>
        /// [必須] ミニゲームレベル
        /// </summary>
        public int MinigameLevel { get; set; }

        /// <summary>
        /// [必須] エネルギー消費
        /// </summary>
        public int EnergyCost { get; set; }

        /// <summary>
        /// [必須] ミニゲーム 獲得経験値で一定以上のレベルの場合、上限値を減らす
        /// </summary>
        public int MinigameExpLmtLvl { get; set; }

        /// <summary>
        /// [必須] ミニゲーム 獲得経験値増幅%量
        /// </summary>
        public int MinigameExpLmtVal { get; set; }

        /// <summary>
        /// [必須] ミニゲーム 獲得経験値最小保証値
        /// </summary>
        public int MinigameExpLmtMin { get; set; }

        /// <summary>
        /// [必須] フロントに表示するかどうか
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// [必須] 
        /// </summary>
        public int SortIndex { get; set; }

        /// <summary>
        /// 名前ゲッター
        /// </summary>
        public string Name
        {
            // Picks the name column for RsLanguage.CurrentLanguage, and any language other than
            // the three handled cases falls back to Name_Eng. Create stores a null column as an
            // empty string, so for rows loaded here the result is empty rather than null.
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return Name_Kor;

                    case RsLanguage.eDefine._Eng:
                        return Name_Eng;

                    case RsLanguage.eDefine._Jpn:
                        return Name_Jpn;
                }
                
                return Name_Eng;
            }
        }

        /// <summary>
        /// 説明ゲッター
        /// </summary>
        public string Desc
        {
            // Same selection as Name, but over the description columns: Korean, English or
            // Japanese by current language, and English for any other value.
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return Desc_Kor;

                    case RsLanguage.eDefine._Eng:
                        return Desc_Eng;

                    case RsLanguage.eDefine._Jpn:
                        return Desc_Jpn;
                }
                
                return Desc_Eng;
            }
        }

        #endregion // プロパティ

        #region 関数

        /// <summary>
        /// 文字列化
        /// </summary>
        public override string ToString()
        {
            // Only the key and the two reward item ids go into the text. For example, MinigameId
            // 5, ItemId 100 and EventItemId 0 give DBC_MinigameData[MinigameId=5, ItemId=100,
            // EventItemId=0].
            string Out = "DBC_MinigameData[";

            Out += "MinigameId=";
            Out += MinigameId.ToString();
            Out += ", ";
            Out += "ItemId=";
            Out += ItemId.ToString();
            Out += ", ";
            Out += "EventItemId=";
            Out += EventItemId.ToString();
            Out += "]";

            return Out;
        }

        #region static

        /// <summary>
        /// DBを初期化する
        /// </summary>
        protected static void InitDB()
        {
            // The lookup runs once per cache lifetime. The flag is set even when GetDB returns
            // null, so a missing database is logged once and is not looked up again until Clear
            // resets the flag.
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_MinigameData:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// 全レコード（PKが一致するもの）のデータの取得関数
        /// </summary>
        /// <param name="key_MinigameId">[PK] PRIMARY KEY</param>
        /// <param name="IsOutputLog">データ取得失敗時にログを出すかどうか</param>
        public static DBC_MinigameData GetData(int key_MinigameId, bool IsOutputLog = true)
        {
            // Delegates to GetAll(key), so it shares the per-key cache. When several rows carry
            // the same MinigameId, only the first one in reader order is returned.
            System.Collections.Generic.List<DBC_MinigameData> list = GetAll(key_MinigameId);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                // This branch covers both a null list (no database handle) and an empty one (no
                // matching row). Callers probing for optional ids can pass false to skip the log,
                // and null is returned either way.
                if (IsOutputLog == true)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameData::GetData(MinigameId={0})  Failed!!!",  key_MinigameId));
                }
            }

            return null;
        }

        /// <summary>
        /// 全レコード（PKが一致するもの）のデータの取得関数
        /// </summary>
        /// <param name="key_MinigameId">[PK] PRIMARY KEY</param>
        public static System.Collections.Generic.List<DBC_MinigameData> GetAll(int key_MinigameId)
        {
            // The dictionary is created lazily here so that keyed lookups work without GetAll()
            // having run first. GetAll() later replaces it with a fully built one.
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameData>>();
            }

            // A cached entry is returned even when it is an empty list, so a key with no rows is
            // queried only once per cache lifetime.
            if (ms_CashedDic.ContainsKey(key_MinigameId) == false)
            {
                InitDB();

                if (ms_DB != null)
                {
                    // The filter is built by formatting the integer key into text, so key 5 gives
                    // MinigameId=5.
                    string stmnt = RsSqliteUtil.ToSelectStatement(
                            _ColumnNames,
                            _QuotedTableName,
                            string.Format("{0}={1}", _KeyName, key_MinigameId));

                    // ConvertToList returns an empty list rather than null when Execute yields no
                    // reader, so the dictionary never holds null for a queried key.
                    System.Collections.Generic.List<DBC_MinigameData> Out = ConvertToList(ms_DB.Execute(stmnt));

                    ms_CashedDic.Add(key_MinigameId, Out);

                    return Out;
                }
            }
            else
            {
                return ms_CashedDic[key_MinigameId];
            }

            // Reached only when the key is not cached and ms_DB is null. Nothing is cached in that
            // case, so the next call checks again, but InitDB will not fetch the handle again
            // until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameData::GetAll(MinigameId={0})  Failed!!!",  key_MinigameId));
            return null;
        }

        /// <summary>
        /// 全レコードの取得関数
        /// </summary>
        public static System.Collections.Generic.List<DBC_MinigameData> GetAll()
        {
            // ms_CashedList doubles as the marker for a completed full load. Once it is set, every
            // later call returns the same list instance until Clear.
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
                    // The per-key dictionary is rebuilt from scratch here, discarding entries
                    // added earlier by GetAll(key). After a full load it holds exactly the rows of
                    // ms_CashedList, grouped by MinigameId.
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_MinigameData>>();
                    
                    // Rows are grouped rather than assumed unique. Two rows with MinigameId 7 end
                    // up as one list of two under key 7, in reader order.
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_MinigameData Data = ms_CashedList[i];
                        if (Data != null)
                        {
                            if (ms_CashedDic.ContainsKey(Data.MinigameId) == false)
                            {
                                ms_CashedDic.Add(Data.MinigameId, new System.Collections.Generic.List<DBC_MinigameData>());  
                            }                            

                            ms_CashedDic[Data.MinigameId].Add(Data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only when no full load has happened yet and ms_DB is null. ms_CashedList
            // stays null, so the caller gets null and the next call tries the load again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameData::GetAll()"));
            return null;
        }




        /// <summary>
        /// Create reads columns by position, so this order ties each ordinal to a property. For
        /// example, ordinals 22 to 24 are MinigameExpLmtLvl, MinigameExpLmtVal and
        /// MinigameExpLmtMin, which sit between MinigameExp at 21 and UserExp at 25. Reordering or
        /// inserting a name here needs the same change in Create.
        /// </summary>
        public static string _ColumnNames = "MinigameId,ItemId,EventItemId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,WorldId,MinigameLevel,EnergyCost,OpenDataId,OpenValue,GradeScore,GradeValue,RewardID,RewardValue,RewardRate,EventID,EventValue,MinigameExp,MinigameExpLmtLvl,MinigameExpLmtVal,MinigameExpLmtMin,UserExp,IsShow,SortIndex";
        public static string _QuotedTableName = "MinigameData";
        /// <summary>
        /// Used as the left side of the filter in GetAll(key), so the key value is compared against
        /// this column.
        /// </summary>
        public static string _KeyName = "MinigameId";

        /// <summary>
        /// １件変換
        /// </summary>
        private static DBC_MinigameData ConvertTo(System.Data.IDataReader dataReader)
        {
            // Reads only the first row of the reader and disposes the reader afterwards. A reader
            // with no rows is logged and gives null.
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
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameData::ConvertTo" + "    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// 全件変換
        /// </summary>
        private static System.Collections.Generic.List<DBC_MinigameData> ConvertToList(System.Data.IDataReader dataReader)
        {
            System.Collections.Generic.List<DBC_MinigameData> Out = new System.Collections.Generic.List<DBC_MinigameData>();
            // A null reader gives an empty list, not null, and GetAll(key) then caches it as a key
            // with no rows.
            if (dataReader == null)
            {
                return Out;
            }

            // The using disposes the reader once all rows are read, and also when Create throws
            // partway through.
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
        private static DBC_MinigameData Create(System.Data.IDataReader dataReader)
        {
            // Each column is read at its ordinal in _ColumnNames. A null numeric or bool column
            // leaves the property at its default of 0 or false. A null text column becomes an
            // empty string, and a null list column keeps the field's initial empty array.
            DBC_MinigameData		Out = new DBC_MinigameData();
            string Tmp;

            // MinigameId
            if (dataReader.IsDBNull(0) == false)
            {
                Out.MinigameId = dataReader.GetInt32(0);
            }

            // ItemId
            if (dataReader.IsDBNull(1) == false)
            {
                Out.ItemId = dataReader.GetInt32(1);
            }

            // EventItemId
            if (dataReader.IsDBNull(2) == false)
            {
                Out.EventItemId = dataReader.GetInt32(2);
            }

            // Name_Kor
            if (dataReader.IsDBNull(3) == true)
            {
                Out.Name_Kor = string.Empty;
            }
            else
            {
                Out.Name_Kor = dataReader.GetString(3);
            }

            // Name_Eng
            if (dataReader.IsDBNull(4) == true)
            {
                Out.Name_Eng = string.Empty;
            }
            else
            {
                Out.Name_Eng = dataReader.GetString(4);
            }

            // Name_Jpn
            if (dataReader.IsDBNull(5) == true)
            {
                Out.Name_Jpn = string.Empty;
            }
            else
            {
                Out.Name_Jpn = dataReader.GetString(5);
            }

            // Desc_Kor
            if (dataReader.IsDBNull(6) == true)
            {
                Out.Desc_Kor = string.Empty;
            }
            else
            {
                Out.Desc_Kor = dataReader.GetString(6);
            }

            // Desc_Eng
            if (dataReader.IsDBNull(7) == true)
            {
                Out.Desc_Eng = string.Empty;
            }
            else
            {
                Out.Desc_Eng = dataReader.GetString(7);
            }

            // Desc_Jpn
            if (dataReader.IsDBNull(8) == true)
            {
                Out.Desc_Jpn = string.Empty;
            }
            else
            {
                Out.Desc_Jpn = dataReader.GetString(8);
            }

            // WorldId
            if (dataReader.IsDBNull(9) == false)
            {
                Out.WorldId = dataReader.GetInt32(9);
            }

            // MinigameLevel
            if (dataReader.IsDBNull(10) == false)
            {
                Out.MinigameLevel = dataReader.GetInt32(10);
            }

            // EnergyCost
            if (dataReader.IsDBNull(11) == false)
            {
                Out.EnergyCost = dataReader.GetInt32(11);
            }

            // OpenDataId
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(12) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                // List columns hold integers joined by '|', so the text 3|10|25 splits into three
                // pieces and becomes {3, 10, 25}. Any piece that is not a valid integer makes
                // Int32.Parse throw, and the exception propagates out of ConvertToList and the
                // GetAll call that started the read.
                Tmp = dataReader.GetString(12);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.OpenDataIdArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.OpenDataIdArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // OpenValue
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(13) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(13);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.OpenValueArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.OpenValueArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // GradeScore
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(14) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(14);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.GradeScoreArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.GradeScoreArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // GradeValue
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(15) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(15);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.GradeValueArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.GradeValueArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // RewardID
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(16) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(16);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.RewardIDArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.RewardIDArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // RewardValue
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(17) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(17);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.RewardValueArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.RewardValueArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // RewardRate
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(18) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(18);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.RewardRateArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.RewardRateArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // EventID
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(19) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(19);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.EventIDArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.EventIDArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // EventValue
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(20) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(20);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.EventValueArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.EventValueArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // MinigameExp
            Tmp = string.Empty; // Reset

            if (dataReader.IsDBNull(21) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(21);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.MinigameExpArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.MinigameExpArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // MinigameExpLmtLvl
            if (dataReader.IsDBNull(22) == false)
            {
                // The three MinigameExpLmt columns are read as single integers, even though they
                // sit among the list columns in _ColumnNames.
                Out.MinigameExpLmtLvl = dataReader.GetInt32(22);
            }

            // MinigameExpLmtVal
            if (dataReader.IsDBNull(23) == false)
            {
                Out.MinigameExpLmtVal = dataReader.GetInt32(23);
            }

            // MinigameExpLmtMin
            if (dataReader.IsDBNull(24) == false)
            {
                Out.MinigameExpLmtMin = dataReader.GetInt32(24);
            }

            // UserExp
            Tmp = string.Empty; // Reset

            // UserExp goes back to list parsing after the three scalar columns. Its ordinal is 25,
            // not 22, because of where those scalar columns sit in _ColumnNames.
            if (dataReader.IsDBNull(25) == true)
            {
                Tmp = string.Empty;
            }
            else
            {
                Tmp = dataReader.GetString(25);
                // int[] に変換
                string[] StrArray = Tmp.Split('|');
                int count = StrArray.Length;
                Out.UserExpArray = new int[count];
                for (int i = 0; i < count; i++)
                {
                    Out.UserExpArray[i] = Int32.Parse(StrArray[i]);
                }
            }

            // IsShow
            if (dataReader.IsDBNull(26) == false)
            {
                // A null column leaves IsShow at false.
                Out.IsShow = dataReader.GetBoolean(26);
            }

            // SortIndex
            if (dataReader.IsDBNull(27) == false)
            {
                Out.SortIndex = dataReader.GetInt32(27);
            }

            return Out;
        }

        /// <summary>
        /// キャッシュをクリアする
        /// </summary>
        public static void Clear()
        {
            // Dropping the handle and resetting the flag makes the next query call GetDB again, so
            // a database registered after this point is picked up. The caches are rebuilt lazily
            // on the next GetAll or GetData.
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
            // With force set to false, the reload is skipped whenever the per-key dictionary
            // exists. GetAll(key) creates that dictionary on first use even if no row was loaded,
            // so in this mode only a table that was never queried, or was cleared, gets loaded.
            if (force == false && ms_CashedDic != null)
            {
                return;
            }

            // The caches are emptied before the new bytes are registered, so no row from the
            // previous database remains in them after the reload.
            Clear();

            // これが無いとデータベースが変更されず、古いdbのまま参照されます
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // GetAll runs only after a successful registration and loads every row into
            // ms_CashedList and ms_CashedDic. On failure the caches stay empty after the Clear
            // above.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_MinigameData ResisterDB Failed!!!");
            }

            // The registration is released again after the full load. The rows are already in the
            // static caches, so later GetAll() calls answer from ms_CashedList.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        #endregion

        #endregion // 関数
    };
}
