/*
 * Loads minigame settings from the FishingData SQLite table into static caches keyed by
 * MinigameId. InitDB resolves the database handle once. GetAll() reads the whole table and groups
 * it by key, while GetAll(key) serves one key and runs a filtered query only while the full table
 * has not been loaded. Create maps each row onto an instance and splits the pipe-separated
 * RegenOrder column into an int array. Clear drops the caches, and LoadByEditor rebuilds them from
 * raw database bytes before releasing the database.
 */
using UnityEngine;
using System;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_FishingData : DBC_Base
	{
		//==================================================================================================
		// Initialize
		//==================================================================================================
		// features for DBMgr
		public static string _ColumnNames = "MinigameId,GameTime,RegenOrder,AttachedSkinName";
		public static string _QuotedTableName	= "FishingData";
		public static string _KeyName	= "MinigameId";

		// features for DB
		static private bool										ms_InitDB = false;
		/// <summary>
		/// Looked up once by InitDB. A null result stays in place until Clear resets ms_InitDB.
		/// </summary>
		static private RsSqliteDB								ms_DB = null;
		/// <summary>
		/// Non-null once GetAll() has succeeded. GetAll(key) takes that as proof that the
		/// dictionary holds every key present in the table.
		/// </summary>
		static private List<DBC_FishingData> ms_CashedList = null;
		/// <summary>
		/// Maps MinigameId to its rows. After a full load it also records empty lists for keys that
		/// the table lacks.
		/// </summary>
		static private Dictionary<int, List<DBC_FishingData>> ms_CashedDic = null;


		// features for Class
		public DBC_FishingData()
		{
		}

		//==================================================================================================
		// Property
		//==================================================================================================
		public int MinigameId
        {
            get;set;
        }

		public int GameTime
        {
            get;set;
        }

		/// <summary>
		/// Starts empty, so a NULL RegenOrder column gives a zero-length array instead of null.
		/// </summary>
		public int[] RegenOrderArray = new int[0];

		public string AttachedSkinName
        {
            get;set;
        }


		//==================================================================================================
		// override function.
		//==================================================================================================
		public override string ToString()
		{
			// RegenOrderArray is left out of the printed text.
			string retString = "DBC_FishingData[";
			retString += "MinigameId=";
			retString += MinigameId.ToString();
			retString += ", ";
			retString += "GameTime=";
			retString += GameTime.ToString();
			retString += ", ";
			retString += "AttachedSkinName=";
			if( AttachedSkinName != null )
			retString += AttachedSkinName;
			retString += "]";
			return retString;
		}


		protected static void InitDB()
		{
			if( ms_InitDB == false )
			{
				// The flag is set whatever the lookup returns, so a failure is not retried before
				// Clear.
				ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				
				ms_InitDB = true;

				if( ms_DB == null )
					RsSqliteDBMgr.Instance.Log("DBC_FishingData:InitDB Failed!!!");
			}
		}


		static public DBC_FishingData GetData( int key_MinigameId, bool IsOutputLog = true )
		{
			// With duplicate MinigameId rows, the first one read is returned. An empty or null
			// list logs (unless IsOutputLog is false) and returns null.
			List<DBC_FishingData> resultList = DBC_FishingData.GetAll( key_MinigameId );
			if( resultList != null && resultList.Count > 0 )
				return resultList[0];

			if( IsOutputLog == true )
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishingData::GetData(MinigameId={0})  Failed!!!", key_MinigameId) );

			return null;
		}


		static public List<DBC_FishingData> GetAll( int key_MinigameId )
		{
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FishingData>>();
			}

			if( ms_CashedDic.ContainsKey(key_MinigameId) == false )
			{
				// After a full load, a key missing from the dictionary has no rows, so an empty
				// list is cached and returned without a query. For example, if the table holds
				// MinigameId 1 and 2, GetAll(7) stores and returns an empty list under 7.
				if( ms_CashedList != null )
				{
					List<DBC_FishingData> emptyData = new List<DBC_FishingData>();
					ms_CashedDic.Add(key_MinigameId, emptyData);
					return emptyData;
				}
				InitDB();
				if( ms_DB != null )
				{
					// Reached only before any full load. The int key gives a condition such as
					// MinigameId=4.
					string strQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, DBC_FishingData._QuotedTableName,  string.Format("{0}={1}", _KeyName, key_MinigameId) );
					
					List<DBC_FishingData> retData = ConvertToList( ms_DB.Execute( strQuery ) );

					// Empty results are cached too, so a key with no rows is queried only once.
					ms_CashedDic.Add(key_MinigameId, retData);

					return retData;
				}
			}
			else
				return ms_CashedDic[key_MinigameId];

			// Reached when no database handle exists. Nothing is cached, so the next call goes
			// through the same checks.
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishingData::GetAll(MinigameId={0})  Failed!!!", key_MinigameId) );
			return null;
		}


		static public List<DBC_FishingData> GetAll()
		{
			// Reads the table at most once between Clear calls, then keeps returning the same list
			// instance.
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string strQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, DBC_FishingData._QuotedTableName, null );
					ms_CashedList = ConvertToList( ms_DB.Execute( strQuery ) );

					// Replaces any per-key results cached earlier. That is safe here because keys
					// that are still missing are answered by the empty-list branch in GetAll(key).
					ms_CashedDic = new Dictionary<int, List<DBC_FishingData>>();
					for(int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_FishingData item = ms_CashedList[i];
						if( item == null )	continue;
						if( ms_CashedDic.ContainsKey( item.MinigameId ) == false )
							ms_CashedDic.Add( item.MinigameId, new List<DBC_FishingData>() );
						// Rows sharing a MinigameId are kept in read order, and GetData takes the
						// first.
						ms_CashedDic[item.MinigameId].Add(item);
					}
	
					return ms_CashedList;
				}
			}
			else
				return ms_CashedList;

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishingData::GetAll()") );
			return null;
		}//public List<DBC_FishingData> GetAll()


		//==================================================================================================
		// @Local Private Function
		//==================================================================================================
		static private DBC_FishingData ConvertTo( IDataReader dataReader )
		{
			// Returns only the first row and disposes the reader. An empty result logs and returns
			// null.
			if( dataReader == null )
				return null;

			using ( dataReader )
			{
				if( dataReader.Read() == true )
					return DBC_FishingData.Create( dataReader );

				RsSqliteDBMgr.Instance.Log( string.Format("DBC_FishingData::ConvertTo    Failed !!!") );

				return null;
			}	
		}


		static private List<DBC_FishingData> ConvertToList( IDataReader dataReader )
		{
			List<DBC_FishingData> resultLst = new List<DBC_FishingData>();

			// A null reader becomes an empty list, which GetAll(key) then caches.
			if( dataReader == null )
				return resultLst;

			using ( dataReader )
			{
				while( dataReader.Read() == true )
					resultLst.Add( DBC_FishingData.Create( dataReader ) );
			}

			return resultLst;
		}//static private List<DBC_FishingData> ConvertToList( IDataReader dataReader )


		static private DBC_FishingData Create( IDataReader dataReader )
		{
            DBC_FishingData item = new DBC_FishingData();
			
			// Ordinals 0 to 3 follow the order of _ColumnNames, and a NULL integer column stays 0.
			if( dataReader.IsDBNull(0) == false ) item.MinigameId = dataReader.GetInt32(0);
			if( dataReader.IsDBNull(1) == false ) item.GameTime = dataReader.GetInt32(1);
			
			string value_2 = string.Empty;
			if( dataReader.IsDBNull(2) == true )
				value_2 = string.Empty;
			else
			{
				value_2 = dataReader.GetString(2);
				// RegenOrder is a '|' separated list; for example "2|1|3" becomes {2, 1, 3} with
				// the order kept. Each piece must parse as an int, otherwise int.Parse throws
				// FormatException and the load of the whole list stops.
				string[] value_2_x = value_2.Split('|');
				int value_2_xLen = value_2_x.Length;
				item.RegenOrderArray = new int[value_2_xLen];
				for( int value_2_xi=0; value_2_xi<value_2_xLen; value_2_xi++ )
				{
					item.RegenOrderArray[value_2_xi] = int.Parse(value_2_x[value_2_xi]);
				}
			}
			
			// NULL becomes string.Empty, so a loaded row never carries a null skin name.
			if( dataReader.IsDBNull(3) == true )
				item.AttachedSkinName = string.Empty;
			else
				item.AttachedSkinName = dataReader.GetString(3);
		
            return item;
		}//private DBC_FishingData Create( IDataReader dataReader )


		//==================================================================================================
		// @Cash Clear for Editor
		//==================================================================================================
		static public void Clear()
		{
			// Resetting ms_CashedList also turns off the empty-list shortcut in GetAll(key) until
			// the next full load.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}//public void Clear()

		/// <summary>
		/// With force false, an existing dictionary skips the reload, even one that only
		/// GetAll(key) created.
		/// </summary>
		static public void LoadByEditor(byte[] bytes, bool force = true)
		{
			// load once
			if( force == false && ms_CashedDic != null )
				return;

			// reload
			Clear();

			// Runs after Clear, so none of this class's fields point at the database that the new
			// bytes replace.
			RsSqliteDBMgr.Instance.DisposeDB( DBC_FishingData._QuotedTableName );

			// load
			if( RsSqliteDBMgr.Instance.ResisterDBFile( DBC_FishingData._QuotedTableName, bytes ) )
				DBC_FishingData.GetAll();
			else
				RsSqliteDBMgr.Instance.Log("DBC_FishingData ResisterDB Failed!!!");

			// Released after the full load; ms_DB keeps the disposed handle and ms_InitDB stays
			// true, so later cache misses are answered from the full list instead.
			RsSqliteDBMgr.Instance.DisposeDB( DBC_FishingData._QuotedTableName );
		}//static public void LoadByEditor(byte[] bytes, bool force = true)

	}//public class DBC_FishingData : DBC_Base
}//namespace ZenteDex.GameData
