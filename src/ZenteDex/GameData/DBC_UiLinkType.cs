// Generated.
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_UiLinkType : DBC_Base
	{
		/// <summary>
		/// Set to true after the first GetDB attempt even when that attempt returns null, so InitDB
		/// does not ask the manager again until Clear resets this flag.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		/// <summary>
		/// The order here fixes the column positions that Create reads: 0 Value, 1 Name, 2
		/// BalloonIconName, 3 FieldCheck, 4 QuestIconName. Reordering it without changing Create
		/// would map columns to the wrong properties.
		/// </summary>
		public static string _ColumnNames = "Value,Name,BalloonIconName,FieldCheck,QuestIconName" ;
		public static string _QuotedTableName = "UiLinkType";
		public static string _KeyName = "Value";
		/// <summary>
		/// Whole-table cache filled by GetAll(); while it is non-null, GetAll() returns this same
		/// list instance and never queries again.
		/// </summary>
		private static List<DBC_UiLinkType> ms_CashedList = null;
		/// <summary>
		/// 如果为Null则到DB中直接获取,不在Cash在中寻找
		/// </summary>
		private static Dictionary<int, List<DBC_UiLinkType>> ms_CashedDic = null;
		public DBC_UiLinkType()
		{
		}
		public int Value { get; set; }
		public string Name { get; set; }
		public string BalloonIconName { get; set; }
		public bool FieldCheck { get; set; }
		public string QuestIconName { get; set; }
		/// <summary>
		/// Prints only Value, Name and BalloonIconName. A null string prints as nothing after its
		/// '=', e.g. Value 3, Name "A", null BalloonIconName gives "DBC_UiLinkType[Value=3, Name=A,
		/// BalloonIconName=]".
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_UiLinkType[";
			str += "Value=";
			str += Value.ToString();
			str += ", ";
			str += "Name=";
			if (Name != null)
			{
				str += Name;
			}
			str += ", ";
			str += "BalloonIconName=";
			if (BalloonIconName != null)
			{
				str += BalloonIconName;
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
					RsSqliteDBMgr.Instance.Log("DBC_UiLinkType:InitDB Failed!!!");
				}
			}
		}
		#endregion
		#region Public GetFunction
		/// <summary>
		/// Takes the first row GetAll(key) returns, so duplicate keys resolve to the earliest row
		/// read. Returns null both when GetAll gives null and when it gives an empty list; only the
		/// log is optional.
		/// </summary>
		public static DBC_UiLinkType GetData(int key_Value,bool IsOutputLog = true)
		{
			List<DBC_UiLinkType> dataList = GetAll(key_Value);
			if (dataList != null && dataList.Count > 0)
			{
				return dataList[0];
			}
			if(IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UiLinkType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}
		/// <summary>
		/// Cache misses run one query, and the result is stored even when it is empty. A key with
		/// no rows is therefore queried once and then answered with that empty list. When no DB is
		/// available the null result is not stored, but InitDB will not retry GetDB until Clear
		/// runs.
		/// </summary>
		public static List<DBC_UiLinkType> GetAll(int key_Value)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_UiLinkType>>();
			}
			if (ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// The key is formatted straight into the condition text, e.g. key 5 gives
					// "Value=5".
					string Statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_UiLinkType> getList = ConvertToList(ms_DB.Execute(Statement));
					ms_CashedDic.Add(key_Value, getList);
					return getList;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UiLinkType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		/// <summary>
		/// Loads every row, then regroups them by Value into a fresh ms_CashedDic, keeping read
		/// order inside each group. Returns null and caches nothing if no DB is available.
		/// </summary>
		public static List<DBC_UiLinkType> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string Statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(Statement));
					// A new dictionary replaces any entries GetAll(int) made earlier, including
					// cached empty lists for keys that had no rows.
					ms_CashedDic = new Dictionary<int, List<DBC_UiLinkType>>();

					for(int i=0;i<ms_CashedList.Count;++i)
					{
						DBC_UiLinkType db = ms_CashedList[i];
						if(db != null)
						{
							if(ms_CashedDic.ContainsKey(db.Value) == false)
							{
								ms_CashedDic.Add(db.Value, new List<DBC_UiLinkType>());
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
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UiLinkType::GetAll()"));
			return null;
		}
		#endregion
		#region Private
		/// <summary>
		/// Reads at most one row, and the using block disposes the reader on every path. An empty
		/// result is logged and gives null.
		/// </summary>
		private static DBC_UiLinkType ConvertTo(IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_UiLinkType::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}
		/// <summary>
		/// A null reader yields an empty list rather than null, so GetAll(int) caches an empty list
		/// in that case too.
		/// </summary>
		private static List<DBC_UiLinkType> ConvertToList(IDataReader dataReader)
		{
			List<DBC_UiLinkType> dataTable = new List<DBC_UiLinkType>();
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
		/// Null text columns become string.Empty, while null Value or FieldCheck keep their
		/// defaults of 0 and false.
		/// </summary>
		private static DBC_UiLinkType Create(IDataReader dataReader)
		{
			DBC_UiLinkType db = new DBC_UiLinkType();
			if (dataReader.IsDBNull(0)==false)
			{ 
				db.Value = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1))
			{ 
				db.Name = string.Empty;
			}
			else
			{ 
				db.Name = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2))
			{ 
				db.BalloonIconName = string.Empty;
			}
			else
			{ 
				db.BalloonIconName = dataReader.GetString(2);
			}
			if (dataReader.IsDBNull(3)==false)
			{ 
				db.FieldCheck = dataReader.GetBoolean(3);
			}
			if (dataReader.IsDBNull(4))
			{ 
				db.QuestIconName = string.Empty;
			}
			else
			{ 
				db.QuestIconName = dataReader.GetString(4);
			}
			return db;
		}
		#endregion

		/// <summary>
		/// Drops both caches and the DB handle, so the next getter calls GetDB again and
		/// re-queries.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		/// <summary>
		/// With force false and a key cache already present, the call does nothing. Otherwise it
		/// clears state, registers the given bytes as this table's DB, fills both caches through
		/// GetAll(), and finally calls DisposeDB. Later lookups already in the cache do not need
		/// the DB.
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
				RsSqliteDBMgr.Instance.Log("DBC_UiLinkType ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
