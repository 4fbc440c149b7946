/*
 * Reads the FieldSpawnTileCoord SQLite table through RsSqliteDBMgr and keeps the rows in static
 * caches that every caller shares. InitDB resolves the database handle once. GetAll(key) runs one
 * filtered query per SpawnIndex and memoizes the result, while GetAll() reads the whole table once
 * and regroups it by key. Both routes turn reader rows into instances through ConvertToList and
 * Create, which depend on the column order in _ColumnNames. Clear drops all cached state, and
 * LoadByEditor registers a database from raw bytes, fills the caches and then releases that
 * database.
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Each instance holds one table row, and a NULL column leaves its property at the default of 0
	/// or false.
	/// </summary>
	public class DBC_FieldSpawnTileCoord : DBC_Base
	{
		//==================================================================================================
		// Initialize
		//==================================================================================================
		// features for DBMgr
		public static string _ColumnNames = "SpawnIndex,FromFieldId,ToFieldId,StartPosTileX,StartPosTileY,StartPosWidth,StartPosHeight,IsTestData";
		public static string _QuotedTableName	= "FieldSpawnTileCoord";
		/// <summary>
		/// GetAll(key) filters on this column, and the condition it builds never holds anything but
		/// this name and an int.
		/// </summary>
		public static string _KeyName	= "SpawnIndex";

		// features for DB
		static private bool										ms_InitDB = false;
		/// <summary>
		/// InitDB sets the flag even when the manager returns no database, so a failed lookup is
		/// not retried until Clear resets it.
		/// </summary>
		static private RsSqliteDB								ms_DB = null;
		/// <summary>
		/// Holds the full-table result and stays null until GetAll() succeeds. After that the same
		/// instance is handed out, so callers share the cached list and can change it.
		/// </summary>
		static private List<DBC_FieldSpawnTileCoord> ms_CashedList = null;
		/// <summary>
		/// Holds lists of rows per SpawnIndex. GetAll(key) fills it one key at a time, and GetAll()
		/// replaces it wholesale.
		/// </summary>
		static private Dictionary<int, List<DBC_FieldSpawnTileCoord>> ms_CashedDic = null;


		// features for Class
		public DBC_FieldSpawnTileCoord()
		{
		}

		//==================================================================================================
		// Property
		//==================================================================================================
		public int SpawnIndex
        {
            get;set;
        }

		public int FromFieldId
        {
            get;set;
        }

		public int ToFieldId
        {
            get;set;
        }

		public int StartPosTileX
        {
            get;set;
        }

		public int StartPosTileY
        {
            get;set;
        }

		public int StartPosWidth
        {
            get;set;
        }

		public int StartPosHeight
        {
            get;set;
        }

		public bool IsTestData
        {
            get;set;
        }


		//==================================================================================================
		// override function.
		//==================================================================================================
		public override string ToString()
		{
			// Only the key and the two field ids are printed. The tile rectangle and the test flag
			// are left out.
			string retString = "DBC_FieldSpawnTileCoord[";
			retString += "SpawnIndex=";
			retString += SpawnIndex.ToString();
			retString += ", ";
			retString += "FromFieldId=";
			retString += FromFieldId.ToString();
			retString += ", ";
			retString += "ToFieldId=";
			retString += ToFieldId.ToString();
			retString += "]";
			return retString;
		}


		protected static void InitDB()
		{
			if( ms_InitDB == false )
			{
				// The handle is fetched at most once between Clear calls. If it comes back null,
				// every later query path is skipped rather than asking the manager again.
				ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				
				ms_InitDB = true;

				if( ms_DB == null )
					RsSqliteDBMgr.Instance.Log("DBC_FieldSpawnTileCoord:InitDB Failed!!!");
			}
		}


		static public DBC_FieldSpawnTileCoord GetData( int key_SpawnIndex, bool IsOutputLog = true )
		{
			// Takes the first row of the per-key list, so when SpawnIndex repeats, the row read
			// first wins. An empty or null list logs (unless IsOutputLog is false) and yields
			// null.
			List<DBC_FieldSpawnTileCoord> resultList = DBC_FieldSpawnTileCoord.GetAll( key_SpawnIndex );
			if( resultList != null && resultList.Count > 0 )
				return resultList[0];

			if( IsOutputLog == true )
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_FieldSpawnTileCoord::GetData(SpawnIndex={0})  Failed!!!", key_SpawnIndex) );

			return null;
		}


		static public List<DBC_FieldSpawnTileCoord> GetAll( int key_SpawnIndex )
		{
			// Created lazily so that per-key lookups work before any full load.
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FieldSpawnTileCoord>>();
			}

			// An empty result is cached as well, so a SpawnIndex with no rows queries the database
			// only once.
			if( ms_CashedDic.ContainsKey(key_SpawnIndex) == false )
			{
				InitDB();
				if( ms_DB != null )
				{
					// The key is formatted as an int. For example, key 5 gives the condition
					// SpawnIndex=5.
					string strQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, DBC_FieldSpawnTileCoord._QuotedTableName,  string.Format("{0}={1}", _KeyName, key_SpawnIndex) );
					
					List<DBC_FieldSpawnTileCoord> retData = ConvertToList( ms_DB.Execute( strQuery ) );

					ms_CashedDic.Add(key_SpawnIndex, retData);

					return retData;
				}
			}
			else
				return ms_CashedDic[key_SpawnIndex];

			// Reached only on a cache miss with no database handle. Nothing is cached in that
			// case.
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_FieldSpawnTileCoord::GetAll(SpawnIndex={0})  Failed!!!", key_SpawnIndex) );
			return null;
		}


		static public List<DBC_FieldSpawnTileCoord> GetAll()
		{
			// The full table is read at most once between Clear calls, and later calls return the
			// same list.
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string strQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, DBC_FieldSpawnTileCoord._QuotedTableName, null );
					ms_CashedList = ConvertToList( ms_DB.Execute( strQuery ) );

					// Rebuilt from the full list, which discards per-key entries cached earlier,
					// including empty ones. A key that is absent from the table therefore misses
					// again and goes back to a filtered query.
					ms_CashedDic = new Dictionary<int, List<DBC_FieldSpawnTileCoord>>();
					for(int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_FieldSpawnTileCoord item = ms_CashedList[i];
						if( item == null )	continue;
						if( ms_CashedDic.ContainsKey( item.SpawnIndex ) == false )
							ms_CashedDic.Add( item.SpawnIndex, new List<DBC_FieldSpawnTileCoord>() );
						// Rows sharing a SpawnIndex are appended in read order. For example, two
						// rows with key 3 give ms_CashedDic[3] a two-item list, and GetData
						// returns the first of them.
						ms_CashedDic[item.SpawnIndex].Add(item);
					}
	
					return ms_CashedList;
				}
			}
			else
				return ms_CashedList;

			// Reached when no handle is available. ms_CashedList stays null, and since InitDB will
			// not look again, only Clear allows a retry.
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_FieldSpawnTileCoord::GetAll()") );
			return null;
		}//public List<DBC_FieldSpawnTileCoord> GetAll()


		//==================================================================================================
		// @Local Private Function
		//==================================================================================================
		static private DBC_FieldSpawnTileCoord ConvertTo( IDataReader dataReader )
		{
			// Reads only the first row and disposes the reader. If there are no rows, it logs and
			// returns null.
			if( dataReader == null )
				return null;

			using ( dataReader )
			{
				if( dataReader.Read() == true )
					return DBC_FieldSpawnTileCoord.Create( dataReader );

				RsSqliteDBMgr.Instance.Log( string.Format("DBC_FieldSpawnTileCoord::ConvertTo    Failed !!!") );

				return null;
			}	
		}


		static private List<DBC_FieldSpawnTileCoord> ConvertToList( IDataReader dataReader )
		{
			List<DBC_FieldSpawnTileCoord> resultLst = new List<DBC_FieldSpawnTileCoord>();

			// A null reader yields an empty list rather than null, so GetAll(key) caches an empty
			// result for that key.
			if( dataReader == null )
				return resultLst;

			// The using block disposes the reader once all rows have been read.
			using ( dataReader )
			{
				while( dataReader.Read() == true )
					resultLst.Add( DBC_FieldSpawnTileCoord.Create( dataReader ) );
			}

			return resultLst;
		}//static private List<DBC_FieldSpawnTileCoord> ConvertToList( IDataReader dataReader )


		static private DBC_FieldSpawnTileCoord Create( IDataReader dataReader )
		{
            // Ordinals 0 to 7 follow the order of _ColumnNames. Reordering that string without
            // changing these indices would read the wrong columns.
            DBC_FieldSpawnTileCoord item = new DBC_FieldSpawnTileCoord();
			
			if( dataReader.IsDBNull(0) == false ) item.SpawnIndex = dataReader.GetInt32(0);
			if( dataReader.IsDBNull(1) == false ) item.FromFieldId = dataReader.GetInt32(1);
			if( dataReader.IsDBNull(2) == false ) item.ToFieldId = dataReader.GetInt32(2);
			if( dataReader.IsDBNull(3) == false ) item.StartPosTileX = dataReader.GetInt32(3);
			if( dataReader.IsDBNull(4) == false ) item.StartPosTileY = dataReader.GetInt32(4);
			if( dataReader.IsDBNull(5) == false ) item.StartPosWidth = dataReader.GetInt32(5);
			if( dataReader.IsDBNull(6) == false ) item.StartPosHeight = dataReader.GetInt32(6);
			if( dataReader.IsDBNull(7) == false ) item.IsTestData = dataReader.GetBoolean(7);
			
            return item;
		}//private DBC_FieldSpawnTileCoord Create( IDataReader dataReader )


		//==================================================================================================
		// @Cash Clear for Editor
		//==================================================================================================
		static public void Clear()
		{
			// After this, the next lookup goes through InitDB again and asks the manager for a
			// fresh handle.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}//public void Clear()

		/// <summary>
		/// With force false, any existing dictionary counts as already loaded, even one that
		/// GetAll(key) created for a single key, and the reload is skipped.
		/// </summary>
		static public void LoadByEditor(byte[] bytes, bool force = true)
		{
			// load once
			if( force == false && ms_CashedDic != null )
				return;

			// reload
			Clear();

			// Runs after Clear, so no cached field of this class still refers to the database
			// being replaced.
			RsSqliteDBMgr.Instance.DisposeDB( DBC_FieldSpawnTileCoord._QuotedTableName );

			// load
			if( RsSqliteDBMgr.Instance.ResisterDBFile( DBC_FieldSpawnTileCoord._QuotedTableName, bytes ) )
				DBC_FieldSpawnTileCoord.GetAll();
			else
				RsSqliteDBMgr.Instance.Log("DBC_FieldSpawnTileCoord ResisterDB Failed!!!");

			// Once this runs, the rows remain available from ms_CashedList and ms_CashedDic, which
			// the GetAll call above filled.
			RsSqliteDBMgr.Instance.DisposeDB( DBC_FieldSpawnTileCoord._QuotedTableName );
		}//static public void LoadByEditor(byte[] bytes, bool force = true)

	}//public class DBC_FieldSpawnTileCoord : DBC_Base
}//namespace ZenteDex.GameData
