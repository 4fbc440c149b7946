/*
 * Loads NpcInviteRewTable rows into DBC_NpcInviteRewTable objects with static caches keyed by
 * NpcRewId, not NpcId. GetData and GetAll(key) query one NpcRewId on demand and cache the result,
 * empty or not, while GetAll() reads the whole table once and regroups it by NpcRewId. InitDB gets
 * the database lazily and only once between calls to Clear. Create maps columns by position in
 * _ColumnNames order. LoadByEditor registers a database from bytes, fills the caches and disposes
 * that database again.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_NpcInviteRewTable : DBC_Base
	{
		/// <summary>
		/// Set after the first InitDB attempt whatever its outcome; only Clear resets it.
		/// </summary>
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<  DBC_NpcInviteRewTable  > ms_CashedList;
		/// <summary>
		/// Row lists per NpcRewId, filled lazily by GetAll(key) or all at once by GetAll().
		/// </summary>
		private static Dictionary<int, List<  DBC_NpcInviteRewTable  >> ms_CashedDic;

		/// <summary>
		/// NPC 초대 보상 DB Id
		/// </summary>
		public int NpcRewId{ get; set; }
		/// <summary>
		/// NPC ID
		/// </summary>
		public int NpcId{ get; set; }
		/// <summary>
		/// GF 레벨 테이블 유효 최소 레벨
		/// </summary>
		public int NpcGFMinLv{ get; set; }
		/// <summary>
		/// GF 레벨 테이블 유효 최대 레벨
		/// </summary>
		public int NpcGFMaxLv{ get; set; }
		/// <summary>
		/// 필요 레벨
		/// </summary>
		public int ReqLevel{ get; set; }
		/// <summary>
		/// 획득할 아이템 ID
		/// </summary>
		public int RewItemId{ get; set; }
		/// <summary>
		/// 획득할 아이템 갯수
		/// </summary>
		public int RewItemValue{ get; set; }
		/// <summary>
		/// 획득할 GF(크리스탈) 갯수
		/// </summary>
		public int RewGFValue{ get; set; }
		/// <summary>
		/// 테스트-데이터
		/// </summary>
		public bool IsTestData{ get; set; }
		/// <summary>
		/// 진행 보상 지급
		/// </summary>
		public bool IsShow{ get; set; }

		/// <summary>
		/// for Debug Log
		/// </summary>
		public override string ToString ()
		{
			// Only NpcRewId, NpcId and NpcGFMinLv go into the log text.
			string ret = "DBC_NpcInviteRewTable[";
			ret += "NpcRewId=";
			ret += NpcRewId.ToString();
			ret += ", ";
			ret += "NpcId=";
			ret += NpcId.ToString();
			ret += ", ";
			ret += "NpcGFMinLv=";
			ret += NpcGFMinLv.ToString();
			ret += "]";
			return ret;
		}

		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);

				ms_InitDB = true;

				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_NpcInviteRewTable:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the reward id, or null when the database is missing or no row
		/// matches; passing IsOutputLog false skips the failure log.
		/// </summary>
		public static DBC_NpcInviteRewTable GetData(int key_NpcRewId, bool IsOutputLog = true)
		{
			List<DBC_NpcInviteRewTable> ListData = GetAll(key_NpcRewId);

			if (ListData != null && ListData.Count > 0)
			{
				return ListData[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteRewTable::GetData(NpcRewId={0})  Failed!!!", key_NpcRewId));
			}

			return null;
		}

		public static List<DBC_NpcInviteRewTable> GetAll(int key_NpcRewId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<  DBC_NpcInviteRewTable  >>();
			}
			// Cached keys skip the database, including keys that matched nothing and so map to an
			// empty list.
			if (ms_CashedDic.ContainsKey(key_NpcRewId) == false)
			{
				InitDB();
				if (ms_DB == null)
				{
					// Returns null without caching; since InitDB does not retry, this repeats
					// until Clear.
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteRewTable::GetAll(NpcRewId={0})  Failed!!!", key_NpcRewId));
					return null;
				}

				// For key 7 the condition is NpcRewId=7.
				string SqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_NpcRewId));

				List<  DBC_NpcInviteRewTable  > ConvertedDBList = ConvertToList(ms_DB.Execute(SqlStatement));

				ms_CashedDic.Add(key_NpcRewId, ConvertedDBList);

				return ConvertedDBList;
			}
			else
			{
				return ms_CashedDic[key_NpcRewId];
			}
		}

		public static List<DBC_NpcInviteRewTable> GetAll()
		{
			// The full load happens once; later calls return the same list instance.
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteRewTable::GetAll()"));
					return null;
				}

				string SqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

				ms_CashedList = ConvertToList(ms_DB.Execute(SqlStatement));

				// A new dictionary built from the full list replaces any lists cached earlier by
				// GetAll(key).
				ms_CashedDic = new Dictionary<int, List<  DBC_NpcInviteRewTable  >>();

				for (int i = 0; i < ms_CashedList.Count; i++)
				{
					DBC_NpcInviteRewTable Pick = ms_CashedList[i];
					if (Pick != null)
					{
						if (ms_CashedDic.ContainsKey(Pick.NpcRewId) == false)
						{
							ms_CashedDic.Add(Pick.NpcRewId, new List<  DBC_NpcInviteRewTable  >());
						}
						ms_CashedDic[Pick.NpcRewId].Add(Pick);
					}
				}

				return ms_CashedList;
			}
			else
			{
				return ms_CashedList;
			}
		}

		/// <summary>
		/// Reads at most one row and disposes the reader; logs and returns null when there are no
		/// rows.
		/// </summary>
		static private DBC_NpcInviteRewTable ConvertTo(System.Data.IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}

			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteRewTable::ConvertTo    Failed !!!"));

				return null;
			}

		}

		/// <summary>
		/// A null reader yields an empty list rather than null.
		/// </summary>
		static private List<  DBC_NpcInviteRewTable  > ConvertToList(System.Data.IDataReader dataReader)
		{
			List<  DBC_NpcInviteRewTable  > ConvertedList = new List<  DBC_NpcInviteRewTable  >();

			if (dataReader == null)
			{
				return ConvertedList;
			}

			using (dataReader)
			{
				while (dataReader.Read())
				{
					ConvertedList.Add(Create(dataReader));
				}
				return ConvertedList;
			}
		}

		/// <summary>
		/// Every column here is numeric or boolean, so a null cell leaves 0 or false. Ordinals 0 to
		/// 9 follow _ColumnNames.
		/// </summary>
		static private DBC_NpcInviteRewTable Create(System.Data.IDataReader dataReader)
		{
			DBC_NpcInviteRewTable NewEntry = new DBC_NpcInviteRewTable();

			if (!dataReader.IsDBNull( 0))
			{
				NewEntry.NpcRewId = dataReader.GetInt32( 0);
			}

			if (!dataReader.IsDBNull( 1))
			{
				NewEntry.NpcId = dataReader.GetInt32( 1);
			}

			if (!dataReader.IsDBNull( 2))
			{
				NewEntry.NpcGFMinLv = dataReader.GetInt32( 2);
			}

			if (!dataReader.IsDBNull( 3))
			{
				NewEntry.NpcGFMaxLv = dataReader.GetInt32( 3);
			}

			if (!dataReader.IsDBNull( 4))
			{
				NewEntry.ReqLevel = dataReader.GetInt32( 4);
			}

			if (!dataReader.IsDBNull( 5))
			{
				NewEntry.RewItemId = dataReader.GetInt32( 5);
			}

			if (!dataReader.IsDBNull( 6))
			{
				NewEntry.RewItemValue = dataReader.GetInt32( 6);
			}

			if (!dataReader.IsDBNull( 7))
			{
				NewEntry.RewGFValue = dataReader.GetInt32( 7);
			}

			if (!dataReader.IsDBNull( 8))
			{
				NewEntry.IsTestData = dataReader.GetBoolean( 8);
			}

			if (!dataReader.IsDBNull( 9))
			{
				NewEntry.IsShow = dataReader.GetBoolean( 9);
			}

			return NewEntry;

		}

		/// <summary>
		/// Resets caches, handle and init flag together, so the next query starts from InitDB.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;

			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false and a per-key cache already present, nothing is reloaded. Otherwise the
		/// state is cleared, the bytes are registered as the table's database, the full table is
		/// cached, and the database is disposed.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (force == false && ms_CashedDic != null)
			{
				return;
			}

			Clear();

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool IsSuccess = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (IsSuccess)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_NpcInviteRewTable ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

	/// <summary>
	/// The order must match the ordinals read in Create.
	/// </summary>
	public static string _ColumnNames = "NpcRewId,NpcId,NpcGFMinLv,NpcGFMaxLv,ReqLevel,RewItemId,RewItemValue,RewGFValue,IsTestData,IsShow";
	public static string _QuotedTableName = "NpcInviteRewTable";
	public static string _KeyName = "NpcRewId";
	
	}
}
