/*
 * Reads price-type rows from a SQLite table and keeps them in static caches, adding a Name
 * property that picks the name for the current language. GetData and GetAll(int) find rows by
 * Value through a dictionary that fills one key at a time, while GetAll() reads the whole table
 * and rebuilds that dictionary from it. Every read path gets its handle through InitDB and turns
 * reader rows into objects with ConvertToList and Create. Clear drops the caches and the handle,
 * and LoadByEditor registers a database from bytes, fills the caches, then disposes it again.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	//-----------------------------------------------------------
	public class DBC_PriceType : DBC_Base
	{
		//-------------------------------------------------------
		// Property Field
		//-------------------------------------------------------
		public int Value { get; set; }
		/// <summary>
		/// Create stores an empty string for a NULL cell, so loaded rows never carry null in the
		/// name or icon strings.
		/// </summary>
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		/// <summary>
		/// Left at the enum's default value when its column is NULL, since Create only assigns it
		/// for non-NULL cells.
		/// </summary>
		public Type_AtlasType AtlasType;
		public string SmallIcon { get; set; }
		public string MediumIcon { get; set; }
		public string LargeIcon { get; set; }
		public string XLargeIcon { get; set; }

		/// <summary>
		/// Any language other than the three handled cases falls back to Name_Eng, so an unlisted
		/// language still shows the English text.
		/// </summary>
		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:  return Name_Kor;
				case RsLanguage.eDefine._Eng:  return Name_Eng;
				case RsLanguage.eDefine._Jpn:  return Name_Jpn;
				}
				return Name_Eng;
			}
		}

		/// <summary>
		/// Prints only Value and the Korean and English names, and a null name leaves nothing after
		/// its "=", as in "DBC_PriceType[Value=3, Name_Kor=, Name_Eng=]".
		/// </summary>
		public override string ToString()
		{
			string logMessage = "DBC_PriceType[";
			logMessage += "Value=";
			logMessage += Value.ToString();
			logMessage += ", ";
			logMessage += "Name_Kor=";
			if (Name_Kor != null)
			{
				logMessage += Name_Kor;
			}
			logMessage += ", ";
			logMessage += "Name_Eng=";
			if (Name_Eng != null)
			{
				logMessage += Name_Eng;
			}
			logMessage += "]";
			return logMessage;
		}
	
		//-------------------------------------------------------
		// Local Static Field
		//-------------------------------------------------------
		public static string _ColumnNames = "Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,MediumIcon,LargeIcon,XLargeIcon";
		/// <summary>
		/// Serves as the table name in queries and as the key the manager uses for GetDB, DisposeDB
		/// and ResisterDBFile.
		/// </summary>
		public static string _QuotedTableName = "PriceType";
		/// <summary>
		/// The column compared in GetAll(int)'s WHERE clause.
		/// </summary>
		public static string _KeyName = "Value";
		
		
		//-------------------------------------------------------
		// Local Static Field
		//-------------------------------------------------------
		private static bool ms_InitDB = false;
		/// <summary>
		/// Set once by InitDB and may stay null when the manager has no database for this table.
		/// </summary>
		private static RsSqliteDB ms_DB;
		/// <summary>
		/// Null until GetAll() succeeds, so non-null means the whole table has been loaded.
		/// </summary>
		private static List<DBC_PriceType> ms_CashedList = null;
		/// <summary>
		/// Maps a Value to its rows. An empty list is stored for a key with no rows, which keeps
		/// that miss from being queried again.
		/// </summary>
		private static Dictionary<int, List<DBC_PriceType>> ms_CashedDic = null;
		
		
		//-------------------------------------------------------
		//-------------------------------------------------------
		protected static void InitDB()
		{
			// The flag is set even when GetDB returns null, so a failed lookup is not retried
			// until Clear resets it.
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_PriceType:InitDB Failed!!!");
				}
			}
		}
		//-------------------------------------------------------
		// Value를(으)로 DBC_PriceType를 구한다.
		//-------------------------------------------------------
		public static DBC_PriceType GetData(int key_Value, bool IsOutputLog = true)
		{
			// Returns the first row of the key's list, in the order the query returned them.
			var list = GetAll(key_Value);
			if ((list != null) && (list.Count > 0)) { return list[0]; }
			// Null comes back both when the database is unavailable and when no row matches, and
			// the log line is skipped only when IsOutputLog is false.
			if (IsOutputLog) { RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::GetData(Value={0})  Failed!!!", key_Value)); }
			return null;
		}
		//-------------------------------------------------------
		// Multi : Value
		//-------------------------------------------------------
		public static List<DBC_PriceType> GetAll(int key_Value)
		{
			// Created here so key lookups work before GetAll() has ever run.
			if (ms_CashedDic == null) { ms_CashedDic = new Dictionary<int, List<DBC_PriceType>>(); }

			if (ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// For key 5 the condition is "Value=5", built from an int, so no quoting is
					// involved.
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					var list = ConvertToList(ms_DB.Execute(query));
					ms_CashedDic.Add(key_Value, list);
					return list;
				}
			}
			else
			{
				// Hands back the cached list itself, so a caller that changes it changes what
				// later lookups return.
				return ms_CashedDic[key_Value];
			}
			
			// Reached only when the key is not cached and no database handle is available.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		public static List<DBC_PriceType> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));

					// Replaces any dictionary built by earlier key lookups. Two rows with Value 5
					// end up in one list of two, in table order.
					ms_CashedDic = new Dictionary<int, List<DBC_PriceType>>();
					for (int i = 0; i < ms_CashedList.Count; ++i)
					{
						var data = ms_CashedList[i];
						if (data != null)
						{
							if (ms_CashedDic.ContainsKey(data.Value) == false) { ms_CashedDic.Add(data.Value, new List<DBC_PriceType>()); }
							ms_CashedDic[data.Value].Add(data);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			// Reached only when the database handle is null.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::GetAll()"));
			return null;
		}
		
		
		//-------------------------------------------------------
		// dataReader에서 DBC_PriceType로(으)로 형변환한다.
		//-------------------------------------------------------
		static  DBC_PriceType ConvertTo(IDataReader dataReader)
		{
			// Reads only the first row, and the using block disposes the reader whether or not a
			// row was found.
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
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::ConvertTo    Failed !!!"));
				return null;
			}
		}
		static List<DBC_PriceType> ConvertToList(IDataReader dataReader)
		{
			List<DBC_PriceType> listData = new List<DBC_PriceType>();
			// A null reader yields an empty list, not null, so callers can cache and count it
			// directly.
			if (dataReader == null)
			{
				return listData;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					listData.Add(Create(dataReader));
				}
			}
			return listData;
		}
		/// <summary>
		/// Reads by column position, so the order of _ColumnNames must match ordinals 0 to 8 here.
		/// A NULL int cell leaves 0 in place.
		/// </summary>
		static DBC_PriceType Create(IDataReader dataReader)
		{
			DBC_PriceType DataItem = new DBC_PriceType();
			if (dataReader.IsDBNull(0) == false)
			{
				DataItem.Value = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1))
			{
				DataItem.Name_Kor = string.Empty;
			}
			else
			{
				DataItem.Name_Kor = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2))
			{
				DataItem.Name_Eng = string.Empty;
			}
			else
			{
				DataItem.Name_Eng = dataReader.GetString(2);
			}
			if (dataReader.IsDBNull(3))
			{
				DataItem.Name_Jpn = string.Empty;
			}
			else
			{
				DataItem.Name_Jpn = dataReader.GetString(3);
			}
			if (dataReader.IsDBNull(4) == false)
			{
				DataItem.AtlasType = (Type_AtlasType)dataReader.GetInt32(4);
			}
			if (dataReader.IsDBNull(5))
			{
				DataItem.SmallIcon = string.Empty;
			}
			else
			{
				DataItem.SmallIcon = dataReader.GetString(5);
			}
			if (dataReader.IsDBNull(6))
			{
				DataItem.MediumIcon = string.Empty;
			}
			else
			{
				DataItem.MediumIcon = dataReader.GetString(6);
			}
			if (dataReader.IsDBNull(7))
			{
				DataItem.LargeIcon = string.Empty;
			}
			else
			{
				DataItem.LargeIcon = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8))
			{
				DataItem.XLargeIcon = string.Empty;
			}
			else
			{
				DataItem.XLargeIcon = dataReader.GetString(8);
			}
			return DataItem;
		}
		
		
		//-------------------------------------------------------
		// 클래스를 메모리에서 해제한다.
		//-------------------------------------------------------
		public static void Clear()
		{
			// Only drops references and does not dispose the database. The next lookup calls GetDB
			// again.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, data that is already cached is kept and the bytes are ignored.
			if (force == false && ms_CashedDic != null) { return; }
			Clear();
			// Disposing first lets the registered bytes take the place of any database already
			// open under this name.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Loads every row into both caches while the registered database is open.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_PriceType ResisterDB Failed!!!");
			}
			// After this the data is served from the caches filled by GetAll().
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
