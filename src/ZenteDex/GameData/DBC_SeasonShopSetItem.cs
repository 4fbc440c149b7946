/*
 * Loads the SeasonShopSetItem SQLite table, whose rows link an ItemId to a SeasonSetId with test,
 * show and sort values, into static caches of DBC_SeasonShopSetItem objects. As in the other
 * tables, InitDB gets the database once, a SELECT is run, Create maps each row, and results are
 * kept both as a full list and as an index. The index is keyed by SetItemIndex, not SeasonSetId,
 * so collecting the items of one set means filtering GetAll().
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_SeasonShopSetItem : DBC_Base
	{
		public static string _ColumnNames = "SetItemIndex,SeasonSetId,ItemId,IsTestData,IsShow,SortIndex";
		public static string _QuotedTableName = "SeasonShopSetItem";
		public static string _KeyName = "SetItemIndex";

		/// <summary>
		/// Set on the first attempt even if GetDB returned null; only Clear lets the lookup run
		/// again.
		/// </summary>
		private static bool      	    ms_InitDB = false;
		private static RsSqliteDB 		ms_DB           		= null;
		private static List<DBC_SeasonShopSetItem>   ms_CashedList     = null;
		/// <summary>
		/// Maps SetItemIndex to its rows; an empty list records an index that was queried and not
		/// found.
		/// </summary>
		private static Dictionary<int, List<DBC_SeasonShopSetItem>> ms_CashedDic = null;
			
		/// <summary>
		/// 인덱스 값
		/// </summary>
		public int SetItemIndex { get; set; }
		/// <summary>
		/// 시즌 셋 아이디 인덱스
		/// </summary>
		public int SeasonSetId { get; set; }
		/// <summary>
		/// 아이템 아이디
		/// </summary>
		public int ItemId { get; set; }
		/// <summary>
		/// 배포 리스트에 포함되는지 테스트 데이터인지 여부
		/// </summary>
		public bool IsTestData { get; set; }
		/// <summary>
		/// 노출 가능 여부
		/// </summary>
		public bool IsShow { get; set; }
		/// <summary>
		/// 우선순위 낮을수록 가장 위에 보여진다.
		/// </summary>
		public int SortIndex { get; set; }

		/// <summary>
		/// Prints only the three ids; flags and SortIndex are omitted.
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_SeasonShopSetItem[";
			str += "SetItemIndex=" + SetItemIndex.ToString() + ", ";
			str += "SeasonSetId=" + SeasonSetId.ToString() + ", ";
			str += "ItemId=" + ItemId.ToString();
			str += "]";
			return str;
		}
			
		protected static void InitDB()
		{
			if (false == ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);

				ms_InitDB = true;

				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_SeasonShopSetItem:InitDB Failed!!!" );				
				}	
			}				
		}
			
		/// <summary>
		/// Returns the first row for the index, or null with an optional log when there is none or
		/// no database.
		/// </summary>
		public static DBC_SeasonShopSetItem GetData(int key_SetItemIndex, bool IsOutputLog = true)
		{						
			List<DBC_SeasonShopSetItem> listRowData = GetAll(key_SetItemIndex);

			if (null != listRowData && listRowData.Count > 0)
			{
				return listRowData[0];
			}		
			
			if (IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetItem::GetData(SetItemIndex={0})  Failed!!!", key_SetItemIndex));
			}

			return null;
		}
			
		public static List<DBC_SeasonShopSetItem> GetAll(int key_SetItemIndex)
		{
			if (null == ms_CashedDic)	
				ms_CashedDic = new Dictionary<int, List<DBC_SeasonShopSetItem>>();
								
			// An empty cached list counts as present, so a missing index is queried once per
			// Clear.
			if (false == ms_CashedDic.ContainsKey(key_SetItemIndex))
			{			
				InitDB();
	
				if (null != ms_DB)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_SetItemIndex));
					List<DBC_SeasonShopSetItem> listResult = ConvertToList( ms_DB.Execute(statement) );
					ms_CashedDic.Add(key_SetItemIndex, listResult);
					
					return listResult;
				}	
			}
			else
			{
				return ms_CashedDic[key_SetItemIndex];
			}						

			// Reached only when the key is uncached and no database exists; InitDB will not retry
			// before Clear, so nothing is cached.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetItem::GetAll(SetItemIndex={0})  Failed!!!", key_SetItemIndex));							

			return null;
		}			
		
		public static List<DBC_SeasonShopSetItem> GetAll()
		{			
			if (null == ms_CashedList)
			{			
				InitDB();
	
				if (null != ms_DB)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute(statement) );
					// Discards keyed entries gathered earlier and rebuilds the index from the full
					// list, grouping duplicates in read order.
					ms_CashedDic = new Dictionary<int, List<DBC_SeasonShopSetItem>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_SeasonShopSetItem dbcRow = ms_CashedList[i];

						if (null != dbcRow)
						{
							if (false == ms_CashedDic.ContainsKey(dbcRow.SetItemIndex))
								ms_CashedDic.Add(dbcRow.SetItemIndex, new List<DBC_SeasonShopSetItem>());
							ms_CashedDic[dbcRow.SetItemIndex].Add(dbcRow);
						}
					}
					
					return ms_CashedList;
				}	
			}
			else
			{
				return ms_CashedList;
			}									

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetItem::GetAll()"));

			return null;
		}			

		private static DBC_SeasonShopSetItem ConvertTo(IDataReader dataReader)
		{
			if (null == dataReader)
				return null;

			using (IDataReader r = dataReader)
			{
				if (true == r.Read())
				{
					return Create(r);
				}

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetItem::ConvertTo    Failed !!!"));
				return null;
			}
		}							

		private static List<DBC_SeasonShopSetItem> ConvertToList(IDataReader dataReader)
		{
			List<DBC_SeasonShopSetItem> listRowData = new List<DBC_SeasonShopSetItem>();
			
			if (null == dataReader)
				return listRowData;		

			using (IDataReader r = dataReader)
			{				
				while (r.Read())
				{
					listRowData.Add(Create(r));
				}
			}
			
			return listRowData;
		}	
			
		/// <summary>
		/// Column indexes follow _ColumnNames order; a NULL column leaves the field at 0 or false.
		/// </summary>
		private static DBC_SeasonShopSetItem Create(IDataReader dataReader)
		{
			DBC_SeasonShopSetItem rowData	= new DBC_SeasonShopSetItem();			
			
			if (false == dataReader.IsDBNull(0))
				rowData.SetItemIndex = dataReader.GetInt32( 0);		
			
			if (false == dataReader.IsDBNull(1))
				rowData.SeasonSetId = dataReader.GetInt32( 1);		
			
			if (false == dataReader.IsDBNull(2))
				rowData.ItemId = dataReader.GetInt32( 2);		
			
			if (false == dataReader.IsDBNull(3))
				rowData.IsTestData = dataReader.GetBoolean( 3);		
			
			if (false == dataReader.IsDBNull(4))
				rowData.IsShow = dataReader.GetBoolean( 4);		
			
			if (false == dataReader.IsDBNull(5))
				rowData.SortIndex = dataReader.GetInt32( 5);
			
			return rowData;
		}	
			
		/// <summary>
		/// Clears the cached stored table of all rows.
		/// </summary>
		public static void Clear()
		{
			// Dropping ms_DB and ms_InitDB makes the next lookup request the database from
			// RsSqliteDBMgr again.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// With force false the load is skipped as soon as ms_CashedDic exists, including after a
		/// single keyed lookup.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// 이미 캐싱되있으면 로딩하지 않는다.
			if (false == force &&
				null != ms_CashedDic)
				return;
			
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// 원격 파일을 로딩해서 캐쉬에 올린다.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{				
				// Fills the list and index while the registered database is open, so later lookups
				// of loaded rows are answered from memory after the final dispose.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_SeasonShopSetItem ResisterDB Failed!!!");				
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
