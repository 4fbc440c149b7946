/*
 * Reads rows of the InventoryExpandData SQLite table through RsSqliteDBMgr and caches them in
 * static fields shared by every caller of this class. GetData and GetAll(int) look up one InvenId,
 * querying the database only for keys not yet in the dictionary. GetAll() loads the whole table
 * once and regroups it by InvenId. Query results pass through ConvertToList and then Create, which
 * maps columns by position into properties, including a price-type enum and two localized labels.
 * BuyLabel picks one of those labels for the current language. LoadByEditor loads the table from
 * raw bytes into the caches and releases the database afterwards.
 */
namespace ZenteDex.GameData
{
	using System.Collections.Generic;

	public class DBC_InventoryExpandData : DBC_Base
	{
		public static string _ColumnNames = "InvenId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng,IsTestData";
		public static string _QuotedTableName = "InventoryExpandData";
		public static string _KeyName = "InvenId";

		public DBC_InventoryExpandData() 
		{}

		public int InvenId
		{
			get;
			set;
		}
		public int MaxCnt
		{
			get;
			set;
		}
		public int AddCnt
		{
			get;
			set;
		}
		/// <summary>
		/// Filled by casting the stored integer, so any integer in the column is accepted,
		/// including one with no named enum member.
		/// </summary>
		public Ref_PriceType BuyPriceType;
		public int BuyPriceValue
		{
			get;
			set;
		}
		public string BuyLabel_Kor
		{
			get;
			set;
		}
		public string BuyLabel_Eng
		{
			get;
			set;
		}
		public bool IsTestData
		{
			get;
			set;
		}
		/// <summary>
		/// Korean returns BuyLabel_Kor; English and every other language fall back to BuyLabel_Eng.
		/// </summary>
		public string BuyLabel
		{
			get
			{
				switch (RsLanguage.CurrentLanguage) {
					case RsLanguage.eDefine._Kor:
						return BuyLabel_Kor;
					case RsLanguage.eDefine._Eng:
						return BuyLabel_Eng;
					default:
						return BuyLabel_Eng;
			}}
		}

		public override string ToString()
		{
			string str = "DBC_InventoryExpandData[";
			str = str + "InvenId=";
			str = str + this.InvenId.ToString();
			str = str + ", ";
			str = str + "MaxCnt=";
			str = str + this.MaxCnt.ToString();
			str = str + ", ";
			str = str + "AddCnt=";
			str = str + this.AddCnt.ToString();
			str = str + "]"; 
			return str;
		}
		/// <summary>
		/// Runs the manager lookup only on the first call after Clear. Because the flag is set
		/// before the null check, a missing database stays null for later calls rather than being
		/// looked up again.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_InventoryExpandData:InitDB Failed!!!");
				}
			}

		}
		/// <summary>
		/// Takes the first entry of GetAll(key_InvenId); duplicates of one InvenId beyond the first
		/// are not reachable here.
		/// </summary>
		public static DBC_InventoryExpandData GetData(int key_InvenId, bool IsOutputLog = true)
		{
			List<DBC_InventoryExpandData> DataList = GetAll(key_InvenId);
			if (DataList != null && DataList.Count > 0)
			{return DataList[0];}

			if (IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_InventoryExpandData::GetData(InvenId={0})  Failed!!!", key_InvenId));
			return null;
		}
		/// <summary>
		/// The per-key query result is cached even when empty, so a missing InvenId is queried only
		/// once. The dictionary is created here if absent, so this method can run before GetAll().
		/// </summary>
		public static List<DBC_InventoryExpandData> GetAll(int key_InvenId)
		{
			if (ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_InventoryExpandData>>();

			if (ms_CashedDic.ContainsKey(key_InvenId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_InvenId));

					List<DBC_InventoryExpandData> DataList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_InvenId, DataList);

					return DataList;
				}
			}
			else
			{
				return ms_CashedDic[key_InvenId];
			}

			// Logged only when the key was uncached and no database handle exists.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InventoryExpandData::GetAll(InvenId={0})  Failed!!!", key_InvenId));
			return null;
		}
		public static List<DBC_InventoryExpandData> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// A fresh dictionary replaces whatever GetAll(int) had cached, so after a full
					// load every key maps to its rows in table order. For example, InvenIds 1, 2,
					// 2 give 1 → one row and 2 → two rows.
					ms_CashedDic = new Dictionary<int, List<DBC_InventoryExpandData>>();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_InventoryExpandData data = ms_CashedList[i];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.InvenId) == false)
								ms_CashedDic.Add(data.InvenId, new List<DBC_InventoryExpandData>());
							ms_CashedDic[data.InvenId].Add(data);
						}

					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InventoryExpandData::GetAll()"));
			return null;
		}

		/// <summary>
		/// Consumes a single row at most and disposes the reader; an empty result is logged and
		/// returns null.
		/// </summary>
		static DBC_InventoryExpandData ConvertTo(System.Data.IDataReader dataReader)
		{
			if (dataReader == null)
			{return null;}

			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InventoryExpandData::ConvertTo    Failed !!!"));
			return null;
		}
		/// <summary>
		/// A null reader gives an empty list, not null, so callers always get a list from this
		/// method.
		/// </summary>
		static List<DBC_InventoryExpandData> ConvertToList(System.Data.IDataReader dataReader)
		{
			List<DBC_InventoryExpandData> DataList = new List<DBC_InventoryExpandData>();
			if (dataReader == null)
			{return DataList;}

			using (dataReader)
			{
				while (dataReader.Read())
				{
					DataList.Add(Create(dataReader));
				}
			}

			return DataList;
		}
		/// <summary>
		/// Ordinals 0–7 match the order of _ColumnNames. NULL numbers and flags keep their
		/// defaults, 0 or false. NULL labels become empty strings, so BuyLabel never returns null
		/// for a created row.
		/// </summary>
		static DBC_InventoryExpandData Create(System.Data.IDataReader dataReader)
		{
			DBC_InventoryExpandData data = new DBC_InventoryExpandData();
			if (!dataReader.IsDBNull(0))
			{
				data.InvenId = dataReader.GetInt32(0);
			}
			if (!dataReader.IsDBNull(1))
			{
				data.MaxCnt = dataReader.GetInt32(1);
			}
			if (!dataReader.IsDBNull(2))
			{
				data.AddCnt = dataReader.GetInt32(2);
			}
			if (!dataReader.IsDBNull(3))
			{
				data.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(3);
			}
			if (!dataReader.IsDBNull(4))
			{
				data.BuyPriceValue = dataReader.GetInt32(4);
			}
			if (dataReader.IsDBNull(5))
			{data.BuyLabel_Kor = string.Empty;}
			else
			{data.BuyLabel_Kor = dataReader.GetString(5);}
			if (dataReader.IsDBNull(6))
			{data.BuyLabel_Eng = string.Empty;}
			else
			{data.BuyLabel_Eng = dataReader.GetString(6);}
			if (!dataReader.IsDBNull(7))
			{
				data.IsTestData = dataReader.GetBoolean(7);
			}

			return data;
		}

		/// <summary>
		/// Resets all cached state, so the next call repeats both the database lookup and the
		/// query.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		public static void LoadByEditor(byte[] bytes, bool force=true)
		{
			// With force false, loading is skipped once a dictionary exists, whether a full load
			// or a single-key lookup created it.
			if (force == false && ms_CashedDic != null) return;
			Clear();

			// Releases any database already registered under this table name so that the bytes
			// below are registered fresh. The second DisposeDB releases it again after GetAll has
			// copied the rows into the caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_InventoryExpandData ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

		/// Cashed
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB = null;

		/// <summary>
		/// Full table as read by GetAll(); null until that method succeeds.
		/// </summary>
		static List<DBC_InventoryExpandData> ms_CashedList = null;
		/// <summary>
		/// Keyed by InvenId; each list holds every row with that key.
		/// </summary>
		static Dictionary<int, List<DBC_InventoryExpandData>> ms_CashedDic = null;
	}

}
