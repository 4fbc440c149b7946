/*
 * Loads rows of the AccPartType table from an SQLite database obtained through RsSqliteDBMgr into
 * DBC_AccPartType objects and keeps them in static caches. GetAll() reads the whole table once and
 * indexes it by Value, while GetAll(int) and GetData fetch and cache one key at a time. Create
 * maps each reader row by column position. LoadByEditor registers a database from raw bytes, fills
 * the cache from it, then releases the database.
 */
namespace ZenteDex.GameData
{
	public class DBC_AccPartType : DBC_Base
	{
		/// <summary>
		/// Create reads columns by position, Value at 0 through Name_Jpn at 3, so this order and
		/// those indices must change together.
		/// </summary>
		public static string _ColumnNames = "Value,Name_Kor,Name_Eng,Name_Jpn";
		public static string _QuotedTableName = "AccPartType";
		public static string _KeyName = "Value";
		
		public DBC_AccPartType()
		{
		}
		public int Value  { get; set; }
		public string Name_Kor  { get; set; }
		public string Name_Eng  { get; set; }
		public string Name_Jpn  { get; set; }
		
		/// <summary>
		/// Returns the name for RsLanguage.CurrentLanguage; any language other than the three
		/// listed falls back to Name_Eng.
		/// </summary>
		public string Name
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor: return Name_Kor; 
				case RsLanguage.eDefine._Eng: return Name_Eng; 
				case RsLanguage.eDefine._Jpn: return Name_Jpn; 
				}
				return Name_Eng;
			}
		}
		
		public override string ToString()
		{
			string result = "DBC_AccPartType[";
			result += "Value=";
			result += Value.ToString();
			result += ", ";
			result += "Name_Kor=";
			if(Name_Kor != null)
			{
				result += Name_Kor;
			}
			result += ", ";
			result += "Name_Eng=";
			if(Name_Eng != null)
			{
				result += Name_Eng;
			}
			result += "]";
			return result;
		}
		
		/// <summary>
		/// Set once InitDB has tried, whether or not GetDB returned a database, so a failed open is
		/// not retried until Clear resets it.
		/// </summary>
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;
		
		protected static void InitDB()
		{
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_AccPartType:InitDB Failed!!!");
				}
			}
		}
		
		#region Cached query
		
		/// <summary>
		/// ms_CashedList holds the whole table after GetAll(); ms_CashedDic maps each Value to its
		/// rows, filled by GetAll() in one pass or key by key by GetAll(int).
		/// </summary>
		static System.Collections.Generic.List<DBC_AccPartType> ms_CashedList;
		static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_AccPartType>> ms_CashedDic;
		
		/// <summary>
		/// Returns the first row cached for the key, or null when the key has no rows or the
		/// database could not be opened, logging unless IsOutputLog is false.
		/// </summary>
		public static DBC_AccPartType GetData(int key_Value, bool IsOutputLog = true)
		{
			System.Collections.Generic.List<DBC_AccPartType> list = GetAll(key_Value);
			
			if(list != null && list.Count > 0)
			{
				return list[0];
			}
			
			if(IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_AccPartType::GetData(Value={0})  Failed!!!", key_Value));
			}

			return null;
		}
		
		public static System.Collections.Generic.List<DBC_AccPartType> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_AccPartType>>();
			}
			
			// An empty result is cached too, so a missing key hits the database once; if the
			// database is unavailable nothing is cached and null is returned after logging.
			if(ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();
				if(ms_DB != null)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					System.Collections.Generic.List<DBC_AccPartType> listValue = ConvertToList(ms_DB.Execute(statement));
					ms_CashedDic.Add(key_Value, listValue);
					return listValue;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_AccPartType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		
		public static System.Collections.Generic.List<DBC_AccPartType> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();
				if(ms_DB != null)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(statement));
					// The dictionary is rebuilt from the full list, replacing entries GetAll(int)
					// cached earlier, and rows sharing a Value are grouped in read order.
					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_AccPartType>>();
					for(int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_AccPartType item = ms_CashedList[i];
						if(item != null)
						{
							if(ms_CashedDic.ContainsKey(item.Value) == false)
							{
								ms_CashedDic.Add(item.Value, new System.Collections.Generic.List<DBC_AccPartType>());
							}
							ms_CashedDic[item.Value].Add(item);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_AccPartType::GetAll()");
			
			return null;
		}
		#endregion		
		
		static DBC_AccPartType ConvertTo (System.Data.IDataReader dataReader)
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

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_AccPartType::ConvertTo    Failed !!!"));
				
				return null;
			}
		}

		static System.Collections.Generic.List<DBC_AccPartType> ConvertToList (System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_AccPartType> list = new System.Collections.Generic.List<DBC_AccPartType>();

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
		
		static DBC_AccPartType Create (System.Data.IDataReader dataReader)
		{
			DBC_AccPartType instance = new DBC_AccPartType();
			// A null Value column leaves 0, while null text columns become string.Empty, so names
			// read from the database are never null.
			if(dataReader.IsDBNull(0) == false) { instance.Value = dataReader.GetInt32(0); }
			if(dataReader.IsDBNull(1) == false) { instance.Name_Kor = dataReader.GetString(1); }
			else { instance.Name_Kor = string.Empty; } 
			if(dataReader.IsDBNull(2) == false) { instance.Name_Eng = dataReader.GetString(2); }
			else { instance.Name_Eng = string.Empty; } 
			if(dataReader.IsDBNull(3) == false) { instance.Name_Jpn = dataReader.GetString(3); }
			else { instance.Name_Jpn = string.Empty; } 
			return instance;
		}
		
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
			
			// Disposes whatever is registered under this table name so the new bytes can be
			// registered; the database is disposed again after GetAll() fills the cache.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_AccPartType ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// ms_InitDB stays true here, so a later cache miss does not reopen the database until
			// Clear runs.
			ms_DB = null;
		}
	}
}
