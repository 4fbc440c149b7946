/*
 * Reads rows of the InviteReward SQLite table through RsSqliteDBMgr and holds them in static
 * caches, so a row set is fetched from the database at most once until Clear. Single-key lookups
 * by InviteRewId go through GetData and GetAll(int). GetAll() reads every row and indexes them by
 * InviteRewId. Each query result passes through ConvertToList to Create, which maps columns by
 * position, casts the reward type to Ref_RewardType and turns a NULL resource name into an empty
 * string. LoadByEditor registers table bytes, fills the caches with one full read and then
 * disposes the database.
 */
namespace ZenteDex.GameData
{
	using System.Collections.Generic;

	public class DBC_InviteReward : DBC_Base
	{
		public static string _ColumnNames = "InviteRewId,InviteEventId,InviteCnt,RewType,RewItemId,RewValue,InviteRewResName,IsTestData";
		public static string _QuotedTableName = "InviteReward";
		public static string _KeyName = "InviteRewId";

		public DBC_InviteReward() 
		{}

		public int InviteRewId
		{
			get;
			set;
		}
		public int InviteEventId
		{
			get;
			set;
		}
		public int InviteCnt
		{
			get;
			set;
		}
		/// <summary>
		/// Assigned from the integer column by a direct cast, so values outside the named
		/// Ref_RewardType members pass through unchanged.
		/// </summary>
		public Ref_RewardType RewType;
		public int RewItemId
		{
			get;
			set;
		}
		public int RewValue
		{
			get;
			set;
		}
		public string InviteRewResName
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
			string str = "DBC_InviteReward[";
			str = str + "InviteRewId=";
			str = str + this.InviteRewId.ToString();
			str = str + ", ";
			str = str + "InviteEventId=";
			str = str + this.InviteEventId.ToString();
			str = str + ", ";
			str = str + "InviteCnt=";
			str = str + this.InviteCnt.ToString();
			str = str + "]"; 
			return str;
		}
		/// <summary>
		/// The lookup happens only while ms_InitDB is false. A null result is logged once and then
		/// kept, so later queries are skipped until Clear.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_InviteReward:InitDB Failed!!!");
				}
			}

		}
		/// <summary>
		/// Returns element 0 of the key's list, or null after optionally logging when the list is
		/// null or empty.
		/// </summary>
		public static DBC_InviteReward GetData(int key_InviteRewId, bool IsOutputLog = true)
		{
			List<DBC_InviteReward> DataList = GetAll(key_InviteRewId);
			if (DataList != null && DataList.Count > 0)
			{return DataList[0];}

			if (IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_InviteReward::GetData(InviteRewId={0})  Failed!!!", key_InviteRewId));
			return null;
		}
		/// <summary>
		/// Misses run a WHERE query for this one key and cache the list, including an empty one, so
		/// repeated misses for an unknown InviteRewId cost one query in total.
		/// </summary>
		public static List<DBC_InviteReward> GetAll(int key_InviteRewId)
		{
			if (ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_InviteReward>>();

			if (ms_CashedDic.ContainsKey(key_InviteRewId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_InviteRewId));

					List<DBC_InviteReward> DataList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_InviteRewId, DataList);

					return DataList;
				}
			}
			else
			{
				return ms_CashedDic[key_InviteRewId];
			}

			// Reached only on a cache miss with no database handle.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InviteReward::GetAll(InviteRewId={0})  Failed!!!", key_InviteRewId));
			return null;
		}
		public static List<DBC_InviteReward> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Replaces any dictionary built by earlier single-key lookups. Rows are
					// grouped by InviteRewId in read order: keys 10, 11, 10 give 10 → two rows and
					// 11 → one row.
					ms_CashedDic = new Dictionary<int, List<DBC_InviteReward>>();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_InviteReward data = ms_CashedList[i];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.InviteRewId) == false)
								ms_CashedDic.Add(data.InviteRewId, new List<DBC_InviteReward>());
							ms_CashedDic[data.InviteRewId].Add(data);
						}

					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InviteReward::GetAll()"));
			return null;
		}

		/// <summary>
		/// Returns a row only if the reader has at least one; the reader is disposed on both paths.
		/// </summary>
		static DBC_InviteReward ConvertTo(System.Data.IDataReader dataReader)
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

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_InviteReward::ConvertTo    Failed !!!"));
			return null;
		}
		/// <summary>
		/// Returns an empty list for a null reader, so cached lists are never null.
		/// </summary>
		static List<DBC_InviteReward> ConvertToList(System.Data.IDataReader dataReader)
		{
			List<DBC_InviteReward> DataList = new List<DBC_InviteReward>();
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
		/// Ordinal positions must stay in step with _ColumnNames. NULL numeric and boolean columns
		/// keep their defaults; a NULL InviteRewResName is stored as an empty string.
		/// </summary>
		static DBC_InviteReward Create(System.Data.IDataReader dataReader)
		{
			DBC_InviteReward data = new DBC_InviteReward();
			if (!dataReader.IsDBNull(0))
			{
				data.InviteRewId = dataReader.GetInt32(0);
			}
			if (!dataReader.IsDBNull(1))
			{
				data.InviteEventId = dataReader.GetInt32(1);
			}
			if (!dataReader.IsDBNull(2))
			{
				data.InviteCnt = dataReader.GetInt32(2);
			}
			if (!dataReader.IsDBNull(3))
			{
				data.RewType = (Ref_RewardType)dataReader.GetInt32(3);
			}
			if (!dataReader.IsDBNull(4))
			{
				data.RewItemId = dataReader.GetInt32(4);
			}
			if (!dataReader.IsDBNull(5))
			{
				data.RewValue = dataReader.GetInt32(5);
			}
			if (dataReader.IsDBNull(6))
			{data.InviteRewResName = string.Empty;}
			else
			{data.InviteRewResName = dataReader.GetString(6);}
			if (!dataReader.IsDBNull(7))
			{
				data.IsTestData = dataReader.GetBoolean(7);
			}

			return data;
		}

		/// <summary>
		/// After this, the next lookup performs a fresh database lookup and query.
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
			// With force false, an existing dictionary, even a partial one, stops the reload.
			if (force == false && ms_CashedDic != null) return;
			Clear();

			// The database is released before the new bytes are registered under the table name,
			// and released again once GetAll has copied all rows into the static caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_InviteReward ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

		/// Cashed
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB = null;

		/// <summary>
		/// Full-table list; null until GetAll() succeeds.
		/// </summary>
		static List<DBC_InviteReward> ms_CashedList = null;
		/// <summary>
		/// InviteRewId to all rows with that key, built per key or all at once.
		/// </summary>
		static Dictionary<int, List<DBC_InviteReward>> ms_CashedDic = null;
	}

}
