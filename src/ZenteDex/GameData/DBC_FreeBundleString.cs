/*
 * Reads the FreeBundleString table, rows of message-box text in Korean, English and Japanese keyed
 * by String_ID, from a SQLite database held by RsSqliteDBMgr and caches the records in static
 * fields. GetAll() loads every row into a list and groups it by String_ID into a dictionary,
 * GetAll(int) queries and caches one id at a time, and GetData returns the first record for an id.
 * The Name, TextOkYes, TextNo and TextCancel properties pick a language variant from
 * RsLanguage.CurrentLanguage on each read. Create maps reader columns by position and turns null
 * text into empty strings. Clear resets caches and open state, and LoadByEditor registers database
 * bytes, fills the caches, then disposes the database.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace ZenteDex.GameData
{
	public class DBC_FreeBundleString : DBC_Base
	{
        // Static
        //----------------------------------------------------------------------------------------------------------------
        private static bool ms_InitDB = false;

        /// <summary>
        /// Null until InitDB succeeds; every query path checks it first.
        /// </summary>
        private static RsSqliteDB ms_DB = null;

        /// <summary>
        /// The whole table in reader order; null until GetAll() has run since the last Clear.
        /// </summary>
        private static List<DBC_FreeBundleString> ms_CashedList = null;
        /// <summary>
        /// String_ID to all records with that id. An id fetched by GetAll(int) with no matching row
        /// stays here as an empty list, so later lookups for it return empty without a new query.
        /// </summary>
        private static Dictionary<int, List<DBC_FreeBundleString>> ms_CashedDic = null;

        //--------------------------------------------------------------------------
        // Member Variables
        //--------------------------------------------------------------------------
        public int String_ID { get; set; }
		public string Name_Kor { get; set; }
		/// <summary>
		/// Kept as the raw int from the table; no enum cast or range check is applied.
		/// </summary>
		public int MessageBoxType { get; set; }
		public bool IsNotify { get; set; }
		public bool IgnoreBackButton { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public string TextOkYes_Kor { get; set; }
		public string TextNo_Kor { get; set; }
		public string TextCancel_Kor { get; set; }
		public string TextOkYes_Eng { get; set; }
		public string TextNo_Eng { get; set; }
		public string TextCancel_Eng { get; set; }
		public string TextOkYes_Jpn { get; set; }
		public string TextNo_Jpn { get; set; }
		public string TextCancel_Jpn { get; set; }
		public bool IsTestData { get; set; }
		/// <summary>
		/// Resolved on every read, so switching RsLanguage.CurrentLanguage takes effect without
		/// reloading. A language other than the three listed falls back to English: a fourth
		/// language value returns Name_Eng.
		/// </summary>
		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:  return Name_Kor;
					case RsLanguage.eDefine._Eng:  return Name_Eng;
					case RsLanguage.eDefine._Jpn:  return Name_Jpn;
				}

				return Name_Eng;
			}
		}
		/// <summary>
		/// Same per-read language choice as Name, with English as the fallback.
		/// </summary>
		public string TextOkYes
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:  return TextOkYes_Kor;
					case RsLanguage.eDefine._Eng:  return TextOkYes_Eng;
					case RsLanguage.eDefine._Jpn:  return TextOkYes_Jpn;
				}

				return TextOkYes_Eng;
			}
		}
		/// <summary>
		/// Same per-read language choice as Name, with English as the fallback.
		/// </summary>
		public string TextNo
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:  return TextNo_Kor;
					case RsLanguage.eDefine._Eng:  return TextNo_Eng;
					case RsLanguage.eDefine._Jpn:  return TextNo_Jpn;
				}

				return TextNo_Eng;
			}
		}
		/// <summary>
		/// Same per-read language choice as Name, with English as the fallback.
		/// </summary>
		public string TextCancel
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:  return TextCancel_Kor;
					case RsLanguage.eDefine._Eng:  return TextCancel_Eng;
					case RsLanguage.eDefine._Jpn:  return TextCancel_Jpn;
				}

				return TextCancel_Eng;
			}
		}

		//--------------------------------------------------------------------------
        // ToString
        //--------------------------------------------------------------------------
        public override string ToString()
        {
            // Prints only String_ID, Name_Kor and MessageBoxType; a null Name_Kor, which Create
            // never produces, prints as nothing after "Name_Kor=".
            string __str = "DBC_FreeBundleString[";
            __str += "String_ID=";
            __str += String_ID.ToString();
            __str += ", ";
            __str += "Name_Kor=";
            if (Name_Kor != null)
            {
                __str += Name_Kor;
            }
            __str += ", ";
            __str += "MessageBoxType=";
            __str += MessageBoxType.ToString();
            __str += "]";
            return __str;
        }
        
        //--------------------------------------------------------------------------
        // GetData
        //--------------------------------------------------------------------------
        protected static void InitDB()
        {
            if ( ! ms_InitDB)
            {
                // The table name also serves as the manager's key for this database.
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                // Set before checking the result, so a missing database is logged once, not on
                // every lookup.
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log(
                        "DBC_FreeBundleString:InitDB Failed!!!");
                }
            }
        }


        /// <summary>
        /// Yields the first record for the id, so with several rows under one id the rest are only
        /// reachable through GetAll(int). A null or empty list gives null, logged unless
        /// IsOutputLog is false.
        /// </summary>
        public static DBC_FreeBundleString GetData(
                    int key_String_ID
            ,       bool IsOutputLog = true
        ) {
            List<DBC_FreeBundleString> __List = 
                GetAll(
                      key_String_ID
                    );

            if (__List != null && __List.Count > 0)
            {
                return __List[0]; 
            }

            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(
                    string.Format(
                        "DBC_FreeBundleString::GetData(String_ID={0})  Failed!!!"
                        ,key_String_ID
                    )
                );            
            }

            return null;
        }


        public static List<DBC_FreeBundleString> GetAll (
                    int key_String_ID
        ) {
            // Lets keyed lookups start before the full table is loaded; GetAll() replaces this
            // dictionary when it runs.
            if (ms_CashedDic == null)
            {
              ms_CashedDic = new Dictionary<int, List<DBC_FreeBundleString>>();
            }

            // Cached ids return straight from memory, empty lists included, so an id is queried at
            // most once between Clear calls.
            if ( ! ms_CashedDic.ContainsKey(key_String_ID))
            {

                InitDB();

                if (ms_DB != null)
                {
                    // The filter is "String_ID=" followed by the key, e.g. 1001 gives
                    // "String_ID=1001".
                    string __Statement = RsSqliteUtil.ToSelectStatement (
                        _ColumnNames
                    ,   _QuotedTableName
                    ,   string.Format (
                               "{0}={1}"
                            ,  _KeyName
                            ,  key_String_ID
                        )
                    );

                    // A null reader becomes an empty list, so a failed execute is cached the same
                    // as an id with no rows.
                    List<DBC_FreeBundleString> __List = ConvertToList (
                        ms_DB.Execute(__Statement)
                    );

                    ms_CashedDic.Add(key_String_ID, __List);

                    return __List;
                }
            }
            else
            {
                return ms_CashedDic[key_String_ID];
            }

            // Reached only when the id was not cached and no database could be opened.
            RsSqliteDBMgr.Instance.Log(
                string.Format (
                        "DBC_FreeBundleString::GetAll(String_ID={0})  Failed!!!"
                    ,  key_String_ID
                )
            );

            return null;
        }


        public static List<DBC_FreeBundleString> GetAll ()
        {
            // After the first successful load the same list is returned until Clear.
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    // No filter, so every row is selected.
                    string __Statement = RsSqliteUtil.ToSelectStatement (
                        _ColumnNames
                    ,   _QuotedTableName
                    ,   null
                    );

                    ms_CashedList = ConvertToList (
                        ms_DB.Execute(__Statement)
                    );

                    // Replaces the dictionary, so ids cached by GetAll(int) that the table does
                    // not contain are dropped and will be queried again.
                    ms_CashedDic = new Dictionary<int, List<DBC_FreeBundleString>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_FreeBundleString __Data = ms_CashedList[i];
                        if (__Data == null)
                        {
                            continue;
                        }

						// Rows sharing a String_ID are collected under one key in reader order
						// rather than overwriting each other.
						if ( ! ms_CashedDic.ContainsKey(__Data.String_ID))
                        {
                            ms_CashedDic.Add(__Data.String_ID, new List<DBC_FreeBundleString>());
                        }

						ms_CashedDic[__Data.String_ID].Add(__Data);
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only when the database could not be opened.
            RsSqliteDBMgr.Instance.Log(
                string.Format (
                        "DBC_FreeBundleString::GetAll()"
                )
            );

            return null;
        }



        /// <summary>
        /// Turns only the first row into a record; with no rows it logs and returns null. The
        /// reader is disposed after the null check whatever happens.
        /// </summary>
        private static DBC_FreeBundleString ConvertTo(
                IDataReader dataReader
        ) {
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

                RsSqliteDBMgr.Instance.Log(
                    string.Format("DBC_FreeBundleString::ConvertTo    " + "Failed !!!")
                );
            }

            return null;
        }

        
        /// <summary>
        /// Never returns null: a null reader or no rows both give an empty list. The reader is
        /// disposed when reading ends.
        /// </summary>
        private static List<DBC_FreeBundleString> ConvertToList(
                IDataReader dataReader
        ) {
            List<DBC_FreeBundleString> __List = new List<DBC_FreeBundleString>();

            if (dataReader == null)
            {
                return __List;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    __List.Add(Create(dataReader));
                }
            }
            
            return __List;
        }


        /// <summary>
        /// Reads columns by position, so indexes 0 to 16 must match the order in _ColumnNames. Null
        /// text columns become string.Empty, so text fields of records built here are never null
        /// and the language properties return "" rather than null; null numeric or boolean columns
        /// leave 0 or false.
        /// </summary>
        private static DBC_FreeBundleString Create(
                IDataReader dataReader
        ) {
            DBC_FreeBundleString __Record = new DBC_FreeBundleString();

            if (dataReader.IsDBNull(0) == false)
            {
				__Record.String_ID = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1))
            {
                __Record.Name_Kor = string.Empty;
            }
            else
            {
				__Record.Name_Kor = dataReader.GetString(1);
            }
            if (dataReader.IsDBNull(2) == false)
            {
				__Record.MessageBoxType = dataReader.GetInt32(2);
            }
            if (dataReader.IsDBNull(3) == false)
            {
				__Record.IsNotify = dataReader.GetBoolean(3);
            }
            if (dataReader.IsDBNull(4) == false)
            {
				__Record.IgnoreBackButton = dataReader.GetBoolean(4);
            }
            if (dataReader.IsDBNull(5))
            {
                __Record.Name_Eng = string.Empty;
            }
            else
            {
				__Record.Name_Eng = dataReader.GetString(5);
            }
            if (dataReader.IsDBNull(6))
            {
                __Record.Name_Jpn = string.Empty;
            }
            else
            {
				__Record.Name_Jpn = dataReader.GetString(6);
            }
            if (dataReader.IsDBNull(7))
            {
                __Record.TextOkYes_Kor = string.Empty;
            }
            else
            {
				__Record.TextOkYes_Kor = dataReader.GetString(7);
            }
            if (dataReader.IsDBNull(8))
            {
                __Record.TextNo_Kor = string.Empty;
            }
            else
            {
				__Record.TextNo_Kor = dataReader.GetString(8);
            }
            if (dataReader.IsDBNull(9))
            {
                __Record.TextCancel_Kor = string.Empty;
            }
            else
            {
				__Record.TextCancel_Kor = dataReader.GetString(9);
            }
            if (dataReader.IsDBNull(10))
            {
                __Record.TextOkYes_Eng = string.Empty;
            }
            else
            {
				__Record.TextOkYes_Eng = dataReader.GetString(10);
            }
            if (dataReader.IsDBNull(11))
            {
                __Record.TextNo_Eng = string.Empty;
            }
            else
            {
				__Record.TextNo_Eng = dataReader.GetString(11);
            }
            if (dataReader.IsDBNull(12))
            {
                __Record.TextCancel_Eng = string.Empty;
            }
            else
            {
				__Record.TextCancel_Eng = dataReader.GetString(12);
            }
            if (dataReader.IsDBNull(13))
            {
                __Record.TextOkYes_Jpn = string.Empty;
            }
            else
            {
				__Record.TextOkYes_Jpn = dataReader.GetString(13);
            }
            if (dataReader.IsDBNull(14))
            {
                __Record.TextNo_Jpn = string.Empty;
            }
            else
            {
				__Record.TextNo_Jpn = dataReader.GetString(14);
            }
            if (dataReader.IsDBNull(15))
            {
                __Record.TextCancel_Jpn = string.Empty;
            }
            else
            {
				__Record.TextCancel_Jpn = dataReader.GetString(15);
            }
            if (dataReader.IsDBNull(16) == false)
            {
				__Record.IsTestData = dataReader.GetBoolean(16);
            }

            return __Record;
        }

        /// <summary>
        /// Forgets the handle and caches without disposing the database in the manager; the next
        /// lookup goes through InitDB again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;

            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false nothing happens once ms_CashedDic exists, which any earlier GetAll(int)
        /// call is enough to cause.
        /// </summary>
        public static void LoadByEditor(byte[] bytes,  bool force = true)
        {
            if ( ! force && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            // On success the whole table is read into both caches while the database is
            // registered.
            if (RsSqliteDBMgr.Instance.ResisterDBFile (_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log(
                    "DBC_FreeBundleString ResisterDB Failed!!!"
                );
            }

            // Only records loaded above into the caches remain in use once the database is
            // disposed.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

	    /// <summary>
	    /// Create reads columns by the positions given by this order.
	    /// </summary>
	    public static string _ColumnNames = "String_ID,Name_Kor,MessageBoxType,IsNotify,IgnoreBackButton,Name_Eng,Name_Jpn,TextOkYes_Kor,TextNo_Kor,TextCancel_Kor,TextOkYes_Eng,TextNo_Eng,TextCancel_Eng,TextOkYes_Jpn,TextNo_Jpn,TextCancel_Jpn,IsTestData";
	    public static string _QuotedTableName = "FreeBundleString";
	    public static string _KeyName = "String_ID";
	}
}
