/*
 * Loads achievement rows from the AchieveInfoTable SQLite database obtained through RsSqliteDBMgr
 * into DBC_AchieveInfoTable objects held in static caches. GetAll() reads the whole table once and
 * indexes it by AchieveId, while GetAll(int) and GetData query and cache one key at a time. Both
 * paths open the database lazily through InitDB and turn reader rows into objects with
 * ConvertToList and Create. Three getters pick localized name, title and description text.
 * LoadByEditor registers a database from raw bytes, fills the cache, then disposes the database,
 * and Clear resets all cached state.
 */
namespace ZenteDex.GameData
{
	public class DBC_AchieveInfoTable : DBC_Base
	{
		/// <summary>
		/// Create reads these 31 columns by position, from AchieveId at 0 to LimitTimeEnd at 30, so
		/// this order and the indices in Create must change together.
		/// </summary>
		public static string _ColumnNames = "AchieveId,SortIndex,ReqAchieveId,IsSecret,AchieveFilterType,IconId,Grade,AchieveName_Kor,AchieveName_Eng,AchieveName_Jpn,TitleName_Kor,TitleName_Eng,TitleName_Jpn,AchieveDescription_Kor,AchieveDescription_Eng,AchieveDescription_Jpn,StepType,Value1,Value2,Value3,Value4,Value5,RewType,RewStatusValue,RewItemId,RewItemCnt,UsePeriod,IsTestData,RegDate,LimitTimeStart,LimitTimeEnd";
		public static string _QuotedTableName = "AchieveInfoTable";
		public static string _KeyName = "AchieveId";
		
		public DBC_AchieveInfoTable()
		{
		}
		public int AchieveId  { get; set; }
		public int SortIndex  { get; set; }
		public int ReqAchieveId  { get; set; }
		public bool IsSecret  { get; set; }
		/// <summary>
		/// AchieveFilterType, StepType and RewType are public fields, not properties; Create fills
		/// them by casting the stored integer, which C# allows even for values that match no named
		/// member.
		/// </summary>
		public Type_AchieveFilterType AchieveFilterType;
		public string IconId  { get; set; }
		public int Grade  { get; set; }
		public string AchieveName_Kor  { get; set; }
		public string AchieveName_Eng  { get; set; }
		public string AchieveName_Jpn  { get; set; }
		public string TitleName_Kor  { get; set; }
		public string TitleName_Eng  { get; set; }
		public string TitleName_Jpn  { get; set; }
		public string AchieveDescription_Kor  { get; set; }
		public string AchieveDescription_Eng  { get; set; }
		public string AchieveDescription_Jpn  { get; set; }
		public Ref_StepType StepType;
		public int Value1  { get; set; }
		public int Value2  { get; set; }
		public int Value3  { get; set; }
		public int Value4  { get; set; }
		public int Value5  { get; set; }
		public Ref_RewardType RewType;
		public int RewStatusValue  { get; set; }
		public int RewItemId  { get; set; }
		public int RewItemCnt  { get; set; }
		public bool UsePeriod  { get; set; }
		public bool IsTestData  { get; set; }
		/// <summary>
		/// RegDate and the two limit times hold the raw column text, empty when the column is null;
		/// nothing here parses them.
		/// </summary>
		public string RegDate  { get; set; }
		public string LimitTimeStart  { get; set; }
		public string LimitTimeEnd  { get; set; }
		
		/// <summary>
		/// Each of the three localized getters returns the variant for RsLanguage.CurrentLanguage
		/// and falls back to the English one for any other language value.
		/// </summary>
		public string AchieveName
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor: return AchieveName_Kor; 
				case RsLanguage.eDefine._Eng: return AchieveName_Eng; 
				case RsLanguage.eDefine._Jpn: return AchieveName_Jpn; 
				}
				return AchieveName_Eng;
			}
		}
		
		public string TitleName
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor: return TitleName_Kor; 
				case RsLanguage.eDefine._Eng: return TitleName_Eng; 
				case RsLanguage.eDefine._Jpn: return TitleName_Jpn; 
				}
				return TitleName_Eng;
			}
		}
		
		public string AchieveDescription
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor: return AchieveDescription_Kor; 
				case RsLanguage.eDefine._Eng: return AchieveDescription_Eng; 
				case RsLanguage.eDefine._Jpn: return AchieveDescription_Jpn; 
				}
				return AchieveDescription_Eng;
			}
		}
		
		/// <summary>
		/// Shows only the three leading integer fields.
		/// </summary>
		public override string ToString()
		{
			string result = "DBC_AchieveInfoTable[";
			result += "AchieveId=";
			result += AchieveId.ToString();
			result += ", ";
			result += "SortIndex=";
			result += SortIndex.ToString();
			result += ", ";
			result += "ReqAchieveId=";
			result += ReqAchieveId.ToString();
			result += "]";
			return result;
		}
		
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;
		
		protected static void InitDB()
		{
			// ms_InitDB is set even when GetDB returns null, so a failed open is logged once and
			// not retried until Clear resets the flag.
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_AchieveInfoTable:InitDB Failed!!!");
				}
			}
		}
		
		#region Cached query
		
		/// <summary>
		/// ms_CashedList holds the whole table after GetAll(); ms_CashedDic maps each AchieveId to
		/// its rows and is filled either all at once by GetAll() or one key per call by
		/// GetAll(int).
		/// </summary>
		static System.Collections.Generic.List<DBC_AchieveInfoTable> ms_CashedList;
		static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_AchieveInfoTable>> ms_CashedDic;
		
		/// <summary>
		/// Returns the first row in the key's cached list, or null when there is none or the
		/// database is unavailable. With two rows cached under AchieveId 5, GetData(5) returns the
		/// one read first.
		/// </summary>
		public static DBC_AchieveInfoTable GetData(int key_AchieveId, bool IsOutputLog = true)
		{
			System.Collections.Generic.List<DBC_AchieveInfoTable> list = GetAll(key_AchieveId);
			
			if(list != null && list.Count > 0)
			{
				return list[0];
			}
			
			if(IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_AchieveInfoTable::GetData(AchieveId={0})  Failed!!!", key_AchieveId));
			}

			return null;
		}
		
		public static System.Collections.Generic.List<DBC_AchieveInfoTable> GetAll(int key_AchieveId)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_AchieveInfoTable>>();
			}
			
			// The list is cached even when empty, so an unknown AchieveId queries the database
			// only once; when the database cannot be opened nothing is cached, a log line is
			// written and null is returned.
			if(ms_CashedDic.ContainsKey(key_AchieveId) == false)
			{
				InitDB();
				if(ms_DB != null)
				{
					// For key 1001 the filter text passed on is "AchieveId=1001".
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_AchieveId));
					System.Collections.Generic.List<DBC_AchieveInfoTable> listValue = ConvertToList(ms_DB.Execute(statement));
					ms_CashedDic.Add(key_AchieveId, listValue);
					return listValue;
				}
			}
			else
			{
				return ms_CashedDic[key_AchieveId];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_AchieveInfoTable::GetAll(AchieveId={0})  Failed!!!", key_AchieveId));
			return null;
		}
		
		public static System.Collections.Generic.List<DBC_AchieveInfoTable> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();
				if(ms_DB != null)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(statement));
					// The dictionary is rebuilt from the full list, replacing entries that
					// GetAll(int) cached earlier, and rows that share an AchieveId stay together
					// in read order.
					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_AchieveInfoTable>>();
					for(int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_AchieveInfoTable item = ms_CashedList[i];
						if(item != null)
						{
							if(ms_CashedDic.ContainsKey(item.AchieveId) == false)
							{
								ms_CashedDic.Add(item.AchieveId, new System.Collections.Generic.List<DBC_AchieveInfoTable>());
							}
							ms_CashedDic[item.AchieveId].Add(item);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_AchieveInfoTable::GetAll()");
			
			return null;
		}
		#endregion		
		
		/// <summary>
		/// Reads only the first row and disposes the reader; a null reader returns null, and a
		/// reader with no rows returns null after a log line.
		/// </summary>
		static DBC_AchieveInfoTable ConvertTo (System.Data.IDataReader dataReader)
		{
			if(dataReader == null)
			{
				return null;
			}
			
			using(dataReader)
			{
				if(dataReader.Read())
				{
					return Create(dataReader);
				}

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_AchieveInfoTable::ConvertTo    Failed !!!"));
				
				return null;
			}
		}

		/// <summary>
		/// Returns a list in every case, empty for a null reader or no rows, and disposes the
		/// reader once all rows are read, so callers can rely on a non-null result.
		/// </summary>
		static System.Collections.Generic.List<DBC_AchieveInfoTable> ConvertToList (System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_AchieveInfoTable> list = new System.Collections.Generic.List<DBC_AchieveInfoTable>();

			if(dataReader == null)
			{
				return list;
			}

			using (dataReader)
			{
				while(dataReader.Read())
				{
					list.Add(Create(dataReader));
				}
			}
			return list;
		}
		
		static DBC_AchieveInfoTable Create (System.Data.IDataReader dataReader)
		{
			DBC_AchieveInfoTable instance = new DBC_AchieveInfoTable();
			// Null integer and boolean columns leave 0 or false, null enum columns leave the
			// enum's zero value, and null text columns become string.Empty.
			if(dataReader.IsDBNull(0) == false) { instance.AchieveId = dataReader.GetInt32(0); }
			if(dataReader.IsDBNull(1) == false) { instance.SortIndex = dataReader.GetInt32(1); }
			if(dataReader.IsDBNull(2) == false) { instance.ReqAchieveId = dataReader.GetInt32(2); }
			if(dataReader.IsDBNull(3) == false) { instance.IsSecret = dataReader.GetBoolean(3); }
			if(dataReader.IsDBNull(4) == false) instance.AchieveFilterType = (Type_AchieveFilterType)dataReader.GetInt32(4);
			if(dataReader.IsDBNull(5) == false) { instance.IconId = dataReader.GetString(5); }
			else { instance.IconId = string.Empty; } 
			if(dataReader.IsDBNull(6) == false) { instance.Grade = dataReader.GetInt32(6); }
			if(dataReader.IsDBNull(7) == false) { instance.AchieveName_Kor = dataReader.GetString(7); }
			else { instance.AchieveName_Kor = string.Empty; } 
			if(dataReader.IsDBNull(8) == false) { instance.AchieveName_Eng = dataReader.GetString(8); }
			else { instance.AchieveName_Eng = string.Empty; } 
			if(dataReader.IsDBNull(9) == false) { instance.AchieveName_Jpn = dataReader.GetString(9); }
			else { instance.AchieveName_Jpn = string.Empty; } 
			if(dataReader.IsDBNull(10) == false) { instance.TitleName_Kor = dataReader.GetString(10); }
			else { instance.TitleName_Kor = string.Empty; } 
			if(dataReader.IsDBNull(11) == false) { instance.TitleName_Eng = dataReader.GetString(11); }
			else { instance.TitleName_Eng = string.Empty; } 
			if(dataReader.IsDBNull(12) == false) { instance.TitleName_Jpn = dataReader.GetString(12); }
			else { instance.TitleName_Jpn = string.Empty; } 
			if(dataReader.IsDBNull(13) == false) { instance.AchieveDescription_Kor = dataReader.GetString(13); }
			else { instance.AchieveDescription_Kor = string.Empty; } 
			if(dataReader.IsDBNull(14) == false) { instance.AchieveDescription_Eng = dataReader.GetString(14); }
			else { instance.AchieveDescription_Eng = string.Empty; } 
			if(dataReader.IsDBNull(15) == false) { instance.AchieveDescription_Jpn = dataReader.GetString(15); }
			else { instance.AchieveDescription_Jpn = string.Empty; } 
			if(dataReader.IsDBNull(16) == false) instance.StepType = (Ref_StepType)dataReader.GetInt32(16);
			if(dataReader.IsDBNull(17) == false) { instance.Value1 = dataReader.GetInt32(17); }
			if(dataReader.IsDBNull(18) == false) { instance.Value2 = dataReader.GetInt32(18); }
			if(dataReader.IsDBNull(19) == false) { instance.Value3 = dataReader.GetInt32(19); }
			if(dataReader.IsDBNull(20) == false) { instance.Value4 = dataReader.GetInt32(20); }
			if(dataReader.IsDBNull(21) == false) { instance.Value5 = dataReader.GetInt32(21); }
			if(dataReader.IsDBNull(22) == false) instance.RewType = (Ref_RewardType)dataReader.GetInt32(22);
			if(dataReader.IsDBNull(23) == false) { instance.RewStatusValue = dataReader.GetInt32(23); }
			if(dataReader.IsDBNull(24) == false) { instance.RewItemId = dataReader.GetInt32(24); }
			if(dataReader.IsDBNull(25) == false) { instance.RewItemCnt = dataReader.GetInt32(25); }
			if(dataReader.IsDBNull(26) == false) { instance.UsePeriod = dataReader.GetBoolean(26); }
			if(dataReader.IsDBNull(27) == false) { instance.IsTestData = dataReader.GetBoolean(27); }
			if(dataReader.IsDBNull(28) == false) { instance.RegDate = dataReader.GetString(28); }
			else { instance.RegDate = string.Empty; } 
			if(dataReader.IsDBNull(29) == false) { instance.LimitTimeStart = dataReader.GetString(29); }
			else { instance.LimitTimeStart = string.Empty; } 
			if(dataReader.IsDBNull(30) == false) { instance.LimitTimeEnd = dataReader.GetString(30); }
			else { instance.LimitTimeEnd = string.Empty; } 
			return instance;
		}
		
		/// <summary>
		/// Resets the caches and the open-once flag, so the next lookup reopens the database
		/// through InitDB and queries it afresh.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// Without force, any existing dictionary, even one created by a single GetAll(int)
			// call, skips the reload.
			if(force == false && ms_CashedDic != null)
			{
				return;
			}
			
			Clear();
			
			// Disposes whatever is registered under this table name so ResisterDBFile can register
			// the new bytes; GetAll() then reads every row into the cache before the database is
			// disposed again.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_AchieveInfoTable ResisterDB Failed!!!");
			}

			// The cache filled by GetAll() stays after this, so later GetAll() and GetData calls
			// for loaded keys are answered from memory.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
