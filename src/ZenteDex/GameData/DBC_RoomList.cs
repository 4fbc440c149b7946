/*
 * Reads rows of the RoomList SQLite table into DBC_RoomList objects and keeps them in static
 * caches. Every lookup first calls InitDB, which asks RsSqliteDBMgr once for the table's database,
 * then builds a SELECT, turns each reader row into an object with Create, and stores the result.
 * GetAll() fills a full list and a RoomId index together, while GetAll(key) and GetData fill the
 * index one key at a time.
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_RoomList : DBC_Base
	{
		public static string _ColumnNames = "RoomId,Name_Kor,Name_Eng,Name_Jpn,PrefebName,BuyPriceType,BuyPriceValue";
		public static string _QuotedTableName = "RoomList";
		public static string _KeyName = "RoomId";

		/// <summary>
		/// Set to true after the first attempt even when GetDB returned null, so the database is
		/// looked up once per Clear.
		/// </summary>
		private static bool      	    ms_InitDB = false;
		private static RsSqliteDB 		ms_DB           		= null;
		private static List<DBC_RoomList>   ms_CashedList     = null;
		/// <summary>
		/// Maps a RoomId to every row with that id; an empty list records an id that was queried
		/// and had no rows.
		/// </summary>
		private static Dictionary<int, List<DBC_RoomList>> ms_CashedDic = null;
			
		/// <summary>
		/// 방 번호
		/// </summary>
		public int RoomId { get; set; }
		/// <summary>
		/// 방이름_한글
		/// </summary>
		public string Name_Kor { get; set; }
		/// <summary>
		/// 방이름_영어
		/// </summary>
		public string Name_Eng { get; set; }
		/// <summary>
		/// 방이름_일어
		/// </summary>
		public string Name_Jpn { get; set; }
		/// <summary>
		/// 프리팹 이름
		/// </summary>
		public string PrefebName { get; set; }
		/// <summary>
		/// 구매 가격 타입
		/// </summary>
		public Ref_PriceType BuyPriceType;
		/// <summary>
		/// 구매 가격 값
		/// </summary>
		public int BuyPriceValue { get; set; }

        /// <summary>
        /// Any other language falls back to Name_Eng; a NULL column gives an empty string.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Name_Kor;
                    case RsLanguage.eDefine._Eng: return Name_Eng;
                    case RsLanguage.eDefine._Jpn: return Name_Jpn;
                }
                return Name_Eng;
            }
        }

		public override string ToString()
		{
			string str = "DBC_RoomList[";
			str += "RoomId=" + RoomId.ToString() + ", ";
			str += "Name_Kor=";
			if (Name_Kor != null)
				str += Name_Kor;
			str += ", ";
			str += "Name_Eng=";
			if (Name_Eng != null)
				str += Name_Eng;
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
					RsSqliteDBMgr.Instance.Log("DBC_RoomList:InitDB Failed!!!" );				
				}	
			}				
		}
			
		/// <summary>
		/// Returns the first row for the id, or null when there is none or no database, logging
		/// unless IsOutputLog is false.
		/// </summary>
		public static DBC_RoomList GetData(int key_RoomId, bool IsOutputLog = true)
		{						
			List<DBC_RoomList> listRowData = GetAll(key_RoomId);

			if (null != listRowData && listRowData.Count > 0)
			{
				return listRowData[0];
			}		
			
			if (IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_RoomList::GetData(RoomId={0})  Failed!!!", key_RoomId));
			}

			return null;
		}
			
		public static List<DBC_RoomList> GetAll(int key_RoomId)
		{
			if (null == ms_CashedDic)	
				ms_CashedDic = new Dictionary<int, List<DBC_RoomList>>();
								
			// An empty cached list counts as present, so an id without rows is queried only once
			// until Clear.
			if (false == ms_CashedDic.ContainsKey(key_RoomId))
			{			
				InitDB();
	
				if (null != ms_DB)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_RoomId));
					List<DBC_RoomList> listResult = ConvertToList( ms_DB.Execute(statement) );
					ms_CashedDic.Add(key_RoomId, listResult);
					
					return listResult;
				}	
			}
			else
			{
				return ms_CashedDic[key_RoomId];
			}						

			// Reached when the key is uncached and InitDB found no database; InitDB does not look
			// again before Clear, so later uncached keys end here too.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_RoomList::GetAll(RoomId={0})  Failed!!!", key_RoomId));							

			return null;
		}			
		
		public static List<DBC_RoomList> GetAll()
		{			
			if (null == ms_CashedList)
			{			
				InitDB();
	
				if (null != ms_DB)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute(statement) );
					// Replaces any index from earlier keyed lookups and regroups every row by
					// RoomId in read order, so GetData returns the first row read for a repeated
					// id.
					ms_CashedDic = new Dictionary<int, List<DBC_RoomList>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_RoomList dbcRow = ms_CashedList[i];

						if (null != dbcRow)
						{
							if (false == ms_CashedDic.ContainsKey(dbcRow.RoomId))
								ms_CashedDic.Add(dbcRow.RoomId, new List<DBC_RoomList>());
							ms_CashedDic[dbcRow.RoomId].Add(dbcRow);
						}
					}
					
					return ms_CashedList;
				}	
			}
			else
			{
				return ms_CashedList;
			}									

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_RoomList::GetAll()"));

			return null;
		}			

		private static DBC_RoomList ConvertTo(IDataReader dataReader)
		{
			if (null == dataReader)
				return null;

			using (IDataReader r = dataReader)
			{
				if (true == r.Read())
				{
					return Create(r);
				}

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_RoomList::ConvertTo    Failed !!!"));
				return null;
			}
		}							

		/// <summary>
		/// A null reader yields an empty list, never null, so cache entries stay non-null.
		/// </summary>
		private static List<DBC_RoomList> ConvertToList(IDataReader dataReader)
		{
			List<DBC_RoomList> listRowData = new List<DBC_RoomList>();
			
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
		/// Reads by column position, so indexes must follow _ColumnNames; NULL text becomes an
		/// empty string and a NULL number stays 0.
		/// </summary>
		private static DBC_RoomList Create(IDataReader dataReader)
		{
			DBC_RoomList rowData	= new DBC_RoomList();			
			
			if (false == dataReader.IsDBNull(0))
				rowData.RoomId = dataReader.GetInt32( 0);		
			
			if (dataReader.IsDBNull(1))
				rowData.Name_Kor = string.Empty;
			else
				rowData.Name_Kor = dataReader.GetString( 1);		
			
			if (dataReader.IsDBNull(2))
				rowData.Name_Eng = string.Empty;
			else
				rowData.Name_Eng = dataReader.GetString( 2);		
			
			if (dataReader.IsDBNull(3))
				rowData.Name_Jpn = string.Empty;
			else
				rowData.Name_Jpn = dataReader.GetString( 3);		
			
			if (dataReader.IsDBNull(4))
				rowData.PrefebName = string.Empty;
			else
				rowData.PrefebName = dataReader.GetString( 4);		
			
			if (false == dataReader.IsDBNull(5))
				rowData.BuyPriceType = (Ref_PriceType)dataReader.GetInt32( 5);		
			
			if (false == dataReader.IsDBNull(6))
				rowData.BuyPriceValue = dataReader.GetInt32( 6);
			
			return rowData;
		}	
			
		/// <summary>
		/// Clears the cached stored table of all rows.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// With force false the load is skipped whenever ms_CashedDic exists, which is also true
		/// after a single keyed lookup.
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
				// Fills both caches while the registered database is open, so loaded ids are later
				// answered from memory after the dispose below.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_RoomList ResisterDB Failed!!!");				
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
