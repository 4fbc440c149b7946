/*
 * Maps the CmdResult table to DBC_CmdResult objects: an id, three localized names, a result action
 * and a test flag. Lookups go through InitDB, which fetches the database handle once, then through
 * a per-id dictionary cache or a whole-table list cache that share the same rows after a full
 * load. Clear resets the caches and handle, and LoadByEditor reloads from raw bytes and fills the
 * cache before disposing the database.
 */
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using UnityEngine;


namespace ZenteDex.GameData
{
public class DBC_CmdResult : DBC_Base
{
	/// <summary>
	/// Create reads by ordinal in this order, not in declaration order, so ResultAction is column
	/// 2, between Name_Kor and Name_Eng.
	/// </summary>
	public static string _ColumnNames = "Result_ID,Name_Kor,ResultAction,Name_Eng,Name_Jpn,IsTestData";
	public static string _QuotedTableName = "CmdResult";
	public static string _KeyName = "Result_ID";
	// member variables
 	public int Result_ID { get; set; }
 	public string Name_Kor { get; set; }
 	public string Name_Eng { get; set; }
 	public string Name_Jpn { get; set; }
	/// <summary>
	/// Languages other than Korean, English and Japanese fall back to Name_Eng.
	/// </summary>
	public string Name {
		get {
			switch(RsLanguage.CurrentLanguage) {
				case RsLanguage.eDefine._Kor:
					return Name_Kor;
				case RsLanguage.eDefine._Eng:
					return Name_Eng;
				case RsLanguage.eDefine._Jpn:
					return Name_Jpn;
			}
			return Name_Eng;
		}
	}
 	/// <summary>
 	/// A plain enum field cast from the stored integer. A NULL column leaves it at 0.
 	/// </summary>
 	public Type_CmdResultAction ResultAction;
 	public bool IsTestData { get; set; }
	
	
	#region [    Override Function     ]
	/// <summary>
	/// Only Result_ID, Name_Kor and ResultAction appear. A null Name_Kor prints as nothing after
	/// the equals sign.
	/// </summary>
	public override string ToString() {
		string result = "DBC_CmdResult[";
		result += "Result_ID=";
		result += Result_ID.ToString();
		result += ", ";
		result += "Name_Kor=";
		if(Name_Kor != null) {
			result += Name_Kor;
		}
		result += ", ";
		result += "ResultAction=";
		result += ResultAction.ToString();
		result += "]";
		
		return result;
	}
	#endregion [    Override Function     ]
	
	#region [   DB Funciton   ] 
	private static bool ms_InitDB = false;
	private static RsSqliteDB ms_DB = null;
	protected static void InitDB() {
		if(!ms_InitDB) {
			ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
			// Set whether or not GetDB found the database, so a missing one is not looked up again
			// until Clear.
			ms_InitDB = true;
			if(ms_DB == null) {
			RsSqliteDBMgr.Instance.Log("DBC_CmdResult:InitDB Failed!!!");
			}
		}
	}
	
	//	Result_ID = integer is primary key or unique with value not -1
    public static DBC_CmdResult GetData(int key_Result_ID, bool IsOutputLog = true) {		
		// With duplicate Result_ID rows, the first one read is returned.
		List<DBC_CmdResult> resDataList = GetAll(key_Result_ID);
		if(resDataList != null && resDataList.Count > 0) {
			return resDataList[0];
		}

		if(IsOutputLog) {
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::GetData(Result_ID={0})  Failed!!!", key_Result_ID));
		}
        return null;
    }
	//	Result_ID = integer is primary key or unique with value not -1
    public static List<DBC_CmdResult> GetAll(int key_Result_ID) {
		if(ms_CashedDic == null) {
			ms_CashedDic = new Dictionary<int, List<DBC_CmdResult>>();
		}
		if(!ms_CashedDic.ContainsKey(key_Result_ID)) {
			InitDB();
			if(ms_DB != null) {
				string sqlCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Result_ID));
				// Stored even when empty, so an unknown id costs one query, and later calls for it
				// return that empty list from the cache.
				List<DBC_CmdResult> newDataList = ConvertToList(ms_DB.Execute(sqlCommand));
				ms_CashedDic.Add(key_Result_ID, newDataList);
				return newDataList;
			}
		}
		else return ms_CashedDic[key_Result_ID];

		// Only reached when the id is uncached and ms_DB is null. Nothing is cached for the id.
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::GetAll(Result_ID={0})  Failed!!!", key_Result_ID));
        return null;
    }
	
	//	Get All Data
    public static List<DBC_CmdResult> GetAll() {
		if(ms_CashedList == null) {
			InitDB();
			if(ms_DB != null) {
				string sqlCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName);
				ms_CashedList = ConvertToList(ms_DB.Execute(sqlCommand));

				// Rebuilds the dictionary from the full list, dropping any per-id lists cached
				// earlier, so both caches refer to the same row objects.
				ms_CashedDic = new Dictionary<int, List<DBC_CmdResult>>();
				for(int i=0; i<ms_CashedList.Count; i++) {
					DBC_CmdResult oneData = ms_CashedList[i];
					if(oneData != null) {
						if(!ms_CashedDic.ContainsKey(oneData.Result_ID)) {
							ms_CashedDic.Add(oneData.Result_ID, new List<DBC_CmdResult>());
						}
						ms_CashedDic[oneData.Result_ID].Add(oneData);
					}
				}

				return ms_CashedList;
			}
		}
		else return ms_CashedList;
		
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::GetAll()"));
        return null;
    }
	
	//	convert from DataReader to DBC_CmdResult
	private static DBC_CmdResult ConvertTo(IDataReader dataReader) {
        if(dataReader == null) {
        	return null;			
		}

		using (dataReader) {
			// Only the first row is converted, and the using block disposes the reader either way.
			if(dataReader.Read()) {
				return Create(dataReader);
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::ConvertTo    Failed !!!"));
			return null;
		}
	}

	//	convert from DataReader to DBC_CmdResult
	private static List<DBC_CmdResult> ConvertToList(IDataReader dataReader) {
		List<DBC_CmdResult> list = new List<DBC_CmdResult>();
		// Returns an empty list for a null reader, so callers get a list they can cache rather
		// than null.
		if(dataReader == null) {
        	return list;			
		}
		
		using (dataReader) {
			while(dataReader.Read()) {
				list.Add( Create(dataReader) );
			}
		}
		
		return list;
	}

    private static DBC_CmdResult Create(IDataReader dataReader) {
        DBC_CmdResult _cmd_result = new DBC_CmdResult ();
        // NULL integer, enum and bool columns keep their defaults of 0 or false, while NULL names
        // become string.Empty.
        if(!dataReader.IsDBNull(0)) {
            _cmd_result.Result_ID = dataReader.GetInt32(0);
        }
        if(dataReader.IsDBNull(1)) {
            _cmd_result.Name_Kor = string.Empty;
        }
        else {
            _cmd_result.Name_Kor = dataReader.GetString(1);
        }
        if(!dataReader.IsDBNull(2)) {
            _cmd_result.ResultAction = (Type_CmdResultAction)dataReader.GetInt32(2);
        }
        if(dataReader.IsDBNull(3)) {
            _cmd_result.Name_Eng = string.Empty;
        }
        else {
            _cmd_result.Name_Eng = dataReader.GetString(3);
        }
        if(dataReader.IsDBNull(4)) {
            _cmd_result.Name_Jpn = string.Empty;
        }
        else {
            _cmd_result.Name_Jpn = dataReader.GetString(4);
        }
        if(!dataReader.IsDBNull(5)) {
            _cmd_result.IsTestData = dataReader.GetBoolean(5);
        }
        return _cmd_result;
    }
    /////////////////////////////////////////////////////////////////////////////

	private static List<DBC_CmdResult> ms_CashedList = null;
	private static Dictionary<int, List<DBC_CmdResult>> ms_CashedDic = null;

    /////////////////////////////////////////////////////////////////////////////
	public static void Clear() {
		ms_CashedList = null;
		ms_CashedDic = null;

		// Clearing the handle and the flag together makes the next lookup fetch the database from
		// RsSqliteDBMgr again.
		ms_DB = null;
		ms_InitDB = false;
	}

	public static void LoadByEditor(byte[] bytes, bool force = true) {
		// Skips the reload only when force is false and some lookup has already created the
		// dictionary.
		if(!force && ms_CashedDic != null) {
			return;
		}

		Clear();

		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		// GetAll fills both caches while the registered database is open. The DisposeDB call after
		// it leaves only the cached rows.
		if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
			GetAll();
		}
		else {
			RsSqliteDBMgr.Instance.Log("DBC_CmdResult ResisterDB Failed!!!");
		}
		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
	}
    /////////////////////////////////////////////////////////////////////////////
	#endregion [   DB Funciton   ]
}
}
