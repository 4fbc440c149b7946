/*
 * Reads rows of one SQLite table into objects and keeps them in static caches. GetAll(key) builds
 * a SELECT filtered on ItemId and runs it on a handle that InitDB opens lazily. Rows are converted
 * through ConvertToList and Create, and each key's list is cached. GetAll() loads the whole table
 * once and rebuilds the per-key dictionary from it, and GetData returns the first row for a key.
 * Clear drops the caches and the handle, and LoadByEditor registers table bytes, preloads
 * everything through GetAll(), then disposes the database.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace ZenteDex.GameData {
	public class DBC_ExchangeItemData : DBC_Base {
		// ---------------- Members
		public int ItemId { get; set; }
		public Ref_PriceType ExchangePriceType;
		public int ExchangePriceValue { get; set; }
		/// <summary>
		/// Each array field starts empty. Create replaces it only when its column is non-NULL, so a
		/// NULL column leaves an empty array rather than null.
		/// </summary>
		public int[] RewItemIdArray   = new int[]{  };
		public int[] RewItemValueArray   = new int[]{  };
		public int RareItemCnt { get; set; }
		public int[] RareItemIdArray   = new int[]{  };
		public int[] RareItemValueArray   = new int[]{  };
		public int[] RareItemRateArray   = new int[]{  };
		public int RareItemRateMax { get; set; }
		public bool[] RareItemUIShowArray   = new bool[]{  };
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }

		// ---------------- Methods
		public override string ToString() {
			// Only the key, price type and price value are printed; the array and flag fields are
			// left out.
			string __st = "DBC_ExchangeItemData[" ;
			__st += "ItemId" + "=";
			__st += ItemId.ToString();
			__st += ", " ;
			__st += "ExchangePriceType" + "=";
			__st += ExchangePriceType.ToString();
			__st += ", " ;
			__st += "ExchangePriceValue" + "=";
			__st += ExchangePriceValue.ToString();
			__st += "]";
			return __st;
		}

		// ---------------- Static Members
		public static string _ColumnNames = "ItemId,ExchangePriceType,ExchangePriceValue,RewItemId,RewItemValue,RareItemCnt,RareItemId,RareItemValue,RareItemRate,RareItemRateMax,RareItemUIShow,IsTestData,IsShow";
		/// <summary>
		/// The table name is also the key handed to the database manager by InitDB and
		/// LoadByEditor.
		/// </summary>
		public static string _QuotedTableName = "ExchangeItemData";
		public static string _KeyName = "ItemId";

		// ---------------- Static method
		protected static bool ms_InitDB=false;
		protected static RsSqliteDB ms_DB=null;
		/// <summary>
		/// ms_InitDB is set even when GetDB returns null, so a failed lookup is not retried until
		/// Clear resets the flag. Until then every uncached query logs a failure and returns null.
		/// </summary>
		static protected void InitDB() {
			if (!ms_InitDB){
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) {
					RsSqliteDBMgr.Instance.Log("DBC_ExchangeItemData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Null (no database) and an empty list are both treated as a miss and return null, logging
		/// unless IsOutputLog is false. When several rows share an ItemId, only the first in read
		/// order is returned.
		/// </summary>
		static public DBC_ExchangeItemData GetData(int key_ItemId, bool IsOutputLog=true) {
			List<DBC_ExchangeItemData> rtn_list = GetAll(key_ItemId);
			if(rtn_list != null && rtn_list.Count > 0) {
				return rtn_list[0];
			}
			if(IsOutputLog){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ExchangeItemData::GetData(ItemId={0})  Failed!!!", key_ItemId));
			}
			return null;
		}

		// Cache---------------------------------
		static private List<DBC_ExchangeItemData> ms_CashedList = null;
		static private Dictionary<int, List<DBC_ExchangeItemData>> ms_CashedDic = null;

		// Get query-------------------
		static public List<DBC_ExchangeItemData> GetAll(int key_ItemId) {
			// GetAll() may replace this dictionary wholesale with one built from the full table.
			if (ms_CashedDic == null){
				ms_CashedDic = new Dictionary<int, List<DBC_ExchangeItemData>>();
			}
			// A key with no matching rows caches an empty list, so repeated misses do not query
			// again.
			if (ms_CashedDic.ContainsKey(key_ItemId) == false){
				// Connect
				InitDB();
				if (ms_DB != null) {
					// For key 5 the filter text is "ItemId=5", with the integer formatted straight
					// into the SQL.
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,
					                                                           String.Format("{0}={1}", _KeyName, key_ItemId));

					// Execute & convert
					List<DBC_ExchangeItemData> rtn_list = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_ItemId, rtn_list);
					return rtn_list;
				}
			} else { return ms_CashedDic[key_ItemId]; }
			// Reached only when the key is uncached and no database handle exists. Nothing is
			// cached here, so the call can succeed after Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ExchangeItemData::GetAll(ItemId={0})  Failed!!!", key_ItemId));
			return null;
		}
		
		// Get All query
		static public List<DBC_ExchangeItemData> GetAll() {
			// Once the full list is cached, it is returned as is with no requery.
			if (ms_CashedList == null){
				// Connect
				InitDB();
				if (ms_DB != null) {
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,
					                                                           null);
					                                                                   
					// Execute & convert
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Any dictionary built by earlier per-key queries is discarded. Rows sharing
					// an ItemId are grouped in read order, so two rows with ItemId 7 give a
					// two-element list under key 7.
					ms_CashedDic = new Dictionary<int, List<DBC_ExchangeItemData>>();
					for (int i=0; i<ms_CashedList.Count; i++){
						DBC_ExchangeItemData rec = ms_CashedList[i];
						if (rec != null) {
							if (ms_CashedDic.ContainsKey(rec.ItemId) == false){
								ms_CashedDic.Add(rec.ItemId, new List<DBC_ExchangeItemData>());
							}
							ms_CashedDic[rec.ItemId].Add(rec);
						}
					}
					return ms_CashedList;
				}
			} else { return ms_CashedList; }
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ExchangeItemData::GetAll()" ));
			return null;
		}
		
		// type conversion part.
		static private DBC_ExchangeItemData ConvertTo(IDataReader dataReader) {
			if (dataReader == null) return null;
			using (dataReader) {
				if (dataReader.Read()) {
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ExchangeItemData::ConvertTo    Failed !!!"));
				return null;
			}
		}
		
		/// <summary>
		/// A null reader yields an empty list rather than null, so GetAll(key) caches an empty
		/// entry in that case.
		/// </summary>
		static private List<DBC_ExchangeItemData> ConvertToList(IDataReader dataReader) {
			List<DBC_ExchangeItemData> rtn_list = new List<DBC_ExchangeItemData>();
			if (dataReader == null) return rtn_list;
			using (dataReader) {
				while (dataReader.Read()) {
					rtn_list.Add(Create(dataReader));
				}
			}
			return rtn_list;
		}
		
		/// <summary>
		/// The column indexes match the order in _ColumnNames, so editing that string means
		/// updating every index here. NULL scalar columns keep their defaults: 0, false, or the
		/// enum value 0.
		/// </summary>
		static private DBC_ExchangeItemData Create(IDataReader dataReader) {
			DBC_ExchangeItemData item = new DBC_ExchangeItemData();
			// setting
			if (dataReader.IsDBNull(0) == false) { item.ItemId = dataReader.GetInt32(0); }
			if (dataReader.IsDBNull(1) == false) { item.ExchangePriceType = (Ref_PriceType)dataReader.GetInt32(1); }
			if (dataReader.IsDBNull(2) == false) { item.ExchangePriceValue = dataReader.GetInt32(2); }
			string __RewItemId= string.Empty; ;
			if (dataReader.IsDBNull(3) == true) 
			{__RewItemId=string.Empty;}
			else 
			{__RewItemId = dataReader.GetString(3);
			// A pipe-separated column such as "101|102|103" becomes {101,102,103}. A non-NULL
			// empty string splits into one empty element, which int.Parse rejects, and the
			// resulting exception aborts the whole list conversion.
			string[] rewitemid_array = __RewItemId.Split('|');
			int rewitemid_cnt = rewitemid_array.Length;
			item.RewItemIdArray = new int[rewitemid_cnt];
			for (int i=0; i<rewitemid_cnt; i++) {
				item.RewItemIdArray[i] = int.Parse(rewitemid_array[i]);
			}
			}
			string __RewItemValue= string.Empty; ;
			if (dataReader.IsDBNull(4) == true) 
			{__RewItemValue=string.Empty;}
			else 
			{__RewItemValue = dataReader.GetString(4);
			string[] rewitemvalue_array = __RewItemValue.Split('|');
			int rewitemvalue_cnt = rewitemvalue_array.Length;
			item.RewItemValueArray = new int[rewitemvalue_cnt];
			for (int i=0; i<rewitemvalue_cnt; i++) {
				item.RewItemValueArray[i] = int.Parse(rewitemvalue_array[i]);
			}
			}
			if (dataReader.IsDBNull(5) == false) { item.RareItemCnt = dataReader.GetInt32(5); }
			string __RareItemId= string.Empty; ;
			if (dataReader.IsDBNull(6) == true) 
			{__RareItemId=string.Empty;}
			else 
			{__RareItemId = dataReader.GetString(6);
			string[] rareitemid_array = __RareItemId.Split('|');
			int rareitemid_cnt = rareitemid_array.Length;
			item.RareItemIdArray = new int[rareitemid_cnt];
			for (int i=0; i<rareitemid_cnt; i++) {
				item.RareItemIdArray[i] = int.Parse(rareitemid_array[i]);
			}
			}
			string __RareItemValue= string.Empty; ;
			if (dataReader.IsDBNull(7) == true) 
			{__RareItemValue=string.Empty;}
			else 
			{__RareItemValue = dataReader.GetString(7);
			string[] rareitemvalue_array = __RareItemValue.Split('|');
			int rareitemvalue_cnt = rareitemvalue_array.Length;
			item.RareItemValueArray = new int[rareitemvalue_cnt];
			for (int i=0; i<rareitemvalue_cnt; i++) {
				item.RareItemValueArray[i] = int.Parse(rareitemvalue_array[i]);
			}
			}
			string __RareItemRate= string.Empty; ;
			if (dataReader.IsDBNull(8) == true) 
			{__RareItemRate=string.Empty;}
			else 
			{__RareItemRate = dataReader.GetString(8);
			string[] rareitemrate_array = __RareItemRate.Split('|');
			int rareitemrate_cnt = rareitemrate_array.Length;
			item.RareItemRateArray = new int[rareitemrate_cnt];
			for (int i=0; i<rareitemrate_cnt; i++) {
				item.RareItemRateArray[i] = int.Parse(rareitemrate_array[i]);
			}
			}
			if (dataReader.IsDBNull(9) == false) { item.RareItemRateMax = dataReader.GetInt32(9); }
			string __RareItemUIShow= string.Empty; ;
			if (dataReader.IsDBNull(10) == true) 
			{__RareItemUIShow=string.Empty;}
			else 
			{__RareItemUIShow = dataReader.GetString(10);
			string[] rareitemuishow_array = __RareItemUIShow.Split('|');
			int rareitemuishow_cnt = rareitemuishow_array.Length;
			item.RareItemUIShowArray = new bool[rareitemuishow_cnt];
			for (int i=0; i<rareitemuishow_cnt; i++) {
				// Each element is parsed as an integer and zero maps to false, so "0|1|2" gives
				// {false,true,true}.
				item.RareItemUIShowArray[i] = ((int.Parse(rareitemuishow_array[i]) == 0) ? false : true);
			}
			}
			if (dataReader.IsDBNull(11) == false) { item.IsTestData = dataReader.GetBoolean(11); }
			if (dataReader.IsDBNull(12) == false) { item.IsShow = dataReader.GetBoolean(12); }
			return item;
		}

		// Cahe clear.
		static public void Clear() {
			// ms_InitDB is reset together with ms_DB so the next query asks the manager for a
			// handle again.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		// for unity editor
		static public void LoadByEditor(byte[] bytes, bool force=true) {
			// With force false, any existing dictionary skips the load, even one holding a single
			// per-key result.
			if (force==false && ms_CashedDic != null){
				return;
			}
			Clear();
			// The first DisposeDB releases any earlier database under this name before the new
			// bytes are registered. GetAll() then fills both caches before the final DisposeDB, so
			// keys present in the table are answered from memory afterwards.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName,bytes)){
				GetAll();
			} else {
				RsSqliteDBMgr.Instance.Log("DBC_ExchangeItemData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
