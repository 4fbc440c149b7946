/*
 * Reads rows of the LimitShareGroup SQLite table into DBC_LimitShareGroup objects and caches them
 * in static fields shared by every caller. Lookups by LsgIndex go through GetAll(int), which
 * queries only keys not cached yet. GetAll() loads the whole table once and regroups it by key.
 * Create builds each row from a data reader whose column order comes from _ColumnNames. Clear
 * drops the caches and the database handle, and LoadByEditor registers a database from bytes,
 * fills the caches, then releases it.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_LimitShareGroup : DBC_Base
	{
		/// <summary>
		/// Create reads columns by position, so this order must stay in step with the ordinals used
		/// there: LsgIndex is 0 and IsTestData is 8.
		/// </summary>
		public static string _ColumnNames   = "LsgIndex,LsgId,LsgItemId,LsgLimitCnt,TooltipDesc_Kor,TooltipDesc_Eng,TooltipDesc_Jpn,IsShow,IsTestData";
		public static string _QuotedTableName = "LimitShareGroup";
		public static string _KeyName = "LsgIndex";
		
		public DBC_LimitShareGroup()
		{
		}

		public int LsgIndex { // PK
			get;
			set;
		}

		public int LsgId {
			get;
			set;
		}

		public int LsgItemId {
			get;
			set;
		}

		public int LsgLimitCnt {
			get;
			set;
		}

		public string TooltipDesc_Kor {
			get;
			set;
		}

		public string TooltipDesc_Eng {
			get;
			set;
		}

		public string TooltipDesc_Jpn {
			get;
			set;
		}

		public bool IsShow {
			get;
			set;
		}
		
		public bool IsTestData {
			get;
			set;
		}
		
		public string TooltipDesc {
			get {
				// A language with no case here falls back to the English tooltip.
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return TooltipDesc_Kor;
				case RsLanguage.eDefine._Eng:
					return TooltipDesc_Eng;
				case RsLanguage.eDefine._Jpn:
					return TooltipDesc_Jpn;
				default:
					return TooltipDesc_Eng;
				}
			}
		}

		/// <summary>
		/// Only the three integer ids are printed; the limit count, tooltips and flags are left
		/// out.
		/// </summary>
		public override string ToString()
		{
			string text = "DBC_LimitShareGroup[";

			text += "LsgIndex=";
			text += LsgIndex.ToString();
			text += ", ";
			
			text += "LsgId=";
			text += LsgId.ToString();
			text += ", ";
			
			text += "LsgItemId=";
			text += LsgItemId.ToString();
			text += "]";
			return text;
		}
		
		//Database Section
		static bool ms_InitDB	= false;
		static RsSqliteDB ms_DB = null;
		static List<DBC_LimitShareGroup> ms_CashedList = null;
		/// <summary>
		/// Maps each LsgIndex to every row with that index; a key cached with an empty list records
		/// that the table has no such row.
		/// </summary>
		static Dictionary<int, List<DBC_LimitShareGroup>> ms_CashedDic = null;

		/// <summary>
		/// Asks the manager for the database once per Clear; if GetDB returned null, ms_DB stays
		/// null and later cache misses log and return null without asking again.
		/// </summary>
		protected static void InitDB()
		{
			if(!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_LimitShareGroup:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the key, so when several rows share an LsgIndex the others are
		/// reachable only through GetAll(int).
		/// </summary>
		public static DBC_LimitShareGroup GetData(int key_LsgIndex, bool IsOutputLog = true)
		{
			List<DBC_LimitShareGroup> dataList = GetAll(key_LsgIndex);
			if(dataList != null && 0 < dataList.Count)
				return dataList[0];

			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LimitShareGroup::GetData(LsgIndex={0})  Failed!!!", key_LsgIndex));
			return null;
		}

		public static List<DBC_LimitShareGroup> GetAll(int key_LsgIndex)
		{
			if (null == ms_CashedDic)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_LimitShareGroup>>();
			}

			// For key 7 a miss runs one query filtered on "LsgIndex=7", and the result is cached
			// even when empty, so a missing key is queried only once.
			if(!ms_CashedDic.ContainsKey(key_LsgIndex))
			{
				InitDB();
				if(ms_DB != null)
				{
					string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_LsgIndex));
					List<DBC_LimitShareGroup> list = ConvertToList(ms_DB.Execute(sqlString));
					ms_CashedDic.Add(key_LsgIndex, list);

					return list;
				}
			}
			else
			{
				return ms_CashedDic[key_LsgIndex];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LimitShareGroup::GetAll(LsgIndex={0})  Failed!!!", key_LsgIndex));
			return null;
		}
		public static List<DBC_LimitShareGroup> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(ms_DB != null)
				{
					string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sqlString));

					// Replaces any per-key lists cached earlier; rows with LsgIndex 3, 3 and 5
					// give entries 3 with two rows and 5 with one row.
					ms_CashedDic = new Dictionary<int, List<DBC_LimitShareGroup>>();

					for (int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_LimitShareGroup pLimitShareGroup = ms_CashedList[i];
						if (null != pLimitShareGroup)
						{
							if (!ms_CashedDic.ContainsKey(pLimitShareGroup.LsgIndex))
								ms_CashedDic.Add(pLimitShareGroup.LsgIndex, new List<DBC_LimitShareGroup>());

							ms_CashedDic[pLimitShareGroup.LsgIndex].Add(pLimitShareGroup);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			// Reached when the database is unavailable; ms_CashedList stays null, so each later
			// call lands here again until Clear lets InitDB retry.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LimitShareGroup::GetAll()"));
			return null;
		}

		private static DBC_LimitShareGroup ConvertTo(IDataReader dataReader)
		{
			if (null == dataReader)
				return null;

			using(dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				else
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_LimitShareGroup::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}

		/// <summary>
		/// The reader is disposed after its last row; a null reader gives an empty list, not null.
		/// </summary>
		private static List<DBC_LimitShareGroup> ConvertToList(IDataReader dataReader)
		{
			var list = new List<DBC_LimitShareGroup>();
			
			if (null == dataReader)
				return list;
			
			using(dataReader)
			{
				while (dataReader.Read())
				{
					list.Add(Create(dataReader));
				}
				return list;
			}
		}

		/// <summary>
		/// Integer and boolean columns holding NULL keep their defaults of 0 and false, while NULL
		/// text columns become string.Empty.
		/// </summary>
		private static DBC_LimitShareGroup Create(IDataReader dataReader)
		{
			var result = new DBC_LimitShareGroup();
			
			if((null != dataReader) && (!dataReader.IsDBNull(0)))
				result.LsgIndex = dataReader.GetInt32(0); // PK
			
			if((null != dataReader) && (!dataReader.IsDBNull(1)))
				result.LsgId = dataReader.GetInt32(1);
			
			if((null != dataReader) && (!dataReader.IsDBNull(2)))
				result.LsgItemId = dataReader.GetInt32(2);
			
			if((null != dataReader) && (!dataReader.IsDBNull(3)))
				result.LsgLimitCnt = dataReader.GetInt32(3);
			
			if ((null != dataReader) && (dataReader.IsDBNull(4)))
				result.TooltipDesc_Kor = string.Empty;
			else
				result.TooltipDesc_Kor = dataReader.GetString(4);
				
			if ((null != dataReader) && (dataReader.IsDBNull(5)))
				result.TooltipDesc_Eng = string.Empty;
			else
				result.TooltipDesc_Eng = dataReader.GetString(5);
				
			if ((null != dataReader) && (dataReader.IsDBNull(6)))
				result.TooltipDesc_Jpn = string.Empty;
			else
				result.TooltipDesc_Jpn = dataReader.GetString(6);
			
			if((null != dataReader) && (!dataReader.IsDBNull(7)))
				result.IsShow = dataReader.GetBoolean(7); // 공개여부
			
			if((null != dataReader) && (!dataReader.IsDBNull(8)))
				result.IsTestData = dataReader.GetBoolean(8);
			
			
			return result;
		}

		/// <summary>
		/// After this, InitDB asks for the database again and every row is queried anew.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB	= false;
		}

		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false the load is skipped once any lookup has created the key cache, even
			// a single GetAll(int) call.
			if (!force && ms_CashedDic != null) return;
			
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool bResult = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (bResult)
			{
				// Fills both caches while the registered database is open, so keys present in the
				// table are later answered from memory.
				GetAll();
			}
			else
				RsSqliteDBMgr.Instance.Log("DBC_LimitShareGroup ResisterDB Failed!!!");
			
			// The database is released right after loading and the handle is dropped, so a key not
			// already cached makes the next lookup ask GetDB again, not query the disposed one.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			ms_DB = null;
			ms_InitDB = false;
		}
	}
}
