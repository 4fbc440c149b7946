/*
 * Loads rows of the TutorialData SQLite table into objects and keeps them in two static caches.
 * One is a full list filled by GetAll(). The other is a dictionary from TutorialId to matching
 * rows, filled one key at a time by GetAll(key) or all at once by GetAll(). Both paths open the
 * database lazily through InitDB, turn each reader row into an object with Create, and keep
 * returning cached results until Clear resets the state. LoadByEditor registers a database given
 * as bytes, preloads the full caches from it and disposes it again.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData
{
    public class DBC_TutorialData : DBC_Base
    {
        /// <summary>
        /// Set by the first InitDB call even when no database was found, so the lookup is not
        /// repeated until Clear sets it back to false.
        /// </summary>
        static private bool ms_InitDB = false;
        static private RsSqliteDB ms_DB = null;
        /// <summary>
        /// Null until GetAll() succeeds; after that every GetAll() call returns this same list
        /// instance.
        /// </summary>
        static private System.Collections.Generic.List<DBC_TutorialData> ms_CashedList = null;
        /// <summary>
        /// Maps a key to the rows found for it; a query that found nothing stores an empty list, so
        /// unknown keys are answered from the cache as well.
        /// </summary>
        static private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_TutorialData>> ms_CashedDic = null;

        /// <summary>
        /// Create reads columns by position, so this order must match the ordinals 0 to 3 it uses.
        /// </summary>
        public static string _ColumnNames = @"TutorialId,TutorialStartType,TutorialStartValue,IsTestData";
        public static string _QuotedTableName = @"TutorialData";
        public static string _KeyName = "TutorialId";

        public int TutorialId {get;set;}
        public int TutorialStartType {get;set;}
        public string TutorialStartValue {get;set;}
        public bool IsTestData {get;set;}




        /// <summary>
        /// IsTestData is not printed, and a null TutorialStartValue prints as nothing after its
        /// equals sign.
        /// </summary>
        public override string ToString()
        {
            string _s = "DBC_TutorialData[";
            _s += "TutorialId=" + TutorialId.ToString();
            _s += ", ";
            _s += "TutorialStartType=" + TutorialStartType.ToString();
            _s += ", ";
            _s += "TutorialStartValue=";
            if( TutorialStartValue != null ) { _s += TutorialStartValue; }
            _s += "]";
            return _s;
        }

        /// <summary>
        /// Only the first call after Clear asks RsSqliteDBMgr for the database; a null result is
        /// logged and kept, and callers test ms_DB before querying.
        /// </summary>
        protected static void InitDB()
        {
            if( ms_InitDB == false ) {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB = true;

                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_TutorialData:InitDB Failed!!!" );
                }
            }
        }

        /// <summary>
        /// Takes the first row of GetAll(key), so further rows with the same TutorialId are
        /// ignored. Returns null both for a key with no rows and when the database is missing;
        /// IsOutputLog silences only this method's log line, not the one GetAll(key) writes.
        /// </summary>
        static public DBC_TutorialData GetData( int key_TutorialId, bool IsOutputLog = true)
        {
            List<DBC_TutorialData> _list = GetAll(key_TutorialId);
            if( _list != null && _list.Count > 0 ) {
                return _list[0];
            }
            else
            {
                if( IsOutputLog )
                {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialData::GetData(TutorialId={0})  Failed!!!", key_TutorialId) );
                }
            }

            return null;
        }

        /// <summary>
        /// Answers from ms_CashedDic when the key is there, otherwise queries the table and caches
        /// what it got. For key 7 the condition passed on is "TutorialId=7". The cached list
        /// instance itself is returned, so a caller that changes it changes what later calls see.
        /// </summary>
        static public List<DBC_TutorialData> GetAll( int key_TutorialId)
        {
            if( ms_CashedDic == null ) {
                ms_CashedDic = new Dictionary<int, List<DBC_TutorialData>>();
            }

            if( ! ms_CashedDic.ContainsKey(key_TutorialId) ) {
                InitDB();

                // Without a database nothing is cached, so the miss is logged, null is returned
                // and the key is queried again on the next call.
                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,  _KeyName +"="+ key_TutorialId );
                    var values = ConvertToList( ms_DB.Execute( sql ) );

                        ms_CashedDic.Add( key_TutorialId, values);

                    return values;
                }
            }
            else {
                return ms_CashedDic[key_TutorialId];
            }

            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialData::GetAll(TutorialId={0})  Failed!!!", key_TutorialId) );
            return null;
        }

        /// <summary>
        /// Reads the whole table once, then builds a new ms_CashedDic from those rows, replacing
        /// any lists GetAll(key) cached earlier. Rows that share a TutorialId go into one list in
        /// reader order.
        /// </summary>
        static public List<DBC_TutorialData> GetAll()
        {
            if( ms_CashedList == null ) {
                InitDB();

                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(sql) );
                    ms_CashedDic = new Dictionary<int, List<DBC_TutorialData>>();

                    for( int i=0; i < ms_CashedList.Count; i++ ) {
                        DBC_TutorialData _d = ms_CashedList[i];

                        if( _d != null ) {
                            if( ! ms_CashedDic.ContainsKey( _d.TutorialId ) ) {
                                ms_CashedDic.Add( _d.TutorialId, new List<DBC_TutorialData>() );
                            }
                            ms_CashedDic[ _d.TutorialId ].Add( _d );
                        }
                    }

                    return ms_CashedList;
                }
            }
            else {
                return ms_CashedList;
            }

            // Reached only when no database is available; ms_CashedList stays null, and InitDB
            // will not look again until Clear.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialData::GetAll()" ) );
            return null;
        }

        /// <summary>
        /// Builds an object from the first row only and disposes the reader in either case; a
        /// reader with no rows is logged and gives null.
        /// </summary>
        static DBC_TutorialData ConvertTo(System.Data.IDataReader dataReader)
        {
            if( dataReader == null ) {  return null; }

            using( dataReader )
            {
                if( dataReader.Read() ) {
                    return Create(dataReader);
                }
                else {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialData::ConvertTo    Failed !!!" ) );
                }
            }

            return null;
        }

        /// <summary>
        /// A null reader yields an empty list, not null; the reader is disposed once every row has
        /// been read.
        /// </summary>
        static List<DBC_TutorialData> ConvertToList(System.Data.IDataReader dataReader)
        {
            var values = new List<DBC_TutorialData>();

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
        /// NULL in an int or bool column leaves the default 0 or false, while a NULL
        /// TutorialStartValue becomes an empty string, so that property is never null on a row
        /// built here.
        /// </summary>
        static DBC_TutorialData Create(System.Data.IDataReader dataReader)
        {
            DBC_TutorialData _DBData = new DBC_TutorialData();
            {
                if( ! dataReader.IsDBNull(0) ) {
                    _DBData.TutorialId = dataReader.GetInt32(0);
                }
            }

            {
                if( ! dataReader.IsDBNull(1) ) {
                    _DBData.TutorialStartType = dataReader.GetInt32(1);
                }
            }

            {
                if( dataReader.IsDBNull(2) ) {
                    _DBData.TutorialStartValue = string.Empty;
                } else {
                    _DBData.TutorialStartValue = dataReader.GetString(2);
                }
            }

            {
                if( ! dataReader.IsDBNull(3) ) {
                    _DBData.IsTestData = dataReader.GetBoolean(3);
                }
            }

            return _DBData;
        }


        /// <summary>
        /// Drops both caches and the database handle; the next lookup goes through InitDB and
        /// queries again.
        /// </summary>
        static public void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false the call returns at once if ms_CashedDic exists, which a single
        /// GetAll(key) call is enough to cause. Otherwise it clears the state, registers the bytes
        /// as this table's database, loads every row into the caches and disposes the database
        /// again.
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
                RsSqliteDBMgr.Instance.Log( "DBC_TutorialData ResisterDB Failed!!!" );
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
