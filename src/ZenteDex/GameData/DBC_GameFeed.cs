/*
 * Loads the feed template table from a database obtained through RsSqliteDBMgr and caches it in
 * static fields for the rest of the process. GetAll(key) and GetAll() call InitDB to fetch the
 * database. They build a query with RsSqliteUtil.ToSelectStatement and turn each reader row into
 * an object in Create, matching columns by position. Create also splits the pipe-separated Tag
 * column and casts the price type to Ref_PriceType. GetData returns the first row cached for a
 * Value, and Desc picks the description for the current language. Clear resets the static state,
 * and LoadByEditor loads a database from raw bytes, fills the caches and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// 타이틀 Feed 리스트
    /// Feed 리얼 데이터에 참고될 리스트.
    /// </summary>
    public class DBC_GameFeed : DBC_Base
    {
        /// <summary>
        /// Set once InitDB has asked for the database, even when the answer was null, so a failed
        /// lookup is only retried after Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Result of the full-table query; GetAll() returns this same instance each time, so a
        /// caller that edits it edits the cache.
        /// </summary>
        static List<DBC_GameFeed> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by Value. GetAll(key) adds one key per query, and GetAll() replaces the
        /// whole dictionary.
        /// </summary>
        static Dictionary<System.Int32, List<DBC_GameFeed>> ms_CashedDic = null;

        /// <summary>
        /// The order must match the ordinals in Create: Value 0, TemplateType 1, descriptions 2 to
        /// 4, SharePriceType 5, SharePriceValue 6, Tag 7, ShortcutType 8, UILink 9, IsTestData 10.
        /// </summary>
        public static string _ColumnNames = "Value,TemplateType,Desc_Kor,Desc_Eng,Desc_Jpn,SharePriceType,SharePriceValue,Tag,ShortcutType,UILink,IsTestData";
        public static string _QuotedTableName = "GameFeed";
        public static string _KeyName = "Value";

        #region Properties
        // 아이템 그룹의 Value
        public int Value { get; set; }

        // 표시될 타입
        public int TemplateType { get; set; }

        // 설명(한글)
        public string Desc_Kor { get; set; }

        // 설명(영어)
        public string Desc_Eng { get; set; }

        // 설명(일본어)
        public string Desc_Jpn { get; set; }

        /// <summary>
        /// A field rather than a property; Create sets it from column 5 and leaves the enum's zero
        /// value when that column is null.
        /// </summary>
        public Ref_PriceType SharePriceType;
        public int SharePriceValue { get; set; }

        // Tag
        public string[] TagArray = new string[0];

        // 설정된 창으로 가기 위한 타입: Ref_ShortcutType
        public int ShortcutType { get; set; }

        // 이동할 경우 UILink
        public string UILink { get; set; }

        // IsTestData
        public bool IsTestData { get; set; }
        #endregion

        #region Custom Properties
        public string Desc
        {
            get
            {
                // Any language outside the three cases uses the English description.
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Desc_Kor;
                    case RsLanguage.eDefine._Eng: return Desc_Eng;
                    case RsLanguage.eDefine._Jpn: return Desc_Jpn;
                    default: return Desc_Eng;
                }
            }
        }
        #endregion

        public override string ToString()
        {
            string output = "DBC_GameFeed[";
            output += "Value=";
            output += Value;
            output += ", ";
            output += "TemplateType=";
            output += TemplateType;
            output += ", ";
            output += "Desc_Kor=";
            if (Desc_Kor != null)
                output += Desc_Kor;
            output += "]";
            return output;
        }

        protected static void InitDB()
        {
            // Only the first call reaches the manager; after that ms_DB keeps its value, null
            // included.
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_GameFeed:InitDB Failed!!!");
            }
        }

        static public DBC_GameFeed GetData(int key_Value, bool IsOutputLog = true)
        {
            // When several rows share a Value, the first in reader order wins.
            List<DBC_GameFeed> List = GetAll(key_Value);
            if (List != null && List.Count > 0)
                return List[0];

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameFeed::GetData(Value={0})  Failed!!!", key_Value));
            return null;
        }
        static public List<DBC_GameFeed> GetAll(int key_Value)
        {
            if (ms_CashedDic == null)
                ms_CashedDic = new Dictionary<int, List<DBC_GameFeed>>();
            // A key is queried only once; its list, even an empty one, is reused, so a Value with
            // no rows makes GetData log a failure on every call.
            if (!ms_CashedDic.ContainsKey(key_Value))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    // The filter joins the key column and number with "=", so key 7 gives Value=7.
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
                    List<DBC_GameFeed> newList = ConvertToList(ms_DB.Execute(SQL));
                    ms_CashedDic.Add(key_Value, newList);
                    return newList;
                }
            }
            else
                return ms_CashedDic[key_Value];
            // Reached only when no database was obtained; nothing is stored, so each later call
            // for this key comes back here until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameFeed::GetAll(Value={0})  Failed!!!", key_Value));
            return null;
        }
        static public List<DBC_GameFeed> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(SQL));

                    // A fresh dictionary replaces anything cached by GetAll(key). Rows with Value
                    // 3, 3 and 4 give key 3 with two rows and key 4 with one, in reader order.
                    ms_CashedDic = new Dictionary<int, List<DBC_GameFeed>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_GameFeed newData = ms_CashedList[i];
                        if (newData != null)
                        {
                            if (!ms_CashedDic.ContainsKey(newData.Value))
                                ms_CashedDic.Add(newData.Value, new List<DBC_GameFeed>());
                            ms_CashedDic[newData.Value].Add(newData);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameFeed::GetAll()"));
            return null;
        }
        static DBC_GameFeed ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;

            // The using block disposes the reader on both the found and not-found paths.
            using (dataReader)
            {
                if (dataReader.Read())
                    return Create(dataReader);
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameFeed::ConvertTo    Failed !!!"));
            }
            return null;
        }
        static List<DBC_GameFeed> ConvertToList(IDataReader dataReader)
        {
            List<DBC_GameFeed> item = new List<DBC_GameFeed>();
            if (dataReader == null)
                return item;

            using (dataReader)
            {
                // A null reader gives an empty list, so the caches never hold null from this path.
                while (dataReader.Read())
                    item.Add(Create(dataReader));
            }
            return item;
        }

        static DBC_GameFeed Create(IDataReader dataReader)
        {
            DBC_GameFeed newData = new DBC_GameFeed();
            // Null numeric and boolean columns keep 0 and false, while null text columns become
            // empty strings.
            if (!dataReader.IsDBNull(0))
                newData.Value = dataReader.GetInt32(0);
            if (!dataReader.IsDBNull(1))
                newData.TemplateType = dataReader.GetInt32(1);
            if (dataReader.IsDBNull(2))
                newData.Desc_Kor = string.Empty;
            else
                newData.Desc_Kor = dataReader.GetString(2);
            if (dataReader.IsDBNull(3))
                newData.Desc_Eng = string.Empty;
            else
                newData.Desc_Eng = dataReader.GetString(3);
            if (dataReader.IsDBNull(4))
                newData.Desc_Jpn = string.Empty;
            else
                newData.Desc_Jpn = dataReader.GetString(4);

            if (!dataReader.IsDBNull(5))
            {
                // The integer is cast without checking that it names a defined Ref_PriceType
                // member, so an unlisted number is kept as is.
                newData.SharePriceType = (Ref_PriceType)dataReader.GetInt32(5);
            }
            if (!dataReader.IsDBNull(6))
            {
                newData.SharePriceValue = dataReader.GetInt32(6);
            }
            // Tag
            string tagString = string.Empty;
            // A null Tag column leaves TagArray as its zero-length default.
            if (dataReader.IsDBNull(7))
                tagString = string.Empty;
            else
            {
                tagString = dataReader.GetString(7);
                // Split keeps empty pieces: "a|b" gives two tags, "a||b" three with an empty
                // middle one, and an empty string one empty tag. The loop copies them into a new
                // array of the same length.
                string[] tagArray = tagString.Split('|');
                int tagCount = tagArray.Length;
                newData.TagArray = new string[tagCount];
                for (int i = 0; i < tagCount; i++)
                {
                    var tag = tagArray[i];
                    newData.TagArray[i] = tag;
                }
            }

            if (!dataReader.IsDBNull(8))
            {
                newData.ShortcutType = dataReader.GetInt32(8);
            }
            // Null becomes an empty string, so UILink is never null for rows read here.
            if (dataReader.IsDBNull(9))
                newData.UILink = string.Empty;
            else
                newData.UILink = dataReader.GetString(9);

            if (!dataReader.IsDBNull(10))
                newData.IsTestData = dataReader.GetBoolean(10);

            return newData;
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
            // With force false, an already built dictionary is kept and the bytes are ignored.
            if (!force && ms_CashedDic != null)
                return;
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GameFeed._QuotedTableName);
            // GetAll() runs while the registered database is live, so the caches are full before
            // the closing DisposeDB.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GameFeed._QuotedTableName, bytes))
                DBC_GameFeed.GetAll();
            else
                RsSqliteDBMgr.Instance.Log("DBC_GameFeed ResisterDB Failed!!!");
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GameFeed._QuotedTableName);
        }
    }
}
