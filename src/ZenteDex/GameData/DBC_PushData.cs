/*
 * Reads push-notification rows from a SQLite table and keeps them in static caches, adding
 * PushTitle and PushDesc properties that pick text for the current language. GetData and
 * GetAll(int) look rows up by Value through a dictionary filled on demand, and GetAll() loads the
 * whole table and regroups it into that dictionary. Every read path opens its handle through
 * InitDB and builds objects with ConvertToList and Create. Clear resets the static state, and
 * LoadByEditor registers a database from bytes, caches all rows and disposes the database again.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	//-----------------------------------------------------------
	public class DBC_PushData : DBC_Base
	{
		//-------------------------------------------------------
		// Property Field
		//-------------------------------------------------------
		public int Value { get; set; }
		/// <summary>
		/// Stays 0 when its cell is NULL.
		/// </summary>
		public int PushPlace { get; set; }
		/// <summary>
		/// Online and Offline are read with GetBoolean and stay false when their cells are NULL.
		/// </summary>
		public bool Online { get; set; }
		public bool Offline { get; set; }
		/// <summary>
		/// The six title and description strings become empty rather than null when their cells are
		/// NULL.
		/// </summary>
		public string PushTitle_Kor { get; set; }
		public string PushTitle_Eng { get; set; }
		public string PushTitle_Jpn { get; set; }
		public string PushDesc_Kor { get; set; }
		public string PushDesc_Eng { get; set; }
		public string PushDesc_Jpn { get; set; }
		/// <summary>
		/// Stays false when column 10 is NULL.
		/// </summary>
		public bool IsTestData { get; set; }

		/// <summary>
		/// Korean, English and Japanese each map to their own title, and any other language gets
		/// the English one.
		/// </summary>
		public string PushTitle
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:  return PushTitle_Kor;
				case RsLanguage.eDefine._Eng:  return PushTitle_Eng;
				case RsLanguage.eDefine._Jpn:  return PushTitle_Jpn;
				}
				return PushTitle_Eng;
			}
		}

		/// <summary>
		/// Follows the same language choice as PushTitle, again falling back to the English text.
		/// </summary>
		public string PushDesc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:  return PushDesc_Kor;
				case RsLanguage.eDefine._Eng:  return PushDesc_Eng;
				case RsLanguage.eDefine._Jpn:  return PushDesc_Jpn;
				}
				return PushDesc_Eng;
			}
		}

		/// <summary>
		/// Includes only Value, PushPlace and Online, so titles and descriptions never show up in
		/// this text.
		/// </summary>
		public override string ToString()
		{
			string logMessage = "DBC_PushData[";
			logMessage += "Value=";
			logMessage += Value.ToString();
			logMessage += ", ";
			logMessage += "PushPlace=";
			logMessage += PushPlace.ToString();
			logMessage += ", ";
			logMessage += "Online=";
			logMessage += Online.ToString();
			logMessage += "]";
			return logMessage;
		}
	
		//-------------------------------------------------------
		// Local Static Field
		//-------------------------------------------------------
		public static string _ColumnNames = "Value,PushPlace,Online,Offline,PushTitle_Kor,PushTitle_Eng,PushTitle_Jpn,PushDesc_Kor,PushDesc_Eng,PushDesc_Jpn,IsTestData";
		/// <summary>
		/// Names both the queried table and the manager's database entry for GetDB, DisposeDB and
		/// ResisterDBFile.
		/// </summary>
		public static string _QuotedTableName = "PushData";
		/// <summary>
		/// Column used in the WHERE condition when GetAll(int) queries one key.
		/// </summary>
		public static string _KeyName = "Value";
		
		
		//-------------------------------------------------------
		// Local Static Field
		//-------------------------------------------------------
		private static bool ms_InitDB = false;
		/// <summary>
		/// Stays null after InitDB if the manager had no database, and ms_InitDB blocks a second
		/// attempt.
		/// </summary>
		private static RsSqliteDB ms_DB;
		/// <summary>
		/// Holds every row once GetAll() has read the table, and is null before that.
		/// </summary>
		private static List<DBC_PushData> ms_CashedList = null;
		/// <summary>
		/// Holds rows grouped by Value. Keys come from GetAll(int) one at a time, or from GetAll()
		/// all at once.
		/// </summary>
		private static Dictionary<int, List<DBC_PushData>> ms_CashedDic = null;
		
		
		//-------------------------------------------------------
		//-------------------------------------------------------
		protected static void InitDB()
		{
			// Only the first call after Clear asks the manager, and a null result is logged but
			// still marks the class as initialized.
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_PushData:InitDB Failed!!!");
				}
			}
		}
		//-------------------------------------------------------
		// Value를(으)로 DBC_PushData를 구한다.
		//-------------------------------------------------------
		public static DBC_PushData GetData(int key_Value, bool IsOutputLog = true)
		{
			// Several rows may share a Value, and only the first one is returned.
			var list = GetAll(key_Value);
			if ((list != null) && (list.Count > 0)) { return list[0]; }
			// Passing false for IsOutputLog silences this message for lookups where a miss is
			// expected.
			if (IsOutputLog) { RsSqliteDBMgr.Instance.Log(string.Format("DBC_PushData::GetData(Value={0})  Failed!!!", key_Value)); }
			return null;
		}
		//-------------------------------------------------------
		// Multi : Value
		//-------------------------------------------------------
		public static List<DBC_PushData> GetAll(int key_Value)
		{
			// Lazy creation lets a single-key lookup run without a prior full load.
			if (ms_CashedDic == null) { ms_CashedDic = new Dictionary<int, List<DBC_PushData>>(); }

			if (ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// The condition reads like "Value=12", formatted from the int key.
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					var list = ConvertToList(ms_DB.Execute(query));
					// The result is cached even when empty, so a key with no rows costs one query
					// until the cache is cleared.
					ms_CashedDic.Add(key_Value, list);
					return list;
				}
			}
			else
			{
				// The same list object is shared by every caller asking for this key.
				return ms_CashedDic[key_Value];
			}
			
			// Null comes back here, unlike an empty list, which means a matching query returned no
			// rows.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PushData::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		public static List<DBC_PushData> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));

					// The new dictionary discards earlier per-key entries, including empty ones,
					// and then holds only keys that appear in the table.
					ms_CashedDic = new Dictionary<int, List<DBC_PushData>>();
					for (int i = 0; i < ms_CashedList.Count; ++i)
					{
						var data = ms_CashedList[i];
						if (data != null)
						{
							// Each Value gets one list, and rows are appended in table order.
							if (ms_CashedDic.ContainsKey(data.Value) == false) { ms_CashedDic.Add(data.Value, new List<DBC_PushData>()); }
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

			// The database could not be opened, so there is nothing to cache.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PushData::GetAll()"));
			return null;
		}
		
		
		//-------------------------------------------------------
		// dataReader에서 DBC_PushData로(으)로 형변환한다.
		//-------------------------------------------------------
		static  DBC_PushData ConvertTo(IDataReader dataReader)
		{
			// Takes a single row, returns null both for a null reader and for an empty result, and
			// disposes the reader on exit.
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
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PushData::ConvertTo    Failed !!!"));
				return null;
			}
		}
		static List<DBC_PushData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_PushData> listData = new List<DBC_PushData>();
			// An empty list rather than null is returned for a null reader.
			if (dataReader == null)
			{
				return listData;
			}
			// The using block disposes the reader once every row has been read.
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
		/// Reads columns by ordinal 0 to 10, matching the order in _ColumnNames, and skips
		/// assignment for NULL number and flag cells.
		/// </summary>
		static DBC_PushData Create(IDataReader dataReader)
		{
			DBC_PushData DataItem = new DBC_PushData();
			if (dataReader.IsDBNull(0) == false)
			{
				DataItem.Value = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1) == false)
			{
				DataItem.PushPlace = dataReader.GetInt32(1);
			}
			if (dataReader.IsDBNull(2) == false)
			{
				DataItem.Online = dataReader.GetBoolean(2);
			}
			if (dataReader.IsDBNull(3) == false)
			{
				DataItem.Offline = dataReader.GetBoolean(3);
			}
			if (dataReader.IsDBNull(4))
			{
				DataItem.PushTitle_Kor = string.Empty;
			}
			else
			{
				DataItem.PushTitle_Kor = dataReader.GetString(4);
			}
			if (dataReader.IsDBNull(5))
			{
				DataItem.PushTitle_Eng = string.Empty;
			}
			else
			{
				DataItem.PushTitle_Eng = dataReader.GetString(5);
			}
			if (dataReader.IsDBNull(6))
			{
				DataItem.PushTitle_Jpn = string.Empty;
			}
			else
			{
				DataItem.PushTitle_Jpn = dataReader.GetString(6);
			}
			if (dataReader.IsDBNull(7))
			{
				DataItem.PushDesc_Kor = string.Empty;
			}
			else
			{
				DataItem.PushDesc_Kor = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8))
			{
				DataItem.PushDesc_Eng = string.Empty;
			}
			else
			{
				DataItem.PushDesc_Eng = dataReader.GetString(8);
			}
			if (dataReader.IsDBNull(9))
			{
				DataItem.PushDesc_Jpn = string.Empty;
			}
			else
			{
				DataItem.PushDesc_Jpn = dataReader.GetString(9);
			}
			if (dataReader.IsDBNull(10) == false)
			{
				DataItem.IsTestData = dataReader.GetBoolean(10);
			}
			return DataItem;
		}
		
		
		//-------------------------------------------------------
		// 클래스를 메모리에서 해제한다.
		//-------------------------------------------------------
		public static void Clear()
		{
			// Resets the statics so the next lookup goes back through InitDB. The database itself
			// is not disposed here.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// A load that is not forced does nothing once the dictionary exists.
			if (force == false && ms_CashedDic != null) { return; }
			Clear();
			// Closing any open database under this name first lets the new bytes take its place.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// All rows are read into the caches while the registered database is available.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_PushData ResisterDB Failed!!!");
			}
			// Later lookups read from the caches GetAll() just filled.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
