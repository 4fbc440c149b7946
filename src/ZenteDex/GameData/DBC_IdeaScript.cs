/*
 * Holds one row of the IdeaScript SQLite table: an IdeaId key, descriptions in three languages,
 * RemoveTime and IsTestData. Static members give lazily cached access to the table. InitDB takes
 * the database from RsSqliteDBMgr once, GetAll(key) caches rows per IdeaId, and GetAll() caches
 * the whole table and regroups it by IdeaId. Clear and LoadByEditor reset this shared state;
 * LoadByEditor also preloads rows from a database supplied as bytes.
 */
namespace ZenteDex.GameData
{
    public class DBC_IdeaScript : DBC_Base
    {
        public DBC_IdeaScript( ) : base()
        { }

        public int IdeaId { set; get; }
        public string Desc_Kor { set; get; }
        public string Desc_Eng { set; get; }
        public string Desc_Jpn { set; get; }
        public int RemoveTime { set; get; }
        public bool IsTestData { set; get; }
        /// <summary>
        /// Kor, Eng and Jpn map to their own columns, and every other language gets Desc_Eng.
        /// </summary>
        public string Desc
        {
            get
            {
                switch(RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor : return Desc_Kor;
                    case RsLanguage.eDefine._Eng : return Desc_Eng;
                    case RsLanguage.eDefine._Jpn : return Desc_Jpn;
                }
                return Desc_Eng;
            }
        }

        /// <summary>
        /// Covers IdeaId, Desc_Kor and Desc_Eng; Desc_Jpn, RemoveTime and IsTestData are left out.
        /// A null description adds nothing after its '='.
        /// </summary>
        public override string ToString()
        {
            string szText = "DBC_IdeaScript[";
                   szText += "IdeaId=";
            szText += IdeaId.ToString();
            szText += ", ";
                   szText += "Desc_Kor=";
            if(Desc_Kor != null)
            {
            szText += Desc_Kor;
            }
            szText += ", ";
                   szText += "Desc_Eng=";
            if(Desc_Eng != null)
            {
            szText += Desc_Eng;
            }
            szText += "]";
			return szText;
        }

        /// <summary>
        /// Create reads IdeaId at 0, the three descriptions at 1 to 3, RemoveTime at 4 and
        /// IsTestData at 5, so this list and Create must change together.
        /// </summary>
        public static string _ColumnNames = "IdeaId,Desc_Kor,Desc_Eng,Desc_Jpn,RemoveTime,IsTestData";
        public static string _QuotedTableName = "IdeaScript";
        public static string _KeyName = "IdeaId";
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static System.Collections.Generic.List<DBC_IdeaScript> ms_CashedList = null;
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_IdeaScript>> ms_CashedDic = null;
        /// <summary>
        /// The flag is raised before the null check, so a failed GetDB is attempted only once per
        /// reset.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_IdeaScript:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Gives the earliest-read row for the IdeaId, or null when there is none or the database
        /// is missing. Pass false to skip this method's failure log.
        /// </summary>
        public static DBC_IdeaScript GetData(int key_IdeaId, bool IsOutputLog = true)
        {
            var list = GetAll(key_IdeaId);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_IdeaScript::GetData(IdeaId={0})  Failed!!!", key_IdeaId));
            }
            return null;
        }

        /// <summary>
        /// The first call for an IdeaId runs one filtered query, e.g. "IdeaId=12" for key 12, and
        /// stores the list even when it is empty. Later calls return that stored list.
        /// </summary>
        public static System.Collections.Generic.List<DBC_IdeaScript> GetAll(int key_IdeaId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_IdeaScript>>();
            }
            if (!ms_CashedDic.ContainsKey(key_IdeaId))
            {
                InitDB();
                if (ms_DB != null)
                {
                    var sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_IdeaId));
                    var list = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic.Add(key_IdeaId, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_IdeaId];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_IdeaScript::GetAll(IdeaId={0})  Failed!!!", key_IdeaId));
            return null;
        }

        /// <summary>
        /// Each row is added under its IdeaId in read order, so duplicate ids share one list. The
        /// rebuilt dictionary discards earlier per-key entries, including empty ones.
        /// </summary>
        public static System.Collections.Generic.List<DBC_IdeaScript> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_IdeaScript>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_IdeaScript data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(data.IdeaId))
                            {
                                ms_CashedDic.Add(data.IdeaId, new System.Collections.Generic.List<DBC_IdeaScript>());
                            }
                            ms_CashedDic[data.IdeaId].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Reached only when no database handle exists; the list cache stays null.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_IdeaScript::GetAll()"));
            return null;
        }

        private static DBC_IdeaScript ConvertTo(System.Data.IDataReader dataReader)
        {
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_IdeaScript::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// Returns an empty list for a null reader, so callers get no rows rather than null. The
        /// reader is always disposed after the read loop.
        /// </summary>
        private static System.Collections.Generic.List<DBC_IdeaScript> ConvertToList(System.Data.IDataReader dataReader)
        {
            var list = new System.Collections.Generic.List<DBC_IdeaScript>();

            if (dataReader == null)
            {
                return list;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    list.Add(Create(dataReader));
                }
            }
            return list;
        }

        /// <summary>
        /// NULL descriptions become string.Empty; NULL RemoveTime stays 0 and NULL IsTestData stays
        /// false.
        /// </summary>
        private static DBC_IdeaScript Create(System.Data.IDataReader dataReader)
        {
            var data = new DBC_IdeaScript();
            if(!dataReader.IsDBNull( 0 ))
            {
                data.IdeaId = dataReader.GetInt32( 0 )	;
            }
            if(dataReader.IsDBNull( 1 ))
            {
                data.Desc_Kor = string.Empty;
            }
            else
            {
                data.Desc_Kor = dataReader.GetString( 1 )	;
            }
            if(dataReader.IsDBNull( 2 ))
            {
                data.Desc_Eng = string.Empty;
            }
            else
            {
                data.Desc_Eng = dataReader.GetString( 2 )	;
            }
            if(dataReader.IsDBNull( 3 ))
            {
                data.Desc_Jpn = string.Empty;
            }
            else
            {
                data.Desc_Jpn = dataReader.GetString( 3 )	;
            }
            if(!dataReader.IsDBNull( 4 ))
            {
                data.RemoveTime = dataReader.GetInt32( 4 )	;
            }
            if(!dataReader.IsDBNull( 5 ))
            {
                data.IsTestData = dataReader.GetBoolean( 5 )	;
            }

            return data;
        }

        /// <summary>
        /// Clears the caches and the handle, so the next access starts from InitDB again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// Skipped only when force is false and some per-key or full load already exists. After the
        /// bytes register, GetAll() caches every row so the data outlives the disposal that
        /// follows.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force && ms_CashedDic != null)
            {
                return;
            }
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_IdeaScript ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // Without this reset, later uncached lookups would keep using the handle obtained
            // before the registration was disposed.
            ms_DB = null;
            ms_InitDB = false;
        }

    }
}
