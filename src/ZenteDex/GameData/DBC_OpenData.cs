/*
 * Loads rows of the OpenData table through RsSqliteDBMgr into DBC_OpenData objects and keeps them
 * in static caches shared by all callers. Single-key lookups through GetData and GetAll(key) query
 * the table once per key and remember the result, while GetAll() reads every row once and rebuilds
 * the key dictionary from them. InitDB opens the database lazily on the first lookup that needs
 * it, Create maps columns by position following _ColumnNames, and Clear or LoadByEditor reset the
 * shared state.
 */
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_OpenData : DBC_Base
	{
	    /// <summary>
	    /// Marks that GetDB was tried, even if it returned null, so a failed open stays failed
	    /// until Clear.
	    /// </summary>
	    static bool                             ms_InitDB;
	    static RsSqliteDB                       ms_DB;
	    static List<DBC_OpenData>               ms_CashedList;
	    /// <summary>
	    /// Key to rows; an empty list means the key was queried and matched nothing.
	    /// </summary>
	    static Dictionary<int, List<DBC_OpenData>>           ms_CashedDic;
		
#region Property
		public int OpenDataId { get; set; }
		public Ref_OpenType OpenType;
		public string Desc_Kor { get; set; }
		public string Desc_Eng { get; set; }
		public string Desc_Jpn { get; set; }
		public int WorldId { get; set; }
		public int CraftlistId { get; set; }
		public int ItemId { get; set; }
		public int ItemGroupId { get; set; }
		public int ZoneId { get; set; }
		public int NpcId { get; set; }
		public bool IsTestData { get; set; }

		/// <summary>
		/// Returns the description for the current language, falling back to English for any other
		/// language.
		/// </summary>
		public string Desc
		{
			get
			{
				switch( RsLanguage.CurrentLanguage )
				{
				case RsLanguage.eDefine._Kor:
					return Desc_Kor;
				case RsLanguage.eDefine._Eng:
					return Desc_Eng;
				case RsLanguage.eDefine._Jpn:
					return Desc_Jpn;
				default:
					break;
				}
				return Desc_Eng;
			}
		}

#endregion //Property
		
		/// <summary>
		/// Includes the Korean description only when it is not null; Create sets NULL text to an
		/// empty string, so loaded rows always print one.
		/// </summary>
		public override string ToString() 
		{
		    string tRet = "DBC_OpenData[";
				tRet += "OpenDataId=";
				tRet += OpenDataId.ToString();
			tRet += ", ";
						tRet += "OpenType=";
				tRet += OpenType.ToString();
			tRet += ", ";
						tRet += "Desc_Kor=";
				if (Desc_Kor != null) {
					tRet += Desc_Kor.ToString();
				}
			tRet += "]";

			return tRet;
		}
		
	    protected static void InitDB()
	    {
	        if (false == ms_InitDB) {
	            ms_DB        = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
	            ms_InitDB    = true;

	            if (ms_DB == null) {
					RsSqliteDBMgr.Instance.Log("DBC_OpenData:InitDB Failed!!!");
	            }
	        }
	    }
		/// <summary>
		/// Returns the first row for the key or null; with IsOutputLog false a miss is not logged
		/// here, though GetAll(key) still logs when no database exists.
		/// </summary>
		public static DBC_OpenData GetData(int key_OpenDataId, bool IsOutputLog = true)
		{
			List<DBC_OpenData> tList = GetAll(key_OpenDataId);

			if (tList != null && tList.Count > 0) {
				return tList[ 0 ];
			}

			if (IsOutputLog) {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::GetData(OpenDataId={0})  Failed!!!", key_OpenDataId));
			}
			return null;
		}

	    public static List<DBC_OpenData> GetAll(int key_OpenDataId) 
	    {
			if ( ms_CashedDic == null ) {
				ms_CashedDic = new Dictionary<int, List<DBC_OpenData>>();
			}
			if ( ms_CashedDic.ContainsKey(key_OpenDataId) == false ) 
			{
				InitDB();

				if (ms_DB != null) 
				{
				    // For key 3 the condition is OpenDataId=3.
				    var tSelectCmd = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_OpenDataId));
				    var tList      = ConvertToList(ms_DB.Execute(tSelectCmd));
			
					// Empty results are cached too, so repeated misses do not query again.
					ms_CashedDic.Add(key_OpenDataId, tList);
					return tList;
				}
			}
			else {
				return ms_CashedDic[key_OpenDataId];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::GetAll(OpenDataId={0})  Failed!!!", key_OpenDataId));
			return null;
        }
	    public static List<DBC_OpenData> GetAll() 
	    {
			if (ms_CashedList == null) 
			{
				InitDB();

				if (ms_DB != null) 
				{
				    string      tSelectCmd  = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);

					ms_CashedList = ConvertToList(ms_DB.Execute(tSelectCmd));
					// Replaces any single-key entries with groups built from the full list,
					// keeping rows with the same key in table order.
					ms_CashedDic = new Dictionary<int, List<DBC_OpenData>>();
					for (int i = 0; i < ms_CashedList.Count; ++i) {
						var tOpen = ms_CashedList[i];
						if (tOpen != null) {
							if (ms_CashedDic.ContainsKey(tOpen.OpenDataId) == false) {
								ms_CashedDic.Add(tOpen.OpenDataId, new List<DBC_OpenData>());
							}
							ms_CashedDic[tOpen.OpenDataId].Add(tOpen);
						}
					}
					return ms_CashedList;
				}
			}
			else {
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::GetAll()"));
			return null;
        }
	    /// <summary>
	    /// Converts only the first row and disposes the reader, logging when there is none.
	    /// </summary>
	    static DBC_OpenData ConvertTo(IDataReader dataReader)
	    {
	        if (dataReader == null)
	            return null;
	
	        using(dataReader)
	        {
	            if (dataReader.Read())
	                return Create(dataReader);
	                
	            RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::ConvertTo    Failed !!!"));
	            return null;
	        }
	    }
	    
	    /// <summary>
	    /// Returns an empty list for a null reader; otherwise one object per row, disposing the
	    /// reader afterwards.
	    /// </summary>
	    static List<DBC_OpenData> ConvertToList(IDataReader dataReader) 
	    {
	        List<DBC_OpenData> tRet = new List<DBC_OpenData>();
	        
	        if (dataReader == null)
	            return tRet;
	
	        using(dataReader)
	        {
				while (dataReader.Read()) { 
					tRet.Add(Create(dataReader)); 
				}
	        }
	        
	        return tRet;
	    }

	    static DBC_OpenData Create(IDataReader dataReader)
	    {
	        DBC_OpenData data = new DBC_OpenData();

			// Ordinals follow _ColumnNames; NULL ids stay 0, a NULL flag stays false and NULL
			// descriptions become empty strings.
			if (!dataReader.IsDBNull(0)) data.OpenDataId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) data.OpenType = (Ref_OpenType)dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) data.Desc_Kor = dataReader.GetString(2); else data.Desc_Kor = string.Empty;
			if (!dataReader.IsDBNull(3)) data.Desc_Eng = dataReader.GetString(3); else data.Desc_Eng = string.Empty;
			if (!dataReader.IsDBNull(4)) data.Desc_Jpn = dataReader.GetString(4); else data.Desc_Jpn = string.Empty;
			if (!dataReader.IsDBNull(5)) data.WorldId = dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) data.CraftlistId = dataReader.GetInt32(6);
			if (!dataReader.IsDBNull(7)) data.ItemId = dataReader.GetInt32(7);
			if (!dataReader.IsDBNull(8)) data.ItemGroupId = dataReader.GetInt32(8);
			if (!dataReader.IsDBNull(9)) data.ZoneId = dataReader.GetInt32(9);
			if (!dataReader.IsDBNull(10)) data.NpcId = dataReader.GetInt32(10);
			if (!dataReader.IsDBNull(11)) data.IsTestData = dataReader.GetBoolean(11);
			return data; 
	    }

		/// <summary>
		/// Forgets the caches and the handle so the next lookup opens the database and queries
		/// again.
		/// </summary>
		public static void Clear() {
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false, an existing dictionary, even one filled only by single-key lookups,
		/// stops the load. Otherwise the bytes are registered as this table's database and GetAll()
		/// loads every row before the registration is released.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (force == false
				&& ms_CashedDic != null) {
				return;
			}
			Clear();

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
				GetAll();
			}
			else {
				RsSqliteDBMgr.Instance.Log("DBC_OpenData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

	    /// <summary>
	    /// Column order here must match the ordinals used in Create.
	    /// </summary>
	    public static string   _ColumnNames  = "OpenDataId,OpenType,Desc_Kor,Desc_Eng,Desc_Jpn,WorldId,CraftlistId,ItemId,ItemGroupId,ZoneId,NpcId,IsTestData";
	    public static string   _QuotedTableName = "OpenData";
		public static string   _KeyName = "OpenDataId";
	}
}
