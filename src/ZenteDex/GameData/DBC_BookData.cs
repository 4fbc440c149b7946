/*
 * Reads rows of the BookData SQLite table into DBC_BookData objects and caches them statically,
 * both as a list of all rows and as a dictionary from BookId to matching rows. Lookups by id run a
 * filtered query the first time and reuse the cached list afterward. GetAll() loads the whole
 * table and rebuilds the dictionary from it. Create maps 19 columns by position, turning NULL text
 * into empty strings, casting stored integers to enums and splitting the pipe-separated
 * achievement ids into an array. CollectionName and CollectionDesc choose among the three
 * localized columns using the current language.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_BookData : DBC_Base
	{
		/// <summary>
		/// Create reads ordinals 0 to 18 in this exact order, so any change here has to be mirrored
		/// in its indices.
		/// </summary>
		public static string _ColumnNames = "BookId,BookType,NpcId,CollectionType,CollectionItemId,CollectionName_Kor,CollectionName_Eng,CollectionName_Jpn,CollectionDesc_Kor,CollectionDesc_Eng,CollectionDesc_Jpn,StartDate,EndDate,AchieveIds,IconTag,SortIndex,IsTestData,IsShow,RegDate";
		public static string _QuotedTableName = "BookData";
		public static string _KeyName = "BookId";

		public DBC_BookData()
		{
		}
		
		public int BookId { get; set; }
		public int BookType { get; set; }
		public int NpcId { get; set; }
		/// <summary>
		/// This field and IconTag are filled by casting the stored integer, so any value is
		/// accepted, even one matching no named member.
		/// </summary>
		public Type_CollectionType CollectionType;
		public int CollectionItemId { get; set; }
		public string CollectionName_Kor { get; set; }
		public string CollectionName_Eng { get; set; }
		public string CollectionName_Jpn { get; set; }
		public string CollectionDesc_Kor { get; set; }
		public string CollectionDesc_Eng { get; set; }
		public string CollectionDesc_Jpn { get; set; }
		public string StartDate { get; set; }
		public string EndDate { get; set; }
		/// <summary>
		/// The zero-length initializer is what remains when the AchieveIds column is NULL, so the
		/// array is never null.
		/// </summary>
		public int[] AchieveIdsArray = new int[0];
		public Ref_IconTagType IconTag;
		public int SortIndex { get; set; }
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }
		public string RegDate { get; set; }

		/// <summary>
		/// Any language other than Kor, Eng or Jpn falls back to the English text, and so does
		/// CollectionDesc.
		/// </summary>
		public string CollectionName
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor: return CollectionName_Kor; 
					case RsLanguage.eDefine._Eng: return CollectionName_Eng;
					case RsLanguage.eDefine._Jpn: return CollectionName_Jpn;
				}
				return CollectionName_Eng;
			}
		}

		public string CollectionDesc
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor: return CollectionDesc_Kor; 
					case RsLanguage.eDefine._Eng: return CollectionDesc_Eng;
					case RsLanguage.eDefine._Jpn: return CollectionDesc_Jpn;
				}
				return CollectionDesc_Eng;
			}
		}

		/// <summary>
		/// Only the first three fields are included.
		/// </summary>
		public override string ToString()
		{
			string retval = "DBC_BookData[";
			retval += "BookId=";
			retval += BookId.ToString();
			retval += ", ";
			retval += "BookType=";
			retval += BookType.ToString();
			retval += ", ";
			retval += "NpcId=";
			retval += NpcId.ToString();
			retval += "]";
			return retval;
		}

		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// The flag is set even when GetDB fails, so the handle stays null and every lookup returns
        /// null until Clear runs.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                { RsSqliteDBMgr.Instance.Log("DBC_BookData:InitDB Failed!!!"); }
            }
        }

		static private List<DBC_BookData> ms_CashedList = null;
		static private Dictionary<int, List<DBC_BookData>> ms_CashedDic = null;

		/// <summary>
		/// Returns the first row for the id, or null; IsOutputLog only controls whether a miss is
		/// logged.
		/// </summary>
		public static DBC_BookData GetData(int key_BookId, bool IsOutputLog = true)
		{
			List<DBC_BookData> retList = GetAll(key_BookId);
			if( retList != null && retList.Count > 0) {	return retList[0]; }

			if( IsOutputLog ) {	RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookData::GetData(BookId={0})  Failed!!!", key_BookId)); }
			return null;
		}

		/// <summary>
		/// An empty result is cached as well, so an unknown BookId costs one query; when the handle
		/// is null nothing is cached and null is returned.
		/// </summary>
		public static List<DBC_BookData> GetAll(int key_BookId)
		{
			if (ms_CashedDic == null) { ms_CashedDic = new Dictionary<int, List<DBC_BookData>>(); }
			if (!ms_CashedDic.ContainsKey(key_BookId))
			{
				InitDB();
				if (ms_DB != null)
				{
					// For BookId 5 the filter is "BookId=5".
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_BookId));
					List<DBC_BookData> retval = ConvertToList(ms_DB.Execute(stmt));
					ms_CashedDic.Add(key_BookId, retval);
					return retval;
				}
			}
			else { return ms_CashedDic[key_BookId]; }

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookData::GetAll(BookId={0})  Failed!!!", key_BookId));
			return null;
		}


		public static List<DBC_BookData> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(stmt));

					// This dictionary replaces one built up by earlier per-key calls, and all rows
					// sharing a BookId are grouped in table order.
					ms_CashedDic = new Dictionary<int, List<DBC_BookData>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_BookData data = ms_CashedList[i];
						if (data != null)
						{
							if (!ms_CashedDic.ContainsKey(data.BookId)) { ms_CashedDic.Add(data.BookId, new List<DBC_BookData>()); }
							ms_CashedDic[data.BookId].Add(data);
						}
					}
					return ms_CashedList;
				}
			}
			else { return ms_CashedList; }

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookData::GetAll()"));
			return null;
		}


		/// <summary>
		/// Reads a single row; on an empty result it logs and returns null, and the reader is
		/// disposed in both cases.
		/// </summary>
		private static DBC_BookData ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null) { return null; }
			using(dataReader) {
				if (dataReader.Read()) { return Create(dataReader); }
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BookData::ConvertTo    Failed !!!"));
			}
			return null;
		}

		private static List<DBC_BookData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_BookData> retval = new List<DBC_BookData>();
			if (dataReader == null) { return retval; }
			using(dataReader) {
				while (dataReader.Read()) { retval.Add(Create(dataReader)); }
			}
			return retval;
		}

		/// <summary>
		/// Integer and boolean columns keep 0 or false when NULL, while text columns get
		/// string.Empty, so the localized getters never return null.
		/// </summary>
		private static DBC_BookData Create(IDataReader dataReader)
		{
			DBC_BookData retval = new DBC_BookData();
			if(!dataReader.IsDBNull(0)) { retval.BookId = dataReader.GetInt32(0);}
			if(!dataReader.IsDBNull(1)) { retval.BookType = dataReader.GetInt32(1);}
			if(!dataReader.IsDBNull(2)) { retval.NpcId = dataReader.GetInt32(2);}
			if(!dataReader.IsDBNull(3)) { retval.CollectionType = (Type_CollectionType)dataReader.GetInt32(3);}
			if(!dataReader.IsDBNull(4)) { retval.CollectionItemId = dataReader.GetInt32(4);}
			if( dataReader.IsDBNull(5)) { retval.CollectionName_Kor = string.Empty; } else { retval.CollectionName_Kor = dataReader.GetString(5);}
			if( dataReader.IsDBNull(6)) { retval.CollectionName_Eng = string.Empty; } else { retval.CollectionName_Eng = dataReader.GetString(6);}
			if( dataReader.IsDBNull(7)) { retval.CollectionName_Jpn = string.Empty; } else { retval.CollectionName_Jpn = dataReader.GetString(7);}
			if( dataReader.IsDBNull(8)) { retval.CollectionDesc_Kor = string.Empty; } else { retval.CollectionDesc_Kor = dataReader.GetString(8);}
			if( dataReader.IsDBNull(9)) { retval.CollectionDesc_Eng = string.Empty; } else { retval.CollectionDesc_Eng = dataReader.GetString(9);}
			if( dataReader.IsDBNull(10)) { retval.CollectionDesc_Jpn = string.Empty; } else { retval.CollectionDesc_Jpn = dataReader.GetString(10);}
			// The dates are kept exactly as stored and are not parsed.
			if( dataReader.IsDBNull(11)) { retval.StartDate = string.Empty; } else { retval.StartDate = dataReader.GetString(11);}
			if( dataReader.IsDBNull(12)) { retval.EndDate = string.Empty; } else { retval.EndDate = dataReader.GetString(12);}
			string strAchieveIds = string.Empty;
			if( dataReader.IsDBNull(13)) { strAchieveIds = string.Empty; } else
			{
 				strAchieveIds = dataReader.GetString(13);
				// "101|102|205" becomes {101, 102, 205}; a token that is not an integer, such as
				// the empty one in "1||2", makes int.Parse throw out of Create and ConvertToList,
				// though the using block still disposes the reader.
				string[] tokens = strAchieveIds.Split('|'); 
				int n = tokens.Length; 
				retval.AchieveIdsArray = new int[n];
				for (int i = 0 ; i < n ; i++)
				{
					retval.AchieveIdsArray[i] = int.Parse(tokens[i]);
				}
				
			}
			if(!dataReader.IsDBNull(14)) { retval.IconTag = (Ref_IconTagType)dataReader.GetInt32(14);}
			if(!dataReader.IsDBNull(15)) { retval.SortIndex = dataReader.GetInt32(15);}
			if(!dataReader.IsDBNull(16)) { retval.IsTestData = dataReader.GetBoolean(16);}
			if(!dataReader.IsDBNull(17)) { retval.IsShow = dataReader.GetBoolean(17);}
			if( dataReader.IsDBNull(18)) { retval.RegDate = string.Empty; } else { retval.RegDate = dataReader.GetString(18);}
			return retval;
		}

		/// <summary>
		/// Resetting the flag and the handle makes the next lookup call GetDB again and refill the
		/// caches.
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
			// Even one earlier lookup creates the dictionary, so a non-forced call then returns
			// without reloading.
			if (!force && ms_CashedDic != null) { return; }

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// The whole table is read into the caches while the registered database is open; the
			// handle is disposed right afterward.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) { GetAll(); }
			else { RsSqliteDBMgr.Instance.Log("DBC_BookData ResisterDB Failed!!!"); }
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

	}
}
