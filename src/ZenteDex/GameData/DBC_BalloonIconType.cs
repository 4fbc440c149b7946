/*
 * Reads the two-column BalloonIconType SQLite table into objects keyed by the integer Value, and
 * caches them in static fields shared by all callers. GetData returns the first row of
 * GetAll(value), which queries with a WHERE condition on a cache miss and caches the list, even an
 * empty one. GetAll() loads the whole table and regroups it by Value, replacing earlier keyed
 * entries. Clear resets the caches and the database handle, and LoadByEditor reloads them from a
 * byte array.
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
	/// DBC_BalloonIconType 
    /// </summary>
	public class DBC_BalloonIconType : DBC_Base
	{
	   #region TABLE_INFO
	    /// <summary>
	    /// Create reads Value at ordinal 0 and MediumIcon at ordinal 1, so this order must stay the
	    /// same.
	    /// </summary>
	    public static string _ColumnNames      = "Value,MediumIcon";
        public static string _QuotedTableName  = "BalloonIconType";
	    public static string _KeyName          = "Value";
		#endregion //TABLE_INFO
	   #region PRIVATE_MEMBER
        /// <summary>
        /// Set to true after the first GetDB attempt, successful or not, and reset only by Clear.
        /// </summary>
        private static bool                                            ms_InitDB      = false;
		private static RsSqliteDB                                      ms_DB          = null;
        private static List<DBC_BalloonIconType>                       ms_CashedList  = null;
        /// <summary>
        /// Maps a Value to its rows, and an empty list marks a value already looked up and not
        /// found.
        /// </summary>
        private static Dictionary<int, List<DBC_BalloonIconType>>      ms_CashedDic   = null;
		#endregion //PRIVATE_MEMBER
	   #region PUBLIC_MEMBER
        public int Value { get; set;}
        public string MediumIcon { get; set;}
		#endregion //PUBLIC_MEMBER
	   #region PUBLIC_METHOD
        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            String sRET = "DBC_BalloonIconType["; 
            // Output keeps a separator before the closing bracket: Value 3 with MediumIcon "icon"
            // gives "DBC_BalloonIconType[Value=3, MediumIcon=icon, ]".
            sRET += "Value=";
            sRET += this.Value.ToString();
            sRET += ", ";
            sRET += "MediumIcon=";
            if( MediumIcon != null )
			  sRET += MediumIcon;
            sRET += ", ";
            sRET += "]";
            return sRET;
        }
		#endregion //PUBLIC_METHOD
		#region PROTECTED_METHOD
        /// <summary>
        /// Fetches the database once per Clear cycle, and a null result leaves every uncached
        /// lookup failing.
        /// </summary>
        protected static void InitDB()
        {
            if( !ms_InitDB )
            {
                ms_DB           = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB       = true;
                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_BalloonIconType:InitDB Failed!!!" );
                }
            }
        }
		#endregion //PROTECTED_METHOD
	   #region PUBLIC_STATIC_METHOD
        /// <summary>
        /// [GetData(int key_Value, bool IsOutputLog = true)]データ取得
        /// </summary>
		public static DBC_BalloonIconType GetData( int key_Value, bool IsOutputLog = true )
        {
            // Returns the first row for the value, or null, which is logged unless IsOutputLog is
            // false.
            List<DBC_BalloonIconType> value = GetAll( key_Value );
            if( value != null && value.Count > 0 )
            {
                return value[0];
            }
            if( IsOutputLog )
            {
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::GetData(Value={0})  Failed!!!", key_Value ) );
            }
		    return null;
        }
        /// <summary>
        /// 条件別検索
        /// </summary>
        public static List<DBC_BalloonIconType> GetAll( int key_Value )
        {
            if( ms_CashedDic == null )
            {
                ms_CashedDic = new Dictionary<int, List<DBC_BalloonIconType>>();
            }
            // A cached list, possibly empty, is returned as the same instance to every caller.
            if( !ms_CashedDic.ContainsKey( key_Value ) )
            {
                InitDB();

                if( ms_DB != null )
                {
                    // For key -2 the condition passed is "Value=-2".
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_Value ) );
                    List<DBC_BalloonIconType> value = ConvertToList( ms_DB.Execute( query ) );
                    // Cached even when empty, so a missing value is queried only once.
                    ms_CashedDic.Add( key_Value, value );
                    return value;
                }
            }
            else{ return ms_CashedDic[key_Value];             }
            // Reached only for an uncached value with no database, and it keeps failing until
            // Clear.
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::GetAll(Value={0})  Failed!!!", key_Value ) );
            return null;
        }
        /// <summary>
        /// 全検索
        /// </summary>
        public static List<DBC_BalloonIconType> GetAll()
        {
            if( ms_CashedList == null )
            {
                InitDB();

                if( ms_DB != null )
                {
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    ms_CashedList = ConvertToList( ms_DB.Execute( query ) );
                    // Rebuilt from the full list: values 1, 1 and 2 give {1:[row0,row1],
                    // 2:[row2]}.
                    ms_CashedDic = new Dictionary<int, List<DBC_BalloonIconType>>();
                    for( int i = 0; i < ms_CashedList.Count; ++i )
                    {
                        DBC_BalloonIconType cell = ms_CashedList[i];
                        if( cell == null ) { continue; }
                        if( !ms_CashedDic.ContainsKey( cell.Value ) )
                        {
                            ms_CashedDic.Add( cell.Value, new List<DBC_BalloonIconType>() );
                        }
                        ms_CashedDic[cell.Value].Add( cell );
                    }
                    return ms_CashedList;
                }
            }
            else{ return ms_CashedList;             }
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::GetAll()" ) );
            return null;
        }
        /// <summary>
        /// データ変換
        /// </summary>
        private static DBC_BalloonIconType ConvertTo( IDataReader dataReader )
        {
            // Converts only the first row, always disposes the reader, and logs and returns null
            // when there is no row.
            if( dataReader == null ) return null;
            using( dataReader )
            {
                if( dataReader.Read() )
                {
                    return Create( dataReader );
                }
            }
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::ConvertTo    Failed !!!" ) );
            return null;
        }
        /// <summary>
        /// データリスト変換
        /// </summary>
        private static List<DBC_BalloonIconType> ConvertToList( IDataReader dataReader )
        {
            List<DBC_BalloonIconType> dataList = new List<DBC_BalloonIconType>();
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
        private static DBC_BalloonIconType Create( IDataReader dataReader )
        {
            // A NULL Value stays 0, and a NULL MediumIcon becomes string.Empty.
            DBC_BalloonIconType value = new DBC_BalloonIconType();
            if (!dataReader.IsDBNull(0))  
            {
               value.Value = dataReader.GetInt32( 0 );
            }
            value.MediumIcon = (dataReader.IsDBNull(1)) ? string.Empty : dataReader.GetString( 1 );
            return value;
        }
        /// <summary>
        /// The next lookup re-runs InitDB and re-queries the database.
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
            // With force false, any existing dictionary, even one left by a keyed lookup, skips
            // the reload.
            if( !force && ms_CashedDic != null )
            {
                return;
            }
            Clear();
            // The database is disposed before registering the bytes and again after GetAll(), so
            // the loaded rows are served only from the caches.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_BalloonIconType ResisterDB Failed!!!" );
            }
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
		#endregion //PUBLIC_STATIC_METHOD
    }
}
