/*
 * Reads rows of the AvatarInventoryExpandData SQLite table into objects keyed by AvatarId, and
 * keeps them in static caches shared by every caller. GetData takes the first row from GetAll(id),
 * which queries with a WHERE condition on a cache miss and caches the list it gets, even an empty
 * one. GetAll() loads every row and rebuilds the per-id dictionary from that full list. Create
 * maps columns by position and converts the price type column to the Ref_PriceType enum. Clear and
 * LoadByEditor reset the caches and reload them.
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
	/// DBC_AvatarInventoryExpandData 
    /// </summary>
	public class DBC_AvatarInventoryExpandData : DBC_Base
	{
	   #region TABLE_INFO
	    /// <summary>
	    /// Create reads these seven columns by ordinals 0 to 6, so the order here and in Create
	    /// must stay the same.
	    /// </summary>
	    public static string _ColumnNames      = "AvatarId,MaxCnt,BuyPriceType,BuyPriceValue,SlotDefaultName,IsTestData,IsShow";
        public static string _QuotedTableName  = "AvatarInventoryExpandData";
	    public static string _KeyName          = "AvatarId";
		#endregion //TABLE_INFO
	   #region PRIVATE_MEMBER
        /// <summary>
        /// Becomes true after the first GetDB attempt even on failure, so a failed attempt is not
        /// retried until Clear.
        /// </summary>
        private static bool                                                     ms_InitDB      = false;
		private static RsSqliteDB                                               ms_DB          = null;
        private static List<DBC_AvatarInventoryExpandData>                      ms_CashedList  = null;
        /// <summary>
        /// Maps an AvatarId to all of its rows, and an id with no rows maps to an empty list.
        /// </summary>
        private static Dictionary<int, List<DBC_AvatarInventoryExpandData>>     ms_CashedDic   = null;
		#endregion //PRIVATE_MEMBER
	   #region PUBLIC_MEMBER
        public int AvatarId { get; set;}
        public int MaxCnt { get; set;}
        /// <summary>
        /// A public field rather than a property, filled from an integer column.
        /// </summary>
        public Ref_PriceType BuyPriceType;
        public int BuyPriceValue { get; set;}
        public string SlotDefaultName { get; set;}
        public bool IsTestData { get; set;}
        public bool IsShow { get; set;}
		#endregion //PUBLIC_MEMBER
	   #region PUBLIC_METHOD
        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows AvatarId, MaxCnt and BuyPriceType only; for example
            // "DBC_AvatarInventoryExpandData[AvatarId=10, MaxCnt=3, BuyPriceType=" followed by the
            // enum's text and "]".
            String sRET = "DBC_AvatarInventoryExpandData["; 
            sRET += "AvatarId=";
            sRET += this.AvatarId.ToString();
            sRET += ", ";
            sRET += "MaxCnt=";
            sRET += this.MaxCnt.ToString();
            sRET += ", ";
            sRET += "BuyPriceType=";
            sRET += this.BuyPriceType.ToString();
            sRET += "]";
            return sRET;
        }
		#endregion //PUBLIC_METHOD
		#region PROTECTED_METHOD
        /// <summary>
        /// Gets the table's database once per Clear cycle, and leaves ms_DB null if the manager
        /// returns none.
        /// </summary>
        protected static void InitDB()
        {
            if( !ms_InitDB )
            {
                ms_DB           = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB       = true;
                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_AvatarInventoryExpandData:InitDB Failed!!!" );
                }
            }
        }
		#endregion //PROTECTED_METHOD
	   #region PUBLIC_STATIC_METHOD
        /// <summary>
        /// [GetData(int key_AvatarId, bool IsOutputLog = true)]データ取得
        /// </summary>
		public static DBC_AvatarInventoryExpandData GetData( int key_AvatarId, bool IsOutputLog = true )
        {
            // The first row in query order wins when an id has several rows. An empty or null
            // result gives null, which is logged unless IsOutputLog is false.
            List<DBC_AvatarInventoryExpandData> value = GetAll( key_AvatarId );
            if( value != null && value.Count > 0 )
            {
                return value[0];
            }
            if( IsOutputLog )
            {
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AvatarInventoryExpandData::GetData(AvatarId={0})  Failed!!!", key_AvatarId ) );
            }
		    return null;
        }
        /// <summary>
        /// 条件別検索
        /// </summary>
        public static List<DBC_AvatarInventoryExpandData> GetAll( int key_AvatarId )
        {
            if( ms_CashedDic == null )
            {
                ms_CashedDic = new Dictionary<int, List<DBC_AvatarInventoryExpandData>>();
            }
            // A cache hit returns the same list instance to every caller.
            if( !ms_CashedDic.ContainsKey( key_AvatarId ) )
            {
                InitDB();

                if( ms_DB != null )
                {
                    // For id 10 the condition passed is "AvatarId=10".
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_AvatarId ) );
                    List<DBC_AvatarInventoryExpandData> value = ConvertToList( ms_DB.Execute( query ) );
                    // Caching an empty list means an id that is not in the table is not queried
                    // again.
                    ms_CashedDic.Add( key_AvatarId, value );
                    return value;
                }
            }
            else{ return ms_CashedDic[key_AvatarId];             }
            // Reached only for an uncached id with no database, and it keeps failing until Clear,
            // because InitDB does not retry.
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AvatarInventoryExpandData::GetAll(AvatarId={0})  Failed!!!", key_AvatarId ) );
            return null;
        }
        /// <summary>
        /// 全検索
        /// </summary>
        public static List<DBC_AvatarInventoryExpandData> GetAll()
        {
            if( ms_CashedList == null )
            {
                InitDB();

                if( ms_DB != null )
                {
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    ms_CashedList = ConvertToList( ms_DB.Execute( query ) );
                    // Replaces any entries from keyed lookups with groups built from the full
                    // list: ids 10, 10 and 11 give {10:[row0,row1], 11:[row2]}.
                    ms_CashedDic = new Dictionary<int, List<DBC_AvatarInventoryExpandData>>();
                    for( int i = 0; i < ms_CashedList.Count; ++i )
                    {
                        DBC_AvatarInventoryExpandData cell = ms_CashedList[i];
                        if( cell == null ) { continue; }
                        if( !ms_CashedDic.ContainsKey( cell.AvatarId ) )
                        {
                            ms_CashedDic.Add( cell.AvatarId, new List<DBC_AvatarInventoryExpandData>() );
                        }
                        ms_CashedDic[cell.AvatarId].Add( cell );
                    }
                    return ms_CashedList;
                }
            }
            else{ return ms_CashedList;             }
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AvatarInventoryExpandData::GetAll()" ) );
            return null;
        }
        /// <summary>
        /// データ変換
        /// </summary>
        private static DBC_AvatarInventoryExpandData ConvertTo( IDataReader dataReader )
        {
            // Turns only the first row into an object and disposes the reader. With no row, it
            // logs and returns null.
            if( dataReader == null ) return null;
            using( dataReader )
            {
                if( dataReader.Read() )
                {
                    return Create( dataReader );
                }
            }
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AvatarInventoryExpandData::ConvertTo    Failed !!!" ) );
            return null;
        }
        /// <summary>
        /// データリスト変換
        /// </summary>
        private static List<DBC_AvatarInventoryExpandData> ConvertToList( IDataReader dataReader )
        {
            List<DBC_AvatarInventoryExpandData> dataList = new List<DBC_AvatarInventoryExpandData>();
            // A null reader gives an empty list rather than null.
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
        private static DBC_AvatarInventoryExpandData Create( IDataReader dataReader )
        {
            // NULL numeric and boolean columns keep 0 or false, and a NULL SlotDefaultName becomes
            // string.Empty.
            DBC_AvatarInventoryExpandData value = new DBC_AvatarInventoryExpandData();
            if (!dataReader.IsDBNull(0))  
            {
               value.AvatarId = dataReader.GetInt32( 0 );
            }
            if (!dataReader.IsDBNull(1))  
            {
               value.MaxCnt = dataReader.GetInt32( 1 );
            }
            if (!dataReader.IsDBNull(2))  
            {
                // The cast does no range check: a stored 9 that matches no member is kept as
                // (Ref_PriceType)9, and its ToString gives "9". A NULL column leaves the enum's
                // zero value.
                value.BuyPriceType = (Ref_PriceType)dataReader.GetInt32( 2 );
            }
            if (!dataReader.IsDBNull(3))  
            {
               value.BuyPriceValue = dataReader.GetInt32( 3 );
            }
            value.SlotDefaultName = (dataReader.IsDBNull(4)) ? string.Empty : dataReader.GetString( 4 );
            if (!dataReader.IsDBNull(5))  
            {
               value.IsTestData = dataReader.GetBoolean( 5 );
            }
            if (!dataReader.IsDBNull(6))  
            {
               value.IsShow = dataReader.GetBoolean( 6 );
            }
            return value;
        }
        /// <summary>
        /// Forces the next lookup to fetch the database again and re-query it.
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
            // With force false, any existing dictionary, even one filled by a single keyed lookup,
            // skips the reload.
            if( !force && ms_CashedDic != null )
            {
                return;
            }
            Clear();
            // Disposed before registering and again after GetAll(), so the loaded rows remain only
            // in the caches.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
            {
                // Populates both caches from the new bytes. On a failed registration they stay
                // null after Clear.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_AvatarInventoryExpandData ResisterDB Failed!!!" );
            }
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
		#endregion //PUBLIC_STATIC_METHOD
    }
}
