/*
 * Reads the LuckyBoxGroup table into cached DBC_LuckyBoxGroup objects, each pairing a group index
 * with a group id, an LBId and a description. A lookup by LBGroupIndex runs one filtered query for
 * each key not yet cached. GetAll() loads every row and regroups them by that key. LoadByEditor
 * fills the caches from a database given as bytes before releasing it.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_LuckyBoxGroup : DBC_Base
	{
		/// <summary>
		/// Create relies on this order: LBGroupIndex 0, LBGroupId 1, LBId 2, Desc 3.
		/// </summary>
		public static string _ColumnNames   = "LBGroupIndex,LBGroupId,LBId,Desc";
		public static string _QuotedTableName = "LuckyBoxGroup";
		public static string _KeyName = "LBGroupIndex";
		
		public DBC_LuckyBoxGroup()
		{
		}

		public int LBGroupIndex { // PK
			get;
			set;
		}

		public int LBGroupId {
			get;
			set;
		}

		public int LBId {
			get;
			set;
		}

		public string Desc {
			get;
			set;
		}

		/// <summary>
		/// Desc is not printed.
		/// </summary>
		public override string ToString()
		{
			string text = "DBC_LuckyBoxGroup[";

			text += "LBGroupIndex=";
			text += LBGroupIndex.ToString();
			text += ", ";
			
			text += "LBGroupId=";
			text += LBGroupId.ToString();
			text += ", ";
			
			text += "LBId=";
			text += LBId.ToString();
			text += "]";
			return text;
		}
		
		//Database Section
		static bool ms_InitDB	= false;
		static RsSqliteDB ms_DB = null;
		static List<DBC_LuckyBoxGroup> ms_CashedList = null;
		static Dictionary<int, List<DBC_LuckyBoxGroup>> ms_CashedDic = null;

		/// <summary>
		/// Runs GetDB at most once between calls to Clear, whether or not it succeeds.
		/// </summary>
		protected static void InitDB()
		{
			if(!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_LuckyBoxGroup:InitDB Failed!!!");
				}
			}
		}

		public static DBC_LuckyBoxGroup GetData(int key_LBGroupIndex, bool IsOutputLog = true)
		{
			List<DBC_LuckyBoxGroup> dataList = GetAll(key_LBGroupIndex);
			if(dataList != null && 0 < dataList.Count)
				return dataList[0];

			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxGroup::GetData(LBGroupIndex={0})  Failed!!!", key_LBGroupIndex));
			return null;
		}

		/// <summary>
		/// Each lookup for one LBGroupIndex returns the same cached list object, so a change a
		/// caller makes to it is seen by later callers.
		/// </summary>
		public static List<DBC_LuckyBoxGroup> GetAll(int key_LBGroupIndex)
		{
			if (null == ms_CashedDic)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_LuckyBoxGroup>>();
			}

			if(!ms_CashedDic.ContainsKey(key_LBGroupIndex))
			{
				InitDB();
				if(ms_DB != null)
				{
					string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_LBGroupIndex));
					List<DBC_LuckyBoxGroup> list = ConvertToList(ms_DB.Execute(sqlString));
					ms_CashedDic.Add(key_LBGroupIndex, list);

					return list;
				}
			}
			else
			{
				return ms_CashedDic[key_LBGroupIndex];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxGroup::GetAll(LBGroupIndex={0})  Failed!!!", key_LBGroupIndex));
			return null;
		}
		/// <summary>
		/// After the first successful call, every later call returns the same list without
		/// querying; if the database is unavailable it logs, returns null and stays unloaded.
		/// </summary>
		public static List<DBC_LuckyBoxGroup> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(ms_DB != null)
				{
					string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sqlString));

					ms_CashedDic = new Dictionary<int, List<DBC_LuckyBoxGroup>>();

					for (int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_LuckyBoxGroup pLuckyBoxGroup = ms_CashedList[i];
						if (null != pLuckyBoxGroup)
						{
							if (!ms_CashedDic.ContainsKey(pLuckyBoxGroup.LBGroupIndex))
								ms_CashedDic.Add(pLuckyBoxGroup.LBGroupIndex, new List<DBC_LuckyBoxGroup>());

							ms_CashedDic[pLuckyBoxGroup.LBGroupIndex].Add(pLuckyBoxGroup);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxGroup::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads only the first row; a reader with no rows logs a failure and yields null, and the
		/// reader is disposed either way.
		/// </summary>
		private static DBC_LuckyBoxGroup ConvertTo(IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxGroup::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}

		private static List<DBC_LuckyBoxGroup> ConvertToList(IDataReader dataReader)
		{
			var list = new List<DBC_LuckyBoxGroup>();
			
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
		/// Columns 0 to 2 keep 0 when NULL.
		/// </summary>
		private static DBC_LuckyBoxGroup Create(IDataReader dataReader)
		{
			var result = new DBC_LuckyBoxGroup();
			
			if((null != dataReader) && (!dataReader.IsDBNull(0)))
				result.LBGroupIndex = dataReader.GetInt32(0); // PK
			
			if((null != dataReader) && (!dataReader.IsDBNull(1)))
				result.LBGroupId = dataReader.GetInt32(1);
			
			if((null != dataReader) && (!dataReader.IsDBNull(2)))
				result.LBId = dataReader.GetInt32(2);
			
			// A NULL description is stored as string.Empty, not null.
			if ((null != dataReader) && (dataReader.IsDBNull(3)))
				result.Desc = string.Empty;
			else
				result.Desc = dataReader.GetString(3);
				
			
			return result;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB	= false;
		}

		/// <summary>
		/// With force false this returns early once any lookup has created ms_CashedDic; otherwise
		/// the table is reloaded from bytes, read in full by GetAll(), and the database disposed,
		/// leaving lookups to the caches.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null) return;
			
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool bResult = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (bResult)
			{
				GetAll();
			}
			else
				RsSqliteDBMgr.Instance.Log("DBC_LuckyBoxGroup ResisterDB Failed!!!");
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
