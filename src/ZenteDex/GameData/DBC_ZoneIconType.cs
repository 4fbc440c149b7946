/*
 * Reads ZoneIconType rows from a SQLite database obtained through RsSqliteDBMgr and keeps them in
 * static caches shared by all callers. GetData takes the first row from GetAll(key). GetAll(key)
 * queries by Value the first time a key is used and caches the list, while GetAll() reads the
 * whole table once and regroups it by Value. InitDB runs lazily before any query and looks the
 * database up only once. Clear resets every cache and the handle. LoadByEditor clears, registers a
 * byte image as the database, preloads all rows and then disposes the database.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using ZenteDex;

namespace ZenteDex.GameData
{
	public class DBC_ZoneIconType : DBC_Base
	{
		#region Init
		/// <summary>
		/// Column order sets the reader indexes Create uses: 0 Value, 1 AtlasType, 2
		/// IconSpriteName, 3 ZoneId.
		/// </summary>
		public static string _ColumnNames = "Value,AtlasType,IconSpriteName,ZoneId";
		public static string _QuotedTableName = "ZoneIconType";
		public static string _KeyName = "Value";
	
		public DBC_ZoneIconType()
		{
		}
	
		/// <summary>
		/// Set by the first InitDB even when no database is found, so later calls skip the lookup
		/// until Clear.
		/// </summary>
		static private bool				ms_InitDB;
		static private RsSqliteDB		ms_DB;
		static private List<DBC_ZoneIconType>	ms_CashedList;
		static private Dictionary<int, List<DBC_ZoneIconType>>	ms_CashedDic;
	
		#endregion
	
		#region MemberVar
		// Value
		public int Value { get; set; }
	
		// IconSpriteName
		public string IconSpriteName { get; set; }
	
		// ZoneId
		public int ZoneId { get; set; }
	
		#endregion
	
		#region OverrideFunction
		public override string ToString()
		{
			// Covers Value, AtlasType and IconSpriteName; ZoneId is left out, and a null name
			// leaves nothing before the closing bracket.
			string sRtn = "DBC_ZoneIconType[";
				sRtn += "Value="; sRtn += Value; sRtn += ", ";
				sRtn += "AtlasType="; sRtn += AtlasType; sRtn += ", ";
				sRtn += "IconSpriteName="; if(IconSpriteName!=null) {sRtn += IconSpriteName;} sRtn += "]";
			return sRtn;
		}
		#endregion
	
		#region Property
		/// <summary>
		/// Set by casting column 1's integer, so a number with no named enum member is kept as is.
		/// </summary>
		public Type_AtlasType	AtlasType;
		#endregion
	
		#region StaticFunction
		static protected void InitDB()
		{
			if(ms_InitDB)
				return;
	
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
			ms_InitDB = true;
			if(null == ms_DB)
			{
				RsSqliteDBMgr.Instance.Log("DBC_ZoneIconType:InitDB Failed!!!");
			}
		}
	
		/// <summary>
		/// Several rows may share a Value; only the first is returned.
		/// </summary>
		static public DBC_ZoneIconType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_ZoneIconType> lst = GetAll(key_Value);
			if(null != lst && lst.Count > 0)
			{
				return lst[0];
			}
	
			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneIconType::GetData(Value={0})  Failed!!!", key_Value));
			return null;
		}
	
		static public List<DBC_ZoneIconType> GetAll(int key_Value)
		{
			if(null == ms_CashedDic)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_ZoneIconType>>();
			}
			// Each key is queried once: a key with no rows is cached with an empty list and
			// answered from the cache after that.
			if(false == ms_CashedDic.ContainsKey(key_Value))
			{
				InitDB();
				if(null != ms_DB)
				{
					// Key 5, for example, gives the filter Value=5.
					string sqlStatement = 			RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName , key_Value ));
					List<DBC_ZoneIconType> rtnList = ConvertToList(ms_DB.Execute(sqlStatement));
					ms_CashedDic.Add(key_Value, rtnList);
					return rtnList;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
	
			// Reached only when there is no database; nothing is cached and InitDB won't look
			// again, so repeat calls end here until Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneIconType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
	
		static public List<DBC_ZoneIconType> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(null != ms_DB)
				{
					string sqlStatement = 			RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(sqlStatement));
					// Replaces any per-key lists cached before; Values 3, 3, 7 give key 3 with two
					// rows and key 7 with one.
					ms_CashedDic = new Dictionary<int, List<DBC_ZoneIconType>>();
					for(int i = 0 ; i < ms_CashedList.Count ; ++i)
					{
						DBC_ZoneIconType dataRow = ms_CashedList[i];
						if(null != dataRow)
						{
							if(false == ms_CashedDic.ContainsKey(dataRow.Value))
							{
								ms_CashedDic.Add(dataRow.Value, new List<DBC_ZoneIconType>());
							}
							ms_CashedDic[dataRow.Value].Add(dataRow);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
	
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneIconType::GetAll()"));
			return null;
		}
	
		static private DBC_ZoneIconType ConvertTo(IDataReader dataReader)
		{
			if(null == dataReader)
			{
				return null;
			}
	
			using(dataReader)
			{
				if( dataReader.Read() )
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneIconType::ConvertTo    Failed !!!"));
				return null;
			}
		}
	
		static private List<DBC_ZoneIconType> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ZoneIconType> rtnList = new List<DBC_ZoneIconType>();
			if(null == dataReader)
			{
				return rtnList;
			}
	
			using( dataReader )
			{
				while( dataReader.Read() )
				{
					rtnList.Add(Create(dataReader));
				}
			}
			return rtnList;
		}
	
		/// <summary>
		/// A NULL integer column keeps 0 and a NULL name becomes empty; row (5, 2, 'x', 10) gives
		/// Value 5, AtlasType cast from 2, IconSpriteName x, ZoneId 10.
		/// </summary>
		static private DBC_ZoneIconType Create(IDataReader dataReader)
		{
			DBC_ZoneIconType rtnData = new DBC_ZoneIconType();
	
			// Value
			if( !dataReader.IsDBNull(0) )
			{
				rtnData.Value = dataReader.GetInt32(0);
			}
			// AtlasType
			if( !dataReader.IsDBNull(1) )
			{
				rtnData.AtlasType	= (Type_AtlasType)dataReader.GetInt32(1);
			}
			// IconSpriteName
			if( dataReader.IsDBNull(2) )
			{
				rtnData.IconSpriteName = string.Empty;
			}
			else
			{
				rtnData.IconSpriteName = dataReader.GetString(2);
			}
			// ZoneId
			if( !dataReader.IsDBNull(3) )
			{
				rtnData.ZoneId = dataReader.GetInt32(3);
			}
			return rtnData;
		}
		
		static public void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		static public void LoadByEditor(byte[] bytes, bool force = true)
		{
			// Any dictionary, even one built by a few single-key lookups, stops a non-forced
			// reload.
			if(false == force)
			{
				if( ms_CashedDic != null)
				{
					return;
				}
			}
	
			Clear();
	
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Preloading lets keys present in the table be answered from the caches once the
				// database is disposed below.
				GetAll();
			}	
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_ZoneIconType ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	
		#endregion
	}

}
