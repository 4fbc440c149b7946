/*
 * Loads quest step rows from the QuestStepTable SQLite table into typed objects and keeps them in
 * static caches. GetData and GetAll(int) query by StepId when the cache misses and store the
 * result for that key. GetAll() reads the whole table once and rebuilds the per-key dictionary
 * from it. InitDB fetches the database handle on the first query, ConvertToList drains a reader
 * through Create, and Create maps columns by position in _ColumnNames order. Clear resets all
 * static state so the next call reloads, and LoadByEditor registers raw database bytes, fills the
 * caches and then releases the database.
 */
using System.Data; 
using System.Collections.Generic; 
using System.Text; 
using UnityEngine; 
using System;

namespace ZenteDex.GameData
{
public class DBC_QuestStepTable : DBC_Base
{ 
    /// <summary>
    /// Set to true once InitDB has asked for the handle, even when that request failed, so a
    /// missing database is not looked up again until Clear resets it.
    /// </summary>
    private static bool ms_InitDB;
    private static RsSqliteDB ms_DB;
    /// <summary>
    /// Result of GetAll() for the whole table; null means it has not been loaded yet.
    /// </summary>
    private static List<DBC_QuestStepTable> ms_CashedList;
    /// <summary>
    /// Rows grouped by StepId. GetAll(int) fills it one key at a time, while GetAll() replaces it
    /// with a dictionary built from every row.
    /// </summary>
    private static Dictionary<int, List<DBC_QuestStepTable>> ms_CashedDic;

    public int StepId{ get; set; }



    public int QuestId{ get; set; }



    public string StepDesc_Kor{ get; set; }



    public string StepDesc_Eng{ get; set; }



    public string StepDesc_Jpn{ get; set; }



    public string StepDescMale_Kor{ get; set; }



    public string StepDescMale_Eng{ get; set; }



    public string StepDescMale_Jpn{ get; set; }

    /// <summary>
    /// Left at the enum's default value 0 when the column is NULL.
    /// </summary>
    public Ref_StepType StepType; 


    public int Value1{ get; set; }



    public int Value2{ get; set; }



    public int Value3{ get; set; }

    /// <summary>
    /// Starts empty, so a NULL column leaves a zero-length array rather than null.
    /// </summary>
    public int[] Value4Array = new int[]{}; 


    public int[] Value5Array = new int[]{}; 


    public int Value6{ get; set; }



    public string Value7{ get; set; }



    public bool IsGenderCheck{ get; set; }



    public bool IsPass{ get; set; }

    public Ref_PriceType PassPriceType; 


    public int PassPriceValue{ get; set; }



    public bool PassValueFixed{ get; set; }



    public bool IsTestData{ get; set; }

/// <summary>
/// Picks the text for the current language; any language other than the three listed falls back to
/// the English text.
/// </summary>
public string StepDesc { get { switch(RsLanguage.CurrentLanguage) { 
			case RsLanguage.eDefine._Kor:  return StepDesc_Kor; 
			case RsLanguage.eDefine._Eng:  return StepDesc_Eng; 
			case RsLanguage.eDefine._Jpn:  return StepDesc_Jpn; 
		 } return StepDesc_Eng; } }

/// <summary>
/// Uses the same language selection as StepDesc, applied to the male variants.
/// </summary>
public string StepDescMale { get { switch(RsLanguage.CurrentLanguage) { 
			case RsLanguage.eDefine._Kor:  return StepDescMale_Kor; 
			case RsLanguage.eDefine._Eng:  return StepDescMale_Eng; 
			case RsLanguage.eDefine._Jpn:  return StepDescMale_Jpn; 
		 } return StepDescMale_Eng; } }


    /// <summary>
    /// Shows only the key, the quest id and the Korean text; a null Korean text is left out rather
    /// than printed.
    /// </summary>
    public override string ToString()
    {
        string sTemp = "DBC_QuestStepTable[";
        sTemp += "StepId=";
        sTemp += StepId.ToString();
        sTemp += ", ";
        sTemp += "QuestId=";
        sTemp += QuestId.ToString();
        sTemp += ", ";
        sTemp += "StepDesc_Kor=";
        if(StepDesc_Kor != null) {
sTemp += StepDesc_Kor;
        }
        sTemp +="]";
        return sTemp;  
    }

    /// <summary>
    /// Called before each query that misses the cache, but it only does work on the first call
    /// after startup or after Clear.
    /// </summary>
    protected static void InitDB()
    {
        if (!ms_InitDB)
        {
            ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);

            ms_InitDB = true;
            
            if (ms_DB == null)
            {
            	RsSqliteDBMgr.Instance.Log("DBC_QuestStepTable:InitDB Failed!!!");  
            }
        }
    }

    /// <summary>
    /// Returns the first row for the key. A failed query (null list) and a key with no rows (empty
    /// list) both give null, with a log unless IsOutputLog is false.
    /// </summary>
    public static DBC_QuestStepTable GetData(int key_StepId, bool IsOutputLog = true)
	{
        List<DBC_QuestStepTable> list = GetAll(key_StepId); 
        if (list != null && list.Count > 0) {
			return list[0];
		} else {
			if(IsOutputLog) RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestStepTable::GetData(StepId={0})  Failed!!!", key_StepId));  
			return null;
		}
	}

	/// <summary>
	/// Answers from ms_CashedDic when the key is present. Otherwise it runs a SELECT with a
	/// condition such as StepId=12 and caches the resulting list even when it is empty, so a
	/// missing key is not queried twice. When no database is available, nothing is cached, the
	/// failure is logged and null is returned.
	/// </summary>
	public static List<DBC_QuestStepTable> GetAll(int key_StepId)
	{
        if (ms_CashedDic == null) {
			ms_CashedDic = new Dictionary<int, List<DBC_QuestStepTable>>();
		}
		if (!ms_CashedDic.ContainsKey(key_StepId)) {
	        InitDB();  
	        
	        if (ms_DB != null)
	        { 
	            string sQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_StepId));
	            List<DBC_QuestStepTable> DB_List = ConvertToList(ms_DB.Execute(sQuery));
				ms_CashedDic.Add(key_StepId, DB_List);
				return DB_List;
	        }
		} else {
			return ms_CashedDic[key_StepId];
		}
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestStepTable::GetAll(StepId={0})  Failed!!!", key_StepId));  
		return null;
	}

	/// <summary>
	/// On the first call it reads the full table and groups the rows by StepId into a new
	/// ms_CashedDic, which drops entries added earlier by GetAll(int). Rows that share a StepId go
	/// into one list in read order. Later calls return the same list object, so changes a caller
	/// makes to it change the cache.
	/// </summary>
	public static List<DBC_QuestStepTable> GetAll()
	{
        if (ms_CashedList == null)
        { 
	        InitDB();  
	        
	        if (ms_DB != null)
	        { 
	            string sQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
	            ms_CashedList = ConvertToList(ms_DB.Execute(sQuery));
	            ms_CashedDic = new Dictionary<int, List<DBC_QuestStepTable>>();
	            for (int i = 0; i < ms_CashedList.Count; i++) {
	            	DBC_QuestStepTable item = ms_CashedList[i];
	            	if (item != null) {
		            	if(!ms_CashedDic.ContainsKey(item.StepId)) {
			            	ms_CashedDic.Add(item.StepId, new List<DBC_QuestStepTable>());
			            }
			            ms_CashedDic[item.StepId].Add(item);
		            }
	            }
	            
                return ms_CashedList;
	        }
	        
	    } 
	    else 
	    { 
	        return ms_CashedList;
	    }  
	    RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestStepTable::GetAll()"));    
        
        return null;
	}

    /// <summary>
    /// Builds an object from the first row only and disposes the reader; an empty result is logged
    /// and gives null.
    /// </summary>
    private static DBC_QuestStepTable ConvertTo(IDataReader dataReader)
    {  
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
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestStepTable::ConvertTo    Failed !!!"));
        }
        return null;
        
    }
    
    /// <summary>
    /// Reads every row and then disposes the reader; a null reader gives an empty list, never null.
    /// </summary>
    private static List<DBC_QuestStepTable> ConvertToList(IDataReader dataReader)
    {
        List<DBC_QuestStepTable> rs = new List<DBC_QuestStepTable>();
        
        if (dataReader == null)
        {
            return rs;
        }

        using (dataReader)
        {
            while (dataReader.Read())
            {  
            	rs.Add(Create(dataReader));
            }
        }
        return rs;
        
    }
    
    /// <summary>
    /// Reads columns by position, so these ordinals must follow the order in _ColumnNames. NULL
    /// numeric and boolean columns leave 0 or false, and NULL text columns become string.Empty.
    /// </summary>
    private static DBC_QuestStepTable Create(IDataReader dataReader)
    {
        DBC_QuestStepTable item = new DBC_QuestStepTable();  
        
        if (!dataReader.IsDBNull(0))
        {
            item.StepId = dataReader.GetInt32(0); 
        }

        if (!dataReader.IsDBNull(1))
        {
            item.QuestId = dataReader.GetInt32(1); 
        }

        if (dataReader.IsDBNull(2))
        {
            item.StepDesc_Kor = string.Empty; 
        }
        else
        {
            item.StepDesc_Kor = dataReader.GetString(2);
        }

        if (dataReader.IsDBNull(3))
        {
            item.StepDesc_Eng = string.Empty; 
        }
        else
        {
            item.StepDesc_Eng = dataReader.GetString(3);
        }

        if (dataReader.IsDBNull(4))
        {
            item.StepDesc_Jpn = string.Empty; 
        }
        else
        {
            item.StepDesc_Jpn = dataReader.GetString(4);
        }

        if (dataReader.IsDBNull(5))
        {
            item.StepDescMale_Kor = string.Empty; 
        }
        else
        {
            item.StepDescMale_Kor = dataReader.GetString(5);
        }

        if (dataReader.IsDBNull(6))
        {
            item.StepDescMale_Eng = string.Empty; 
        }
        else
        {
            item.StepDescMale_Eng = dataReader.GetString(6);
        }

        if (dataReader.IsDBNull(7))
        {
            item.StepDescMale_Jpn = string.Empty; 
        }
        else
        {
            item.StepDescMale_Jpn = dataReader.GetString(7);
        }

        if (!dataReader.IsDBNull(8))
        {
            item.StepType = (Ref_StepType)dataReader.GetInt32(8); 
        }

        if (!dataReader.IsDBNull(9))
        {
            item.Value1 = dataReader.GetInt32(9); 
        }

        if (!dataReader.IsDBNull(10))
        {
            item.Value2 = dataReader.GetInt32(10); 
        }

        if (!dataReader.IsDBNull(11))
        {
            item.Value3 = dataReader.GetInt32(11); 
        }

        string Value4_AllData = string.Empty;
        if (dataReader.IsDBNull(12))
        {
            Value4_AllData = string.Empty; 
        }
        else
        {
            Value4_AllData = dataReader.GetString(12);
            // Each '|'-separated part is parsed as an int, so "3|7" gives {3, 7}; a part that is
            // not an integer throws from int.Parse.
            string[] Value4_Data = Value4_AllData.Split('|');
            int len = Value4_Data.Length;
            item.Value4Array = new int[len];
            for (int i = 0; i < len; i++) {
	            item.Value4Array[i] = int.Parse(Value4_Data[i]);
			}
        }
        
        string Value5_AllData = string.Empty;
        if (dataReader.IsDBNull(13))
        {
            Value5_AllData = string.Empty; 
        }
        else
        {
            Value5_AllData = dataReader.GetString(13);
            string[] Value5_Data = Value5_AllData.Split('|');
            int len = Value5_Data.Length;
            item.Value5Array = new int[len];
            for (int i = 0; i < len; i++) {
	            item.Value5Array[i] = int.Parse(Value5_Data[i]);
			}
        }

        if (!dataReader.IsDBNull(14))
        {
            item.Value6 = dataReader.GetInt32(14); 
        }

        if (dataReader.IsDBNull(15))
        {
            item.Value7 = string.Empty; 
        }
        else
        {
            item.Value7 = dataReader.GetString(15);
        }

        if (!dataReader.IsDBNull(16))
        {
            item.IsGenderCheck = dataReader.GetBoolean(16); 
        }

        if (!dataReader.IsDBNull(17))
        {
            item.IsPass = dataReader.GetBoolean(17); 
        }

        if (!dataReader.IsDBNull(18))
        {
            item.PassPriceType = (Ref_PriceType)dataReader.GetInt32(18); 
        }

        if (!dataReader.IsDBNull(19))
        {
            item.PassPriceValue = dataReader.GetInt32(19); 
        }

        if (!dataReader.IsDBNull(20))
        {
            item.PassValueFixed = dataReader.GetBoolean(20); 
        }

        if (!dataReader.IsDBNull(21))
        {
            item.IsTestData = dataReader.GetBoolean(21); 
        }

        return item;
    }
   	
    
	/// <summary>
	/// Drops both caches and the database handle, and lets InitDB fetch the handle again on the
	/// next query.
	/// </summary>
	public static void Clear()
	{   
		ms_CashedList = null;
		ms_CashedDic = null;
		ms_DB = null;
		ms_InitDB = false;
	}
    
    /// <summary>
    /// With force false, any existing ms_CashedDic stops the load, even one filled by a single-key
    /// lookup. Otherwise it clears state, replaces the registered database with the given bytes,
    /// loads every row into the caches through GetAll() and disposes the database again, so the
    /// loaded rows stay available from the caches.
    /// </summary>
    public static void LoadByEditor(byte[] bytes, bool force = true)
    {
		if (!force && ms_CashedDic != null) return;
		
        Clear();
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
        {
        	GetAll();
        }
        else
        {
        	RsSqliteDBMgr.Instance.Log("DBC_QuestStepTable ResisterDB Failed!!!");
        }
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName); 
    }
    
    /// <summary>
    /// This column order fixes the ordinals that Create reads; Value4 and Value5 hold '|'-separated
    /// integer lists.
    /// </summary>
    public static string _ColumnNames = "StepId,QuestId,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepDescMale_Kor,StepDescMale_Eng,StepDescMale_Jpn,StepType,Value1,Value2,Value3,Value4,Value5,Value6,Value7,IsGenderCheck,IsPass,PassPriceType,PassPriceValue,PassValueFixed,IsTestData";
    public static string _QuotedTableName = "QuestStepTable";
    /// <summary>
    /// Column named in the WHERE condition that GetAll(int) builds.
    /// </summary>
    public static string _KeyName = "StepId";
}
}// namespace ZenteDex.GameData
