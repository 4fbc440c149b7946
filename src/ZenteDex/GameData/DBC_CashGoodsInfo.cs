/*
 * Loads cash goods rows from the database registered as "CashGoodsInfo" into DBC_CashGoodsInfo
 * objects. Each object links a CashId to an item ID, a market type and product IDs. Rows are
 * cached statically as a full list and as a CashId-keyed dictionary of row lists. Single lookups
 * go through GetAll(int), which queries and caches one key on a miss, while GetAll() reads the
 * table once and regroups the dictionary. InitDB must supply the handle first, Clear forces a
 * fresh fetch, and LoadByEditor loads a database from bytes and preloads it.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 캐시 상품 정보
	/// </summary>
	public class DBC_CashGoodsInfo : DBC_Base {
		
		/// <summary>
		/// True after the first InitDB call whether or not a handle came back; only Clear sets it
		/// false again.
		/// </summary>
		private static bool		ms_InitDB		= false;
		private static RsSqliteDB ms_DB			= null;
		
		private static List<DBC_CashGoodsInfo> ms_CashedList				= null;
		/// <summary>
		/// Maps CashId to its rows; an empty list records a key that was queried and not found.
		/// </summary>
		private static Dictionary<int, List<DBC_CashGoodsInfo>> ms_CashedDic	= null;
		
		/// <summary>
		/// The order here fixes the ordinals in Create, from 0 CashId to 7 IsUse.
		/// </summary>
		public static string	_ColumnNames	= "CashId,ItemId,MarketType,ProductId,ProductIdAdhoc,SaleGroup,IsTestData,IsUse";
		
		public static string	_QuotedTableName= "CashGoodsInfo";
		public static string	_KeyName		= "CashId";
		
		/// <summary>
		/// 인덱스
		/// </summary>
	 	public int CashId		{ get; set; }

		/// <summary>
		/// ItemDataTable연결ID
		/// </summary>
		public int ItemId		{ get; set; }

		/// <summary>
		/// Read from column 2 as an integer cast to Type_MarketType; NULL leaves its zero value.
		/// </summary>
		public Type_MarketType MarketType;
		
		/// <summary>
		/// 연동 ID
		/// </summary>
		public string ProductId		{ get; set; }
		public string ProductIdAdhoc		{ get; set; }
		public int SaleGroup		{ get; set; }
		public bool IsTestData		{ get; set; }
		public bool IsUse		{ get; set; }
		
		public override string ToString() 
		{
			string msg = "DBC_CashGoodsInfo["; 
			msg += "CashId=" + this.CashId.ToString() + ", ";
			msg += "ItemId=" + this.ItemId.ToString() + ", ";
			// Product IDs, sale group and flags are left out of this text.
			msg += "MarketType=" + this.MarketType.ToString();
			msg += "]"; 
			return msg;
		}

		protected static void InitDB() 
		{ 
			if (false == ms_InitDB) 
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				
				if (null == ms_DB) {
					RsSqliteDBMgr.Instance.Log("DBC_CashGoodsInfo:InitDB Failed!!!");
				}
			}
		}

		public static DBC_CashGoodsInfo GetData(int key_CashId, bool IsOutputLog = true) 
		{
			List<DBC_CashGoodsInfo> listValue =  GetAll(key_CashId);
			// The first row wins when several share a CashId.
			if(listValue != null && listValue.Count > 0)
				return listValue[0];

			if (IsOutputLog) 
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::GetData(CashId={0})  Failed!!!", key_CashId));

			return null;
		}

		public static List<DBC_CashGoodsInfo> GetAll(int key_CashId) 
		{
			if (null == ms_CashedDic) 
			{
				ms_CashedDic	= new Dictionary<int, List<DBC_CashGoodsInfo>>();
			}
		
			// Misses are cached even when the query returns nothing: CashId 900 absent from the
			// table stores an empty list, and no second query runs.
			if (false == ms_CashedDic.ContainsKey(key_CashId)) 
			{
				InitDB();
				
				if (null != ms_DB) {
					// For example, key 15 gives the condition "CashId=15".
					string statement = RsSqliteUtil.ToSelectStatement(
						_ColumnNames, 
						_QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_CashId)
						);
					
					List<DBC_CashGoodsInfo> listValue = ConvertToList( ms_DB.Execute(statement));
					
					ms_CashedDic.Add(key_CashId, listValue );
					
					return listValue;
				} 
			}
			else {
				return ms_CashedDic[key_CashId];
			}
		
			// Only reached without a handle; the key stays uncached, so the next call takes this
			// path again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::GetAll(CashId={0})  Failed!!!", key_CashId));
			return null;
		}
		
		public static List<DBC_CashGoodsInfo> GetAll() 
		{		
			if (null == ms_CashedList) 
			{
				InitDB();

				if (null != ms_DB) 
				{
					string statement = RsSqliteUtil.ToSelectStatement(
						_ColumnNames, 
						_QuotedTableName, 
						null
						);
					
					ms_CashedList = ConvertToList( ms_DB.Execute(statement));

					// Rebuilding the dictionary from the full list drops earlier per-key entries
					// and groups every row by CashId in read order.
					ms_CashedDic	= new Dictionary<int, List<DBC_CashGoodsInfo>>();

					for (int i = 0; i < ms_CashedList.Count; i++) 
					{
						DBC_CashGoodsInfo singleDBC = ms_CashedList[i];
						
						if (null != singleDBC) 
						{
							if (false == ms_CashedDic.ContainsKey(singleDBC.CashId)) 
							{
								ms_CashedDic.Add(singleDBC.CashId, new List<DBC_CashGoodsInfo>());
							}

							ms_CashedDic[singleDBC.CashId].Add(singleDBC);
						}
					}
					
					return ms_CashedList;
				} 
			}
			else {
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::GetAll()"));
 			return null;
		}

		private static DBC_CashGoodsInfo ConvertTo(	IDataReader dataReader ) {	
			// Reads only the first row; the reader is disposed either way.
			if (null == dataReader) return null;
			using (dataReader)
			{		
				if( dataReader.Read() )
					return Create( dataReader );
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::ConvertTo    Failed !!!"));
				return null;
			}
		}

		private static List<DBC_CashGoodsInfo> ConvertToList(	IDataReader dataReader ) {
			List<DBC_CashGoodsInfo> listResult = new List<DBC_CashGoodsInfo>();

			// A null reader gives an empty list, not null.
			if (null == dataReader) return listResult;
			using (dataReader)
			{		
				while( dataReader.Read() ) 
					listResult.Add( Create( dataReader ) );
			}

			return listResult;
		}

		private static DBC_CashGoodsInfo Create(	IDataReader dataReader )	{
			DBC_CashGoodsInfo new_DBC_CashGoodsInfo	= new DBC_CashGoodsInfo();
			
			// Ints, the enum and booleans stay 0 or false on NULL; the two product ID texts become
			// string.Empty.
			if(!dataReader.IsDBNull(0))
				new_DBC_CashGoodsInfo.CashId = dataReader.GetInt32(0);
			
			if(!dataReader.IsDBNull(1))
				new_DBC_CashGoodsInfo.ItemId = dataReader.GetInt32(1);
			
			if(!dataReader.IsDBNull(2))
				new_DBC_CashGoodsInfo.MarketType = (Type_MarketType)dataReader.GetInt32(2);
			
			if(dataReader.IsDBNull(3))
				new_DBC_CashGoodsInfo.ProductId = string.Empty;
			else
				new_DBC_CashGoodsInfo.ProductId = dataReader.GetString(3);
			
			if(dataReader.IsDBNull(4))
				new_DBC_CashGoodsInfo.ProductIdAdhoc = string.Empty;
			else
				new_DBC_CashGoodsInfo.ProductIdAdhoc = dataReader.GetString(4);
			
			if(!dataReader.IsDBNull(5))
				new_DBC_CashGoodsInfo.SaleGroup = dataReader.GetInt32(5);
			
			// A NULL IsTestData or IsUse reads as false.
			if(!dataReader.IsDBNull(6))
				new_DBC_CashGoodsInfo.IsTestData = dataReader.GetBoolean(6);
			
			if(!dataReader.IsDBNull(7))
				new_DBC_CashGoodsInfo.IsUse = dataReader.GetBoolean(7);
			

			return new_DBC_CashGoodsInfo;
		}
	
		/// <summary>
		/// Resets the flag too, so the next query calls GetDB again.
		/// </summary>
		public static void Clear() 
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing dictionary, even a partial one, skips the reload.
			if (force == false && ms_CashedDic != null)
				return;

			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Preloads both caches before the database is disposed below.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_CashGoodsInfo ResisterDB Failed!!!");
			}
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
