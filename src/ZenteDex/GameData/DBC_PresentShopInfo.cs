/*
 * Reads the PresentShopInfo SQLite table into DBC_PresentShopInfo objects and keeps them in static
 * caches keyed by PresentShopId. Name and Desc pick the Korean, English or Japanese column
 * according to RsLanguage.CurrentLanguage. Lookups follow one path: GetData calls GetAll(key),
 * which on a cache miss opens the database once through InitDB, selects the matching rows and
 * builds objects with ConvertToList and Create. GetAll() reads the full table and regroups it by
 * id. Clear empties the caches, and LoadByEditor fills them from raw database bytes before
 * disposing that database.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

using ZenteDex;

namespace ZenteDex.GameData
{
	/// <summary>
	/// One row of the present shop table. Create fills the properties by column ordinal, so each
	/// property's meaning depends on the column order in _ColumnNames.
	/// </summary>
	[System.Serializable]
	public class DBC_PresentShopInfo : DBC_Base
	{
		public int		PresentShopId { get; set; }
		public int		TabId { get; set; }
		public int		BuyPriceType { get; set; }
		public int		SaleRate { get; set; }
		public int		OriginalValue { get; set; }
		public int		BuyPriceValue { get; set; }
		public string		ProductId { get; set; }
		public string		Name_Kor { get; set; }
		public string		Name_Eng { get; set; }
		public string		Name_Jpn { get; set; }
		public string		Desc_Kor { get; set; }
		public string		Desc_Eng { get; set; }
		public string		Desc_Jpn { get; set; }
		public int		PresentItemId { get; set; }
		public int		PresentItemValue { get; set; }
		public int		BonusItemId { get; set; }
		public int		BonusItemValue { get; set; }
		public int		IconTag { get; set; }
		public bool		ShowDetailPopUp { get; set; }
		public int		SaleGroup { get; set; }
		public bool		IsTestData { get; set; }
		public bool		IsShow { get; set; }
		public int		SortIndex { get; set; }
		public string		StartDate { get; set; }
		public string		EndDate { get; set; }
		/// <summary>
		/// Picks the name column for RsLanguage.CurrentLanguage. Any language other than the three
		/// listed falls back to the English column.
		/// </summary>
		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return Name_Kor;
				case RsLanguage.eDefine._Eng:
					return Name_Eng;
				case RsLanguage.eDefine._Jpn:
					return Name_Jpn;
				default:
					return Name_Eng;
				}
			}
		}
		/// <summary>
		/// Uses the same language selection as Name, applied to the description columns, with
		/// English as the fallback.
		/// </summary>
		public string Desc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return Desc_Kor;
				case RsLanguage.eDefine._Eng:
					return Desc_Eng;
				case RsLanguage.eDefine._Jpn:
					return Desc_Jpn;
				default:
					return Desc_Eng;
				}
			}
		}

		public DBC_PresentShopInfo()
		{
		}

		/// <summary>
		/// Shows only the id, tab and price type, e.g. DBC_PresentShopInfo[PresentShopId=10,
		/// TabId=2, BuyPriceType=1].
		/// </summary>
		public override string ToString()
		{
			string desc = "DBC_PresentShopInfo[";
			desc = desc + "PresentShopId=" + PresentShopId.ToString();
			desc = desc + ", " + "TabId=" + TabId.ToString();
			desc = desc + ", " + "BuyPriceType=" + BuyPriceType.ToString();
			desc = desc + "]";
			return desc;
		}


		/* DB(Sqlite) Util */
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;


		/// <summary>
		/// ms_InitDB is set even when GetDB returns null, so a failed lookup is not retried until
		/// Clear or LoadByEditor resets the flag.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{ 
				ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_PresentShopInfo._QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_PresentShopInfo:InitDB Failed!!!");
				}
			}
			return;
		}

	
		/* data */
		public static string _ColumnNames = "PresentShopId,TabId,BuyPriceType,SaleRate,OriginalValue,BuyPriceValue,ProductId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,PresentItemId,PresentItemValue,BonusItemId,BonusItemValue,IconTag,ShowDetailPopUp,SaleGroup,IsTestData,IsShow,SortIndex,StartDate,EndDate";
		/// <summary>
		/// This name is both the table in the generated SELECT and the key for RsSqliteDBMgr. The
		/// column list above must keep the order of the ordinals read in Create.
		/// </summary>
		public static string _QuotedTableName = "PresentShopInfo";

		/* key */
		public static string _KeyName = "PresentShopId";


		/// <summary>
		/// Returns the first row cached for the id, so when ids repeat only the earliest row read
		/// is reachable here. Returns null when there is no row or no database, and logs unless
		/// IsOutputLog is false.
		/// </summary>
		public static DBC_PresentShopInfo GetData(int key_PresentShopId, bool IsOutputLog = true)
		{ 
			List<DBC_PresentShopInfo> all = DBC_PresentShopInfo.GetAll(key_PresentShopId);
			if (all != null && all.Count > 0)
			{
				return all[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PresentShopInfo::GetData(PresentShopId={0})  Failed!!!", key_PresentShopId));
			}
			return null;
		}

		/// <summary>
		/// GetAll(key) fills these per-id lists one at a time, while GetAll() fills them all at
		/// once. ms_CashedList holds the full table once GetAll() has run.
		/// </summary>
		private static Dictionary<int, List<DBC_PresentShopInfo>> ms_CashedDic = null;
		private static List<DBC_PresentShopInfo> ms_CashedList = null;

		public static List<DBC_PresentShopInfo> GetAll(int key_PresentShopId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_PresentShopInfo>>();
			}

			// A cached entry is returned without a new query, even if it is an empty list for an
			// id with no rows.
			if (ms_CashedDic.ContainsKey(key_PresentShopId) == false)
			{
				DBC_PresentShopInfo.InitDB();
				if (DBC_PresentShopInfo.ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(DBC_PresentShopInfo._ColumnNames, DBC_PresentShopInfo._QuotedTableName,
																DBC_PresentShopInfo._KeyName + "=" + key_PresentShopId);

					IDataReader dataReader = DBC_PresentShopInfo.ms_DB.Execute(sql);
					List<DBC_PresentShopInfo> list = DBC_PresentShopInfo.ConvertToList(dataReader);
					// The list is stored even when empty, so an id that is absent is not queried
					// again until Clear.
					ms_CashedDic.Add(key_PresentShopId, list);
					return list;
				}
			}
			else
			{
				return ms_CashedDic[key_PresentShopId];
			}

			// Reached only when no database is available. Nothing is cached in this case, so the
			// next call for the id runs this path again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PresentShopInfo::GetAll(PresentShopId={0})  Failed!!!", key_PresentShopId));
			return null;
		}

		public static List<DBC_PresentShopInfo> GetAll()
		{
			// ms_CashedList also acts as the loaded flag: once it is set, later calls return it
			// without touching the database.
			if (ms_CashedList == null)
			{
				DBC_PresentShopInfo.InitDB();
				if (DBC_PresentShopInfo.ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(DBC_PresentShopInfo._ColumnNames, DBC_PresentShopInfo._QuotedTableName, null);

					IDataReader dataReader = DBC_PresentShopInfo.ms_DB.Execute(sql);
					ms_CashedList = DBC_PresentShopInfo.ConvertToList(dataReader);

					// Replaces any dictionary built by per-id lookups and groups every row by
					// PresentShopId. For example, rows with ids 4, 9, 4 give 4 -> [first, third]
					// and 9 -> [second].
					ms_CashedDic = new Dictionary<int, List<DBC_PresentShopInfo>>();
					for (int index = 0; index < ms_CashedList.Count; index++)
					{
						DBC_PresentShopInfo data = ms_CashedList[index];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.PresentShopId) == false)
							{
								ms_CashedDic.Add(data.PresentShopId, new List<DBC_PresentShopInfo>());
							}
							ms_CashedDic[data.PresentShopId].Add(data);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			// Reached when no database is available. ms_CashedList stays null, so the next call
			// tries again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PresentShopInfo::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads at most one row and disposes the reader in both outcomes. A reader with no rows is
		/// logged and yields null.
		/// </summary>
		private static DBC_PresentShopInfo ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}

			using (dataReader)
			{
				if (dataReader.Read())
				{
					return DBC_PresentShopInfo.Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PresentShopInfo::ConvertTo    Failed !!!"));
				return null;
			}
		}

		/// <summary>
		/// The reader is drained and then disposed. A null reader gives an empty list rather than
		/// null, and GetAll(key) then caches that empty list.
		/// </summary>
		private static List<DBC_PresentShopInfo> ConvertToList(IDataReader dataReader)
		{
			List<DBC_PresentShopInfo> list = new List<DBC_PresentShopInfo>();

			if (dataReader == null)
			{
				return list;
			}

			using (dataReader)
			{
				while (dataReader.Read())
				{
					list.Add(DBC_PresentShopInfo.Create(dataReader));
				}
			}

			return list;
		}

		/// <summary>
		/// Reads ordinals 0 to 24 in _ColumnNames order. NULL text columns, including StartDate and
		/// EndDate, become string.Empty, while NULL int and bool columns keep their defaults of 0
		/// and false. The dates stay as unparsed strings.
		/// </summary>
		private static DBC_PresentShopInfo Create (IDataReader dataReader)
		{
			DBC_PresentShopInfo dataRef = new DBC_PresentShopInfo();
			if (!(dataReader.IsDBNull( 0)))    { dataRef.PresentShopId = dataReader.GetInt32(0);    }
			if (!(dataReader.IsDBNull( 1)))    { dataRef.TabId = dataReader.GetInt32(1);    }
			if (!(dataReader.IsDBNull( 2)))    { dataRef.BuyPriceType = dataReader.GetInt32(2);    }
			if (!(dataReader.IsDBNull( 3)))    { dataRef.SaleRate = dataReader.GetInt32(3);    }
			if (!(dataReader.IsDBNull( 4)))    { dataRef.OriginalValue = dataReader.GetInt32(4);    }
			if (!(dataReader.IsDBNull( 5)))    { dataRef.BuyPriceValue = dataReader.GetInt32(5);    }
			if (!(dataReader.IsDBNull( 6)))    { dataRef.ProductId = dataReader.GetString(6);    } else { dataRef.ProductId = string.Empty; }
			if (!(dataReader.IsDBNull( 7)))    { dataRef.Name_Kor = dataReader.GetString(7);    } else { dataRef.Name_Kor = string.Empty; }
			if (!(dataReader.IsDBNull( 8)))    { dataRef.Name_Eng = dataReader.GetString(8);    } else { dataRef.Name_Eng = string.Empty; }
			if (!(dataReader.IsDBNull( 9)))    { dataRef.Name_Jpn = dataReader.GetString(9);    } else { dataRef.Name_Jpn = string.Empty; }
			if (!(dataReader.IsDBNull( 10)))    { dataRef.Desc_Kor = dataReader.GetString(10);    } else { dataRef.Desc_Kor = string.Empty; }
			if (!(dataReader.IsDBNull( 11)))    { dataRef.Desc_Eng = dataReader.GetString(11);    } else { dataRef.Desc_Eng = string.Empty; }
			if (!(dataReader.IsDBNull( 12)))    { dataRef.Desc_Jpn = dataReader.GetString(12);    } else { dataRef.Desc_Jpn = string.Empty; }
			if (!(dataReader.IsDBNull( 13)))    { dataRef.PresentItemId = dataReader.GetInt32(13);    }
			if (!(dataReader.IsDBNull( 14)))    { dataRef.PresentItemValue = dataReader.GetInt32(14);    }
			if (!(dataReader.IsDBNull( 15)))    { dataRef.BonusItemId = dataReader.GetInt32(15);    }
			if (!(dataReader.IsDBNull( 16)))    { dataRef.BonusItemValue = dataReader.GetInt32(16);    }
			if (!(dataReader.IsDBNull( 17)))    { dataRef.IconTag = dataReader.GetInt32(17);    }
			if (!(dataReader.IsDBNull( 18)))    { dataRef.ShowDetailPopUp = dataReader.GetBoolean(18);    }
			if (!(dataReader.IsDBNull( 19)))    { dataRef.SaleGroup = dataReader.GetInt32(19);    }
			if (!(dataReader.IsDBNull( 20)))    { dataRef.IsTestData = dataReader.GetBoolean(20);    }
			if (!(dataReader.IsDBNull( 21)))    { dataRef.IsShow = dataReader.GetBoolean(21);    }
			if (!(dataReader.IsDBNull( 22)))    { dataRef.SortIndex = dataReader.GetInt32(22);    }
			if (!(dataReader.IsDBNull( 23)))    { dataRef.StartDate = dataReader.GetString(23);    } else { dataRef.StartDate = string.Empty; }
			if (!(dataReader.IsDBNull( 24)))    { dataRef.EndDate = dataReader.GetString(24);    } else { dataRef.EndDate = string.Empty; }
			return dataRef;
		}

		/// <summary>
		/// Resets the caches and the handle, so the next lookup runs InitDB and queries again. It
		/// does not dispose the database itself.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;

			ms_DB = null;
			ms_InitDB = false;
			return;
		}

		/// <summary>
		/// With force false, the reload is skipped if a dictionary already exists, including one
		/// built by a single per-id lookup. Otherwise the old state is cleared, any database under
		/// the table name is disposed, the bytes are registered, and the whole table is read into
		/// the caches.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null)
			{
				return;
			}

			DBC_PresentShopInfo.Clear();
			RsSqliteDBMgr.Instance.DisposeDB(DBC_PresentShopInfo._QuotedTableName);

			bool res = RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PresentShopInfo._QuotedTableName, bytes);
			if (res)
			{
				DBC_PresentShopInfo.GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_PresentShopInfo ResisterDB Failed!!!");
			}

			// Disposes the database registered from the bytes once the caches hold the table.
			// ms_DB and ms_InitDB keep the values that GetAll set through InitDB.
			RsSqliteDBMgr.Instance.DisposeDB(DBC_PresentShopInfo._QuotedTableName);
		}

	}
}
