/*
 * Reads the FriendScript table from a SQLite database held by RsSqliteDBMgr: each row has an id, a
 * type, a description in Korean, English and Japanese, an integer FsRemoveTime and a test flag.
 * GetAll() loads every row into a static list and groups it by FsId into a dictionary, while
 * GetAll(int) queries and caches one id at a time and GetData returns the first record for an id.
 * InitDB opens the database on the first cache miss and Create maps each reader row by column
 * position. Clear resets the static state, and LoadByEditor registers database bytes, fills the
 * caches, then disposes the database.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace ZenteDex.GameData
{
	public class DBC_FriendScript : DBC_Base
	{
        // Static
        //----------------------------------------------------------------------------------------------------------------
        private static bool ms_InitDB = false;

        /// <summary>
        /// Null until InitDB succeeds; queries run only when it is set.
        /// </summary>
        private static RsSqliteDB ms_DB = null;

        /// <summary>
        /// Whole-table list filled by GetAll(); null until then or after Clear.
        /// </summary>
        private static List<DBC_FriendScript> ms_CashedList = null;
        /// <summary>
        /// FsId to its records. An id looked up by GetAll(int) with no row stays as an empty list
        /// and is not queried again.
        /// </summary>
        private static Dictionary<int, List<DBC_FriendScript>> ms_CashedDic = null;

        //--------------------------------------------------------------------------
        // Member Variables
        //--------------------------------------------------------------------------
        public int FsId { get; set; }
		/// <summary>
		/// Cast directly from the stored integer, so unnamed values are kept as they are.
		/// </summary>
		public Type_FriendScriptType FsType;
		public string FsDesc_Kor { get; set; }
		public string FsDesc_Eng { get; set; }
		public string FsDesc_Jpn { get; set; }
		/// <summary>
		/// Plain int read from the table; 0 when the column is null.
		/// </summary>
		public int FsRemoveTime { get; set; }
		public bool IsTestData { get; set; }
		/// <summary>
		/// Chosen on each read from RsLanguage.CurrentLanguage; any language other than the three
		/// listed returns FsDesc_Eng.
		/// </summary>
		public string FsDesc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:  return FsDesc_Kor;
					case RsLanguage.eDefine._Eng:  return FsDesc_Eng;
					case RsLanguage.eDefine._Jpn:  return FsDesc_Jpn;
				}

				return FsDesc_Eng;
			}
		}

		//--------------------------------------------------------------------------
        // ToString
        //--------------------------------------------------------------------------
        public override string ToString()
        {
            // Shows FsId, FsType and FsDesc_Kor only; a null FsDesc_Kor prints as nothing.
            string __str = "DBC_FriendScript[";
            __str += "FsId=";
            __str += FsId.ToString();
            __str += ", ";
            __str += "FsType=";
            __str += FsType.ToString();
            __str += ", ";
            __str += "FsDesc_Kor=";
            if (FsDesc_Kor != null)
            {
                __str += FsDesc_Kor;
            }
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
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                // Set before the null check so a failed open logs once and is not retried until
                // Clear.
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log(
                        "DBC_FriendScript:InitDB Failed!!!");
                }
            }
        }


        /// <summary>
        /// Gives the first record for the id, or null with a log line unless IsOutputLog is false.
        /// </summary>
        public static DBC_FriendScript GetData(
                    int key_FsId
            ,       bool IsOutputLog = true
        ) {
            List<DBC_FriendScript> __List = 
                GetAll(
                      key_FsId
                    );

            if (__List != null && __List.Count > 0)
            {
                return __List[0]; 
            }

            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(
                    string.Format(
                        "DBC_FriendScript::GetData(FsId={0})  Failed!!!"
                        ,key_FsId
                    )
                );            
            }

            return null;
        }


        public static List<DBC_FriendScript> GetAll (
                    int key_FsId
        ) {
            if (ms_CashedDic == null)
            {
              ms_CashedDic = new Dictionary<int, List<DBC_FriendScript>>();
            }

            // Cached ids, including ones that matched nothing, are answered without a query.
            if ( ! ms_CashedDic.ContainsKey(key_FsId))
            {

                InitDB();

                if (ms_DB != null)
                {
                    // Filters on the key column, e.g. id 5 gives "FsId=5".
                    string __Statement = RsSqliteUtil.ToSelectStatement (
                        _ColumnNames
                    ,   _QuotedTableName
                    ,   string.Format (
                               "{0}={1}"
                            ,  _KeyName
                            ,  key_FsId
                        )
                    );

                    // A null reader yields an empty list, which is cached like an id with no rows.
                    List<DBC_FriendScript> __List = ConvertToList (
                        ms_DB.Execute(__Statement)
                    );

                    ms_CashedDic.Add(key_FsId, __List);

                    return __List;
                }
            }
            else
            {
                return ms_CashedDic[key_FsId];
            }

            // Reached only when the id was uncached and the database could not be opened.
            RsSqliteDBMgr.Instance.Log(
                string.Format (
                        "DBC_FriendScript::GetAll(FsId={0})  Failed!!!"
                    ,  key_FsId
                )
            );

            return null;
        }


        public static List<DBC_FriendScript> GetAll ()
        {
            // Loaded once and reused until Clear.
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string __Statement = RsSqliteUtil.ToSelectStatement (
                        _ColumnNames
                    ,   _QuotedTableName
                    ,   null
                    );

                    ms_CashedList = ConvertToList (
                        ms_DB.Execute(__Statement)
                    );

                    // Replaces the dictionary, dropping earlier per-id results, then regroups
                    // every row by FsId.
                    ms_CashedDic = new Dictionary<int, List<DBC_FriendScript>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_FriendScript __Data = ms_CashedList[i];
                        if (__Data == null)
                        {
                            continue;
                        }

						// Rows with the same FsId are appended to one list in reader order.
						if ( ! ms_CashedDic.ContainsKey(__Data.FsId))
                        {
                            ms_CashedDic.Add(__Data.FsId, new List<DBC_FriendScript>());
                        }

						ms_CashedDic[__Data.FsId].Add(__Data);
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
                        "DBC_FriendScript::GetAll()"
                )
            );

            return null;
        }



        /// <summary>
        /// Builds a record from the first row only, or logs and returns null when there is none;
        /// the reader is disposed after the null check.
        /// </summary>
        private static DBC_FriendScript ConvertTo(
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
                    string.Format("DBC_FriendScript::ConvertTo    " + "Failed !!!")
                );
            }

            return null;
        }

        
        /// <summary>
        /// Always returns a list, empty for a null reader or no rows, and disposes the reader.
        /// </summary>
        private static List<DBC_FriendScript> ConvertToList(
                IDataReader dataReader
        ) {
            List<DBC_FriendScript> __List = new List<DBC_FriendScript>();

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
        /// Column indexes 0 to 6 must follow _ColumnNames. Null descriptions become string.Empty;
        /// null numbers and flags stay 0 or false.
        /// </summary>
        private static DBC_FriendScript Create(
                IDataReader dataReader
        ) {
            DBC_FriendScript __Record = new DBC_FriendScript();

            if (dataReader.IsDBNull(0) == false)
            {
				__Record.FsId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1) == false)
            {
				__Record.FsType = (Type_FriendScriptType)dataReader.GetInt32(1);
            }
            if (dataReader.IsDBNull(2))
            {
                __Record.FsDesc_Kor = string.Empty;
            }
            else
            {
				__Record.FsDesc_Kor = dataReader.GetString(2);
            }
            if (dataReader.IsDBNull(3))
            {
                __Record.FsDesc_Eng = string.Empty;
            }
            else
            {
				__Record.FsDesc_Eng = dataReader.GetString(3);
            }
            if (dataReader.IsDBNull(4))
            {
                __Record.FsDesc_Jpn = string.Empty;
            }
            else
            {
				__Record.FsDesc_Jpn = dataReader.GetString(4);
            }
            if (dataReader.IsDBNull(5) == false)
            {
				__Record.FsRemoveTime = dataReader.GetInt32(5);
            }
            if (dataReader.IsDBNull(6) == false)
            {
				__Record.IsTestData = dataReader.GetBoolean(6);
            }

            return __Record;
        }

        /// <summary>
        /// Leaves the database registered in the manager; only the handle, caches and open flag are
        /// reset.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;

            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false the load is skipped whenever ms_CashedDic already exists, including
        /// after a single GetAll(int) call.
        /// </summary>
        public static void LoadByEditor(byte[] bytes,  bool force = true)
        {
            if ( ! force && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            // On success the whole table is read into both caches before the database is disposed
            // below.
            if (RsSqliteDBMgr.Instance.ResisterDBFile (_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log(
                    "DBC_FriendScript ResisterDB Failed!!!"
                );
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

	    /// <summary>
	    /// The position of each name here is the index Create reads it from.
	    /// </summary>
	    public static string _ColumnNames = "FsId,FsType,FsDesc_Kor,FsDesc_Eng,FsDesc_Jpn,FsRemoveTime,IsTestData";
	    public static string _QuotedTableName = "FriendScript";
	    public static string _KeyName = "FsId";
	}
}
