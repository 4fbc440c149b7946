/*
 * Loads rows of the UserGender SQLite table into DBC_UserGender objects and keeps them in static
 * caches, so repeated lookups are served from memory until Clear runs. GetData and GetAll(key) go
 * through a per-key dictionary and query the table only on a miss. GetAll() reads the whole table
 * and rebuilds that dictionary from it. Both paths open the database lazily through InitDB and
 * turn reader rows into objects with ConvertToList and Create. LoadByEditor clears the caches,
 * registers the table from raw bytes, preloads every row and then releases the database.
 */
using System.Collections.Generic;
using System.Data;
using ZenteDex.GameData;

namespace ZenteDex.GameData
{
	public class DBC_UserGender : DBC_Base
	{
		// Property...
		public int 			Value                                   { get;set;	}
		public string 		Name_Kor 		                        { get;set;	}     
		public string 		Name_Eng                                { get;set;	}
		public string 		Name_Jpn                                { get;set;	}
		public string 		MediumIcon 		                   { get;set;	}     
		public bool 		IsTestData 		                        { get;set;	}     
		/// <summary>
		/// Picks the name column for RsLanguage.CurrentLanguage. Any language other than Korean,
		/// English or Japanese falls back to Name_Eng.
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
		/// Only Value, Name_Kor and Name_Eng go into the text; the Japanese name and icon are left
		/// out.
		/// </summary>
		public override string ToString()
		{
			string s = "DBC_UserGender[";

			s += "Value=" + Value.ToString();
			s += ", ";
			s += "Name_Kor=" + Name_Kor;
			s += ", ";
			s += "Name_Eng=" + Name_Eng;
			s += "]";
			return s;
		}

		/// <summary>
		/// The flag is set whether or not GetDB returns a database. A null result is logged once
		/// and then kept, and the lookup is not tried again until Clear resets ms_InitDB.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB =true;
				
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_UserGender:InitDB Failed!!!");
				}
			}
		}
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB                                                 = null;
		static List<DBC_UserGender> ms_CashedList                                = null;
		static Dictionary<int, List<DBC_UserGender>> ms_CashedDic                    = null;
		/// <summary>
		/// Returns the first row cached for the key, in query order. Returns null when the list is
		/// null or empty, logging unless IsOutputLog is false.
		/// </summary>
		public static DBC_UserGender GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_UserGender> ListData = GetAll(key_Value);
			if(ListData != null && ListData.Count > 0)
				return ListData[0];
			
			if(IsOutputLog == true)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserGender::GetData(Value={0})  Failed!!!", key_Value));
			
			return null;
		}
		/// <summary>
		/// On a miss this queries with a where clause such as "Value=2" and caches the result even
		/// when it is empty, so an absent key is not queried twice. When no database is available
		/// nothing is cached, and the call logs and returns null.
		/// </summary>
		public static List<DBC_UserGender> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_UserGender>>();
			
			if(ms_CashedDic.ContainsKey(key_Value) == false)
			{	
				InitDB();
				if(ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName + "=" + key_Value);
					List<DBC_UserGender> dataList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic.Add(key_Value, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserGender::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		/// <summary>
		/// The full read replaces ms_CashedDic with a new dictionary, dropping per-key lists cached
		/// earlier, and groups rows that share a Value into one list in row order. GetAll(key)
		/// never fills ms_CashedList, so the first call here still reads the table.
		/// </summary>
		public static List<DBC_UserGender> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();

				if(ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic = new Dictionary<int, List<DBC_UserGender>>();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_UserGender data = ms_CashedList[i];
						if(data == null)
							continue;
						if(ms_CashedDic.ContainsKey(data.Value) == false)
							ms_CashedDic.Add(data.Value, new List<DBC_UserGender>());
						
						ms_CashedDic[data.Value].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserGender::GetAll()"));
			return null;
		}
		/// <summary>
		/// Reads at most the first row and disposes the reader either way. It logs and returns null
		/// when the reader has no row.
		/// </summary>
		private static DBC_UserGender ConvertTo(IDataReader dataReader)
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
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserGender::ConvertTo    Failed !!!"));
			return null;
		}
		/// <summary>
		/// A null reader yields an empty list rather than null, so callers can cache the result.
		/// </summary>
		private static List<DBC_UserGender> ConvertToList(IDataReader dataReader)
		{
			List<DBC_UserGender> dataList = new List<DBC_UserGender>();
			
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
		/// Column ordinals follow the order in _ColumnNames, and changing one requires changing the
		/// other. A NULL Value stays 0, a NULL IsTestData stays false, and NULL text becomes an
		/// empty string.
		/// </summary>
		private static DBC_UserGender Create(IDataReader dataReader)
		{
			DBC_UserGender data = new DBC_UserGender();
			
			if(dataReader.IsDBNull(0) == false)
				data.Value = dataReader.GetInt32(0);
			
			if(dataReader.IsDBNull(1) == true)
				data.Name_Kor = string.Empty;
			else
				data.Name_Kor = dataReader.GetString(1);
			
			if(dataReader.IsDBNull(2) == true)
				data.Name_Eng = string.Empty;
			else
				data.Name_Eng = dataReader.GetString(2);
			
			if(dataReader.IsDBNull(3) == true)
				data.Name_Jpn = string.Empty;
			else
				data.Name_Jpn = dataReader.GetString(3);
			
			if(dataReader.IsDBNull(4) == true)
				data.MediumIcon = string.Empty;
			else
				data.MediumIcon = dataReader.GetString(4);
			
			if(dataReader.IsDBNull(5) == false)
				data.IsTestData = dataReader.GetBoolean(5);
			
			return data;
		}
		
		/// <summary>
		/// After this, the next lookup calls GetDB again and rebuilds both caches.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		public static string 	_ColumnNames 	= "Value,Name_Kor,Name_Eng,Name_Jpn,MediumIcon,IsTestData";
		public static string 	_QuotedTableName 	= "UserGender";
		public static string 	_KeyName		 	= "Value";

		/// <summary>
		/// With force false, loading is skipped whenever the dictionary exists, even if it holds
		/// only keys fetched one at a time. Otherwise GetAll preloads every row before the second
		/// DisposeDB, so the data stays in the static caches.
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
				RsSqliteDBMgr.Instance.Log("DBC_UserGender ResisterDB Failed!!!");
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
