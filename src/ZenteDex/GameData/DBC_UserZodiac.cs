/*
 * Reads the UserZodiac SQLite table into DBC_UserZodiac objects, each holding Month and Day
 * values, localized names and an icon, keyed by Value. Static caches sit in front of the table.
 * GetData and GetAll(key) fill a dictionary one key at a time. GetAll() loads all rows and
 * rebuilds the dictionary from them. InitDB opens the database on first use, and ConvertToList and
 * Create build objects from reader rows. Clear discards everything, and LoadByEditor registers the
 * table from bytes and preloads it.
 */
using System.Collections.Generic;
using System.Data;
using ZenteDex.GameData;

namespace ZenteDex.GameData
{
	public class DBC_UserZodiac : DBC_Base
	{
		// Property...
		public int 			Value                                    { get;set;	}     
		public int 			Month                                  { get;set;	}     
		public int 			Day                                     { get;set;	}     
		public string 		Name_Kor                                { get;set;	}     
		public string 		Name_Eng                                { get;set;	}     
		public string 		Name_Jpn                                { get;set;	}
		public string 		MediumIcon                           { get;set;	}     
		public bool 		IsTestData                              { get;set;	}     
		/// <summary>
		/// Chooses the name column by RsLanguage.CurrentLanguage, falling back to Name_Eng for any
		/// other language.
		/// </summary>
		public string		Name
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case(RsLanguage.eDefine._Kor):
					return Name_Kor;
				case(RsLanguage.eDefine._Eng):
					return Name_Eng;
				case(RsLanguage.eDefine._Jpn):
					return Name_Jpn;
				} 
				return Name_Eng;
			}
		}
		/// <summary>
		/// Prints Value, Month and Day only.
		/// </summary>
		public override string ToString()
		{
			string s = "DBC_UserZodiac[";

			s += "Value=" + Value.ToString();
			s += ", ";
			s += "Month=" + Month.ToString();
			s += ", ";
			s += "Day=" + Day.ToString();
			s += "]";
			return s;
		}

		/// <summary>
		/// The flag is set before the null check, so a failed open is logged once and not retried
		/// until Clear.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB =true;
				
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_UserZodiac:InitDB Failed!!!");
				}
			}
		}
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB                                                 = null;
		static List<DBC_UserZodiac> ms_CashedList                                = null;
		static Dictionary<int, List<DBC_UserZodiac>> ms_CashedDic                    = null;
		/// <summary>
		/// Returns the first row cached for the key, or null after logging when there is none. Pass
		/// IsOutputLog false to stay silent.
		/// </summary>
		public static DBC_UserZodiac GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_UserZodiac> ListData = GetAll(key_Value);
			if(ListData != null && ListData.Count > 0)
				return ListData[0];
			
			if(IsOutputLog == true)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::GetData(Value={0})  Failed!!!", key_Value));
			
			return null;
		}
		/// <summary>
		/// A miss for key 4 runs a select with "Value=4" and stores the resulting list, even an
		/// empty one. Later calls for 4 reuse it without another query. Without a database nothing
		/// is stored, and the call logs and returns null.
		/// </summary>
		public static List<DBC_UserZodiac> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_UserZodiac>>();
			
			if(ms_CashedDic.ContainsKey(key_Value) == false)
			{	
				InitDB();
				if(ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName + "=" + key_Value);
					List<DBC_UserZodiac> dataList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic.Add(key_Value, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		/// <summary>
		/// Rebuilds ms_CashedDic from the full row set and drops per-key entries cached before.
		/// Rows with equal Value share one list in row order. Per-key lookups do not set
		/// ms_CashedList, so the first call here always reads the table.
		/// </summary>
		public static List<DBC_UserZodiac> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();

				if(ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic = new Dictionary<int, List<DBC_UserZodiac>>();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_UserZodiac data = ms_CashedList[i];
						if(data == null)
							continue;
						if(ms_CashedDic.ContainsKey(data.Value) == false)
							ms_CashedDic.Add(data.Value, new List<DBC_UserZodiac>());
						
						ms_CashedDic[data.Value].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::GetAll()"));
			return null;
		}
		/// <summary>
		/// Builds one object from the first row, or logs and returns null if none. The reader is
		/// disposed in either case.
		/// </summary>
		private static DBC_UserZodiac ConvertTo(IDataReader dataReader)
		{
			if(dataReader == null)
				return null;
			
			using( IDataReader reader = dataReader)
			{
				if(reader.Read())
				{
					return Create(reader);
				}
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::ConvertTo    Failed !!!"));
			return null;
		}
		/// <summary>
		/// Returns an empty list for a null reader so the result can still be cached.
		/// </summary>
		private static List<DBC_UserZodiac> ConvertToList(IDataReader dataReader)
		{
			List<DBC_UserZodiac> dataList = new List<DBC_UserZodiac>();
			
			if(dataReader == null)
				return dataList;
			
			using(IDataReader reader = dataReader)
			{
				while(reader.Read())
				{
					dataList.Add(Create(reader));
				}
			}
			return dataList;
		}
		/// <summary>
		/// Ordinals track _ColumnNames. NULL Value, Month or Day stay 0, and NULL IsTestData stays
		/// false. NULL names or icon become empty strings.
		/// </summary>
		private static DBC_UserZodiac Create(IDataReader dataReader)
		{
			DBC_UserZodiac data = new DBC_UserZodiac();
			
			if(dataReader.IsDBNull(0) == false)
				data.Value = dataReader.GetInt32(0);
			
			if(dataReader.IsDBNull(1) == false)
				data.Month = dataReader.GetInt32(1);
			
			if(dataReader.IsDBNull(2) == false)
				data.Day = dataReader.GetInt32(2);
			
			if(dataReader.IsDBNull(3) == true)
				data.Name_Kor = string.Empty;
			else
				data.Name_Kor = dataReader.GetString(3);
			
			if(dataReader.IsDBNull(4) == true)
				data.Name_Eng = string.Empty;
			else
				data.Name_Eng = dataReader.GetString(4);
			
			if(dataReader.IsDBNull(5) == true)
				data.Name_Jpn = string.Empty;
			else
				data.Name_Jpn = dataReader.GetString(5);
			
			if(dataReader.IsDBNull(6) == true)
				data.MediumIcon = string.Empty;
			else
				data.MediumIcon = dataReader.GetString(6);
			
			if(dataReader.IsDBNull(7) == false)
				data.IsTestData = dataReader.GetBoolean(7);
			
			return data;
		}
		
		/// <summary>
		/// Forces the next lookup to fetch the database again and requery.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// Changing this order requires matching changes to the ordinals in Create.
		/// </summary>
		public static string 	_ColumnNames 	= "Value,Month,Day,Name_Kor,Name_Eng,Name_Jpn,MediumIcon,IsTestData";
		public static string 	_QuotedTableName 	= "UserZodiac";
		public static string 	_KeyName		 	= "Value";

		/// <summary>
		/// force false skips the reload whenever the dictionary exists, even partly filled.
		/// Otherwise all rows are cached by GetAll before the database is disposed again, and they
		/// remain available from the caches.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(force == false && ms_CashedDic != null)
				return;
			
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
				GetAll();
			else
				RsSqliteDBMgr.Instance.Log("DBC_UserZodiac ResisterDB Failed!!!");
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
