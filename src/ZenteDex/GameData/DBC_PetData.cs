/*
 * Maps rows of the PetData SQLite table to DBC_PetData objects and caches them in static fields
 * that every lookup shares. The first lookup calls InitDB, which fetches the database handle once.
 * GetAll(key) then runs a per-key SELECT and caches the resulting list under that key, while
 * GetAll() loads every row and rebuilds the per-key dictionary from them. Create reads each row by
 * column position, so its ordinals must follow the order of _ColumnNames. Clear drops the caches
 * and the handle so the next lookup starts over, and LoadByEditor registers a database from bytes,
 * fills the caches, then disposes the database.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData {
	/// <summary>
	/// DBC_PetData
	/// </summary>
	public class DBC_PetData : DBC_Base	{
		/// <summary>
		/// Set on the first InitDB call even when GetDB returns null, so a failed fetch is not
		/// retried until Clear resets it.
		/// </summary>
		static private bool ms_InitDB = false;
		static private RsSqliteDB ms_DB = null;
		/// <summary>
		/// Filled only by GetAll(); once non-null it is returned as is, so the database is not read
		/// again until Clear.
		/// </summary>
		static private List< DBC_PetData > ms_CashedList = null;
		/// <summary>
		/// Maps a PetId to every row with that key; a key that was queried and matched nothing is
		/// kept with an empty list, so the database is not asked again for it.
		/// </summary>
		static private Dictionary<int, List< DBC_PetData >> ms_CashedDic = null;
		/// <summary>
		/// The six arrays start empty, so a NULL list column leaves a zero-length array rather than
		/// null; Create replaces them with arrays parsed from pipe-separated column text.
		/// </summary>
		public int[] PetSpawnFieldIdListArray = new int[0];
		public int[] PetRewItemIdListArray = new int[0];
		public int[] PetRewItemValueListArray = new int[0];
		public int[] PetRewRareItemIdListArray = new int[0];
		public int[] PetRewRareItemValueListArray = new int[0];
		public int[] PetRewRareItemRateListArray = new int[0];

		public DBC_PetData()
		{
		}
		
		public int PetId { get; set; }
		
		public string PetE1PrefabName { get; set; }
		
		public int PetE1SkinId { get; set; }
		
		public string PetE2PrefabName { get; set; }
		
		public int PetE2SkinId { get; set; }
		
		public string PetE3PrefabName { get; set; }
		
		public int PetE3SkinId { get; set; }
		
		public string PetE4PrefabName { get; set; }
		
		public int PetE4SkinId { get; set; }
		
		public string PetE5PrefabName { get; set; }
		
		public int PetE5SkinId { get; set; }
		
		public string PetName_Kor { get; set; }
		
		public string PetName_Eng { get; set; }
		
		public string PetName_Jpn { get; set; }
		
		public int PetGrade { get; set; }
		
		public int PetRewRareItemLoopCnt { get; set; }
		
		public int PetRewRareItemRateMax { get; set; }
		
		public bool PetSpawnUseFood { get; set; }
		
		public int PetBuffDecide { get; set; }
		
		public bool IsTestData { get; set; }
		
		public bool IsShow { get; set; }
		
		/// <summary>
		/// Chooses the name for RsLanguage.CurrentLanguage; any language other than the three
		/// listed falls back to the English name.
		/// </summary>
		public string PetName {
			get {
				switch (RsLanguage.CurrentLanguage) {
				case RsLanguage.eDefine._Kor:
					return PetName_Kor;
				case RsLanguage.eDefine._Eng:
					return PetName_Eng;
				case RsLanguage.eDefine._Jpn:
					return PetName_Jpn;
				}
				return PetName_Eng;
			}
		}
 		
		/// <summary>
		/// Shows only PetId and the first prefab name and skin id, printing nothing after the label
		/// when the name is null.
		/// </summary>
		public override string ToString() {
			string ret = "DBC_PetData[";
			ret += "PetId=";
			ret += PetId.ToString();
			ret += ", ";
			ret += "PetE1PrefabName=";
			if (PetE1PrefabName != null) {
				ret += PetE1PrefabName;
			}
			ret += ", ";
			ret += "PetE1SkinId=";
			ret += PetE1SkinId.ToString();
			ret += "]";
			return ret; 
		}
		
		/// <summary>
		/// Stores the handle from RsSqliteDBMgr.GetDB for the table name; a failure is only logged,
		/// so callers check ms_DB for null afterwards.
		/// </summary>
		protected static void InitDB() {
			if (ms_InitDB == false) {
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) {
					RsSqliteDBMgr.Instance.Log("DBC_PetData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the key in the order the reader produced them, or null when
		/// the lookup failed or matched no row; pass false for IsOutputLog to probe a key without
		/// logging the miss.
		/// </summary>
		static public DBC_PetData GetData(int key_PetId, bool IsOutputLog = true) {
			List<DBC_PetData> list = GetAll( key_PetId );
			if (list != null && list.Count > 0) {
				return list[0];
			}
			if (IsOutputLog == true) {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetData::GetData(PetId={0})  Failed!!!", key_PetId));
			}
			return null;
		}

		/// <summary>
		/// The returned list is the cached object itself, so changes a caller makes to it are seen
		/// by later lookups.
		/// </summary>
		static public List<DBC_PetData> GetAll(int key_PetId) {
			if (ms_CashedDic == null) {
				ms_CashedDic = new Dictionary<int, List<DBC_PetData>>();
			}
			// Cache miss: query only this key. If the handle is null, nothing is cached for the
			// key and the method falls through to the failure log and returns null.
			if (ms_CashedDic.ContainsKey(key_PetId) == false) {
				InitDB();
				if (ms_DB != null) {
					// Builds a WHERE clause such as PetId=42 from _KeyName and the integer key.
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_PetId));
					List< DBC_PetData > list = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic.Add(key_PetId, list);
					return list;
				}
			} else {
				return ms_CashedDic[key_PetId];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetData::GetAll(PetId={0})  Failed!!!", key_PetId));
			return null;
		}
		
		/// <summary>
		/// Loads the whole table once. The first call replaces ms_CashedDic with a dictionary built
		/// from these rows, dropping entries that GetAll(key) had cached, and groups duplicates by
		/// PetId; rows with PetId 1, 1, 2 give key 1 two entries and key 2 one entry.
		/// </summary>
		static public List< DBC_PetData > GetAll() {
			if (ms_CashedList == null) {
				InitDB();
				if (ms_DB != null) {
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic = new Dictionary<int, List<DBC_PetData>>();
					for (int i = 0; i < ms_CashedList.Count; ++i) {
						DBC_PetData data = ms_CashedList[i];
						if (data != null) {
							if (ms_CashedDic.ContainsKey(data.PetId) == false) {
								ms_CashedDic.Add(data.PetId, new List<DBC_PetData>());
							}
							ms_CashedDic[data.PetId].Add(data);
						}
					}
					return ms_CashedList;
				}
			} else {
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetData::GetAll()"));
			return null;
		}
		
		/// <summary>
		/// Builds an object from the first row only, disposing the reader either way; it logs and
		/// returns null when there is no row.
		/// </summary>
		static private DBC_PetData ConvertTo(System.Data.IDataReader dataReader) {
			if (dataReader != null) {
				using ( dataReader ) {
					if (dataReader.Read()) {
						return Create(dataReader);
					}
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetData::ConvertTo    Failed !!!"));
				}
			}
			return null;
		}
		/// <summary>
		/// Disposes the reader after reading every row; a null reader or an empty result gives an
		/// empty list rather than null.
		/// </summary>
		static private List< DBC_PetData > ConvertToList(System.Data.IDataReader dataReader) {
			List< DBC_PetData > elements = new List< DBC_PetData >();
			if (dataReader != null) {
				using ( dataReader ) {
					while(dataReader.Read()) {
						elements.Add(Create(dataReader));
					}
				}
			}
			return elements;
		}
		/// <summary>
		/// Reads columns by position 0 to 26, in the order of _ColumnNames. A NULL text column
		/// becomes an empty string, while a NULL number or flag keeps the default 0 or false.
		/// </summary>
		static private DBC_PetData Create (System.Data.IDataReader dataReader) {
			DBC_PetData instance = new DBC_PetData();
			if (dataReader.IsDBNull(0) == false) {
				instance.PetId = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1) == true) {
				instance.PetE1PrefabName = string.Empty;
			}
			else {
				instance.PetE1PrefabName = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2) == false) {
				instance.PetE1SkinId = dataReader.GetInt32(2);
			}
			if (dataReader.IsDBNull(3) == true) {
				instance.PetE2PrefabName = string.Empty;
			}
			else {
				instance.PetE2PrefabName = dataReader.GetString(3);
			}
			if (dataReader.IsDBNull(4) == false) {
				instance.PetE2SkinId = dataReader.GetInt32(4);
			}
			if (dataReader.IsDBNull(5) == true) {
				instance.PetE3PrefabName = string.Empty;
			}
			else {
				instance.PetE3PrefabName = dataReader.GetString(5);
			}
			if (dataReader.IsDBNull(6) == false) {
				instance.PetE3SkinId = dataReader.GetInt32(6);
			}
			if (dataReader.IsDBNull(7) == true) {
				instance.PetE4PrefabName = string.Empty;
			}
			else {
				instance.PetE4PrefabName = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8) == false) {
				instance.PetE4SkinId = dataReader.GetInt32(8);
			}
			if (dataReader.IsDBNull(9) == true) {
				instance.PetE5PrefabName = string.Empty;
			}
			else {
				instance.PetE5PrefabName = dataReader.GetString(9);
			}
			if (dataReader.IsDBNull(10) == false) {
				instance.PetE5SkinId = dataReader.GetInt32(10);
			}
			if (dataReader.IsDBNull(11) == true) {
				instance.PetName_Kor = string.Empty;
			}
			else {
				instance.PetName_Kor = dataReader.GetString(11);
			}
			if (dataReader.IsDBNull(12) == true) {
				instance.PetName_Eng = string.Empty;
			}
			else {
				instance.PetName_Eng = dataReader.GetString(12);
			}
			if (dataReader.IsDBNull(13) == true) {
				instance.PetName_Jpn = string.Empty;
			}
			else {
				instance.PetName_Jpn = dataReader.GetString(13);
			}
			if (dataReader.IsDBNull(14) == false) {
				instance.PetGrade = dataReader.GetInt32(14);
			}
			string spawnFieldIdList = string.Empty;
			if (dataReader.IsDBNull(15) == true) {
				spawnFieldIdList = string.Empty;
			}
			else {
				spawnFieldIdList = dataReader.GetString(15);
				// Splits the column on '|' and parses each part, so "3|7|12" gives {3, 7, 12};
				// int.Parse throws FormatException on any part that is not an integer, and the
				// exception leaves Create and the list load that called it.
				string[] elemList = spawnFieldIdList.Split('|');
				int cnt = elemList.Length;
				instance.PetSpawnFieldIdListArray = new int[cnt];
				for (int i = 0; i < cnt; ++i) {
					instance.PetSpawnFieldIdListArray[i] = int.Parse(elemList[i]);
				}
			}
			string rewItemIdList = string.Empty;
			if (dataReader.IsDBNull(16) == true) {
				rewItemIdList = string.Empty;
			}
			else {
				rewItemIdList = dataReader.GetString(16);
				// Parsed the same way as the spawn field list; each array takes the length of its
				// own column's split.
				string[] elemList = rewItemIdList.Split('|');
				int cnt = elemList.Length;
				instance.PetRewItemIdListArray = new int[cnt];
				for (int i = 0; i < cnt; ++i) {
					instance.PetRewItemIdListArray[i] = int.Parse(elemList[i]);
				}
			}
			string rewItemValueList = string.Empty;
			if (dataReader.IsDBNull(17) == true) {
				rewItemValueList = string.Empty;
			}
			else {
				rewItemValueList = dataReader.GetString(17);
				string[] elemList = rewItemValueList.Split('|');
				int cnt = elemList.Length;
				instance.PetRewItemValueListArray = new int[cnt];
				for (int i = 0; i < cnt; ++i) {
					instance.PetRewItemValueListArray[i] = int.Parse(elemList[i]);
				}
			}
			string rewRareItemIdList = string.Empty;
			if (dataReader.IsDBNull(18) == true) {
				rewRareItemIdList = string.Empty;
			}
			else {
				rewRareItemIdList = dataReader.GetString(18);
				string[] elemList = rewRareItemIdList.Split('|');
				int cnt = elemList.Length;
				instance.PetRewRareItemIdListArray = new int[cnt];
				for (int i = 0; i < cnt; ++i) {
					instance.PetRewRareItemIdListArray[i] = int.Parse(elemList[i]);
				}
			}
			string rewRareItemValueList = string.Empty;
			if (dataReader.IsDBNull(19) == true) {
				rewRareItemValueList = string.Empty;
			}
			else {
				rewRareItemValueList = dataReader.GetString(19);
				string[] elemList = rewRareItemValueList.Split('|');
				int cnt = elemList.Length;
				instance.PetRewRareItemValueListArray = new int[cnt];
				for (int i = 0; i < cnt; ++i) {
					instance.PetRewRareItemValueListArray[i] = int.Parse(elemList[i]);
				}
			}
			string rewRareItemRateList = string.Empty;
			if (dataReader.IsDBNull(20) == true) {
				rewRareItemRateList = string.Empty;
			}
			else {
				rewRareItemRateList = dataReader.GetString(20);
				string[] elemList = rewRareItemRateList.Split('|');
				int cnt = elemList.Length;
				instance.PetRewRareItemRateListArray = new int[cnt];
				for (int i = 0; i < cnt; ++i) {
					instance.PetRewRareItemRateListArray[i] = int.Parse(elemList[i]);
				}
			}
			if (dataReader.IsDBNull(21) == false) {
				instance.PetRewRareItemLoopCnt = dataReader.GetInt32(21);
			}
			if (dataReader.IsDBNull(22) == false) {
				instance.PetRewRareItemRateMax = dataReader.GetInt32(22);
			}
			if (dataReader.IsDBNull(23) == false) {
				instance.PetSpawnUseFood = dataReader.GetBoolean(23);
			}
			if (dataReader.IsDBNull(24) == false) {
				instance.PetBuffDecide = dataReader.GetInt32(24);
			}
			if (dataReader.IsDBNull(25) == false) {
				instance.IsTestData = dataReader.GetBoolean(25);
			}
			if (dataReader.IsDBNull(26) == false) {
				instance.IsShow = dataReader.GetBoolean(26);
			}
			return instance;
		}

		/// <summary>
		/// Resetting ms_InitDB as well as ms_DB makes the next lookup call GetDB again instead of
		/// reusing the old handle.
		/// </summary>
		static public void Clear() {
			// 비활성화 하는 작업 및 메모리 등의 정리를 진행한다.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false, the reload is skipped once ms_CashedDic exists, which a GetAll(key)
		/// call also creates. Otherwise the caches are cleared, the bytes are registered under the
		/// table name, and GetAll fills both caches before the database is disposed, so the loaded
		/// rows stay available from the caches.
		/// </summary>
		static public void LoadByEditor(byte[] bytes, bool force = true) {
			if (force == false && ms_CashedDic != null) {
				return;
			}
			Clear();
			// Disposes any database held under the table name before the bytes are registered
			// under that name.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true) {
				DBC_PetData.GetAll();
			}
			else {
				RsSqliteDBMgr.Instance.Log("DBC_PetData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		#region column define
		/// <summary>
		/// This order fixes the ordinals Create reads, so a column added or moved here must be
		/// matched there.
		/// </summary>
		static public string _ColumnNames =
			"PetId"
			+ ",PetE1PrefabName"
			+ ",PetE1SkinId"
			+ ",PetE2PrefabName"
			+ ",PetE2SkinId"
			+ ",PetE3PrefabName"
			+ ",PetE3SkinId"
			+ ",PetE4PrefabName"
			+ ",PetE4SkinId"
			+ ",PetE5PrefabName"
			+ ",PetE5SkinId"
			+ ",PetName_Kor"
			+ ",PetName_Eng"
			+ ",PetName_Jpn"
			+ ",PetGrade"
			+ ",PetSpawnFieldIdList"
			+ ",PetRewItemIdList"
			+ ",PetRewItemValueList"
			+ ",PetRewRareItemIdList"
			+ ",PetRewRareItemValueList"
			+ ",PetRewRareItemRateList"
			+ ",PetRewRareItemLoopCnt"
			+ ",PetRewRareItemRateMax"
			+ ",PetSpawnUseFood"
			+ ",PetBuffDecide"
			+ ",IsTestData"
			+ ",IsShow"
			;
		/// <summary>
		/// Serves both as the SQL table name and as the name under which RsSqliteDBMgr holds the
		/// database.
		/// </summary>
		static public string _QuotedTableName = "PetData";
		static public string _KeyName = "PetId";
		#endregion
	}
}
