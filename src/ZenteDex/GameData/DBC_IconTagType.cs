/*
 * Holds one row of the IconTagType SQLite table: an integer Value key, a ColorId and names in
 * three languages, with Name picking one by the current language. Static members read the table
 * lazily through a database handle from RsSqliteDBMgr. Single keys are cached in a dictionary of
 * lists, and the whole table in a list whose load also rebuilds that dictionary. Clear drops
 * everything, and LoadByEditor fills the caches from a database given as bytes.
 */
namespace ZenteDex.GameData
{
    public class DBC_IconTagType : DBC_Base
    {
        public DBC_IconTagType( ) : base()
        { }

        public int Value { set; get; }
        public int ColorId { set; get; }
        public string Name_Kor { set; get; }
        public string Name_Eng { set; get; }
        public string Name_Jpn { set; get; }
        /// <summary>
        /// Chooses the column for RsLanguage.CurrentLanguage. Any language other than Kor, Eng and
        /// Jpn falls back to Name_Eng. Rows loaded through Create never yield null here, because
        /// NULL names become string.Empty.
        /// </summary>
        public string Name
        {
            get
            {
                switch(RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor : return Name_Kor;
                    case RsLanguage.eDefine._Eng : return Name_Eng;
                    case RsLanguage.eDefine._Jpn : return Name_Jpn;
                }
                return Name_Eng;
            }
        }

        /// <summary>
        /// Only Name_Kor is printed; Name_Eng and Name_Jpn are not.
        /// </summary>
        public override string ToString()
        {
            string szText = "DBC_IconTagType[";
                   szText += "Value=";
            szText += Value.ToString();
            szText += ", ";
                   szText += "ColorId=";
            szText += ColorId.ToString();
            szText += ", ";
                   szText += "Name_Kor=";
            if(Name_Kor != null)
            {
            szText += Name_Kor;
            }
            szText += "]";
			return szText;
        }

        /// <summary>
        /// The column order sets the ordinals in Create: Value 0, ColorId 1, then the Kor, Eng and
        /// Jpn names at 2 to 4.
        /// </summary>
        public static string _ColumnNames = "Value,ColorId,Name_Kor,Name_Eng,Name_Jpn";
        public static string _QuotedTableName = "IconTagType";
        public static string _KeyName = "Value";
        /// <summary>
        /// The shared static state lasts until Clear. It holds the one-time database attempt flag,
        /// the handle, the full row list and the per-Value lists.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static System.Collections.Generic.List<DBC_IconTagType> ms_CashedList = null;
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_IconTagType>> ms_CashedDic = null;
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_IconTagType:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Several rows with the same Value keep their read order, and only the first is returned.
        /// </summary>
        public static DBC_IconTagType GetData(int key_Value, bool IsOutputLog = true)
        {
            var list = GetAll(key_Value);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::GetData(Value={0})  Failed!!!", key_Value));
            }
            return null;
        }

        /// <summary>
        /// For key 3 the query filters on "Value=3". The list, even an empty one, is cached under
        /// 3, so repeat calls return the same instance without touching the database. When no
        /// database is available, the method logs and returns null, and nothing is cached.
        /// </summary>
        public static System.Collections.Generic.List<DBC_IconTagType> GetAll(int key_Value)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_IconTagType>>();
            }
            if (!ms_CashedDic.ContainsKey(key_Value))
            {
                InitDB();
                if (ms_DB != null)
                {
                    var sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
                    var list = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic.Add(key_Value, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_Value];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::GetAll(Value={0})  Failed!!!", key_Value));
            return null;
        }

        /// <summary>
        /// The first successful call fixes the list for every later call until Clear. Values cached
        /// per key before it are discarded when the dictionary is rebuilt.
        /// </summary>
        public static System.Collections.Generic.List<DBC_IconTagType> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_IconTagType>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_IconTagType data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(data.Value))
                            {
                                ms_CashedDic.Add(data.Value, new System.Collections.Generic.List<DBC_IconTagType>());
                            }
                            ms_CashedDic[data.Value].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::GetAll()"));
            return null;
        }

        /// <summary>
        /// Only the first row is converted, and the reader is disposed either way. An empty result
        /// logs and returns null.
        /// </summary>
        private static DBC_IconTagType ConvertTo(System.Data.IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::ConvertTo    Failed !!!"));
                return null;
            }
        }

        private static System.Collections.Generic.List<DBC_IconTagType> ConvertToList(System.Data.IDataReader dataReader)
        {
            var list = new System.Collections.Generic.List<DBC_IconTagType>();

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
        /// Value and ColorId stay 0 when NULL, while a NULL name becomes string.Empty.
        /// </summary>
        private static DBC_IconTagType Create(System.Data.IDataReader dataReader)
        {
            var data = new DBC_IconTagType();
            if(!dataReader.IsDBNull( 0 ))
            {
                data.Value = dataReader.GetInt32( 0 )	;
            }
            if(!dataReader.IsDBNull( 1 ))
            {
                data.ColorId = dataReader.GetInt32( 1 )	;
            }
            if(dataReader.IsDBNull( 2 ))
            {
                data.Name_Kor = string.Empty;
            }
            else
            {
                data.Name_Kor = dataReader.GetString( 2 )	;
            }
            if(dataReader.IsDBNull( 3 ))
            {
                data.Name_Eng = string.Empty;
            }
            else
            {
                data.Name_Eng = dataReader.GetString( 3 )	;
            }
            if(dataReader.IsDBNull( 4 ))
            {
                data.Name_Jpn = string.Empty;
            }
            else
            {
                data.Name_Jpn = dataReader.GetString( 4 )	;
            }

            return data;
        }

        /// <summary>
        /// The next lookup calls InitDB, which then requests the database from the manager again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, any existing dictionary counts as loaded, even one holding a single
        /// per-key result. When the bytes cannot be registered, the caches stay cleared.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force && ms_CashedDic != null)
            {
                return;
            }
            Clear();
            // Removes any earlier registration under this table name before the new bytes are
            // registered.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_IconTagType ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

    }
}
