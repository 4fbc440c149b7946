/*
 * Reads the shared text table, rows of an integer String_ID with Korean, English and Japanese
 * names, from a database obtained through RsSqliteDBMgr and caches them statically. GetAll(key)
 * fetches and caches one ID's rows, and GetAll() loads the whole table and rebuilds the ID index
 * from it. Both reach the database through InitDB and map reader columns by position in Create.
 * GetData returns the first row for an ID, and Name chooses the text for the current language.
 * Clear drops all cached state, and LoadByEditor registers a database from bytes, loads everything
 * and disposes it again.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// 공통 텍스트
    /// 아이템명, 몬스터명, 스킬명 등 일반적인 텍스트들은 테이블링 되는 원본 데이터가 있기 때문에 별도의 스트링테이블로 자동으로 생성됩니다.
    /// 해당 기획서 시트는 별도 텍스트를 문서에 직접 넣을때 사용합니다.
    /// </summary>
    public class DBC_GameString : DBC_Base
    {
        /// <summary>
        /// True after the first InitDB call whether or not a database came back, so a missing one
        /// is not requested again until Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Full-table result; GetAll() hands out this same list each time, so edits by a caller
        /// change the cache.
        /// </summary>
        static List<DBC_GameString> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by String_ID, added per key by GetAll(key) and rebuilt entirely by
        /// GetAll().
        /// </summary>
        static Dictionary<System.Int32, List<DBC_GameString>> ms_CashedDic = null;

        /// <summary>
        /// Create reads these by position, so String_ID must stay column 0, the names 1 to 3 and
        /// IsTestData 4.
        /// </summary>
        public static string _ColumnNames = "String_ID,Name_Kor,Name_Eng,Name_Jpn,IsTestData";
        public static string _QuotedTableName = "GameString";
        public static string _KeyName = "String_ID";

        #region Properties
        // String ID
        public int String_ID { get; set; }

        // 이름(한글)
        public string Name_Kor { get; set; }

        // 이름(영어)
        public string Name_Eng { get; set; }

        // 이름(일본어)
        public string Name_Jpn { get; set; }

        // IsTestData
        public bool IsTestData { get; set; }
        #endregion

        #region Custom Properties
        public string Name
        {
            get
            {
                // Languages other than the three listed get the English text.
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Name_Kor;
                    case RsLanguage.eDefine._Eng: return Name_Eng;
                    case RsLanguage.eDefine._Jpn: return Name_Jpn;
                    default: return Name_Eng;
                }
            }
        }
        #endregion

        public override string ToString()
        {
            string output = "DBC_GameString[";
            output += "String_ID=";
            output += String_ID;
            output += ", ";
            output += "Name_Kor=";
            if (Name_Kor != null)
                output += Name_Kor;
            output += ", ";
            output += "Name_Eng=";
            if (Name_Eng != null)
                output += Name_Eng;
            output += "]";
            return output;
        }

        protected static void InitDB()
        {
            // The manager is asked only on the first call; ms_DB then keeps its value, null
            // included.
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_GameString:InitDB Failed!!!");
            }
        }

        static public DBC_GameString GetData(int key_String_ID, bool IsOutputLog = true)
        {
            // An ID with several rows resolves to the first one in reader order.
            List<DBC_GameString> List = GetAll(key_String_ID);
            if (List != null && List.Count > 0)
                return List[0];

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::GetData(String_ID={0})  Failed!!!", key_String_ID));
            return null;
        }
        static public List<DBC_GameString> GetAll(int key_String_ID)
        {
            if (ms_CashedDic == null)
                ms_CashedDic = new Dictionary<int, List<DBC_GameString>>();
            // Each ID is queried only once and its list reused, even when empty; an ID with no
            // rows keeps returning an empty list and GetData logs each miss.
            if (!ms_CashedDic.ContainsKey(key_String_ID))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    // The filter joins the key column and the number with "=", so ID 1001 gives
                    // String_ID=1001.
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_String_ID));
                    List<DBC_GameString> newList = ConvertToList(ms_DB.Execute(SQL));
                    ms_CashedDic.Add(key_String_ID, newList);
                    return newList;
                }
            }
            else
                return ms_CashedDic[key_String_ID];
            // Reached only when no database was obtained; nothing is cached, so later calls for
            // this ID return here until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::GetAll(String_ID={0})  Failed!!!", key_String_ID));
            return null;
        }
        static public List<DBC_GameString> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(SQL));

                    // A new dictionary replaces any IDs cached by GetAll(key). Rows with IDs 10,
                    // 10 and 11 give 10 with two rows and 11 with one, in reader order.
                    ms_CashedDic = new Dictionary<int, List<DBC_GameString>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_GameString newData = ms_CashedList[i];
                        if (newData != null)
                        {
                            if (!ms_CashedDic.ContainsKey(newData.String_ID))
                                ms_CashedDic.Add(newData.String_ID, new List<DBC_GameString>());
                            ms_CashedDic[newData.String_ID].Add(newData);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::GetAll()"));
            return null;
        }
        static DBC_GameString ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;

            // The using block disposes the reader whether or not a row was read.
            using (dataReader)
            {
                if (dataReader.Read())
                    return Create(dataReader);
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::ConvertTo    Failed !!!"));
            }
            return null;
        }
        static List<DBC_GameString> ConvertToList(IDataReader dataReader)
        {
            List<DBC_GameString> item = new List<DBC_GameString>();
            if (dataReader == null)
                return item;

            using (dataReader)
            {
                // A null reader gives an empty list, not null, so callers can take Count directly.
                while (dataReader.Read())
                    item.Add(Create(dataReader));
            }
            return item;
        }

        static DBC_GameString Create(IDataReader dataReader)
        {
            DBC_GameString newData = new DBC_GameString();
            // A null ID keeps 0 and a null IsTestData keeps false, while null name columns become
            // empty strings so Name returns "" rather than null.
            if (!dataReader.IsDBNull(0))
                newData.String_ID = dataReader.GetInt32(0);
            if (dataReader.IsDBNull(1))
                newData.Name_Kor = string.Empty;
            else
                newData.Name_Kor = dataReader.GetString(1);
            if (dataReader.IsDBNull(2))
                newData.Name_Eng = string.Empty;
            else
                newData.Name_Eng = dataReader.GetString(2);
            if (dataReader.IsDBNull(3))
                newData.Name_Jpn = string.Empty;
            else
                newData.Name_Jpn = dataReader.GetString(3);
            if (!dataReader.IsDBNull(4))
                newData.IsTestData = dataReader.GetBoolean(4);

            return newData;
        }

        public static void Clear()
        {
            // Clearing ms_InitDB with the caches makes the next lookup request the database from
            // the manager again.
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // With force false, existing cached data is kept and the bytes are ignored.
            if (!force && ms_CashedDic != null)
                return;
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GameString._QuotedTableName);
            // GetAll() runs while the registered database is live, so the caches are filled before
            // the DisposeDB that follows.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GameString._QuotedTableName, bytes))
                DBC_GameString.GetAll();
            else
                RsSqliteDBMgr.Instance.Log("DBC_GameString ResisterDB Failed!!!");
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GameString._QuotedTableName);
        }
    }
}
