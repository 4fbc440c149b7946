/*
 * Loads NpcInviteScriptTable rows into DBC_NpcInviteScriptTable objects with static caches keyed
 * by ScriptId. GetData and GetAll(key) query one ScriptId on demand and cache the result even when
 * it is empty, while GetAll() reads the whole table once and regroups it by ScriptId. InitDB gets
 * the database lazily and once between calls to Clear. Create maps columns by position in
 * _ColumnNames order, and NpcScript picks the line for the current language. LoadByEditor loads
 * from bytes and also resets the database handle once it has disposed the database.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_NpcInviteScriptTable : DBC_Base
	{
		/// <summary>
		/// Set after the first InitDB attempt even when it returned null; Clear and LoadByEditor
		/// reset it.
		/// </summary>
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<  DBC_NpcInviteScriptTable  > ms_CashedList;
		/// <summary>
		/// Row lists per ScriptId; an id that matched nothing maps to an empty list.
		/// </summary>
		private static Dictionary<int, List<  DBC_NpcInviteScriptTable  >> ms_CashedDic;

		/// <summary>
		/// NPC 초대 대화 스크립트 DB Id
		/// </summary>
		public int ScriptId{ get; set; }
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
		/// 출력될 대화 애니메이션
		/// </summary>
		public string AnimName{ get; set; }
		/// <summary>
		/// 출력될 대화 스크립트(한글대사)
		/// </summary>
		public string NpcScript_Kor{ get; set; }
		/// <summary>
		/// 출력될 대화 스크립트(영문대사)
		/// </summary>
		public string NpcScript_Eng{ get; set; }
		/// <summary>
		/// 출력될 대화 스크립트(일본어대사)
		/// </summary>
		public string NpcScript_Jpn{ get; set; }
		/// <summary>
		/// 테스트-데이터
		/// </summary>
		public bool IsTestData{ get; set; }
		/// <summary>
		/// 진행 표시
		/// </summary>
		public bool IsShow{ get; set; }

		/// <summary>
		/// Picks the line for RsLanguage.CurrentLanguage, falling back to the English line for any
		/// other language.
		/// </summary>
		public string NpcScript
		{
			get {
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return NpcScript_Kor;
					case RsLanguage.eDefine._Eng:	return NpcScript_Eng;
					case RsLanguage.eDefine._Jpn:	return NpcScript_Jpn;
				}
				return NpcScript_Eng;
			}
		}

		/// <summary>
		/// for Debug Log
		/// </summary>
		public override string ToString ()
		{
			// Only ScriptId, NpcId and NpcGFMinLv go into the log text.
			string ret = "DBC_NpcInviteScriptTable[";
			ret += "ScriptId=";
			ret += ScriptId.ToString();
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
					RsSqliteDBMgr.Instance.Log("DBC_NpcInviteScriptTable:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the script id, or null when the database is missing or nothing
		/// matches; the failure log is skipped when IsOutputLog is false.
		/// </summary>
		public static DBC_NpcInviteScriptTable GetData(int key_ScriptId, bool IsOutputLog = true)
		{
			List<DBC_NpcInviteScriptTable> ListData = GetAll(key_ScriptId);

			if (ListData != null && ListData.Count > 0)
			{
				return ListData[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteScriptTable::GetData(ScriptId={0})  Failed!!!", key_ScriptId));
			}

			return null;
		}

		public static List<DBC_NpcInviteScriptTable> GetAll(int key_ScriptId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<  DBC_NpcInviteScriptTable  >>();
			}
			// Known ids, including ones with no rows, are answered from the cache without a query.
			if (ms_CashedDic.ContainsKey(key_ScriptId) == false)
			{
				InitDB();
				if (ms_DB == null)
				{
					// Returns null and caches nothing; InitDB will not look the database up again
					// until its flag is reset.
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteScriptTable::GetAll(ScriptId={0})  Failed!!!", key_ScriptId));
					return null;
				}

				// For key 3 the condition is ScriptId=3.
				string SqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ScriptId));

				List<  DBC_NpcInviteScriptTable  > ConvertedDBList = ConvertToList(ms_DB.Execute(SqlStatement));

				ms_CashedDic.Add(key_ScriptId, ConvertedDBList);

				return ConvertedDBList;
			}
			else
			{
				return ms_CashedDic[key_ScriptId];
			}
		}

		public static List<DBC_NpcInviteScriptTable> GetAll()
		{
			// Runs the full query once; afterwards the same list instance is returned.
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteScriptTable::GetAll()"));
					return null;
				}

				string SqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

				ms_CashedList = ConvertToList(ms_DB.Execute(SqlStatement));

				// A fresh dictionary replaces lists cached earlier by GetAll(key), with rows that
				// share a ScriptId grouped in read order.
				ms_CashedDic = new Dictionary<int, List<  DBC_NpcInviteScriptTable  >>();

				for (int i = 0; i < ms_CashedList.Count; i++)
				{
					DBC_NpcInviteScriptTable Pick = ms_CashedList[i];
					if (Pick != null)
					{
						if (ms_CashedDic.ContainsKey(Pick.ScriptId) == false)
						{
							ms_CashedDic.Add(Pick.ScriptId, new List<  DBC_NpcInviteScriptTable  >());
						}
						ms_CashedDic[Pick.ScriptId].Add(Pick);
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
		/// Reads only the first row and disposes the reader; logs and returns null when there is
		/// none.
		/// </summary>
		static private DBC_NpcInviteScriptTable ConvertTo(System.Data.IDataReader dataReader)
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

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcInviteScriptTable::ConvertTo    Failed !!!"));

				return null;
			}

		}

		/// <summary>
		/// Returns an empty list for a null reader, otherwise one entry per row, and disposes the
		/// reader.
		/// </summary>
		static private List<  DBC_NpcInviteScriptTable  > ConvertToList(System.Data.IDataReader dataReader)
		{
			List<  DBC_NpcInviteScriptTable  > ConvertedList = new List<  DBC_NpcInviteScriptTable  >();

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
		/// Ordinals 0 to 9 follow _ColumnNames. A null AnimName or script text becomes
		/// string.Empty, while null ids, levels and flags stay 0 or false.
		/// </summary>
		static private DBC_NpcInviteScriptTable Create(System.Data.IDataReader dataReader)
		{
			DBC_NpcInviteScriptTable NewEntry = new DBC_NpcInviteScriptTable();

			if (!dataReader.IsDBNull( 0))
			{
				NewEntry.ScriptId = dataReader.GetInt32( 0);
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

			if (dataReader.IsDBNull( 4))
			{
				NewEntry.AnimName = string.Empty;
			}
			else
			{
				NewEntry.AnimName = dataReader.GetString( 4);
			}

			if (dataReader.IsDBNull( 5))
			{
				NewEntry.NpcScript_Kor = string.Empty;
			}
			else
			{
				NewEntry.NpcScript_Kor = dataReader.GetString( 5);
			}

			if (dataReader.IsDBNull( 6))
			{
				NewEntry.NpcScript_Eng = string.Empty;
			}
			else
			{
				NewEntry.NpcScript_Eng = dataReader.GetString( 6);
			}

			if (dataReader.IsDBNull( 7))
			{
				NewEntry.NpcScript_Jpn = string.Empty;
			}
			else
			{
				NewEntry.NpcScript_Jpn = dataReader.GetString( 7);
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
		/// Clears both caches and the handle and resets the flag, so the next query calls InitDB
		/// again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;

			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false and a per-key cache present, nothing is reloaded. Otherwise it clears
		/// the state, replaces the table's database with the given bytes, caches the full table and
		/// disposes that database.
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
				RsSqliteDBMgr.Instance.Log("DBC_NpcInviteScriptTable ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// These two lines drop the handle obtained before DisposeDB, so a later GetAll(key)
			// for an uncached id calls InitDB and gets the database from RsSqliteDBMgr again.
			ms_DB = null;
			ms_InitDB = false;
		}

	/// <summary>
	/// The order must match the ordinals read in Create.
	/// </summary>
	public static string _ColumnNames = "ScriptId,NpcId,NpcGFMinLv,NpcGFMaxLv,AnimName,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,IsTestData,IsShow";
	public static string _QuotedTableName = "NpcInviteScriptTable";
	public static string _KeyName = "ScriptId";
	
	}
}
