/*
 * Loads fish definitions from the FishData SQLite table into static caches keyed by FishId. InitDB
 * resolves a database handle once. GetAll(key) memoizes filtered queries, and GetAll() reads the
 * whole table and regroups it by key. Create maps each row onto an instance: it casts two integer
 * columns to enums, turns NULL text into empty strings and splits two pipe-separated columns into
 * int arrays. Name picks one of three localized names for the current language, and Clear and
 * LoadByEditor reset the caches or reload them from raw database bytes.
 */
using UnityEngine;
using System;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_FishData : DBC_Base
	{
		//==================================================================================================
		// Initialize
		//==================================================================================================
		// features for DBMgr
		public static string _ColumnNames = "FishId,ObjType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Score,Speed,ZoneCount,ZoneSize,GroupValue,GroupRate";
		public static string _QuotedTableName	= "FishData";
		public static string _KeyName	= "FishId";

		// features for DB
		static private bool										ms_InitDB = false;
		/// <summary>
		/// Resolved once by InitDB. Because ms_InitDB turns true even when no database is found,
		/// the null result sticks until Clear.
		/// </summary>
		static private RsSqliteDB								ms_DB = null;
		/// <summary>
		/// Stays null until GetAll() succeeds. Afterwards the same list instance is returned to
		/// every caller, so changes made by one caller are seen by all.
		/// </summary>
		static private List<DBC_FishData> ms_CashedList = null;
		/// <summary>
		/// Maps FishId to its rows. GetAll(key) adds entries one at a time, and GetAll() replaces
		/// the whole dictionary.
		/// </summary>
		static private Dictionary<int, List<DBC_FishData>> ms_CashedDic = null;


		// features for Class
		public DBC_FishData()
		{
		}

		//==================================================================================================
		// Property
		//==================================================================================================
		public int FishId
        {
            get;set;
        }

		/// <summary>
		/// A public field rather than a property. Create casts the stored integer straight to the
		/// enum, so any integer in the table is accepted, and a NULL column leaves the enum's zero
		/// value.
		/// </summary>
		public Type_MinigameObjType ObjType;
		
		public string IconId
        {
            get;set;
        }

		/// <summary>
		/// Filled the same way as ObjType: a direct cast from the integer column, or the zero value
		/// when the column is NULL.
		/// </summary>
		public Type_AtlasType AtlasType;

		public string Name_Kor
        {
            get;set;
        }

		public string Name_Eng
        {
            get;set;
        }

		public string Name_Jpn
        {
            get;set;
        }

		public int Score
        {
            get;set;
        }

		public float Speed
        {
            get;set;
        }

		public int ZoneCount
        {
            get;set;
        }

		public int ZoneSize
        {
            get;set;
        }

		/// <summary>
		/// Both arrays start empty, so a row whose GroupValue or GroupRate column is NULL gives an
		/// array of length 0, not null.
		/// </summary>
		public int[] GroupValueArray = new int[0];
		public int[] GroupRateArray = new int[0];

		public string Name
        {
            get
            {
                // A language outside the three cases falls back to Name_Eng. Because Create stores
                // string.Empty for NULL names, a missing translation returns an empty string
                // instead of the English name.
                switch (RsLanguage.CurrentLanguage)
                {
                     case RsLanguage.eDefine._Kor:
                        return Name_Kor;
                    case RsLanguage.eDefine._Eng:
                        return Name_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return Name_Jpn;
                }

                return Name_Eng;
            }
        }


		//==================================================================================================
		// override function.
		//==================================================================================================
		public override string ToString()
		{
			string retString = "DBC_FishData[";
			retString += "FishId=";
			retString += FishId.ToString();
			retString += ", ";
			retString += "ObjType=";
			retString += ObjType.ToString();
			retString += ", ";
			retString += "IconId=";
			// IconId is appended only when it is not null. Rows built by Create always have a
			// string here, possibly empty.
			if( IconId != null )
			retString += IconId;
			retString += "]";
			return retString;
		}


		protected static void InitDB()
		{
			if( ms_InitDB == false )
			{
				// Called at most once between Clear calls, whether or not it finds a database.
				ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				
				ms_InitDB = true;

				if( ms_DB == null )
					RsSqliteDBMgr.Instance.Log("DBC_FishData:InitDB Failed!!!");
			}
		}


		static public DBC_FishData GetData( int key_FishId, bool IsOutputLog = true )
		{
			// Returns the first row of the key's list, so with duplicate FishId rows the one read
			// first wins. A null or empty list logs (unless IsOutputLog is false) and yields null.
			List<DBC_FishData> resultList = DBC_FishData.GetAll( key_FishId );
			if( resultList != null && resultList.Count > 0 )
				return resultList[0];

			if( IsOutputLog == true )
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishData::GetData(FishId={0})  Failed!!!", key_FishId) );

			return null;
		}


		static public List<DBC_FishData> GetAll( int key_FishId )
		{
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FishData>>();
			}

			// Both hits and empty results are cached, so each FishId reaches the database at most
			// once.
			if( ms_CashedDic.ContainsKey(key_FishId) == false )
			{
				InitDB();
				if( ms_DB != null )
				{
					// The int key is formatted into the condition. For example, FishId 12 gives
					// FishId=12.
					string strQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, DBC_FishData._QuotedTableName,  string.Format("{0}={1}", _KeyName, key_FishId) );
					
					List<DBC_FishData> retData = ConvertToList( ms_DB.Execute( strQuery ) );

					ms_CashedDic.Add(key_FishId, retData);

					return retData;
				}
			}
			else
				return ms_CashedDic[key_FishId];

			// Reached only when the key is uncached and there is no database handle. Nothing is
			// stored, so a later call tries again.
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishData::GetAll(FishId={0})  Failed!!!", key_FishId) );
			return null;
		}


		static public List<DBC_FishData> GetAll()
		{
			// After the first successful read, the cached list is returned without another query.
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string strQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, DBC_FishData._QuotedTableName, null );
					ms_CashedList = ConvertToList( ms_DB.Execute( strQuery ) );

					// A new dictionary is built, which drops per-key results cached earlier. A key
					// that has no rows is then queried again on its next lookup.
					ms_CashedDic = new Dictionary<int, List<DBC_FishData>>();
					for(int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_FishData item = ms_CashedList[i];
						if( item == null )	continue;
						if( ms_CashedDic.ContainsKey( item.FishId ) == false )
							ms_CashedDic.Add( item.FishId, new List<DBC_FishData>() );
						// Groups rows by FishId in read order. For example, rows 7, 9, 7 give a
						// two-item list under 7 and a one-item list under 9.
						ms_CashedDic[item.FishId].Add(item);
					}
	
					return ms_CashedList;
				}
			}
			else
				return ms_CashedList;

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishData::GetAll()") );
			return null;
		}//public List<DBC_FishData> GetAll()


		//==================================================================================================
		// @Local Private Function
		//==================================================================================================
		static private DBC_FishData ConvertTo( IDataReader dataReader )
		{
			// Reads just one row and disposes the reader. When there is no row it logs and returns
			// null.
			if( dataReader == null )
				return null;

			using ( dataReader )
			{
				if( dataReader.Read() == true )
					return DBC_FishData.Create( dataReader );

				RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishData::ConvertTo    Failed !!!") );

				return null;
			}	
		}


		static private List<DBC_FishData> ConvertToList( IDataReader dataReader )
		{
			List<DBC_FishData> resultLst = new List<DBC_FishData>();

			// A null reader gives an empty list, which callers then cache as "no rows".
			if( dataReader == null )
				return resultLst;

			using ( dataReader )
			{
				// The enclosing using disposes the reader when this loop ends.
				while( dataReader.Read() == true )
					resultLst.Add( DBC_FishData.Create( dataReader ) );
			}

			return resultLst;
		}//static private List<DBC_FishData> ConvertToList( IDataReader dataReader )


		static private DBC_FishData Create( IDataReader dataReader )
		{
            // Ordinals 0 to 12 must match the order of _ColumnNames. Changing one without the
            // other would read the wrong columns.
            DBC_FishData item = new DBC_FishData();
			
			if( dataReader.IsDBNull(0) == false ) item.FishId = dataReader.GetInt32(0);
			if( dataReader.IsDBNull(1) == false ) item.ObjType = (Type_MinigameObjType)dataReader.GetInt32(1);
			
			// Each text column gets string.Empty for NULL, so Name and ToString never see null
			// from a loaded row.
			if( dataReader.IsDBNull(2) == true )
				item.IconId = string.Empty;
			else
				item.IconId = dataReader.GetString(2);
			
			if( dataReader.IsDBNull(3) == false ) item.AtlasType = (Type_AtlasType)dataReader.GetInt32(3);
			
			if( dataReader.IsDBNull(4) == true )
				item.Name_Kor = string.Empty;
			else
				item.Name_Kor = dataReader.GetString(4);
			
			if( dataReader.IsDBNull(5) == true )
				item.Name_Eng = string.Empty;
			else
				item.Name_Eng = dataReader.GetString(5);
			
			if( dataReader.IsDBNull(6) == true )
				item.Name_Jpn = string.Empty;
			else
				item.Name_Jpn = dataReader.GetString(6);
			
			if( dataReader.IsDBNull(7) == false ) item.Score = dataReader.GetInt32(7);
			// Speed is read as a float. A NULL column leaves it at 0.
			if( dataReader.IsDBNull(8) == false ) item.Speed = dataReader.GetFloat(8);
			if( dataReader.IsDBNull(9) == false ) item.ZoneCount = dataReader.GetInt32(9);
			if( dataReader.IsDBNull(10) == false ) item.ZoneSize = dataReader.GetInt32(10);
			
			string value_11 = string.Empty;
			if( dataReader.IsDBNull(11) == true )
				value_11 = string.Empty;
			else
			{
				// GetString runs only for non-NULL cells. A NULL cell keeps the empty array set by
				// the field initializer.
				value_11 = dataReader.GetString(11);
				// The column is a '|' separated list of integers; for example "3|5|8" becomes {3,
				// 5, 8}. Each piece goes through int.Parse, so a non-numeric or empty piece throws
				// FormatException and stops the list load. A non-NULL empty cell splits into one
				// empty piece.
				string[] value_11_x = value_11.Split('|');
				int value_11_xLen = value_11_x.Length;
				// The array length is the piece count, so "4" gives a one-element array.
				item.GroupValueArray = new int[value_11_xLen];
				for( int value_11_xi=0; value_11_xi<value_11_xLen; value_11_xi++ )
				{
					item.GroupValueArray[value_11_xi] = int.Parse(value_11_x[value_11_xi]);
				}
			}
			
			string value_12 = string.Empty;
			if( dataReader.IsDBNull(12) == true )
				value_12 = string.Empty;
			else
			{
				// Parsed like GroupValue but independently, so each array takes its length from
				// its own column. For example, "50|50" gives {50, 50}.
				value_12 = dataReader.GetString(12);
				string[] value_12_x = value_12.Split('|');
				int value_12_xLen = value_12_x.Length;
				item.GroupRateArray = new int[value_12_xLen];
				for( int value_12_xi=0; value_12_xi<value_12_xLen; value_12_xi++ )
				{
					item.GroupRateArray[value_12_xi] = int.Parse(value_12_x[value_12_xi]);
				}
			}
		
            return item;
		}//private DBC_FishData Create( IDataReader dataReader )


		//==================================================================================================
		// @Cash Clear for Editor
		//==================================================================================================
		static public void Clear()
		{
			// Clearing the flag makes the next lookup ask the manager for the database again.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}//public void Clear()

		/// <summary>
		/// With force false, any existing dictionary (even one that GetAll(key) made for a single
		/// key) counts as loaded, so the reload is skipped.
		/// </summary>
		static public void LoadByEditor(byte[] bytes, bool force = true)
		{
			// load once
			if( force == false && ms_CashedDic != null )
				return;

			// reload
			Clear();

			// Runs after Clear, so no field of this class still holds the database being replaced.
			RsSqliteDBMgr.Instance.DisposeDB( DBC_FishData._QuotedTableName );

			// load
			if( RsSqliteDBMgr.Instance.ResisterDBFile( DBC_FishData._QuotedTableName, bytes ) )
				DBC_FishData.GetAll();
			else
				RsSqliteDBMgr.Instance.Log("DBC_FishData ResisterDB Failed!!!");

			// The rows stay available from the caches that the GetAll call above filled.
			RsSqliteDBMgr.Instance.DisposeDB( DBC_FishData._QuotedTableName );
		}//static public void LoadByEditor(byte[] bytes, bool force = true)

	}//public class DBC_FishData : DBC_Base
}//namespace ZenteDex.GameData
