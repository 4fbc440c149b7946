/*
 * Reads rows of one SQLite table into typed objects and caches them in static fields. Lookups go
 * GetData to GetAll(key), which opens the table once through InitDB, runs a select, and turns each
 * row into an object with ConvertToList and Create. GetAll() loads the whole table and rebuilds
 * the per-key dictionary from it. Clear resets all static state. LoadByEditor registers a byte
 * array as the table, fills the caches with GetAll(), then disposes the table, so later reads come
 * from the caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Data;
using ZenteDex;

namespace ZenteDex.GameData
{
	public class DBC_MarketExpandData : DBC_Base
	{

		/// <summary>
		/// Create reads columns by index, so this order must match the indexes used there.
		/// </summary>
		public static string _ColumnNames 	= "MarketId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng,IsTestData";
		public static string _QuotedTableName	= "MarketExpandData";
		public static string _KeyName 		= "MarketId";

		/// <summary>
		/// Set after the first open attempt, even a failed one, so a missing table is not looked up
		/// again until Clear.
		/// </summary>
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;

		/// <summary>
		/// Whole-table cache from GetAll(); the dictionary maps a MarketId to every row with that
		/// id.
		/// </summary>
		static List<DBC_MarketExpandData> ms_CashedList;
		static Dictionary<int, List<DBC_MarketExpandData> > ms_CashedDic;

		public DBC_MarketExpandData() : base()
		{

		}

		public override string ToString()
		{
			string str = "DBC_MarketExpandData[";
			str += "MarketId=" + MarketId.ToString();
			str += ", ";
			str += "MaxCnt=" + MaxCnt.ToString();
			str += ", ";
			str += "AddCnt=" + AddCnt.ToString();
			str += "]";
			return str;
		}
		#region 변수
		///Market Expand (마켓 확장) 해금 조건 ID | RowID | 광고보기횟수 해금필요 광고 횟수 (총광고횟수) PK int
		public int MarketId { get ; set ; }

		///Max Count | 구매 가능한 횟수 int
		public int MaxCnt{ get ; set ; }

		///Add Mine Cnt | 추가되는 광산 수 int
		public int AddCnt{ get ; set ; }

		///Buy Price Type | 개별 구매 비용 종류 null
		public Ref_PriceType BuyPriceType ;

		///Buy Price Value | 개별 구매 비용량 int
		public int BuyPriceValue{ get ; set ; }

		///(결제비용, 아이템 갯수)
		public string BuyLabel_Kor{ get ; set ; }

		///(결제비용, 아이템 갯수)
		public string BuyLabel_Eng{ get ; set ; }

		///테스트 데이타 여부 | 데이타 테스트를 위하여 추가된 Row입니다. bool
		public bool IsTestData{ get ; set ; }

		///(결제비용, 아이템 갯수)
		public string BuyLabel
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						{
							return BuyLabel_Kor;
						}
					case RsLanguage.eDefine._Eng:
						{
							return BuyLabel_Eng;
						}
				}
				// Any language other than Korean or English gets the English label.
				return BuyLabel_Eng;
			}
		}
		#endregion // 변수		
		/////////////////////////////////////////////////////////////////////////
		#region Load
		/////////////////////////////////////////////////////////////////////////

		protected  static void InitDB()
		{
			if ( ms_InitDB == false )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				// Set before the null check, so a failed GetDB is not retried.
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_MarketExpandData:InitDB Failed!!!");
				}
			}
		}

		public static DBC_MarketExpandData GetData(int key_MarketId, bool IsOutputLog = true)
		{
			// Returns the first row for the key, or null when there are none or the table is
			// missing.
			List<DBC_MarketExpandData> listData = GetAll(key_MarketId);
			if(listData != null && listData.Count > 0)
			{
				return listData[0];
			}

			if(IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MarketExpandData::GetData(MarketId={0})  Failed!!!", key_MarketId));
			}
			return null;
		}

		public static List<DBC_MarketExpandData> GetAll(int key_MarketId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_MarketExpandData> >();
			}

			// Empty results are cached as well, so a missing id costs one query; e.g. GetAll(5)
			// with no rows stores an empty list, and a second call returns it without querying.
			if (ms_CashedDic.ContainsKey(key_MarketId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// The condition is built as text, e.g. "MarketId=5" for key 5.
					string szQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_MarketId));
					List<DBC_MarketExpandData> listData = DBC_MarketExpandData.ConvertToList(ms_DB.Execute(szQuery));

					ms_CashedDic.Add(key_MarketId, listData);
					return listData;
				}
			}
			else
			{
				return ms_CashedDic[key_MarketId];
			}

			// Reached only when the table could not be opened; nothing is cached, so the next call
			// takes this path again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MarketExpandData::GetAll(MarketId={0})  Failed!!!", key_MarketId));
			return null;
		}

		public static List<DBC_MarketExpandData> GetAll()
		{
			if (ms_CashedList == null)
			{				
				InitDB();
				if (ms_DB != null)
				{
					string szQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(szQuery));

					// Replaces any dictionary filled by GetAll(key), dropping those earlier
					// entries; rows that share a MarketId go into one list in read order.
					ms_CashedDic = new Dictionary<int, List<DBC_MarketExpandData> >();
					for (int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_MarketExpandData data = ms_CashedList[i];
						if(data != null)
						{
							if (ms_CashedDic.ContainsKey(data.MarketId) == false)
							{
								ms_CashedDic.Add(data.MarketId, new List<DBC_MarketExpandData>());
							}

							ms_CashedDic[data.MarketId].Add(data);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			// With no table, the list cache stays null, so the next call tries again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MarketExpandData::GetAll()"));
			return null;
		}

		static DBC_MarketExpandData ConvertTo(IDataReader dataReader)
		{		
			// Reads at most the first row; the reader is disposed whether or not a row exists.
			if (dataReader == null)
			return null;
			
			using(dataReader)
			{
				if (dataReader.Read())
				{
					return DBC_MarketExpandData.Create(dataReader);
				}
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MarketExpandData::ConvertTo    Failed !!!"));
				return null;
			}
		}

		static List<DBC_MarketExpandData> ConvertToList(IDataReader dataReader)
		{		
			List<DBC_MarketExpandData> listObj = new List<DBC_MarketExpandData>();
			
			// A null reader gives an empty list, not null.
			if (dataReader == null)
			return listObj;
			
			using(dataReader)
			{
				while (dataReader.Read())
				{
					listObj.Add(DBC_MarketExpandData.Create(dataReader));
				}
			}
			return listObj;
		}

		static DBC_MarketExpandData Create(IDataReader dataReader)
		{
			DBC_MarketExpandData newData = new DBC_MarketExpandData();

			// Null columns leave numeric and bool fields at their defaults, while string columns
			// below become empty strings, never null.
			if (!dataReader.IsDBNull(0))	//MarketId
			{
				newData.MarketId = dataReader.GetInt32(0);
			}

			if (!dataReader.IsDBNull(1))	//MaxCnt
			{
				newData.MaxCnt = dataReader.GetInt32(1);
			}

			if (!dataReader.IsDBNull(2))	//AddCnt
			{
				newData.AddCnt = dataReader.GetInt32(2);
			}

			if (!dataReader.IsDBNull(3))	//BuyPriceType
			{
				// The stored integer is cast straight to Ref_PriceType.
				newData.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(3);
			}

			if (!dataReader.IsDBNull(4))	//BuyPriceValue
			{
				newData.BuyPriceValue = dataReader.GetInt32(4);
			}

			if (dataReader.IsDBNull(5))	//BuyLabel_Kor
			{
				newData.BuyLabel_Kor = string.Empty;
			}
			else
			{
				newData.BuyLabel_Kor = dataReader.GetString(5);
			}

			if (dataReader.IsDBNull(6))	//BuyLabel_Eng
			{
				newData.BuyLabel_Eng = string.Empty;
			}
			else
			{
				newData.BuyLabel_Eng = dataReader.GetString(6);
			}

			if (!dataReader.IsDBNull(7))	//IsTestData
			{
				newData.IsTestData = dataReader.GetBoolean(7);
			}

			return newData;
		}

		/// <summary>
		/// 데이터가 삭제될 때와 같이 특정 시점에 DB를 비우기 위해 사용가능
		/// </summary>
		public static void Clear()
		{
			// The next lookup calls GetDB again because the flag is reset.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		#endregion // Load


		#region Loader/Save처리
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing per-key cache skips the reload.
			if(force == false && ms_CashedDic != null)
			{
			return;
			}

			Clear();
			
			// The old table is disposed first, so the new bytes replace it.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
			// Fills both caches while the table is registered, before the dispose that follows.
			GetAll();
			}
			else
			{
			RsSqliteDBMgr.Instance.Log("DBC_MarketExpandData ResisterDB Failed!!!");
			}
		    // SQlitDB본 삭제
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		#endregion // Loader/Save처리
	}
}
