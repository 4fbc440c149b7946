/*
 * Reads rows of the AnimChangeList SQLite table into DBC_AnimChangeList objects and keeps them in
 * static caches that every caller shares. A keyed lookup runs GetData, then GetAll(key), then
 * InitDB, then a WHERE query through ConvertToList and Create, and the result list for that key is
 * cached after its first query. GetAll() loads the whole table once and rebuilds the per-key
 * dictionary from it, replacing any entries made by keyed lookups. Clear drops both caches and the
 * database handle, and LoadByEditor uses Clear to reload everything from a byte array.
 */
using ZenteDex;
using System.Collections.Generic;
using System;
using System.Text;
using System.Data;
using System.Security.Cryptography;
using UnityEngine;


namespace ZenteDex.GameData
{
    	/// <summary>
	/// DBC_AnimChangeList 
    /// </summary>
	public class DBC_AnimChangeList : DBC_Base
	{
	   #region TABLE_INFO
	    /// <summary>
	    /// Create reads columns by position in this order, so renaming or reordering a name here
	    /// means changing the ordinals in Create to match.
	    /// </summary>
	    public static string _ColumnNames      = "ACId,BeforeAnimName,CurrentAnimName,NextAnimName,IsTestData";
        public static string _QuotedTableName  = "AnimChangeList";
	    public static string _KeyName          = "ACId";
		#endregion //TABLE_INFO
	   #region PRIVATE_MEMBER
        /// <summary>
        /// Set to true after the first attempt whether or not GetDB succeeded, so a failed attempt
        /// is not retried until Clear resets it.
        /// </summary>
        private static bool                                        ms_InitDB      = false;
		private static RsSqliteDB                                  ms_DB          = null;
        /// <summary>
        /// Filled only by GetAll(), and null until that call succeeds.
        /// </summary>
        private static List<DBC_AnimChangeList>                    ms_CashedList  = null;
        /// <summary>
        /// Maps an ACId to every row with that id, kept as a list because the key is not assumed
        /// unique. An id with no rows is cached as an empty list, so it is not queried again.
        /// </summary>
        private static Dictionary<int, List<DBC_AnimChangeList>>   ms_CashedDic   = null;
		#endregion //PRIVATE_MEMBER
	   #region PUBLIC_MEMBER
        public int ACId { get; set;}
        public string BeforeAnimName { get; set;}
        public string CurrentAnimName { get; set;}
        public string NextAnimName { get; set;}
        public bool IsTestData { get; set;}
		#endregion //PUBLIC_MEMBER
	   #region PUBLIC_METHOD
        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Includes only ACId and the two anim names, and a null name adds nothing after its
            // "=". For example, id 4 with names "a" and "b" gives "DBC_AnimChangeList[ACId=4,
            // BeforeAnimName=a, CurrentAnimName=b]".
            String sRET = "DBC_AnimChangeList["; 
            sRET += "ACId=";
            sRET += this.ACId.ToString();
            sRET += ", ";
            sRET += "BeforeAnimName=";
            if( BeforeAnimName != null )
			  sRET += BeforeAnimName;
            sRET += ", ";
            sRET += "CurrentAnimName=";
            if( CurrentAnimName != null )
			  sRET += CurrentAnimName;
            sRET += "]";
            return sRET;
        }
		#endregion //PUBLIC_METHOD
		#region PROTECTED_METHOD
        /// <summary>
        /// Asks the manager for the table's database at most once per Clear cycle. If that fails,
        /// ms_DB stays null and every uncached lookup logs and returns null.
        /// </summary>
        protected static void InitDB()
        {
            if( !ms_InitDB )
            {
                ms_DB           = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB       = true;
                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_AnimChangeList:InitDB Failed!!!" );
                }
            }
        }
		#endregion //PROTECTED_METHOD
	   #region PUBLIC_STATIC_METHOD
        /// <summary>
        /// [GetData(int key_ACId, bool IsOutputLog = true)]データ取得
        /// </summary>
		public static DBC_AnimChangeList GetData( int key_ACId, bool IsOutputLog = true )
        {
            // Returns the first row in query order. With rows ACId 1, 1 and 2, GetData(1) gives
            // the first of the two id-1 rows. A null or empty result returns null, and the failure
            // is logged unless IsOutputLog is false.
            List<DBC_AnimChangeList> value = GetAll( key_ACId );
            if( value != null && value.Count > 0 )
            {
                return value[0];
            }
            if( IsOutputLog )
            {
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimChangeList::GetData(ACId={0})  Failed!!!", key_ACId ) );
            }
		    return null;
        }
        /// <summary>
        /// 条件別検索
        /// </summary>
        public static List<DBC_AnimChangeList> GetAll( int key_ACId )
        {
            if( ms_CashedDic == null )
            {
                ms_CashedDic = new Dictionary<int, List<DBC_AnimChangeList>>();
            }
            // A cache hit hands every caller the same list instance, so a change one caller makes
            // to that list is seen by all.
            if( !ms_CashedDic.ContainsKey( key_ACId ) )
            {
                InitDB();

                if( ms_DB != null )
                {
                    // For key 5 the condition passed is "ACId=5".
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_ACId ) );
                    List<DBC_AnimChangeList> value = ConvertToList( ms_DB.Execute( query ) );
                    // The list is cached even when the query found no rows.
                    ms_CashedDic.Add( key_ACId, value );
                    return value;
                }
            }
            else{ return ms_CashedDic[key_ACId];             }
            // Reached only for an uncached key with no database. Nothing is cached, but because
            // InitDB will not retry, later calls keep failing here until Clear.
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimChangeList::GetAll(ACId={0})  Failed!!!", key_ACId ) );
            return null;
        }
        /// <summary>
        /// 全検索
        /// </summary>
        public static List<DBC_AnimChangeList> GetAll()
        {
            if( ms_CashedList == null )
            {
                InitDB();

                if( ms_DB != null )
                {
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    ms_CashedList = ConvertToList( ms_DB.Execute( query ) );
                    // Rebuilt from scratch so that it mirrors the full list: rows with ACId 1, 1
                    // and 2 become {1:[row0,row1], 2:[row2]}.
                    ms_CashedDic = new Dictionary<int, List<DBC_AnimChangeList>>();
                    for( int i = 0; i < ms_CashedList.Count; ++i )
                    {
                        DBC_AnimChangeList cell = ms_CashedList[i];
                        if( cell == null ) { continue; }
                        if( !ms_CashedDic.ContainsKey( cell.ACId ) )
                        {
                            ms_CashedDic.Add( cell.ACId, new List<DBC_AnimChangeList>() );
                        }
                        ms_CashedDic[cell.ACId].Add( cell );
                    }
                    return ms_CashedList;
                }
            }
            else{ return ms_CashedList;             }
            // Reached only when no full list is cached and no database is available, so
            // ms_CashedList stays null.
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimChangeList::GetAll()" ) );
            return null;
        }
        /// <summary>
        /// データ変換
        /// </summary>
        private static DBC_AnimChangeList ConvertTo( IDataReader dataReader )
        {
            // Reads only the first row and disposes the reader either way. If there is no row, it
            // logs and returns null.
            if( dataReader == null ) return null;
            using( dataReader )
            {
                if( dataReader.Read() )
                {
                    return Create( dataReader );
                }
            }
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimChangeList::ConvertTo    Failed !!!" ) );
            return null;
        }
        /// <summary>
        /// データリスト変換
        /// </summary>
        private static List<DBC_AnimChangeList> ConvertToList( IDataReader dataReader )
        {
            List<DBC_AnimChangeList> dataList = new List<DBC_AnimChangeList>();
            // A null reader yields an empty list rather than null, so GetAll(key) always returns a
            // list whenever a database is present.
            if( dataReader == null ) return dataList;
            using( dataReader )
            {
                while( dataReader.Read() )
                {
                    dataList.Add( Create( dataReader ) );
                }
            }
            return dataList;
        }
        /// <summary>
        /// DataReader解析
        /// </summary>
        private static DBC_AnimChangeList Create( IDataReader dataReader )
        {
            // A NULL integer or boolean column leaves the default 0 or false, and a NULL string
            // column becomes string.Empty, never null.
            DBC_AnimChangeList value = new DBC_AnimChangeList();
            if (!dataReader.IsDBNull(0))  
            {
               value.ACId = dataReader.GetInt32( 0 );
            }
            value.BeforeAnimName = (dataReader.IsDBNull(1)) ? string.Empty : dataReader.GetString( 1 );
            value.CurrentAnimName = (dataReader.IsDBNull(2)) ? string.Empty : dataReader.GetString( 2 );
            value.NextAnimName = (dataReader.IsDBNull(3)) ? string.Empty : dataReader.GetString( 3 );
            if (!dataReader.IsDBNull(4))  
            {
               value.IsTestData = dataReader.GetBoolean( 4 );
            }
            return value;
        }
        /// <summary>
        /// After this call, the next lookup runs InitDB again and refills the caches from the
        /// database.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic  = null;
            ms_DB         = null;
            ms_InitDB     = false;
        }
        /// <summary>
        /// Databaseのリソースを読み込み初期化(エディタ以外での使用不可)
        /// </summary>
        public static void LoadByEditor( byte[] bytes, bool force = true )
        {
            // With force false, any existing dictionary skips the reload, even one that holds only
            // keyed lookups.
            if( !force && ms_CashedDic != null )
            {
                return;
            }
            Clear();
            // The table's database is disposed both before the bytes are registered and after
            // GetAll() runs, so the loaded rows stay available only through the caches.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
            {
                // Fills ms_CashedList and ms_CashedDic from the newly registered bytes. A failed
                // registration leaves both null after Clear.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_AnimChangeList ResisterDB Failed!!!" );
            }
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
		#endregion //PUBLIC_STATIC_METHOD
    }
}
