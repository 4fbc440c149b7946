/*
 * Loads NPC script rows from an SQLite table through RsSqliteDBMgr and turns each row into a
 * DBC_NpcScriptData. The objects are kept in static caches shared by all callers. GetData and
 * GetAll(key) look up one key and query the table only the first time that key is asked for, while
 * GetAll() reads the whole table once and rebuilds the per-key dictionary from it. Both paths open
 * the database lazily through InitDB, and Create maps columns by position, so _ColumnNames must
 * list them in the order Create reads. Clear drops every cache and the handle, and LoadByEditor
 * registers raw database bytes, fills the caches through GetAll() and then releases the
 * registration.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_NpcScriptData : DBC_Base
	{
	    /// <summary>
	    /// Set after the first GetDB attempt whether or not it returned a database, so a failed
	    /// open is not retried until Clear or LoadByEditor resets it.
	    /// </summary>
	    static bool                                     ms_InitDB;
	    static RsSqliteDB                               ms_DB;
	    /// <summary>
	    /// Whole table in row order; null until GetAll() succeeds, after which GetAll() returns
	    /// this same list, not a copy.
	    /// </summary>
	    static List<DBC_NpcScriptData>                  ms_CashedList;
	    /// <summary>
	    /// Maps a key to every row with that key; an entry may be an empty list, which records that
	    /// the key was already queried and found nothing.
	    /// </summary>
	    static Dictionary<int, List<DBC_NpcScriptData>> ms_CashedDic;
		
#region Property
		public int NpcScriptID { get; set; }
		public int NpcId { get; set; }
		public Type_NpcScriptType NpcScriptType;
		public int NpcGFMinLv { get; set; }
		public int NpcGFMaxLv { get; set; }
		public int IsSelectScript { get; set; }
		public string NpcScript_Kor { get; set; }
		public string NpcScript_Eng { get; set; }
		public string NpcScript_Jpn { get; set; }
		public string[] SelectScript_KorArray = new string[0];
		public string[] SelectScript_EngArray = new string[0];
		public string[] SelectScript_JpnArray = new string[0];
		public string[] NpcAnswerScript_KorArray = new string[0];
		public string[] NpcAnswerScript_EngArray = new string[0];
		public string[] NpcAnswerScript_JpnArray = new string[0];
		public int DefaultSelectScriptNum { get; set; }
		public bool IsTestData { get; set; }

		/// <summary>
		/// Picks the text for RsLanguage.CurrentLanguage; any language other than the three listed
		/// falls back to the English text.
		/// </summary>
		public string NpcScript
		{
			get
			{
				switch( RsLanguage.CurrentLanguage )
				{
				case RsLanguage.eDefine._Kor:
					return NpcScript_Kor;
				case RsLanguage.eDefine._Eng:
					return NpcScript_Eng;
				case RsLanguage.eDefine._Jpn:
					return NpcScript_Jpn;
				default:
					break;
				}
				return NpcScript_Eng;
			}
		}

		/// <summary>
		/// Same language choice as NpcScript; the arrays come from Create splitting a
		/// pipe-separated column, and stay empty when that column is NULL.
		/// </summary>
		public string[] SelectScriptArray
		{
			get
			{
				switch( RsLanguage.CurrentLanguage )
				{
				case RsLanguage.eDefine._Kor:
					return SelectScript_KorArray;
				case RsLanguage.eDefine._Eng:
					return SelectScript_EngArray;
				case RsLanguage.eDefine._Jpn:
					return SelectScript_JpnArray;
				default:
					break;
				}
				return SelectScript_EngArray;
			}
		}

		/// <summary>
		/// Same language choice and English fallback as NpcScript, over the answer arrays.
		/// </summary>
		public string[] NpcAnswerScriptArray
		{
			get
			{
				switch( RsLanguage.CurrentLanguage )
				{
				case RsLanguage.eDefine._Kor:
					return NpcAnswerScript_KorArray;
				case RsLanguage.eDefine._Eng:
					return NpcAnswerScript_EngArray;
				case RsLanguage.eDefine._Jpn:
					return NpcAnswerScript_JpnArray;
				default:
					break;
				}
				return NpcAnswerScript_EngArray;
			}
		}

#endregion //Property
		
		/// <summary>
		/// Only the key, NPC id and script type go into the text, so two rows differing only in
		/// their scripts print alike.
		/// </summary>
		public override string ToString() 
		{
		    string tRet = "DBC_NpcScriptData[";
				tRet += "NpcScriptID=";
				tRet += NpcScriptID.ToString();
			tRet += ", ";
						tRet += "NpcId=";
				tRet += NpcId.ToString();
			tRet += ", ";
						tRet += "NpcScriptType=";
				tRet += NpcScriptType.ToString();
			tRet += "]";

			return tRet;
		}
		
	    /// <summary>
	    /// Asks the manager for the database once per cache lifetime; it logs but does not throw
	    /// when none is registered, leaving ms_DB null so callers take their failure paths.
	    /// </summary>
	    protected static void InitDB()
	    {
	        if (false == ms_InitDB) {
	            ms_DB        = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
	            ms_InitDB    = true;

	            if (ms_DB == null) {
					RsSqliteDBMgr.Instance.Log("DBC_NpcScriptData:InitDB Failed!!!");
	            }
	        }
	    }
		/// <summary>
		/// Returns the first row for the key, or null when the lookup failed or found no row;
		/// IsOutputLog only silences the log written here for the missing case.
		/// </summary>
		public static DBC_NpcScriptData GetData(int key_NpcScriptID, bool IsOutputLog = true)
		{
			List<DBC_NpcScriptData> tList = GetAll(key_NpcScriptID);

			if (tList != null && tList.Count > 0) {
				return tList[ 0 ];
			}

			if (IsOutputLog) {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcScriptData::GetData(NpcScriptID={0})  Failed!!!", key_NpcScriptID));
			}
			return null;
		}

	    public static List<DBC_NpcScriptData> GetAll(int key_NpcScriptID) 
	    {
			// The dictionary is null after Clear, so it is created here; this also makes
			// LoadByEditor with force false treat the class as loaded.
			if ( ms_CashedDic == null ) {
				ms_CashedDic = new Dictionary<int, List<DBC_NpcScriptData>>();
			}
			if ( ms_CashedDic.ContainsKey(key_NpcScriptID) == false ) 
			{
				InitDB();

				if (ms_DB != null) 
				{
				    // The condition is the key name, an equals sign and the number, e.g. key 42
				    // gives NpcScriptID=42.
				    var tSelectCmd = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_NpcScriptID));
				    var tList      = ConvertToList(ms_DB.Execute(tSelectCmd));
			
					// Caches the result even when it is empty, so a missing key hits the database
					// only once.
					ms_CashedDic.Add(key_NpcScriptID, tList);
					return tList;
				}
			}
			else {
				return ms_CashedDic[key_NpcScriptID];
			}

			// Reached only when no database is available; nothing is cached, but InitDB does not
			// retry until the state is reset, so later calls for the key end here too.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcScriptData::GetAll(NpcScriptID={0})  Failed!!!", key_NpcScriptID));
			return null;
        }
	    public static List<DBC_NpcScriptData> GetAll() 
	    {
			if (ms_CashedList == null) 
			{
				InitDB();

				if (ms_DB != null) 
				{
				    string      tSelectCmd  = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);

					ms_CashedList = ConvertToList(ms_DB.Execute(tSelectCmd));
					// A fresh dictionary replaces any entries GetAll(key) cached earlier, so both
					// caches are built from the same rows.
					ms_CashedDic = new Dictionary<int, List<DBC_NpcScriptData>>();
					for (int i = 0; i < ms_CashedList.Count; ++i) {
						var tScript = ms_CashedList[i];
						if (tScript != null) {
							// Rows sharing a key are grouped in table order; GetData then returns
							// the first of them.
							if (ms_CashedDic.ContainsKey(tScript.NpcScriptID) == false) {
								ms_CashedDic.Add(tScript.NpcScriptID, new List<DBC_NpcScriptData>());
							}
							ms_CashedDic[tScript.NpcScriptID].Add(tScript);
						}
					}
					return ms_CashedList;
				}
			}
			else {
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcScriptData::GetAll()"));
			return null;
        }
	    /// <summary>
	    /// Reads only the first row and disposes the reader, logging and returning null when there
	    /// is no row.
	    /// </summary>
	    static DBC_NpcScriptData ConvertTo(IDataReader dataReader)
	    {
	        if (dataReader == null)
	            return null;
	
	        using(dataReader)
	        {
	            if (dataReader.Read())
	                return Create(dataReader);
	                
	            RsSqliteDBMgr.Instance.Log(string.Format("DBC_NpcScriptData::ConvertTo    Failed !!!"));
	            return null;
	        }
	    }
	    
	    /// <summary>
	    /// A null reader gives an empty list rather than null; the reader is disposed once all rows
	    /// are read.
	    /// </summary>
	    static List<DBC_NpcScriptData> ConvertToList(IDataReader dataReader) 
	    {
	        List<DBC_NpcScriptData> tRet = new List<DBC_NpcScriptData>();
	        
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

	    /// <summary>
	    /// Columns are read by position in the order of _ColumnNames. A NULL number or flag leaves
	    /// the default 0 or false, while a NULL single text becomes an empty string.
	    /// </summary>
	    static DBC_NpcScriptData Create(IDataReader dataReader)
	    {
	        DBC_NpcScriptData data = new DBC_NpcScriptData();

			if (!dataReader.IsDBNull(0)) data.NpcScriptID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) data.NpcId = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) data.NpcScriptType = (Type_NpcScriptType)dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) data.NpcGFMinLv = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) data.NpcGFMaxLv = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) data.IsSelectScript = dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) data.NpcScript_Kor = dataReader.GetString(6); else data.NpcScript_Kor = string.Empty;
			if (!dataReader.IsDBNull(7)) data.NpcScript_Eng = dataReader.GetString(7); else data.NpcScript_Eng = string.Empty;
			if (!dataReader.IsDBNull(8)) data.NpcScript_Jpn = dataReader.GetString(8); else data.NpcScript_Jpn = string.Empty;
			
			{
				// Splits the text on '|': 'Yes|No' gives two entries, an empty string gives one
				// empty entry, and 'Yes|' gives 'Yes' plus an empty entry; NULL keeps the empty
				// array set at declaration.
				string tStrLink = string.Empty; 
				if (dataReader.IsDBNull(9)) tStrLink = string.Empty; else { 
					tStrLink = dataReader.GetString(9); 
					string[] tValueArray = tStrLink.Split('|'); 
					int tSize = tValueArray.Length; 
					data.SelectScript_KorArray = new string[tSize]; 
					for (int i = 0; i < tSize; ++i) { 
						string tValue = tValueArray[ i ]; 
						data.SelectScript_KorArray[ i ] = tValue; 
					} 
				} 
			}
			{
				string tStrLink = string.Empty; 
				if (dataReader.IsDBNull(10)) tStrLink = string.Empty; else { 
					tStrLink = dataReader.GetString(10); 
					string[] tValueArray = tStrLink.Split('|'); 
					int tSize = tValueArray.Length; 
					data.SelectScript_EngArray = new string[tSize]; 
					for (int i = 0; i < tSize; ++i) { 
						string tValue = tValueArray[ i ]; 
						data.SelectScript_EngArray[ i ] = tValue; 
					} 
				} 
			}
			{
				string tStrLink = string.Empty; 
				if (dataReader.IsDBNull(11)) tStrLink = string.Empty; else { 
					tStrLink = dataReader.GetString(11); 
					string[] tValueArray = tStrLink.Split('|'); 
					int tSize = tValueArray.Length; 
					data.SelectScript_JpnArray = new string[tSize]; 
					for (int i = 0; i < tSize; ++i) { 
						string tValue = tValueArray[ i ]; 
						data.SelectScript_JpnArray[ i ] = tValue; 
					} 
				} 
			}
			{
				// The three answer columns follow the same '|' splitting and NULL rules as the
				// select columns above.
				string tStrLink = string.Empty; 
				if (dataReader.IsDBNull(12)) tStrLink = string.Empty; else { 
					tStrLink = dataReader.GetString(12); 
					string[] tValueArray = tStrLink.Split('|'); 
					int tSize = tValueArray.Length; 
					data.NpcAnswerScript_KorArray = new string[tSize]; 
					for (int i = 0; i < tSize; ++i) { 
						string tValue = tValueArray[ i ]; 
						data.NpcAnswerScript_KorArray[ i ] = tValue; 
					} 
				} 
			}
			{
				string tStrLink = string.Empty; 
				if (dataReader.IsDBNull(13)) tStrLink = string.Empty; else { 
					tStrLink = dataReader.GetString(13); 
					string[] tValueArray = tStrLink.Split('|'); 
					int tSize = tValueArray.Length; 
					data.NpcAnswerScript_EngArray = new string[tSize]; 
					for (int i = 0; i < tSize; ++i) { 
						string tValue = tValueArray[ i ]; 
						data.NpcAnswerScript_EngArray[ i ] = tValue; 
					} 
				} 
			}
			{
				string tStrLink = string.Empty; 
				if (dataReader.IsDBNull(14)) tStrLink = string.Empty; else { 
					tStrLink = dataReader.GetString(14); 
					string[] tValueArray = tStrLink.Split('|'); 
					int tSize = tValueArray.Length; 
					data.NpcAnswerScript_JpnArray = new string[tSize]; 
					for (int i = 0; i < tSize; ++i) { 
						string tValue = tValueArray[ i ]; 
						data.NpcAnswerScript_JpnArray[ i ] = tValue; 
					} 
				} 
			}
			if (!dataReader.IsDBNull(15)) data.DefaultSelectScriptNum = dataReader.GetInt32(15);
			if (!dataReader.IsDBNull(16)) data.IsTestData = dataReader.GetBoolean(16);
			return data; 
	    }

		/// <summary>
		/// Drops both caches and the handle, so the next lookup reopens the database and queries it
		/// again.
		/// </summary>
		public static void Clear() {
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false it returns at once if the dictionary exists, even one holding only
		/// single-key lookups. Otherwise it clears state, replaces any registered database for the
		/// table with the given bytes and loads the full table into the caches.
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
				RsSqliteDBMgr.Instance.Log("DBC_NpcScriptData ResisterDB Failed!!!");
			}
			// After the registration is released the caches still serve lookups; resetting ms_DB
			// and ms_InitDB makes a later uncached key ask the manager for the database again.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			ms_DB = null;
			ms_InitDB = false;
		}

	    /// <summary>
	    /// Order must match the ordinals read in Create; adding or moving a column means changing
	    /// both.
	    /// </summary>
	    public static string   _ColumnNames  = "NpcScriptID,NpcId,NpcScriptType,NpcGFMinLv,NpcGFMaxLv,IsSelectScript,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,SelectScript_Kor,SelectScript_Eng,SelectScript_Jpn,NpcAnswerScript_Kor,NpcAnswerScript_Eng,NpcAnswerScript_Jpn,DefaultSelectScriptNum,IsTestData";
	    public static string   _QuotedTableName = "NpcScriptData";
		public static string   _KeyName = "NpcScriptID";
	}
}
