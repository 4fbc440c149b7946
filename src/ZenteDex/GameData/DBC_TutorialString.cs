/*
 * Loads rows of the TutorialString SQLite table, each holding Korean, English and Japanese text,
 * and caches them statically. The full list comes from GetAll(), and a dictionary from
 * TutorialStringId to rows is filled per key by GetAll(key) or entirely by GetAll(). InitDB opens
 * the database lazily, Create builds each object, and cached results are returned until Clear. The
 * Name property picks one of the three texts by RsLanguage.CurrentLanguage. LoadByEditor registers
 * a database from bytes, preloads the caches and disposes the database again.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData
{
    public class DBC_TutorialString : DBC_Base
    {
        /// <summary>
        /// Turned on by the first InitDB call even when no database came back; Clear turns it off.
        /// </summary>
        static private bool ms_InitDB = false;
        static private RsSqliteDB ms_DB = null;
        /// <summary>
        /// Null until GetAll() succeeds, then returned as the same instance each time.
        /// </summary>
        static private System.Collections.Generic.List<DBC_TutorialString> ms_CashedList = null;
        /// <summary>
        /// Keys with no rows are stored with an empty list, so repeated lookups of an unknown id
        /// stay in memory.
        /// </summary>
        static private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_TutorialString>> ms_CashedDic = null;

        /// <summary>
        /// Create reads by ordinal 0 to 4, so these names must stay in this order.
        /// </summary>
        public static string _ColumnNames = @"TutorialStringId,Name_Kor,Name_Eng,Name_Jpn,IsTestData";
        public static string _QuotedTableName = @"TutorialString";
        public static string _KeyName = "TutorialStringId";

        public int TutorialStringId {get;set;}
        public string Name_Kor {get;set;}
        public string Name_Eng {get;set;}
        public string Name_Jpn {get;set;}
        public bool IsTestData {get;set;}


        /// <summary>
        /// Returns the text for the current language, and falls back to Name_Eng for any language
        /// other than the three handled.
        /// </summary>
        public string Name
        {
            get {
                switch( RsLanguage.CurrentLanguage )
                {
                case RsLanguage.eDefine._Kor:
                    return Name_Kor;

                case RsLanguage.eDefine._Eng:
                    return Name_Eng;

                case RsLanguage.eDefine._Jpn:
                    return Name_Jpn;

                default:
                    break;
                }

                return Name_Eng;
            }
        }



        /// <summary>
        /// Name_Jpn and IsTestData are not printed, and a null name prints as nothing after its
        /// equals sign.
        /// </summary>
        public override string ToString()
        {
            string _s = "DBC_TutorialString[";
            _s += "TutorialStringId=" + TutorialStringId.ToString();
            _s += ", ";
            _s += "Name_Kor=";
            if( Name_Kor != null ) { _s += Name_Kor; }
            _s += ", ";
            _s += "Name_Eng=";
            if( Name_Eng != null ) { _s += Name_Eng; }
            _s += "]";
            return _s;
        }

        /// <summary>
        /// Asks RsSqliteDBMgr only on the first call after Clear; a null result is logged and stays
        /// in ms_DB.
        /// </summary>
        protected static void InitDB()
        {
            if( ms_InitDB == false ) {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB = true;

                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_TutorialString:InitDB Failed!!!" );
                }
            }
        }

        /// <summary>
        /// Gives the first row for the key, or null when there is none or no database; IsOutputLog
        /// only controls this method's own log line.
        /// </summary>
        static public DBC_TutorialString GetData( int key_TutorialStringId, bool IsOutputLog = true)
        {
            List<DBC_TutorialString> _list = GetAll(key_TutorialStringId);
            if( _list != null && _list.Count > 0 ) {
                return _list[0];
            }
            else
            {
                if( IsOutputLog )
                {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialString::GetData(TutorialStringId={0})  Failed!!!", key_TutorialStringId) );
                }
            }

            return null;
        }

        /// <summary>
        /// Hits return the cached list itself. On a miss, key 30 becomes the condition
        /// "TutorialStringId=30" and the result, even an empty one, is cached under 30.
        /// </summary>
        static public List<DBC_TutorialString> GetAll( int key_TutorialStringId)
        {
            if( ms_CashedDic == null ) {
                ms_CashedDic = new Dictionary<int, List<DBC_TutorialString>>();
            }

            if( ! ms_CashedDic.ContainsKey(key_TutorialStringId) ) {
                InitDB();

                // Without a database the key is left uncached, logged and retried on a later call.
                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,  _KeyName +"="+ key_TutorialStringId );
                    var values = ConvertToList( ms_DB.Execute( sql ) );

                        ms_CashedDic.Add( key_TutorialStringId, values);

                    return values;
                }
            }
            else {
                return ms_CashedDic[key_TutorialStringId];
            }

            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialString::GetAll(TutorialStringId={0})  Failed!!!", key_TutorialStringId) );
            return null;
        }

        /// <summary>
        /// Reads the whole table once and builds a new ms_CashedDic from it, dropping lists cached
        /// earlier by GetAll(key); duplicate ids are grouped in reader order.
        /// </summary>
        static public List<DBC_TutorialString> GetAll()
        {
            if( ms_CashedList == null ) {
                InitDB();

                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(sql) );
                    ms_CashedDic = new Dictionary<int, List<DBC_TutorialString>>();

                    for( int i=0; i < ms_CashedList.Count; i++ ) {
                        DBC_TutorialString _d = ms_CashedList[i];

                        if( _d != null ) {
                            if( ! ms_CashedDic.ContainsKey( _d.TutorialStringId ) ) {
                                ms_CashedDic.Add( _d.TutorialStringId, new List<DBC_TutorialString>() );
                            }
                            ms_CashedDic[ _d.TutorialStringId ].Add( _d );
                        }
                    }

                    return ms_CashedList;
                }
            }
            else {
                return ms_CashedList;
            }

            // Only reached without a database; ms_CashedList remains null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialString::GetAll()" ) );
            return null;
        }

        /// <summary>
        /// Converts the first row alone, logs and returns null for an empty reader, and disposes
        /// the reader in both cases.
        /// </summary>
        static DBC_TutorialString ConvertTo(System.Data.IDataReader dataReader)
        {
            if( dataReader == null ) {  return null; }

            using( dataReader )
            {
                if( dataReader.Read() ) {
                    return Create(dataReader);
                }
                else {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialString::ConvertTo    Failed !!!" ) );
                }
            }

            return null;
        }

        /// <summary>
        /// A null reader gives an empty list; otherwise one object per row, with the reader
        /// disposed afterwards.
        /// </summary>
        static List<DBC_TutorialString> ConvertToList(System.Data.IDataReader dataReader)
        {
            var values = new List<DBC_TutorialString>();

            if( dataReader == null ) {  return values; }

            using( dataReader )
            {
                while( dataReader.Read() ) {
                    values.Add(Create(dataReader));
                }
            }

            return values;
        }


        /// <summary>
        /// A NULL name column becomes an empty string, so Name never returns null for a row built
        /// here; a NULL IsTestData leaves false.
        /// </summary>
        static DBC_TutorialString Create(System.Data.IDataReader dataReader)
        {
            DBC_TutorialString _DBData = new DBC_TutorialString();
            {
                if( ! dataReader.IsDBNull(0) ) {
                    _DBData.TutorialStringId = dataReader.GetInt32(0);
                }
            }

            {
                if( dataReader.IsDBNull(1) ) {
                    _DBData.Name_Kor = string.Empty;
                } else {
                    _DBData.Name_Kor = dataReader.GetString(1);
                }
            }

            {
                if( dataReader.IsDBNull(2) ) {
                    _DBData.Name_Eng = string.Empty;
                } else {
                    _DBData.Name_Eng = dataReader.GetString(2);
                }
            }

            {
                if( dataReader.IsDBNull(3) ) {
                    _DBData.Name_Jpn = string.Empty;
                } else {
                    _DBData.Name_Jpn = dataReader.GetString(3);
                }
            }

            {
                if( ! dataReader.IsDBNull(4) ) {
                    _DBData.IsTestData = dataReader.GetBoolean(4);
                }
            }

            return _DBData;
        }


        /// <summary>
        /// Resets caches and handle so that the next lookup goes through InitDB and queries again.
        /// </summary>
        static public void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false the call returns early once ms_CashedDic exists, even if only
        /// GetAll(key) created it. Otherwise it clears the state, registers the bytes as this
        /// table's database, loads all rows through GetAll() and disposes the database again.
        /// </summary>
        static public void LoadByEditor(byte[] bytes, bool force = true)
        {
            if( force == false && ms_CashedDic != null )
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes ) )
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_TutorialString ResisterDB Failed!!!" );
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
