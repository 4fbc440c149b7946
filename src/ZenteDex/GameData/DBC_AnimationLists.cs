/*
 * Loads rows of the AnimationLists SQLite table into DBC_AnimationLists objects keyed by animation
 * name, and caches them in static fields that every caller shares. A keyed lookup goes from
 * GetData to GetAll(name), which on a cache miss runs InitDB and a quoted WHERE query, then builds
 * objects through ConvertToList and Create. GetAll() reads the whole table once and regroups it by
 * name, replacing any dictionary that keyed lookups built. Create also splits two '|'-separated
 * columns into arrays. Clear resets all state, and LoadByEditor uses it to reload from a byte
 * array.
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
	/// DBC_AnimationLists 
    /// </summary>
	public class DBC_AnimationLists : DBC_Base
	{
	   #region TABLE_INFO
	    /// <summary>
	    /// The sixteen names here match ordinals 0 to 15 in Create, so any change to this list has
	    /// to be mirrored there.
	    /// </summary>
	    public static string _ColumnNames      = "AnimName,AnimLoopType,DefaultNextAnim,RndMinTime,RndMaxTime,RndAnimLists,AnimDesc,IsTestData,IsUse,ExistFrontAnim,ExistBackAnim,UseAnimationSkin,HairSkin,ClothesSkin,AttachedSkin,HideAccPartType";
        public static string _QuotedTableName  = "AnimationLists";
	    public static string _KeyName          = "AnimName";
		#endregion //TABLE_INFO
	   #region PRIVATE_MEMBER
        /// <summary>
        /// Set to true after the first GetDB attempt even if it failed, so no retry happens until
        /// Clear.
        /// </summary>
        private static bool                                         ms_InitDB      = false;
		private static RsSqliteDB                                   ms_DB          = null;
        private static List<DBC_AnimationLists>                     ms_CashedList  = null;
        /// <summary>
        /// Keyed by AnimName text. Rows whose AnimName is NULL end up under the empty string,
        /// because Create turns NULL into string.Empty.
        /// </summary>
        private static Dictionary<string, List<DBC_AnimationLists>> ms_CashedDic   = null;
		#endregion //PRIVATE_MEMBER
	   #region PUBLIC_MEMBER
        public string AnimName { get; set;}
        public bool AnimLoopType { get; set;}
        public string DefaultNextAnim { get; set;}
        public int RndMinTime { get; set;}
        public int RndMaxTime { get; set;}
        /// <summary>
        /// Stays the zero-length array when column 5 is NULL; otherwise it holds every
        /// '|'-separated part.
        /// </summary>
        public string[] RndAnimListsArray = new string[0]; //|区切り
        public string AnimDesc { get; set;}
        public bool IsTestData { get; set;}
        public bool IsUse { get; set;}
        public bool ExistFrontAnim { get; set;}
        public bool ExistBackAnim { get; set;}
        public bool UseAnimationSkin { get; set;}
        public string HairSkin { get; set;}
        public string ClothesSkin { get; set;}
        public string AttachedSkin { get; set;}
        /// <summary>
        /// Stays the zero-length array when column 15 is NULL; otherwise it holds the parsed
        /// integers.
        /// </summary>
        public int[] HideAccPartTypeArray = new int[0]; //|区切り
		#endregion //PUBLIC_MEMBER
	   #region PUBLIC_METHOD
        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows only AnimName, AnimLoopType and DefaultNextAnim; for example
            // "DBC_AnimationLists[AnimName=idle, AnimLoopType=True, DefaultNextAnim=]".
            String sRET = "DBC_AnimationLists["; 
            sRET += "AnimName=";
            if( AnimName != null )
			  sRET += AnimName;
            sRET += ", ";
            sRET += "AnimLoopType=";
            sRET += AnimLoopType.ToString();
            sRET += ", ";
            sRET += "DefaultNextAnim=";
            if( DefaultNextAnim != null )
			  sRET += DefaultNextAnim;
            sRET += "]";
            return sRET;
        }
		#endregion //PUBLIC_METHOD
		#region PROTECTED_METHOD
        /// <summary>
        /// Fetches the table's database at most once per Clear cycle, and leaves ms_DB null on
        /// failure.
        /// </summary>
        protected static void InitDB()
        {
            if( !ms_InitDB )
            {
                ms_DB           = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB       = true;
                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_AnimationLists:InitDB Failed!!!" );
                }
            }
        }
		#endregion //PROTECTED_METHOD
	   #region PUBLIC_STATIC_METHOD
        /// <summary>
        ///  データ取得
        /// <param name="IsOutputLog">Log出力するか</param>
        /// </summary>
		public static DBC_AnimationLists GetData( string key_AnimName, bool IsOutputLog = true )
        {
            // Takes the first row the query returned for the name. If there is none, it returns
            // null and logs unless IsOutputLog is false.
            List<DBC_AnimationLists> value = GetAll( key_AnimName );
            if( value != null && value.Count > 0 )
            {
                return value[0];
            }
            if( IsOutputLog )
            {
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::GetData(AnimName={0})  Failed!!!", key_AnimName ) );
            }
		    return null;
        }
        /// <summary>
        ///  データ全取得
        /// </summary>
        public static List<DBC_AnimationLists> GetAll( string key_AnimName )
        {
            if( ms_CashedDic == null )
            {
                ms_CashedDic = new Dictionary<string, List<DBC_AnimationLists>>();
            }
            // key_AnimName must not be null, because Dictionary.ContainsKey throws
            // ArgumentNullException for a null key. The cache compares names case-sensitively, so
            // "Run" and "run" are stored as separate entries.
            if( !ms_CashedDic.ContainsKey( key_AnimName ) )
            {
                InitDB();

                if( ms_DB != null )
                {
                    // Single quotes in the name are doubled so that the SQL string literal stays
                    // closed: it's becomes AnimName='it''s'.
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}='{1}'", _KeyName, key_AnimName.Replace( "'", "''" ) ) );
                    List<DBC_AnimationLists> value = ConvertToList( ms_DB.Execute( query ) );
                    // An empty result is cached too, so a name that is not in the table is queried
                    // only once.
                    ms_CashedDic.Add( key_AnimName, value );
                    return value;
                }
            }
            else{ return ms_CashedDic[key_AnimName];             }
            // Reached only for an uncached name with no database. Since InitDB will not retry,
            // this keeps failing until Clear.
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::GetAll(AnimName={0})  Failed!!!", key_AnimName ) );
            return null;
        }
        /// <summary>
        /// 全検索
        /// </summary>
        public static List<DBC_AnimationLists> GetAll()
        {
            if( ms_CashedList == null )
            {
                InitDB();

                if( ms_DB != null )
                {
                    string query = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    ms_CashedList = ConvertToList( ms_DB.Execute( query ) );
                    // Replaces any dictionary built by keyed lookups. Rows named "walk", "walk"
                    // and "run" become {"walk":[row0,row1], "run":[row2]}.
                    ms_CashedDic = new Dictionary<string, List<DBC_AnimationLists>>();
                    for( int i = 0; i < ms_CashedList.Count; ++i )
                    {
                        DBC_AnimationLists cell = ms_CashedList[i];
                        if( cell == null ) { continue; }
                        if( !ms_CashedDic.ContainsKey( cell.AnimName ) )
                        {
                            ms_CashedDic.Add( cell.AnimName, new List<DBC_AnimationLists>() );
                        }
                        ms_CashedDic[cell.AnimName].Add( cell );
                    }
                    return ms_CashedList;
                }
            }
            else{ return ms_CashedList;             }
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::GetAll()" ) );
            return null;
        }
        /// <summary>
        ///  データ変換
        /// </summary>
        private static DBC_AnimationLists ConvertTo( IDataReader dataReader )
        {
            // Reads only the first row, disposes the reader in every case, and logs and returns
            // null when there is no row.
            if( dataReader == null ) return null;
            using( dataReader )
            {
                if( dataReader.Read() )
                {
                    return Create( dataReader );
                }
            }
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::ConvertTo    Failed !!!" ) );
            return null;
        }
        /// <summary>
        ///  データリスト変換
        /// </summary>
        private static List<DBC_AnimationLists> ConvertToList( IDataReader dataReader )
        {
            List<DBC_AnimationLists> dataList = new List<DBC_AnimationLists>();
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
        ///  DataReader解析
        /// </summary>
        private static DBC_AnimationLists Create( IDataReader dataReader )
        {
            // NULL bool and int columns keep false and 0, and NULL string columns become
            // string.Empty.
            DBC_AnimationLists value = new DBC_AnimationLists();
            value.AnimName = (dataReader.IsDBNull(0)) ? string.Empty : dataReader.GetString( 0 );
            if (!dataReader.IsDBNull(1))  
            {
               value.AnimLoopType = dataReader.GetBoolean( 1 );
            }
            value.DefaultNextAnim = (dataReader.IsDBNull(2)) ? string.Empty : dataReader.GetString( 2 );
            if (!dataReader.IsDBNull(3))  
            {
               value.RndMinTime = dataReader.GetInt32( 3 );
            }
            if (!dataReader.IsDBNull(4))  
            {
               value.RndMaxTime = dataReader.GetInt32( 4 );
            }
            string RndAnimLists = string.Empty;
            if( dataReader.IsDBNull(5) )
            {
               RndAnimLists = string.Empty;
            }
            else
            {
               RndAnimLists = dataReader.GetString( 5 );
               // Split keeps empty parts: "a||b" gives {"a","","b"}, and a non-NULL empty string
               // gives a one-element array holding "".
               string[] split = RndAnimLists.Split( '|' );
               int bufCnt = split.Length;
               value.RndAnimListsArray = new System.String[bufCnt];
               for( int i = 0; i < bufCnt; ++i )
               {
                  var data = split[i];  
                  value.RndAnimListsArray[i] = data;
               }
            }
            value.AnimDesc = (dataReader.IsDBNull(6)) ? string.Empty : dataReader.GetString( 6 );
            if (!dataReader.IsDBNull(7))  
            {
               value.IsTestData = dataReader.GetBoolean( 7 );
            }
            if (!dataReader.IsDBNull(8))  
            {
               value.IsUse = dataReader.GetBoolean( 8 );
            }
            if (!dataReader.IsDBNull(9))  
            {
               value.ExistFrontAnim = dataReader.GetBoolean( 9 );
            }
            if (!dataReader.IsDBNull(10))  
            {
               value.ExistBackAnim = dataReader.GetBoolean( 10 );
            }
            if (!dataReader.IsDBNull(11))  
            {
               value.UseAnimationSkin = dataReader.GetBoolean( 11 );
            }
            value.HairSkin = (dataReader.IsDBNull(12)) ? string.Empty : dataReader.GetString( 12 );
            value.ClothesSkin = (dataReader.IsDBNull(13)) ? string.Empty : dataReader.GetString( 13 );
            value.AttachedSkin = (dataReader.IsDBNull(14)) ? string.Empty : dataReader.GetString( 14 );
            string HideAccPartType = string.Empty;
            if( dataReader.IsDBNull(15) )
            {
               HideAccPartType = string.Empty;
            }
            else
            {
               HideAccPartType = dataReader.GetString( 15 );
               // Unlike RndAnimListsArray, a non-NULL empty string here gives a zero-length array.
               string[] split = HideAccPartType.Split( new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries );
               int bufCnt = split.Length;
               value.HideAccPartTypeArray = new Int32[bufCnt];
               for( int i = 0; i < bufCnt; ++i )
               {
                  // Empty parts are skipped; int.Parse throws on any other part that is not an integer.
                  // "1|3" gives {1,3}.
                  value.HideAccPartTypeArray[i] = int.Parse(split[i]);
               }
            }
            return value;
        }
        /// <summary>
        /// The next lookup runs InitDB again and re-queries the database.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic  = null;
            ms_DB         = null;
            ms_InitDB     = false;
        }
        /// <summary>
        ///  Databaseのリソースを読み込み初期化(エディタ以外での使用不可)
        /// </summary>
        public static void LoadByEditor( byte[] bytes, bool force = true )
        {
            // With force false, any dictionary left by an earlier lookup, even a single keyed one,
            // makes this return without reloading.
            if( !force && ms_CashedDic != null )
            {
                return;
            }
            Clear();
            // The database is disposed before the bytes are registered and again after GetAll(),
            // so afterwards the rows are served only from the caches.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
            {
                // Fills both caches from the registered bytes. If registration fails, Clear has
                // already left both caches null.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_AnimationLists ResisterDB Failed!!!" );
            }
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
		#endregion //PUBLIC_STATIC_METHOD
    }
}
