/*
 * Maps rows of the UserPreset SQLite table, keyed by UserLevel, to DBC_UserPreset objects that
 * hold a player's starting amounts, character part ids and a localized guest nickname. Lookups go
 * through static caches. GetData and GetAll(level) use a dictionary that is filled one level at a
 * time on a miss. GetAll() reads every row and rebuilds that dictionary grouped by UserLevel.
 * InitDB opens the database on first need, and ConvertToList and Create turn reader rows into
 * objects. Clear drops all cached state, and LoadByEditor reloads the table from supplied bytes
 * and preloads it.
 */
using System.Collections.Generic;
using System.Data;
using ZenteDex.GameData;

namespace ZenteDex.GameData
{
	public class DBC_UserPreset : DBC_Base
	{
		// Property...
		public int 			UserLevel                                    { get;set;	}     
		public int 			UserExp                                 { get;set;	}     
		public int 			Gold                                    { get;set;	}    
		public int 			CashFree                                { get;set;	}     
		public int 			CashPay                                 { get;set;	}     
		public int 			Heart                                   { get;set;	}     
		public int 			DecoPoint                               { get;set;	}     
		public int 			CharId                                  { get;set;	}     
		public int 			EyeDataID                               { get;set;	}     
		public int 			HairDataID                              { get;set;	}     
		public int 			BodyDataID                              { get;set;	}     
		public int 			GFLv                                    { get;set;	}     
		public int 			GFExp                                   { get;set;	}		
		
		public string 		GuestUserNick_Kor                       { get;set;	}     
		public string 		GuestUserNick_Eng                       { get;set;	}     
		public string 		GuestUserNick_Jpn                       { get;set;	}
		public int 			GuestUserCharId                         { get;set;	}     
		public int 			GuestLevelMax                           { get;set;	}
		public bool 		IsTestData                              { get;set;	}     
		/// <summary>
		/// Picks the nickname column for RsLanguage.CurrentLanguage. Any language other than
		/// Korean, English or Japanese gets GuestUserNick_Eng.
		/// </summary>
		public string		GuestUserNick
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case(RsLanguage.eDefine._Kor):
					return GuestUserNick_Kor;
				case(RsLanguage.eDefine._Eng):
					return GuestUserNick_Eng;
				case(RsLanguage.eDefine._Jpn):
					return GuestUserNick_Jpn;
				} 
				return GuestUserNick_Eng;
			}
		}
		/// <summary>
		/// Only UserLevel, UserExp and Gold are printed; the other columns are left out.
		/// </summary>
		public override string ToString()
		{
			string s = "DBC_UserPreset[";

			s += "UserLevel=" + UserLevel.ToString();
			s += ", ";
			s += "UserExp=" + UserExp.ToString();
			s += ", ";
			s += "Gold=" + Gold.ToString();
			s += "]";
			return s;
		}

		/// <summary>
		/// ms_InitDB becomes true even when GetDB returns null. A failed open is logged once and
		/// stays null until Clear resets the flag.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB =true;
				
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_UserPreset:InitDB Failed!!!");
				}
			}
		}
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB                                                 = null;
		static List<DBC_UserPreset> ms_CashedList                                = null;
		static Dictionary<int, List<DBC_UserPreset>> ms_CashedDic                    = null;
		/// <summary>
		/// Returns the first row stored for the level. When the lookup fails or finds no rows it
		/// returns null, logging unless IsOutputLog is false.
		/// </summary>
		public static DBC_UserPreset GetData(int key_UserLevel, bool IsOutputLog = true)
		{
			List<DBC_UserPreset> ListData = GetAll(key_UserLevel);
			if(ListData != null && ListData.Count > 0)
				return ListData[0];
			
			if(IsOutputLog == true)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserPreset::GetData(UserLevel={0})  Failed!!!", key_UserLevel));
			
			return null;
		}
		/// <summary>
		/// For a miss on level 5 this builds a where clause of "UserLevel=5", runs it and caches
		/// the list even if it is empty. A later call for 5 returns that same list without
		/// querying. When the database is null nothing is cached, and the call logs and returns
		/// null.
		/// </summary>
		public static List<DBC_UserPreset> GetAll(int key_UserLevel)
		{
			if(ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_UserPreset>>();
			
			if(ms_CashedDic.ContainsKey(key_UserLevel) == false)
			{	
				InitDB();
				if(ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName + "=" + key_UserLevel);
					List<DBC_UserPreset> dataList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic.Add(key_UserLevel, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_UserLevel];
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserPreset::GetAll(UserLevel={0})  Failed!!!", key_UserLevel));
			return null;
		}
		/// <summary>
		/// A full read replaces ms_CashedDic, so per-level lists fetched earlier are discarded and
		/// rebuilt from the full result. Rows sharing a UserLevel land in one list in row order.
		/// The first call here still queries even after per-level lookups, because those lookups
		/// never set ms_CashedList.
		/// </summary>
		public static List<DBC_UserPreset> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();

				if(ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic = new Dictionary<int, List<DBC_UserPreset>>();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_UserPreset data = ms_CashedList[i];
						if(data == null)
							continue;
						if(ms_CashedDic.ContainsKey(data.UserLevel) == false)
							ms_CashedDic.Add(data.UserLevel, new List<DBC_UserPreset>());
						
						ms_CashedDic[data.UserLevel].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserPreset::GetAll()"));
			return null;
		}
		/// <summary>
		/// Only the first row is read, and the reader is disposed on both paths. It logs and
		/// returns null when the reader yields nothing.
		/// </summary>
		private static DBC_UserPreset ConvertTo(IDataReader dataReader)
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
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserPreset::ConvertTo    Failed !!!"));
			return null;
		}
		/// <summary>
		/// A null reader gives an empty list, not null. The using block disposes the reader after
		/// all rows are read.
		/// </summary>
		private static List<DBC_UserPreset> ConvertToList(IDataReader dataReader)
		{
			List<DBC_UserPreset> dataList = new List<DBC_UserPreset>();
			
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
		/// Ordinals 0 to 18 must match the order of _ColumnNames. A NULL in any integer column
		/// leaves the property at 0, and a NULL IsTestData leaves it false. Each NULL nickname
		/// becomes an empty string, so the GuestUserNick property never returns null for a loaded
		/// row.
		/// </summary>
		private static DBC_UserPreset Create(IDataReader dataReader)
		{
			DBC_UserPreset data = new DBC_UserPreset();
			
			if(dataReader.IsDBNull(0) == false)
				data.UserLevel = dataReader.GetInt32(0);
			
			if(dataReader.IsDBNull(1) == false)
				data.UserExp = dataReader.GetInt32(1);
			
			if(dataReader.IsDBNull(2) == false)
				data.Gold = dataReader.GetInt32(2);
			
			if(dataReader.IsDBNull(3) == false)
				data.CashFree = dataReader.GetInt32(3);
			
			if(dataReader.IsDBNull(4) == false)
				data.CashPay = dataReader.GetInt32(4);
			
			if(dataReader.IsDBNull(5) == false)
				data.Heart = dataReader.GetInt32(5);
			
			if(dataReader.IsDBNull(6) == false)
				data.DecoPoint = dataReader.GetInt32(6);
			
			if(dataReader.IsDBNull(7) == false)
				data.CharId = dataReader.GetInt32(7);
			
			if(dataReader.IsDBNull(8) == false)
				data.EyeDataID = dataReader.GetInt32(8);
			
			if(dataReader.IsDBNull(9) == false)
				data.HairDataID = dataReader.GetInt32(9);
			
			if(dataReader.IsDBNull(10) == false)
				data.BodyDataID = dataReader.GetInt32(10);
			
			if(dataReader.IsDBNull(11) == false)
				data.GFLv = dataReader.GetInt32(11);
			
			if(dataReader.IsDBNull(12) == false)
				data.GFExp = dataReader.GetInt32(12);
			
			if(dataReader.IsDBNull(13) == true)
				data.GuestUserNick_Kor = string.Empty;
			else
				data.GuestUserNick_Kor = dataReader.GetString(13);
			
			if(dataReader.IsDBNull(14) == true)
				data.GuestUserNick_Eng = string.Empty;
			else
				data.GuestUserNick_Eng = dataReader.GetString(14);
			
			if(dataReader.IsDBNull(15) == true)
				data.GuestUserNick_Jpn = string.Empty;
			else
				data.GuestUserNick_Jpn = dataReader.GetString(15);
			
			if(dataReader.IsDBNull(16) == false)
				data.GuestUserCharId = dataReader.GetInt32(16);
			
			if(dataReader.IsDBNull(17) == false)
				data.GuestLevelMax = dataReader.GetInt32(17);
			
			if(dataReader.IsDBNull(18) == false)
				data.IsTestData = dataReader.GetBoolean(18);
			
			return data;
		}
		
		/// <summary>
		/// Resets the init flag as well as the caches, so the next lookup asks RsSqliteDBMgr for
		/// the database again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// Column order here fixes the ordinals Create reads.
		/// </summary>
		public static string 	_ColumnNames 	= "UserLevel,UserExp,Gold,CashFree,CashPay,Heart,DecoPoint,CharId,EyeDataID,HairDataID,BodyDataID,GFLv,GFExp,GuestUserNick_Kor,GuestUserNick_Eng,GuestUserNick_Jpn,GuestUserCharId,GuestLevelMax,IsTestData";
		public static string 	_QuotedTableName 	= "UserPreset";
		/// <summary>
		/// Used in the per-level where clause.
		/// </summary>
		public static string 	_KeyName		 	= "UserLevel";

		/// <summary>
		/// With force false, the reload is skipped whenever ms_CashedDic exists, which a single
		/// GetData call is enough to cause. Otherwise the table is registered from the bytes, all
		/// rows are cached by GetAll, and the database is disposed. Data read before the second
		/// DisposeDB remains in the caches.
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
				RsSqliteDBMgr.Instance.Log("DBC_UserPreset ResisterDB Failed!!!");
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
