// Generated.
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_UserEmotion : DBC_Base
	{
		/// <summary>
		/// True after the first GetDB attempt regardless of its result, which stops InitDB from
		/// retrying until Clear resets it.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		/// <summary>
		/// Create reads columns by index in this exact order. 0 Value, 1–3 Name in Kor, Eng and
		/// Jpn, 4 AnimName, 5 MediumIcon, 6 EmotionTarget, 7 ChatMsg. Then 8–11 ChatMsg01–04_Kor,
		/// 12–15 the _Eng set, 16–19 the _Jpn set, 20 IsTestData, 21 IsShow. Inserting a column
		/// shifts every later index.
		/// </summary>
		public static string _ColumnNames = "Value,Name_Kor,Name_Eng,Name_Jpn,AnimName,MediumIcon,EmotionTarget,ChatMsg,ChatMsg01_Kor,ChatMsg02_Kor,ChatMsg03_Kor,ChatMsg04_Kor,ChatMsg01_Eng,ChatMsg02_Eng,ChatMsg03_Eng,ChatMsg04_Eng,ChatMsg01_Jpn,ChatMsg02_Jpn,ChatMsg03_Jpn,ChatMsg04_Jpn,IsTestData,IsShow" ;
		public static string _QuotedTableName = "UserEmotion";
		public static string _KeyName = "Value";
		/// <summary>
		/// Full-table list built by GetAll(); once set, every GetAll() call returns this same
		/// instance without touching the DB.
		/// </summary>
		private static List<DBC_UserEmotion> ms_CashedList = null;
		/// <summary>
		/// 如果为Null则到DB中直接获取,不在Cash在中寻找
		/// </summary>
		private static Dictionary<int, List<DBC_UserEmotion>> ms_CashedDic = null;
		public DBC_UserEmotion()
		{
		}
		public int Value { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public string AnimName { get; set; }
		public string MediumIcon { get; set; }
		public int EmotionTarget { get; set; }
		/// <summary>
		/// Unlike ChatMsg01–04, this column has no per-language variants and is returned as stored.
		/// </summary>
		public string ChatMsg { get; set; }
		public string ChatMsg01_Kor { get; set; }
		public string ChatMsg02_Kor { get; set; }
		public string ChatMsg03_Kor { get; set; }
		public string ChatMsg04_Kor { get; set; }
		public string ChatMsg01_Eng { get; set; }
		public string ChatMsg02_Eng { get; set; }
		public string ChatMsg03_Eng { get; set; }
		public string ChatMsg04_Eng { get; set; }
		public string ChatMsg01_Jpn { get; set; }
		public string ChatMsg02_Jpn { get; set; }
		public string ChatMsg03_Jpn { get; set; }
		public string ChatMsg04_Jpn { get; set; }
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }
		/// <summary>
		/// Picks the variant for RsLanguage.CurrentLanguage each time it is read. Any unlisted
		/// language falls back to the English column.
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
				}
				return Name_Eng;
			}
		}
		/// <summary>
		/// Same selection as Name, applied to the first chat message set. ChatMsg02, 03 and 04
		/// follow the same pattern with their own columns.
		/// </summary>
		public string ChatMsg01
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return ChatMsg01_Kor;
				case RsLanguage.eDefine._Eng:
					return ChatMsg01_Eng;
				case RsLanguage.eDefine._Jpn:
					return ChatMsg01_Jpn;
				}
				return ChatMsg01_Eng;
			}
		}
		public string ChatMsg02
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return ChatMsg02_Kor;
				case RsLanguage.eDefine._Eng:
					return ChatMsg02_Eng;
				case RsLanguage.eDefine._Jpn:
					return ChatMsg02_Jpn;
				}
				return ChatMsg02_Eng;
			}
		}
		public string ChatMsg03
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return ChatMsg03_Kor;
				case RsLanguage.eDefine._Eng:
					return ChatMsg03_Eng;
				case RsLanguage.eDefine._Jpn:
					return ChatMsg03_Jpn;
				}
				return ChatMsg03_Eng;
			}
		}
		public string ChatMsg04
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return ChatMsg04_Kor;
				case RsLanguage.eDefine._Eng:
					return ChatMsg04_Eng;
				case RsLanguage.eDefine._Jpn:
					return ChatMsg04_Jpn;
				}
				return ChatMsg04_Eng;
			}
		}
		/// <summary>
		/// Includes only Value, Name_Kor and Name_Eng; the chat, animation and flag fields are not
		/// printed.
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_UserEmotion[";
			str += "Value=";
			str += Value.ToString();
			str += ", ";
			str += "Name_Kor=";
			if (Name_Kor != null)
			{
				str += Name_Kor;
			}
			str += ", ";
			str += "Name_Eng=";
			if (Name_Eng != null)
			{
				str += Name_Eng;
			}
			str += "]";
			return str;
		}
		#region Protected Function
		/// <summary>
		/// Looks the handle up lazily on first use. A null result is logged once and remembered
		/// through ms_InitDB rather than retried.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_UserEmotion:InitDB Failed!!!");
				}
			}
		}
		#endregion
		#region Public GetFunction
		/// <summary>
		/// Returns the first row for the key from GetAll(key). Null covers both a missing row and
		/// an unavailable DB, and the log can be turned off with IsOutputLog false.
		/// </summary>
		public static DBC_UserEmotion GetData(int key_Value,bool IsOutputLog = true)
		{
			List<DBC_UserEmotion> dataList = GetAll(key_Value);
			if (dataList != null && dataList.Count > 0)
			{
				return dataList[0];
			}
			if(IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserEmotion::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}
		/// <summary>
		/// Each distinct key costs at most one query while the DB is available. The result, empty
		/// or not, stays in ms_CashedDic until Clear, so repeated misses for an absent key return
		/// the same empty list. Null is returned, uncached, only when ms_DB is null.
		/// </summary>
		public static List<DBC_UserEmotion> GetAll(int key_Value)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_UserEmotion>>();
			}
			if (ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// Builds the condition by formatting the int key into text, e.g. key 12 gives
					// "Value=12".
					string Statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_UserEmotion> getList = ConvertToList(ms_DB.Execute(Statement));
					ms_CashedDic.Add(key_Value, getList);
					return getList;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserEmotion::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		/// <summary>
		/// Loads all rows, then indexes them by Value into a new dictionary. Duplicate Values share
		/// one list in read order, so GetData returns the earliest. After this, every key in the
		/// table is served from cache.
		/// </summary>
		public static List<DBC_UserEmotion> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string Statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(Statement));
					// The fresh dictionary discards entries GetAll(int) cached before, including
					// empty lists for absent keys. Keys not in the table become cache misses
					// again.
					ms_CashedDic = new Dictionary<int, List<DBC_UserEmotion>>();

					for(int i=0;i<ms_CashedList.Count;++i)
					{
						DBC_UserEmotion db = ms_CashedList[i];
						if(db != null)
						{
							if(ms_CashedDic.ContainsKey(db.Value) == false)
							{
								ms_CashedDic.Add(db.Value, new List<DBC_UserEmotion>());
							}
							ms_CashedDic[db.Value].Add(db);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserEmotion::GetAll()"));
			return null;
		}
		#endregion
		#region Private
		/// <summary>
		/// Reads a single row at most, disposing the reader afterwards via using; no row is logged
		/// and returns null.
		/// </summary>
		private static DBC_UserEmotion ConvertTo(IDataReader dataReader)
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
				else
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserEmotion::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}
		/// <summary>
		/// Turns each row into an object through Create in read order. A null reader produces an
		/// empty, non-null list.
		/// </summary>
		private static List<DBC_UserEmotion> ConvertToList(IDataReader dataReader)
		{
			List<DBC_UserEmotion> dataTable = new List<DBC_UserEmotion>();
			if (dataReader == null)
			{
				return dataTable;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					dataTable.Add(Create(dataReader));
				}
			}
			return dataTable;
		}
		/// <summary>
		/// All 22 columns are read by position. Text columns that are null become string.Empty, so
		/// the language properties never return null for a loaded row. Null Value or EmotionTarget
		/// stay 0, and null IsTestData or IsShow stay false.
		/// </summary>
		private static DBC_UserEmotion Create(IDataReader dataReader)
		{
			DBC_UserEmotion db = new DBC_UserEmotion();
			if (dataReader.IsDBNull(0)==false)
			{ 
				db.Value = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1))
			{ 
				db.Name_Kor = string.Empty;
			}
			else
			{ 
				db.Name_Kor = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2))
			{ 
				db.Name_Eng = string.Empty;
			}
			else
			{ 
				db.Name_Eng = dataReader.GetString(2);
			}
			if (dataReader.IsDBNull(3))
			{ 
				db.Name_Jpn = string.Empty;
			}
			else
			{ 
				db.Name_Jpn = dataReader.GetString(3);
			}
			if (dataReader.IsDBNull(4))
			{ 
				db.AnimName = string.Empty;
			}
			else
			{ 
				db.AnimName = dataReader.GetString(4);
			}
			if (dataReader.IsDBNull(5))
			{ 
				db.MediumIcon = string.Empty;
			}
			else
			{ 
				db.MediumIcon = dataReader.GetString(5);
			}
			// EmotionTarget is the only int besides the key; a null value leaves it at 0, not
			// distinguishable from a stored 0.
			if (dataReader.IsDBNull(6)==false)
			{ 
				db.EmotionTarget = dataReader.GetInt32(6);
			}
			if (dataReader.IsDBNull(7))
			{ 
				db.ChatMsg = string.Empty;
			}
			else
			{ 
				db.ChatMsg = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8))
			{ 
				db.ChatMsg01_Kor = string.Empty;
			}
			else
			{ 
				db.ChatMsg01_Kor = dataReader.GetString(8);
			}
			if (dataReader.IsDBNull(9))
			{ 
				db.ChatMsg02_Kor = string.Empty;
			}
			else
			{ 
				db.ChatMsg02_Kor = dataReader.GetString(9);
			}
			if (dataReader.IsDBNull(10))
			{ 
				db.ChatMsg03_Kor = string.Empty;
			}
			else
			{ 
				db.ChatMsg03_Kor = dataReader.GetString(10);
			}
			if (dataReader.IsDBNull(11))
			{ 
				db.ChatMsg04_Kor = string.Empty;
			}
			else
			{ 
				db.ChatMsg04_Kor = dataReader.GetString(11);
			}
			if (dataReader.IsDBNull(12))
			{ 
				db.ChatMsg01_Eng = string.Empty;
			}
			else
			{ 
				db.ChatMsg01_Eng = dataReader.GetString(12);
			}
			if (dataReader.IsDBNull(13))
			{ 
				db.ChatMsg02_Eng = string.Empty;
			}
			else
			{ 
				db.ChatMsg02_Eng = dataReader.GetString(13);
			}
			if (dataReader.IsDBNull(14))
			{ 
				db.ChatMsg03_Eng = string.Empty;
			}
			else
			{ 
				db.ChatMsg03_Eng = dataReader.GetString(14);
			}
			if (dataReader.IsDBNull(15))
			{ 
				db.ChatMsg04_Eng = string.Empty;
			}
			else
			{ 
				db.ChatMsg04_Eng = dataReader.GetString(15);
			}
			if (dataReader.IsDBNull(16))
			{ 
				db.ChatMsg01_Jpn = string.Empty;
			}
			else
			{ 
				db.ChatMsg01_Jpn = dataReader.GetString(16);
			}
			if (dataReader.IsDBNull(17))
			{ 
				db.ChatMsg02_Jpn = string.Empty;
			}
			else
			{ 
				db.ChatMsg02_Jpn = dataReader.GetString(17);
			}
			if (dataReader.IsDBNull(18))
			{ 
				db.ChatMsg03_Jpn = string.Empty;
			}
			else
			{ 
				db.ChatMsg03_Jpn = dataReader.GetString(18);
			}
			if (dataReader.IsDBNull(19))
			{ 
				db.ChatMsg04_Jpn = string.Empty;
			}
			else
			{ 
				db.ChatMsg04_Jpn = dataReader.GetString(19);
			}
			if (dataReader.IsDBNull(20)==false)
			{ 
				db.IsTestData = dataReader.GetBoolean(20);
			}
			if (dataReader.IsDBNull(21)==false)
			{ 
				db.IsShow = dataReader.GetBoolean(21);
			}
			return db;
		}
		#endregion

		/// <summary>
		/// Resets caches, handle and init flag together so the next getter starts from a fresh
		/// GetDB and fresh queries.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		/// <summary>
		/// Skips reloading only when force is false and the key cache already exists. Otherwise it
		/// clears all state and registers the bytes under this table name. On success GetAll()
		/// fills both caches before DisposeDB is called, so later lookups for loaded keys are
		/// answered from memory; a failed registration is only logged.
		/// </summary>
		public static void LoadByEditor(byte[] bytes,bool force = true)
		{
			if(force == false && ms_CashedDic != null)
			{
				return;
			}
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_UserEmotion ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
