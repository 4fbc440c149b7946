/*
 * Loads rows of the InvenPreset SQLite table, reached through RsSqliteDBMgr, and keeps them in
 * static caches so each row set is read at most once until Clear runs. Lookups by ItemId go
 * through GetAll(int), which queries only that key and stores the result. GetAll() reads the whole
 * table and rebuilds the per-key dictionary from it. Every query result becomes objects through
 * ConvertToList, which hands each row to Create. LoadByEditor registers a database from raw bytes,
 * loads the full table into the caches and then disposes that database.
 */
namespace ZenteDex.GameData
{
	using System.Collections.Generic;

	public class DBC_InvenPreset : DBC_Base
	{
		public static string _ColumnNames = "ItemId,ItemValue,CharId,IsEquip,IsTestData";
		public static string _QuotedTableName = "InvenPreset";
		public static string _KeyName = "ItemId";

		public DBC_InvenPreset() 
		{}

		public int ItemId
		{
			get;
			set;
		}
		public int ItemValue
		{
			get;
			set;
		}
		public int CharId
		{
			get;
			set;
		}
		public bool IsEquip
		{
			get;
			set;
		}
		public bool IsTestData
		{
			get;
			set;
		}
		public override string ToString()
		{
			string str = "DBC_InvenPreset[";
			str = str + "ItemId=";
			str = str + this.ItemId.ToString();
			str = str + ", ";
			str = str + "ItemValue=";
			str = str + this.ItemValue.ToString();
			str = str + ", ";
			str = str + "CharId=";
			str = str + this.CharId.ToString();
			str = str + "]"; 
			return str;
		}
		/// <summary>
		/// Resolves the database handle once. ms_InitDB is set even when the lookup returns null,
		/// so a failed lookup is not retried until Clear resets the flag.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_InvenPreset:InitDB Failed!!!");
				}
			}

		}
		/// <summary>
		/// Returns the first row of GetAll(key_ItemId), so when several rows share an ItemId only
		/// the first one read is returned. Null means no row was found or no database was
		/// available; IsOutputLog only controls whether that is logged.
		/// </summary>
		public static DBC_InvenPreset GetData(int key_ItemId, bool IsOutputLog = true)
		{
			List<DBC_InvenPreset> DataList = GetAll(key_ItemId);
			if (DataList != null && DataList.Count > 0)
			{return DataList[0];}

			if (IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_InvenPreset::GetData(ItemId={0})  Failed!!!", key_ItemId));
			return null;
		}
		/// <summary>
		/// A key's result is cached even when the list is empty, so an ItemId with no rows is
		/// answered from the dictionary afterwards without another query.
		/// </summary>
		public static List<DBC_InvenPreset> GetAll(int key_ItemId)
		{
			if (ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_InvenPreset>>();

			if (ms_CashedDic.ContainsKey(key_ItemId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ItemId));

					List<DBC_InvenPreset> DataList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_ItemId, DataList);

					return DataList;
				}
			}
			else
			{
				return ms_CashedDic[key_ItemId];
			}

			// Reached only when the key is not cached and the database handle is null.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InvenPreset::GetAll(ItemId={0})  Failed!!!", key_ItemId));
			return null;
		}
		public static List<DBC_InvenPreset> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Rebuilds the dictionary from the full list, replacing any per-key lists
					// cached earlier by GetAll(int). Rows sharing an ItemId are grouped in read
					// order: ItemIds 5, 5, 7 give 5 → two rows and 7 → one row.
					ms_CashedDic = new Dictionary<int, List<DBC_InvenPreset>>();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_InvenPreset data = ms_CashedList[i];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.ItemId) == false)
								ms_CashedDic.Add(data.ItemId, new List<DBC_InvenPreset>());
							ms_CashedDic[data.ItemId].Add(data);
						}

					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InvenPreset::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads at most the first row and disposes the reader either way. A reader with no rows is
		/// logged and yields null.
		/// </summary>
		static DBC_InvenPreset ConvertTo(System.Data.IDataReader dataReader)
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

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InvenPreset::ConvertTo    Failed !!!"));
			return null;
		}
		static List<DBC_InvenPreset> ConvertToList(System.Data.IDataReader dataReader)
		{
			List<DBC_InvenPreset> DataList = new List<DBC_InvenPreset>();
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
		/// Column ordinals follow the order in _ColumnNames, so the two must change together. A
		/// NULL column leaves its property at the default, 0 or false.
		/// </summary>
		static DBC_InvenPreset Create(System.Data.IDataReader dataReader)
		{
			DBC_InvenPreset data = new DBC_InvenPreset();
			if (!dataReader.IsDBNull(0))
			{
				data.ItemId = dataReader.GetInt32(0);
			}
			if (!dataReader.IsDBNull(1))
			{
				data.ItemValue = dataReader.GetInt32(1);
			}
			if (!dataReader.IsDBNull(2))
			{
				data.CharId = dataReader.GetInt32(2);
			}
			if (!dataReader.IsDBNull(3))
			{
				data.IsEquip = dataReader.GetBoolean(3);
			}
			if (!dataReader.IsDBNull(4))
			{
				data.IsTestData = dataReader.GetBoolean(4);
			}

			return data;
		}

		/// <summary>
		/// Drops both caches and the handle, so the next lookup resolves the database and queries
		/// it again.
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
			// With force false, any existing dictionary skips the reload, even one filled only by
			// single-key lookups.
			if (force == false && ms_CashedDic != null) return;
			Clear();

			// The database under this table name is disposed before the bytes are registered under
			// that name, and disposed again after GetAll has copied every row into the static
			// caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_InvenPreset ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

		/// Cashed
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB = null;

		/// <summary>
		/// Result of GetAll(); null means the whole table has not been loaded since the last Clear.
		/// </summary>
		static List<DBC_InvenPreset> ms_CashedList = null;
		/// <summary>
		/// Row lists per ItemId, filled one key at a time by GetAll(int) or all at once by
		/// GetAll().
		/// </summary>
		static Dictionary<int, List<DBC_InvenPreset>> ms_CashedDic = null;
	}

}
