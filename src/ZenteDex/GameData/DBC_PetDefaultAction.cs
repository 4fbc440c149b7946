/*
 * Maps rows of the PetDefaultAction SQLite table to DBC_PetDefaultAction objects through static
 * caches. InitDB fetches the handle once, GetAll(key) caches the result of a per-PDAID query, and
 * GetAll() loads every row and regroups the rows by PDAID. PDAName and PDADesc pick the text for
 * the current language. LoadByEditor fills the caches from a database given as bytes, then
 * disposes it and drops the handle.
 */
using System.Collections.Generic;

namespace ZenteDex.GameData {
	/// <summary>
	/// DBC_PetDefaultAction
	/// </summary>
	public class DBC_PetDefaultAction : DBC_Base	{
		/// <summary>
		/// Stays true after LoadByEditor nulls ms_DB, so InitDB does not fetch a handle again until
		/// Clear; lookups outside the caches then take the failure path and return null.
		/// </summary>
		static private bool ms_InitDB = false;
		static private RsSqliteDB ms_DB = null;
		static private List< DBC_PetDefaultAction > ms_CashedList = null;
		/// <summary>
		/// An empty list is cached for a PDAID that matched no row, so repeated misses skip the
		/// query.
		/// </summary>
		static private Dictionary<int, List< DBC_PetDefaultAction >> ms_CashedDic = null;

		public DBC_PetDefaultAction()
		{
		}
		
		public int PDAID { get; set; }
		
		public string PDAIcon { get; set; }
		
		public string PDAName_Kor { get; set; }
		
		public string PDAName_Eng { get; set; }
		
		public string PDAName_Jpn { get; set; }
		
		public string PDADesc_Kor { get; set; }
		
		public string PDADesc_Eng { get; set; }
		
		public string PDADesc_Jpn { get; set; }
		
		public int PDAFoodId { get; set; }
		
		public bool IsTestData { get; set; }
		
		public bool IsShow { get; set; }
		
		/// <summary>
		/// Languages other than the three listed fall back to English; a NULL name column reads as
		/// an empty string, not null.
		/// </summary>
		public string PDAName {
			get {
				switch (RsLanguage.CurrentLanguage) {
				case RsLanguage.eDefine._Kor:
					return PDAName_Kor;
				case RsLanguage.eDefine._Eng:
					return PDAName_Eng;
				case RsLanguage.eDefine._Jpn:
					return PDAName_Jpn;
				}
				return PDAName_Eng;
			}
		}
		
		/// <summary>
		/// Uses the same language choice as PDAName, applied to the description columns.
		/// </summary>
		public string PDADesc {
			get {
				switch (RsLanguage.CurrentLanguage) {
				case RsLanguage.eDefine._Kor:
					return PDADesc_Kor;
				case RsLanguage.eDefine._Eng:
					return PDADesc_Eng;
				case RsLanguage.eDefine._Jpn:
					return PDADesc_Jpn;
				}
				return PDADesc_Eng;
			}
		}
 		
		/// <summary>
		/// Shows only the id, the icon and the Korean name, printing nothing after a label whose
		/// value is null.
		/// </summary>
		public override string ToString() {
			string ret = "DBC_PetDefaultAction[";
			ret += "PDAID=";
			ret += PDAID.ToString();
			ret += ", ";
			ret += "PDAIcon=";
			if (PDAIcon != null) {
				ret += PDAIcon;
			}
			ret += ", ";
			ret += "PDAName_Kor=";
			if (PDAName_Kor != null) {
				ret += PDAName_Kor;
			}
			ret += "]";
			return ret; 
		}
		
		protected static void InitDB() {
			if (ms_InitDB == false) {
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) {
					RsSqliteDBMgr.Instance.Log("DBC_PetDefaultAction:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the id, or null; IsOutputLog false suppresses the failure log
		/// for callers that expect misses.
		/// </summary>
		static public DBC_PetDefaultAction GetData(int key_PDAID, bool IsOutputLog = true) {
			List<DBC_PetDefaultAction> list = GetAll( key_PDAID );
			if (list != null && list.Count > 0) {
				return list[0];
			}
			if (IsOutputLog == true) {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetDefaultAction::GetData(PDAID={0})  Failed!!!", key_PDAID));
			}
			return null;
		}

		/// <summary>
		/// Returns the cached list itself, so changes a caller makes to it stay in the cache.
		/// </summary>
		static public List<DBC_PetDefaultAction> GetAll(int key_PDAID) {
			if (ms_CashedDic == null) {
				ms_CashedDic = new Dictionary<int, List<DBC_PetDefaultAction>>();
			}
			// Per-key query such as PDAID=5. The result is cached even when it is empty, but
			// nothing is cached while ms_DB is null.
			if (ms_CashedDic.ContainsKey(key_PDAID) == false) {
				InitDB();
				if (ms_DB != null) {
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_PDAID));
					List< DBC_PetDefaultAction > list = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic.Add(key_PDAID, list);
					return list;
				}
			} else {
				return ms_CashedDic[key_PDAID];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetDefaultAction::GetAll(PDAID={0})  Failed!!!", key_PDAID));
			return null;
		}
		
		/// <summary>
		/// The first call replaces ms_CashedDic, discarding per-key results, and groups rows with
		/// equal PDAID under one key in read order.
		/// </summary>
		static public List< DBC_PetDefaultAction > GetAll() {
			if (ms_CashedList == null) {
				InitDB();
				if (ms_DB != null) {
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic = new Dictionary<int, List<DBC_PetDefaultAction>>();
					for (int i = 0; i < ms_CashedList.Count; ++i) {
						DBC_PetDefaultAction data = ms_CashedList[i];
						if (data != null) {
							if (ms_CashedDic.ContainsKey(data.PDAID) == false) {
								ms_CashedDic.Add(data.PDAID, new List<DBC_PetDefaultAction>());
							}
							ms_CashedDic[data.PDAID].Add(data);
						}
					}
					return ms_CashedList;
				}
			} else {
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetDefaultAction::GetAll()"));
			return null;
		}
		
		/// <summary>
		/// Reads only the first row; it disposes the reader and returns null with a log when the
		/// reader yields no row.
		/// </summary>
		static private DBC_PetDefaultAction ConvertTo(System.Data.IDataReader dataReader) {
			if (dataReader != null) {
				using ( dataReader ) {
					if (dataReader.Read()) {
						return Create(dataReader);
					}
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetDefaultAction::ConvertTo    Failed !!!"));
				}
			}
			return null;
		}
		/// <summary>
		/// A null reader or no rows gives an empty list; the using block disposes the reader once
		/// all rows are read.
		/// </summary>
		static private List< DBC_PetDefaultAction > ConvertToList(System.Data.IDataReader dataReader) {
			List< DBC_PetDefaultAction > elements = new List< DBC_PetDefaultAction >();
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
		/// Ordinals 0 to 10 follow _ColumnNames; NULL text becomes an empty string, and NULL
		/// numbers and flags keep 0 or false.
		/// </summary>
		static private DBC_PetDefaultAction Create (System.Data.IDataReader dataReader) {
			DBC_PetDefaultAction instance = new DBC_PetDefaultAction();
			if (dataReader.IsDBNull(0) == false) {
				instance.PDAID = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1) == true) {
				instance.PDAIcon = string.Empty;
			}
			else {
				instance.PDAIcon = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2) == true) {
				instance.PDAName_Kor = string.Empty;
			}
			else {
				instance.PDAName_Kor = dataReader.GetString(2);
			}
			if (dataReader.IsDBNull(3) == true) {
				instance.PDAName_Eng = string.Empty;
			}
			else {
				instance.PDAName_Eng = dataReader.GetString(3);
			}
			if (dataReader.IsDBNull(4) == true) {
				instance.PDAName_Jpn = string.Empty;
			}
			else {
				instance.PDAName_Jpn = dataReader.GetString(4);
			}
			if (dataReader.IsDBNull(5) == true) {
				instance.PDADesc_Kor = string.Empty;
			}
			else {
				instance.PDADesc_Kor = dataReader.GetString(5);
			}
			if (dataReader.IsDBNull(6) == true) {
				instance.PDADesc_Eng = string.Empty;
			}
			else {
				instance.PDADesc_Eng = dataReader.GetString(6);
			}
			if (dataReader.IsDBNull(7) == true) {
				instance.PDADesc_Jpn = string.Empty;
			}
			else {
				instance.PDADesc_Jpn = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8) == false) {
				instance.PDAFoodId = dataReader.GetInt32(8);
			}
			if (dataReader.IsDBNull(9) == false) {
				instance.IsTestData = dataReader.GetBoolean(9);
			}
			if (dataReader.IsDBNull(10) == false) {
				instance.IsShow = dataReader.GetBoolean(10);
			}
			return instance;
		}

		/// <summary>
		/// Resetting ms_InitDB lets the next lookup fetch a fresh handle from RsSqliteDBMgr.
		/// </summary>
		static public void Clear() {
			// 비활성화 하는 작업 및 메모리 등의 정리를 진행한다.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Skipped when force is false and ms_CashedDic already exists. Otherwise it clears the
		/// caches, registers the bytes under the table name, loads all rows through GetAll, then
		/// disposes the database.
		/// </summary>
		static public void LoadByEditor(byte[] bytes, bool force = true) {
			if (force == false && ms_CashedDic != null) {
				return;
			}
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true) {
				DBC_PetDefaultAction.GetAll();
			}
			else {
				RsSqliteDBMgr.Instance.Log("DBC_PetDefaultAction ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// Once the handle is dropped, later lookups are served only from the caches filled
			// above.
			ms_DB = null;
		}
		#region column define
		/// <summary>
		/// This order must match the ordinals Create reads, column by column.
		/// </summary>
		static public string _ColumnNames =
			"PDAID"
			+ ",PDAIcon"
			+ ",PDAName_Kor"
			+ ",PDAName_Eng"
			+ ",PDAName_Jpn"
			+ ",PDADesc_Kor"
			+ ",PDADesc_Eng"
			+ ",PDADesc_Jpn"
			+ ",PDAFoodId"
			+ ",IsTestData"
			+ ",IsShow"
			;
		static public string _QuotedTableName = "PetDefaultAction";
		static public string _KeyName = "PDAID";
		#endregion
	}
}
