/*
 * Loads rows of the TutorialSavePoint SQLite table, each pairing a SavePointId with a
 * TutorialRewardId and a TutorialId, and caches them statically. The full list is filled by
 * GetAll(), and a dictionary from SavePointId to rows is filled per key by GetAll(key) or entirely
 * by GetAll(). The database is opened lazily by InitDB, rows become objects in Create, and the
 * caches answer later calls until Clear resets them. LoadByEditor registers a database from bytes,
 * preloads the caches and then drops the database handle.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData
{
    public class DBC_TutorialSavePoint : DBC_Base
    {
        /// <summary>
        /// True after the first InitDB call whether or not a database was found; only Clear sets it
        /// back.
        /// </summary>
        static private bool ms_InitDB = false;
        static private RsSqliteDB ms_DB = null;
        /// <summary>
        /// Null until GetAll() succeeds, and afterwards the same list is returned on each call.
        /// </summary>
        static private System.Collections.Generic.List<DBC_TutorialSavePoint> ms_CashedList = null;
        /// <summary>
        /// Keys with no rows map to an empty list, so an unknown SavePointId is not queried twice.
        /// </summary>
        static private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_TutorialSavePoint>> ms_CashedDic = null;

        /// <summary>
        /// Create reads ordinals 0 to 3 in exactly this order.
        /// </summary>
        public static string _ColumnNames = @"SavePointId,TutorialRewardId,TutorialId,IsTestData";
        public static string _QuotedTableName = @"TutorialSavePoint";
        public static string _KeyName = "SavePointId";

        public int SavePointId {get;set;}
        public int TutorialRewardId {get;set;}
        public int TutorialId {get;set;}
        public bool IsTestData {get;set;}




        /// <summary>
        /// IsTestData is not part of the text.
        /// </summary>
        public override string ToString()
        {
            string _s = "DBC_TutorialSavePoint[";
            _s += "SavePointId=" + SavePointId.ToString();
            _s += ", ";
            _s += "TutorialRewardId=" + TutorialRewardId.ToString();
            _s += ", ";
            _s += "TutorialId=" + TutorialId.ToString();
            _s += "]";
            return _s;
        }

        /// <summary>
        /// Fetches the database only on the first call after Clear; a null result is logged and
        /// left in ms_DB.
        /// </summary>
        protected static void InitDB()
        {
            if( ms_InitDB == false ) {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB = true;

                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_TutorialSavePoint:InitDB Failed!!!" );
                }
            }
        }

        /// <summary>
        /// Returns the first of the rows for the key, or null when there are none or no database;
        /// with IsOutputLog false only this method's log line is skipped.
        /// </summary>
        static public DBC_TutorialSavePoint GetData( int key_SavePointId, bool IsOutputLog = true)
        {
            List<DBC_TutorialSavePoint> _list = GetAll(key_SavePointId);
            if( _list != null && _list.Count > 0 ) {
                return _list[0];
            }
            else
            {
                if( IsOutputLog )
                {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialSavePoint::GetData(SavePointId={0})  Failed!!!", key_SavePointId) );
                }
            }

            return null;
        }

        /// <summary>
        /// On a miss the key goes into the condition, for example "SavePointId=4", and whatever
        /// rows come back, possibly none, are cached under that key. Hits return the cached list
        /// instance.
        /// </summary>
        static public List<DBC_TutorialSavePoint> GetAll( int key_SavePointId)
        {
            if( ms_CashedDic == null ) {
                ms_CashedDic = new Dictionary<int, List<DBC_TutorialSavePoint>>();
            }

            if( ! ms_CashedDic.ContainsKey(key_SavePointId) ) {
                InitDB();

                // No database means nothing is cached, so the failure is logged and the key is
                // tried again next time.
                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,  _KeyName +"="+ key_SavePointId );
                    var values = ConvertToList( ms_DB.Execute( sql ) );

                        ms_CashedDic.Add( key_SavePointId, values);

                    return values;
                }
            }
            else {
                return ms_CashedDic[key_SavePointId];
            }

            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialSavePoint::GetAll(SavePointId={0})  Failed!!!", key_SavePointId) );
            return null;
        }

        /// <summary>
        /// Loads all rows once and groups them into a fresh ms_CashedDic, replacing earlier per-key
        /// entries; rows with equal SavePointId share one list in reader order.
        /// </summary>
        static public List<DBC_TutorialSavePoint> GetAll()
        {
            if( ms_CashedList == null ) {
                InitDB();

                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(sql) );
                    ms_CashedDic = new Dictionary<int, List<DBC_TutorialSavePoint>>();

                    for( int i=0; i < ms_CashedList.Count; i++ ) {
                        DBC_TutorialSavePoint _d = ms_CashedList[i];

                        if( _d != null ) {
                            if( ! ms_CashedDic.ContainsKey( _d.SavePointId ) ) {
                                ms_CashedDic.Add( _d.SavePointId, new List<DBC_TutorialSavePoint>() );
                            }
                            ms_CashedDic[ _d.SavePointId ].Add( _d );
                        }
                    }

                    return ms_CashedList;
                }
            }
            else {
                return ms_CashedList;
            }

            // Only hit without a database; ms_CashedList stays null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialSavePoint::GetAll()" ) );
            return null;
        }

        /// <summary>
        /// Reads the first row only, logs and returns null for an empty reader, and disposes the
        /// reader either way.
        /// </summary>
        static DBC_TutorialSavePoint ConvertTo(System.Data.IDataReader dataReader)
        {
            if( dataReader == null ) {  return null; }

            using( dataReader )
            {
                if( dataReader.Read() ) {
                    return Create(dataReader);
                }
                else {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialSavePoint::ConvertTo    Failed !!!" ) );
                }
            }

            return null;
        }

        /// <summary>
        /// Yields an empty list for a null reader, and disposes the reader after the last row.
        /// </summary>
        static List<DBC_TutorialSavePoint> ConvertToList(System.Data.IDataReader dataReader)
        {
            var values = new List<DBC_TutorialSavePoint>();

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
        /// Every column here is an int or bool, so a NULL leaves 0 or false in the matching
        /// property.
        /// </summary>
        static DBC_TutorialSavePoint Create(System.Data.IDataReader dataReader)
        {
            DBC_TutorialSavePoint _DBData = new DBC_TutorialSavePoint();
            {
                if( ! dataReader.IsDBNull(0) ) {
                    _DBData.SavePointId = dataReader.GetInt32(0);
                }
            }

            {
                if( ! dataReader.IsDBNull(1) ) {
                    _DBData.TutorialRewardId = dataReader.GetInt32(1);
                }
            }

            {
                if( ! dataReader.IsDBNull(2) ) {
                    _DBData.TutorialId = dataReader.GetInt32(2);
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
        /// Clears both caches and the handle; the next lookup calls InitDB again.
        /// </summary>
        static public void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false the call returns early once ms_CashedDic exists. Otherwise it clears
        /// the state, registers the bytes as the table's database, fills the caches with GetAll()
        /// and disposes the database.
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
                RsSqliteDBMgr.Instance.Log( "DBC_TutorialSavePoint ResisterDB Failed!!!" );
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // ms_InitDB stays true here, so until Clear runs, InitDB does not fetch again and a
            // key missing from ms_CashedDic makes GetAll(key) log and return null.
            ms_DB = null;
        }
    }
}
