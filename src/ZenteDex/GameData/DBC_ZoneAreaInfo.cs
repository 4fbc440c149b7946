/*
 * Loads zone area rows from a SQLite table into static caches. Each row holds an area id and kind,
 * a wall flag, start and end x and y values, and a placeable tile count. GetData and the GetAll
 * overloads fetch the table's database once through InitDB, query it, and build objects with
 * ConvertToList and Create. Because the key is ZoneId, several rows can share one key:
 * GetAll(zoneId) returns all of them and GetData only the first. Clear and LoadByEditor reset and
 * refill the shared state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData 
{
	[DBC_ClassAttribute]
	public class DBC_ZoneAreaInfo : DBC_Base
	{
		/// <summary>
		/// This order must match the positions 0 to 8 that Create reads.
		/// </summary>
		public static string _ColumnNames = "ZoneId,AreaId,AreaKind,IsWall,StartX,StartY,EndX,EndY,PlaceableTileCount";
		public static string _QuotedTableName = "ZoneAreaInfo";
		public static string _KeyName = "ZoneId";

        public DBC_ZoneAreaInfo()
		{
		}

		[DBC_FieldAttribute("존번호")]
		public int ZoneId { get; set; }
		[DBC_FieldAttribute("영역 고유번호")]
		public int AreaId { get; set; }
		[DBC_FieldAttribute("영역 종류")]
		public int AreaKind { get; set; }
		[DBC_FieldAttribute("벽인지 아닌지")]
		public bool IsWall { get; set; }
		[DBC_FieldAttribute("시작점 x")]
		public int StartX { get; set; }
		[DBC_FieldAttribute("시작점 y")]
		public int StartY { get; set; }
		[DBC_FieldAttribute("끝점 x")]
		public int EndX { get; set; }
		[DBC_FieldAttribute("끝점 y")]
		public int EndY { get; set; }
		[DBC_FieldAttribute("배치 가능 타일 개수")]
		public int PlaceableTileCount { get; set; }

		/// <summary>
		/// Only ZoneId, AreaId and AreaKind are shown, not the coordinates or counts.
		/// </summary>
		public override string ToString()
		{		
			string szInfo = "DBC_ZoneAreaInfo[";
			szInfo += "ZoneId=";
			szInfo += ZoneId.ToString();
			szInfo += ", ";
			szInfo += "AreaId=";
			szInfo += AreaId.ToString();
			szInfo += ", ";
			szInfo += "AreaKind=";
			szInfo += AreaKind.ToString();
			szInfo += "]";

			return szInfo;
		}
		
		/// <summary>
		/// Becomes true after the first GetDB call even when it returned null, so no second attempt
		/// happens until Clear.
		/// </summary>
		private static bool	ms_InitDB = false;
		private static RsSqliteDB	ms_DB = null;
		
		protected static void InitDB()
		{
			if ( ms_InitDB == false )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if ( ms_DB == null )
				{
					RsSqliteDBMgr.Instance.Log( "DBC_ZoneAreaInfo:InitDB Failed!!!" );
				}
			}
		}

		/// <summary>
		/// For a zone with several rows this yields only the first one read; GetAll(key) returns
		/// them all. IsOutputLog false silences this message, but GetAll still logs its own
		/// failure.
		/// </summary>
		public static DBC_ZoneAreaInfo GetData ( int key_ZoneId, bool IsOutputLog = true )
		{
            List< DBC_ZoneAreaInfo > result = GetAll( key_ZoneId );	
            if ( result != null && result.Count > 0 )
                return result[0];

			if ( IsOutputLog )
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneAreaInfo::GetData(ZoneId={0})  Failed!!!", key_ZoneId ) );

			return null;
		}

		private static List< DBC_ZoneAreaInfo >		ms_CashedList = null;
		private static Dictionary< int, List< DBC_ZoneAreaInfo > >	ms_CashedDic = null;

		/// <summary>
		/// A missed key runs a select with a where clause such as "ZoneId=12" and caches the
		/// resulting list, even when empty, so the zone is not queried again. With no database,
		/// nothing is cached, the failure is logged and null comes back.
		/// </summary>
		public static List< DBC_ZoneAreaInfo > GetAll( int key_ZoneId )
		{
			if ( ms_CashedDic == null )
				ms_CashedDic = new Dictionary<int, List< DBC_ZoneAreaInfo > >();

			if ( ms_CashedDic.ContainsKey(key_ZoneId) == false )
			{
				InitDB();
				if ( ms_DB != null )
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ZoneId) );
					List< DBC_ZoneAreaInfo > result = DBC_ZoneAreaInfo.ConvertToList( ms_DB.Execute(query) );	
					ms_CashedDic.Add( key_ZoneId,  result );
					return result;
				}
			}
			else
			{
				return ms_CashedDic[key_ZoneId];
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneAreaInfo::GetAll(ZoneId={0})  Failed!!!", key_ZoneId ) );
			return null; 
		}

		/// <summary>
		/// Filling the full list replaces the dictionary with one built from every row, grouping
		/// rows by ZoneId in read order. Zones not in the table then have no entry, and GetAll(key)
		/// would query for them.
		/// </summary>
		public static List< DBC_ZoneAreaInfo > GetAll( )
		{
			if ( ms_CashedList == null )
			{
				InitDB();
				if ( ms_DB != null )
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null );
					ms_CashedList = DBC_ZoneAreaInfo.ConvertToList( ms_DB.Execute(query) );	

					ms_CashedDic = new Dictionary<int, List< DBC_ZoneAreaInfo > >();
					for ( int i = 0; i < ms_CashedList.Count; ++i )
					{
						DBC_ZoneAreaInfo dbcData = ms_CashedList[i];
						if ( dbcData == null )
							continue;

						if ( ms_CashedDic.ContainsKey(dbcData.ZoneId) == false )
							ms_CashedDic.Add( dbcData.ZoneId, new List< DBC_ZoneAreaInfo >() );

						ms_CashedDic[dbcData.ZoneId].Add( dbcData );
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneAreaInfo::GetAll()" ) );
			return null; 
		}
		
		/// <summary>
		/// Builds from the first row only and disposes the reader; logs and returns null if there
		/// is no row.
		/// </summary>
		private static DBC_ZoneAreaInfo ConvertTo(IDataReader dataReader)
		{		
			if (dataReader == null)
				return null;
		
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);				
				}

				RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneAreaInfo::ConvertTo    Failed !!!" ) );
				return null;
			}	
		}

		/// <summary>
		/// Returns an empty list, never null, for a null reader; the reader is disposed once all
		/// rows are read.
		/// </summary>
		private static List< DBC_ZoneAreaInfo > ConvertToList(IDataReader dataReader)
		{		
			List< DBC_ZoneAreaInfo > DBC_ZoneAreaInfosList = new List< DBC_ZoneAreaInfo >();

			if (dataReader == null)
				return DBC_ZoneAreaInfosList;
		
			using (dataReader)
			{
				while (dataReader.Read())
				{
					DBC_ZoneAreaInfosList.Add(Create(dataReader));
				}
			}	

			return DBC_ZoneAreaInfosList;
		}
		
		/// <summary>
		/// Every column is optional: a null leaves 0 or false, so a missing coordinate reads as 0.
		/// </summary>
		private static DBC_ZoneAreaInfo Create(IDataReader dataReader)
		{
			DBC_ZoneAreaInfo dbcData = new DBC_ZoneAreaInfo();
			if (dataReader.IsDBNull(0) == false)
			 	dbcData.ZoneId = dataReader.GetInt32(0);
			if (dataReader.IsDBNull(1) == false)
			 	dbcData.AreaId = dataReader.GetInt32(1);
			if (dataReader.IsDBNull(2) == false)
			 	dbcData.AreaKind = dataReader.GetInt32(2);
			if (dataReader.IsDBNull(3) == false)
			 	dbcData.IsWall = dataReader.GetBoolean(3);
			if (dataReader.IsDBNull(4) == false)
			 	dbcData.StartX = dataReader.GetInt32(4);
			if (dataReader.IsDBNull(5) == false)
			 	dbcData.StartY = dataReader.GetInt32(5);
			if (dataReader.IsDBNull(6) == false)
			 	dbcData.EndX = dataReader.GetInt32(6);
			if (dataReader.IsDBNull(7) == false)
			 	dbcData.EndY = dataReader.GetInt32(7);
			if (dataReader.IsDBNull(8) == false)
			 	dbcData.PlaceableTileCount = dataReader.GetInt32(8);
			return dbcData;
		}
		
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false the call does nothing once the dictionary exists, even if only
		/// GetAll(key) created it. Otherwise it clears the caches, disposes the table's database,
		/// registers the bytes and loads all rows through GetAll. It disposes again regardless of
		/// the registration result, leaving the rows in the static caches.
		/// </summary>
		public static void LoadByEditor( byte[] bytes, bool force = true )
		{
			if ( force == false && ms_CashedDic != null )
				return;

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
			if ( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
				GetAll();
			else
				RsSqliteDBMgr.Instance.Log( "DBC_ZoneAreaInfo ResisterDB Failed!!!" );

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}

	}
}
