// Generated.
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_UIString : DBC_Base
	{
		/// <summary>
		/// Becomes true once GetDB has been tried, whatever it returned. This keeps InitDB from
		/// repeating the lookup until Clear or LoadByEditor resets it.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		/// <summary>
		/// Create reads these columns by position: 0 String_ID, 1 Name_Kor, 2 Name_Eng, 3 Name_Jpn,
		/// 4 IsTestData. This list and Create must change together.
		/// </summary>
		public static string _ColumnNames = "String_ID,Name_Kor,Name_Eng,Name_Jpn,IsTestData" ;
		public static string _QuotedTableName = "UIString";
		public static string _KeyName = "String_ID";
		/// <summary>
		/// Holds every row once GetAll() has loaded the table; the same list object is handed out
		/// on every later call.
		/// </summary>
		private static List<DBC_UIString> ms_CashedList = null;
		/// <summary>
		/// 如果为Null则到DB中直接获取,不在Cash在中寻找
		/// </summary>
		private static Dictionary<int, List<DBC_UIString>> ms_CashedDic = null;
		public DBC_UIString()
		{
		}
		public int String_ID { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public bool IsTestData { get; set; }
		/// <summary>
		/// Chooses the text for RsLanguage.CurrentLanguage on each read. Any language other than
		/// the three listed falls back to Name_Eng, and an empty column gives string.Empty, not
		/// null.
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
		/// Lists only String_ID, Name_Kor and Name_Eng; Name_Jpn and IsTestData are left out.
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_UIString[";
			str += "String_ID=";
			str += String_ID.ToString();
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
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_UIString:InitDB Failed!!!");
				}
			}
		}
		#endregion
		#region Public GetFunction
		/// <summary>
		/// Returns the first row cached or queried for the id. A missing id gives null, and the log
		/// line can be suppressed with IsOutputLog false.
		/// </summary>
		public static DBC_UIString GetData(int key_String_ID,bool IsOutputLog = true)
		{
			List<DBC_UIString> dataList = GetAll(key_String_ID);
			if (dataList != null && dataList.Count > 0)
			{
				return dataList[0];
			}
			if(IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UIString::GetData(String_ID={0})  Failed!!!", key_String_ID));
			}
			return null;
		}
		/// <summary>
		/// On a miss, queries with "String_ID=&lt;id&gt;" and caches the list even if empty, so ids
		/// with no row are not queried twice. A null result when the DB is unavailable is not
		/// cached.
		/// </summary>
		public static List<DBC_UIString> GetAll(int key_String_ID)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_UIString>>();
			}
			if (ms_CashedDic.ContainsKey(key_String_ID) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					string Statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_String_ID));
					List<DBC_UIString> getList = ConvertToList(ms_DB.Execute(Statement));
					ms_CashedDic.Add(key_String_ID, getList);
					return getList;
				}
			}
			else
			{
				return ms_CashedDic[key_String_ID];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UIString::GetAll(String_ID={0})  Failed!!!", key_String_ID));
			return null;
		}
		/// <summary>
		/// Reads the whole table once and rebuilds ms_CashedDic from it, grouping rows that share a
		/// String_ID in read order. The per-id cache is complete afterwards, so GetAll(int) stops
		/// issuing queries.
		/// </summary>
		public static List<DBC_UIString> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string Statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(Statement));
					// Replacing the dictionary discards entries from earlier GetAll(int) calls;
					// every id present in the table is re-added below.
					ms_CashedDic = new Dictionary<int, List<DBC_UIString>>();

					for(int i=0;i<ms_CashedList.Count;++i)
					{
						DBC_UIString db = ms_CashedList[i];
						if(db != null)
						{
							if(ms_CashedDic.ContainsKey(db.String_ID) == false)
							{
								ms_CashedDic.Add(db.String_ID, new List<DBC_UIString>());
							}
							ms_CashedDic[db.String_ID].Add(db);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UIString::GetAll()"));
			return null;
		}
		#endregion
		#region Private
		/// <summary>
		/// Consumes only the first row and disposes the reader whether or not a row exists.
		/// </summary>
		private static DBC_UIString ConvertTo(IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_UIString::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}
		/// <summary>
		/// Every row becomes one object in read order. A null reader returns an empty list, which
		/// callers then cache like a real empty result.
		/// </summary>
		private static List<DBC_UIString> ConvertToList(IDataReader dataReader)
		{
			List<DBC_UIString> dataTable = new List<DBC_UIString>();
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
		/// Null text columns are stored as string.Empty so Name never returns null for a loaded
		/// row. Null String_ID or IsTestData stay 0 and false.
		/// </summary>
		private static DBC_UIString Create(IDataReader dataReader)
		{
			DBC_UIString db = new DBC_UIString();
			if (dataReader.IsDBNull(0)==false)
			{ 
				db.String_ID = dataReader.GetInt32(0);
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
			if (dataReader.IsDBNull(4)==false)
			{ 
				db.IsTestData = dataReader.GetBoolean(4);
			}
			return db;
		}
		#endregion

		/// <summary>
		/// Resets both caches and the DB handle together; a cache left behind would keep serving
		/// rows from the previous data.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		/// <summary>
		/// When force is false and ms_CashedDic already exists, returns at once without reloading.
		/// Otherwise it clears, registers the bytes, loads everything through GetAll(), then
		/// releases the DB.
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
				RsSqliteDBMgr.Instance.Log("DBC_UIString ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// Resetting the handle and flag after DisposeDB makes any later cache miss call GetDB
			// again. Without this, the miss would reuse the handle obtained before disposal.
			ms_DB = null;
			ms_InitDB = false;
		}
	}
}
