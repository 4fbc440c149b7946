/*
 * Loads rows of the TutorialReward SQLite table into objects and caches them statically, as a full
 * list filled by GetAll() and as a dictionary from TutorialRewardId to matching rows. The
 * dictionary is filled one key at a time by GetAll(key) or all at once by GetAll(). Each path
 * opens the database lazily through InitDB and builds objects with Create. Create also splits the
 * two pipe-separated item columns into int arrays. Cached results are returned until Clear resets
 * the state. LoadByEditor registers a database from bytes, preloads both caches and disposes the
 * database again.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData
{
    public class DBC_TutorialReward : DBC_Base
    {
        /// <summary>
        /// Becomes true on the first InitDB call even if no database was returned, and stays true
        /// until Clear.
        /// </summary>
        static private bool ms_InitDB = false;
        static private RsSqliteDB ms_DB = null;
        /// <summary>
        /// Null until GetAll() succeeds; then every GetAll() call hands back this same list.
        /// </summary>
        static private System.Collections.Generic.List<DBC_TutorialReward> ms_CashedList = null;
        /// <summary>
        /// A key with no matching rows is stored with an empty list, so repeated misses do not
        /// query again.
        /// </summary>
        static private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_TutorialReward>> ms_CashedDic = null;

        /// <summary>
        /// Create reads by ordinal 0 to 8, so reordering these names changes which value lands in
        /// which field.
        /// </summary>
        public static string _ColumnNames = @"TutorialRewardId,Reward_Cash,Reward_Exp,Reward_Gold,Reward_Heart,Reward_Items,Reward_Item_Amount,IsPopup,IsTestData";
        public static string _QuotedTableName = @"TutorialReward";
        public static string _KeyName = "TutorialRewardId";

        public int TutorialRewardId {get;set;}
        public int Reward_Cash {get;set;}
        public int Reward_Exp {get;set;}
        public int Reward_Gold {get;set;}
        public int Reward_Heart {get;set;}
        /// <summary>
        /// Starts as an empty array, so a NULL Reward_Items column leaves a zero-length array
        /// rather than null.
        /// </summary>
        public int[] Reward_ItemsArray = new int[0];
        /// <summary>
        /// Filled from its own column by the same split as Reward_ItemsArray; nothing here compares
        /// the lengths of the two arrays.
        /// </summary>
        public int[] Reward_Item_AmountArray = new int[0];
        public bool IsPopup {get;set;}
        public bool IsTestData {get;set;}




        /// <summary>
        /// Prints only the id, cash and exp values; gold, heart, the item arrays and the flags are
        /// left out.
        /// </summary>
        public override string ToString()
        {
            string _s = "DBC_TutorialReward[";
            _s += "TutorialRewardId=" + TutorialRewardId.ToString();
            _s += ", ";
            _s += "Reward_Cash=" + Reward_Cash.ToString();
            _s += ", ";
            _s += "Reward_Exp=" + Reward_Exp.ToString();
            _s += "]";
            return _s;
        }

        /// <summary>
        /// Asks RsSqliteDBMgr only when ms_InitDB is false; a null database is logged and stays in
        /// ms_DB for callers to test.
        /// </summary>
        protected static void InitDB()
        {
            if( ms_InitDB == false ) {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB = true;

                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_TutorialReward:InitDB Failed!!!" );
                }
            }
        }

        /// <summary>
        /// Returns the first row that GetAll(key) gives, ignoring any duplicates. Gives null when
        /// the key has no rows or the database is missing; IsOutputLog turns off only this method's
        /// log line.
        /// </summary>
        static public DBC_TutorialReward GetData( int key_TutorialRewardId, bool IsOutputLog = true)
        {
            List<DBC_TutorialReward> _list = GetAll(key_TutorialRewardId);
            if( _list != null && _list.Count > 0 ) {
                return _list[0];
            }
            else
            {
                if( IsOutputLog )
                {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialReward::GetData(TutorialRewardId={0})  Failed!!!", key_TutorialRewardId) );
                }
            }

            return null;
        }

        /// <summary>
        /// Cache hits return the stored list itself. On a miss, key 12 becomes the condition
        /// "TutorialRewardId=12", and the rows found, even none, are cached under 12.
        /// </summary>
        static public List<DBC_TutorialReward> GetAll( int key_TutorialRewardId)
        {
            if( ms_CashedDic == null ) {
                ms_CashedDic = new Dictionary<int, List<DBC_TutorialReward>>();
            }

            if( ! ms_CashedDic.ContainsKey(key_TutorialRewardId) ) {
                InitDB();

                // When InitDB found no database the key is not cached, so it is logged as a
                // failure and retried on the next call.
                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,  _KeyName +"="+ key_TutorialRewardId );
                    var values = ConvertToList( ms_DB.Execute( sql ) );

                        ms_CashedDic.Add( key_TutorialRewardId, values);

                    return values;
                }
            }
            else {
                return ms_CashedDic[key_TutorialRewardId];
            }

            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialReward::GetAll(TutorialRewardId={0})  Failed!!!", key_TutorialRewardId) );
            return null;
        }

        /// <summary>
        /// Loads the whole table once and regroups it into a new ms_CashedDic, which throws away
        /// lists that GetAll(key) cached before. Rows with the same TutorialRewardId are grouped in
        /// reader order.
        /// </summary>
        static public List<DBC_TutorialReward> GetAll()
        {
            if( ms_CashedList == null ) {
                InitDB();

                if( ms_DB != null ) {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(sql) );
                    ms_CashedDic = new Dictionary<int, List<DBC_TutorialReward>>();

                    for( int i=0; i < ms_CashedList.Count; i++ ) {
                        DBC_TutorialReward _d = ms_CashedList[i];

                        if( _d != null ) {
                            if( ! ms_CashedDic.ContainsKey( _d.TutorialRewardId ) ) {
                                ms_CashedDic.Add( _d.TutorialRewardId, new List<DBC_TutorialReward>() );
                            }
                            ms_CashedDic[ _d.TutorialRewardId ].Add( _d );
                        }
                    }

                    return ms_CashedList;
                }
            }
            else {
                return ms_CashedList;
            }

            // Only reached without a database; ms_CashedList is left null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialReward::GetAll()" ) );
            return null;
        }

        /// <summary>
        /// Turns just the first row into an object, logs an empty reader and returns null for it,
        /// and disposes the reader on both paths.
        /// </summary>
        static DBC_TutorialReward ConvertTo(System.Data.IDataReader dataReader)
        {
            if( dataReader == null ) {  return null; }

            using( dataReader )
            {
                if( dataReader.Read() ) {
                    return Create(dataReader);
                }
                else {
                    RsSqliteDBMgr.Instance.Log( string.Format("DBC_TutorialReward::ConvertTo    Failed !!!" ) );
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an empty list for a null reader; otherwise one object per row, with the reader
        /// disposed at the end.
        /// </summary>
        static List<DBC_TutorialReward> ConvertToList(System.Data.IDataReader dataReader)
        {
            var values = new List<DBC_TutorialReward>();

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
        /// NULL int and bool columns keep their defaults of 0 and false, and a NULL item column
        /// keeps its empty array.
        /// </summary>
        static DBC_TutorialReward Create(System.Data.IDataReader dataReader)
        {
            DBC_TutorialReward _DBData = new DBC_TutorialReward();
            {
                if( ! dataReader.IsDBNull(0) ) {
                    _DBData.TutorialRewardId = dataReader.GetInt32(0);
                }
            }

            {
                if( ! dataReader.IsDBNull(1) ) {
                    _DBData.Reward_Cash = dataReader.GetInt32(1);
                }
            }

            {
                if( ! dataReader.IsDBNull(2) ) {
                    _DBData.Reward_Exp = dataReader.GetInt32(2);
                }
            }

            {
                if( ! dataReader.IsDBNull(3) ) {
                    _DBData.Reward_Gold = dataReader.GetInt32(3);
                }
            }

            {
                if( ! dataReader.IsDBNull(4) ) {
                    _DBData.Reward_Heart = dataReader.GetInt32(4);
                }
            }

            {
                // If the column is NULL, Reward_ItemsArray keeps the empty array from its field
                // initializer.
                string _string = string.Empty;
                if( dataReader.IsDBNull(5) ) {
                    _string = string.Empty;
                } else {
                    _string = dataReader.GetString(5);

                        // For example "101|205" gives {101, 205}. Empty pieces, such as those an
                        // empty string or a trailing pipe produces, are skipped; int.Parse throws
                        // on any other piece that is not a number, and the exception ends the whole load.
                        string[] _array = _string.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                        int _len = _array.Length;
                        _DBData.Reward_ItemsArray = new int[_len];
                        for(int i = 0; i < _len; i++)
                        {
                            _DBData.Reward_ItemsArray[i] = int.Parse(_array[i]);
                        }
                }
            }

            {
                string _string = string.Empty;
                if( dataReader.IsDBNull(6) ) {
                    _string = string.Empty;
                } else {
                    _string = dataReader.GetString(6);

                        // Same parsing as the items column, for example "3|1" gives {3, 1}; a
                        // piece that is not a number makes int.Parse throw.
                        string[] _array = _string.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                        int _len = _array.Length;
                        _DBData.Reward_Item_AmountArray = new int[_len];
                        for(int i = 0; i < _len; i++)
                        {
                            _DBData.Reward_Item_AmountArray[i] = int.Parse(_array[i]);
                        }
                }
            }

            {
                // A NULL IsPopup column leaves the flag false.
                if( ! dataReader.IsDBNull(7) ) {
                    _DBData.IsPopup = dataReader.GetBoolean(7);
                }
            }

            {
                if( ! dataReader.IsDBNull(8) ) {
                    _DBData.IsTestData = dataReader.GetBoolean(8);
                }
            }

            return _DBData;
        }


        /// <summary>
        /// Resets both caches and the database handle so the next lookup calls InitDB and queries
        /// again.
        /// </summary>
        static public void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false nothing happens once ms_CashedDic exists, even if only GetAll(key)
        /// created it. Otherwise the state is cleared, the bytes are registered as this table's
        /// database, GetAll() fills both caches, and the database is disposed again.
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
                RsSqliteDBMgr.Instance.Log( "DBC_TutorialReward ResisterDB Failed!!!" );
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
