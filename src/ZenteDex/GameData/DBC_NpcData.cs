/*
 * Maps rows of the NpcData SQLite table into DBC_NpcData objects and keeps them in static caches,
 * so each query reaches the database once until Clear resets the state. GetData and GetAll(key)
 * fetch the rows for one NpcId on demand, while GetAll() reads the whole table and rebuilds the
 * per-key dictionary from it. Both paths get the database lazily through InitDB, run a SELECT
 * built from _ColumnNames, and turn the reader into objects with ConvertToList and Create.
 * LoadByEditor puts a database in place from raw bytes, fills the caches from it, then disposes
 * that database again.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_NpcData : DBC_Base
	{
		/// <summary>
		/// Set after the first InitDB attempt even when that attempt returned null, so a missing
		/// database is not looked up again until Clear resets this flag.
		/// </summary>
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		/// <summary>
		/// Result of the full-table load in GetAll(); null means that load has not run since the
		/// last Clear.
		/// </summary>
		private static List<  DBC_NpcData  > ms_CashedList;
		/// <summary>
		/// Rows grouped by NpcId. A key whose query matched nothing maps to an empty list, and that
		/// empty result is cached like any other.
		/// </summary>
		private static Dictionary<int, List<  DBC_NpcData  >> ms_CashedDic;

		/// <summary>
		/// NPC ID
		/// </summary>
		public int NpcId{ get; set; }
		/// <summary>
		/// Icon
		/// </summary>
		public string NpcIcon{ get; set; }
		/// <summary>
		/// Icon 구분
		/// </summary>
		public Type_AtlasType AtlasType;
		/// <summary>
		/// NPC 이름(한글명)
		/// </summary>
		public string NpcName_Kor{ get; set; }
		/// <summary>
		/// NPC 이름(영문명)
		/// </summary>
		public string NpcName_Eng{ get; set; }
		/// <summary>
		/// NPC 이름(일본어명)
		/// </summary>
		public string NpcName_Jpn{ get; set; }
		/// <summary>
		/// NPC 설명(한글설명)
		/// </summary>
		public string NpcDesc_Kor{ get; set; }
		/// <summary>
		/// NPC 설명(영문설명)
		/// </summary>
		public string NpcDesc_Eng{ get; set; }
		/// <summary>
		/// NPC 설명(일본어설명)
		/// </summary>
		public string NpcDesc_Jpn{ get; set; }
		/// <summary>
		/// NPC Object Name
		/// </summary>
		public string NpcObjName{ get; set; }
		/// <summary>
		/// World ID
		/// </summary>
		public int WorldId{ get; set; }
		/// <summary>
		/// 커스텀 스킨
		/// </summary>
		public bool IsGFTable{ get; set; }
		/// <summary>
		/// 초대 가능한 NPC
		/// </summary>
		public bool IsInvitable{ get; set; }
		/// <summary>
		/// 방문 효과 가능
		/// </summary>
		public bool VisitRoom{ get; set; }
		/// <summary>
		/// 플레이어ID(CDN)
		/// </summary>
		public string NpcPlayerId{ get; set; }
		/// <summary>
		/// NPC 오픈 조건
		/// </summary>
		public int NpcOpenType{ get; set; }
		/// <summary>
		/// 오픈 값(장착아이템ID없을시 0, 신발장착시 20, 양말장착시 27) |1|2
		/// </summary>
		public int[] NpcOpenValueArray = new int[]{};
		/// <summary>
		/// Index 순번
		/// </summary>
		public int SortIndex{ get; set; }
		/// <summary>
		/// 테스트-데이터
		/// </summary>
		public bool IsTestData{ get; set; }

		/// <summary>
		/// Chooses the name for RsLanguage.CurrentLanguage; any language other than Korean, English
		/// or Japanese falls back to the English name.
		/// </summary>
		public string NpcName
		{
			get {
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return NpcName_Kor;
					case RsLanguage.eDefine._Eng:	return NpcName_Eng;
					case RsLanguage.eDefine._Jpn:	return NpcName_Jpn;
				}
				return NpcName_Eng;
			}
		}
		public string NpcDesc
		{
			get {
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return NpcDesc_Kor;
					case RsLanguage.eDefine._Eng:	return NpcDesc_Eng;
					case RsLanguage.eDefine._Jpn:	return NpcDesc_Jpn;
				}
				return NpcDesc_Eng;
			}
		}

		/// <summary>
		/// for Debug Log
		/// </summary>
		public override string ToString ()
		{
			// Only NpcId, NpcIcon and AtlasType go into the log text; a null NpcIcon prints as
			// nothing after the equals sign.
			string ret = "DBC_NpcData[";
			ret += "NpcId=";
			ret += NpcId.ToString();
			ret += ", ";
			ret += "NpcIcon=";
			if (NpcIcon != null)
			{
				ret += NpcIcon;
			}
			ret += ", ";
			ret += "AtlasType=";
			ret += AtlasType.ToString();
			ret += "]";
			return ret;
		}

		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);

				ms_InitDB = true;

				// A null database is only logged here; each caller checks ms_DB itself and returns
				// null.
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_NpcData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row cached for the id. It returns null when the database is missing or
		/// no row has that NpcId, logging the failure unless IsOutputLog is false.
		/// </summary>
		public static DBC_NpcData GetData(int key_NpcId, bool IsOutputLog = true)
		{
			List<DBC_NpcData> ListData = GetAll(key_NpcId);

			if (ListData != null && ListData.Count > 0)
			{
				return ListData[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcData::GetData(NpcId={0})  Failed!!!", key_NpcId));
			}

			return null;
		}

		public static List<DBC_NpcData> GetAll(int key_NpcId)
		{
			// Creates the per-key cache on demand when GetAll() has not built it yet.
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<  DBC_NpcData  >>();
			}
			// A key seen before, including one that matched no rows, is answered from the cache
			// without touching the database.
			if (ms_CashedDic.ContainsKey(key_NpcId) == false)
			{
				InitDB();
				// Nothing is cached on this path; because InitDB does not retry, calls keep
				// returning null here until Clear.
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcData::GetAll(NpcId={0})  Failed!!!", key_NpcId));
					return null;
				}

				// Builds a condition such as NpcId=1001 for key 1001, so only rows with that id
				// are selected.
				string SqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_NpcId));

				List<  DBC_NpcData  > ConvertedDBList = ConvertToList(ms_DB.Execute(SqlStatement));

				// The list is cached even when empty, so a second request for an unknown id does
				// not query again.
				ms_CashedDic.Add(key_NpcId, ConvertedDBList);

				return ConvertedDBList;
			}
			else
			{
				return ms_CashedDic[key_NpcId];
			}
		}

		public static List<DBC_NpcData> GetAll()
		{
			// The full load runs once; after that, every caller gets the same list instance.
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcData::GetAll()"));
					return null;
				}

				string SqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

				ms_CashedList = ConvertToList(ms_DB.Execute(SqlStatement));

				// Replaces any per-key lists collected so far with groups built from the full
				// list, so rows sharing an NpcId land in one list in read order.
				ms_CashedDic = new Dictionary<int, List<  DBC_NpcData  >>();

				for (int i = 0; i < ms_CashedList.Count; i++)
				{
					DBC_NpcData Pick = ms_CashedList[i];
					if (Pick != null)
					{
						if (ms_CashedDic.ContainsKey(Pick.NpcId) == false)
						{
							ms_CashedDic.Add(Pick.NpcId, new List<  DBC_NpcData  >());
						}
						ms_CashedDic[Pick.NpcId].Add(Pick);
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
		/// Reads at most the first row and disposes the reader; logs and returns null when the
		/// reader has no rows.
		/// </summary>
		static private DBC_NpcData ConvertTo(System.Data.IDataReader dataReader)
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

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcData::ConvertTo    Failed !!!"));

				return null;
			}

		}

		/// <summary>
		/// Returns an empty list for a null reader; otherwise it reads every row into a new entry
		/// and disposes the reader through using.
		/// </summary>
		static private List<  DBC_NpcData  > ConvertToList(System.Data.IDataReader dataReader)
		{
			List<  DBC_NpcData  > ConvertedList = new List<  DBC_NpcData  >();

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
		/// Ordinals 0 to 18 follow the order of _ColumnNames, so the two must change together. Null
		/// text columns become string.Empty, while null numeric, enum and boolean columns keep
		/// their defaults of 0 or false.
		/// </summary>
		static private DBC_NpcData Create(System.Data.IDataReader dataReader)
		{
			DBC_NpcData NewEntry = new DBC_NpcData();

			if (!dataReader.IsDBNull( 0))
			{
				NewEntry.NpcId = dataReader.GetInt32( 0);
			}

			if (dataReader.IsDBNull( 1))
			{
				NewEntry.NpcIcon = string.Empty;
			}
			else
			{
				NewEntry.NpcIcon = dataReader.GetString( 1);
			}

			if (!dataReader.IsDBNull( 2))
			{
				NewEntry.AtlasType = (Type_AtlasType)dataReader.GetInt32( 2);
			}

			if (dataReader.IsDBNull( 3))
			{
				NewEntry.NpcName_Kor = string.Empty;
			}
			else
			{
				NewEntry.NpcName_Kor = dataReader.GetString( 3);
			}

			if (dataReader.IsDBNull( 4))
			{
				NewEntry.NpcName_Eng = string.Empty;
			}
			else
			{
				NewEntry.NpcName_Eng = dataReader.GetString( 4);
			}

			if (dataReader.IsDBNull( 5))
			{
				NewEntry.NpcName_Jpn = string.Empty;
			}
			else
			{
				NewEntry.NpcName_Jpn = dataReader.GetString( 5);
			}

			if (dataReader.IsDBNull( 6))
			{
				NewEntry.NpcDesc_Kor = string.Empty;
			}
			else
			{
				NewEntry.NpcDesc_Kor = dataReader.GetString( 6);
			}

			if (dataReader.IsDBNull( 7))
			{
				NewEntry.NpcDesc_Eng = string.Empty;
			}
			else
			{
				NewEntry.NpcDesc_Eng = dataReader.GetString( 7);
			}

			if (dataReader.IsDBNull( 8))
			{
				NewEntry.NpcDesc_Jpn = string.Empty;
			}
			else
			{
				NewEntry.NpcDesc_Jpn = dataReader.GetString( 8);
			}

			if (dataReader.IsDBNull( 9))
			{
				NewEntry.NpcObjName = string.Empty;
			}
			else
			{
				NewEntry.NpcObjName = dataReader.GetString( 9);
			}

			if (!dataReader.IsDBNull( 10))
			{
				NewEntry.WorldId = dataReader.GetInt32( 10);
			}

			if (!dataReader.IsDBNull( 11))
			{
				NewEntry.IsGFTable = dataReader.GetBoolean( 11);
			}

			if (!dataReader.IsDBNull( 12))
			{
				NewEntry.IsInvitable = dataReader.GetBoolean( 12);
			}

			if (!dataReader.IsDBNull( 13))
			{
				NewEntry.VisitRoom = dataReader.GetBoolean( 13);
			}

			if (dataReader.IsDBNull( 14))
			{
				NewEntry.NpcPlayerId = string.Empty;
			}
			else
			{
				NewEntry.NpcPlayerId = dataReader.GetString( 14);
			}

			if (!dataReader.IsDBNull( 15))
			{
				NewEntry.NpcOpenType = dataReader.GetInt32( 15);
			}

			string ss_NpcOpenValue = string.Empty;
			if (dataReader.IsDBNull( 16))
			{
				ss_NpcOpenValue = string.Empty;
			}
			else
			{
				ss_NpcOpenValue = dataReader.GetString( 16);

				// Splits pipe-separated text into ints, so "0|20|27" gives {0, 20, 27}; each piece
				// must parse as an int or int.Parse throws. A null column keeps the empty array
				// from the field initializer.
				string[] elements = ss_NpcOpenValue.Split('|');
				int Length = elements.Length;
				NewEntry.NpcOpenValueArray = new int[Length];

				for (int i = 0; i < Length; i++)
				{
					NewEntry.NpcOpenValueArray[i] = int.Parse(elements[i]);
				}
			}

			if (!dataReader.IsDBNull( 17))
			{
				NewEntry.SortIndex = dataReader.GetInt32( 17);
			}

			if (!dataReader.IsDBNull( 18))
			{
				NewEntry.IsTestData = dataReader.GetBoolean( 18);
			}

			return NewEntry;

		}

		/// <summary>
		/// Drops both caches and the database handle and resets the init flag, so the next query
		/// goes through InitDB again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;

			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false, it returns early once a per-key cache exists. Otherwise it clears the
		/// state, disposes any database under the table name, registers the given bytes in its
		/// place, loads the full table into the caches and disposes the database again.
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
				RsSqliteDBMgr.Instance.Log("DBC_NpcData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

	/// <summary>
	/// The order here fixes the column ordinals that Create reads.
	/// </summary>
	public static string _ColumnNames = "NpcId,NpcIcon,AtlasType,NpcName_Kor,NpcName_Eng,NpcName_Jpn,NpcDesc_Kor,NpcDesc_Eng,NpcDesc_Jpn,NpcObjName,WorldId,IsGFTable,IsInvitable,VisitRoom,NpcPlayerId,NpcOpenType,NpcOpenValue,SortIndex,IsTestData";
	public static string _QuotedTableName = "NpcData";
	/// <summary>
	/// Column compared against the key in the WHERE clause built by GetAll(key).
	/// </summary>
	public static string _KeyName = "NpcId";
	
	}
}
