/*
 * Maps rows of the RegularData SQLite table onto objects held in static caches; each row has
 * integer amounts, two '|'-separated integer lists and descriptions in three languages. Lookups by
 * RegularIndex go through GetAll(int), which queries once per key and keeps the result. GetAll()
 * reads every row and regroups them by RegularIndex. InitDB fetches the database handle on first
 * use, Create turns rows into objects in _ColumnNames order, and Clear or LoadByEditor reset the
 * caches so data is read again.
 */
using System.Data; 
using System.Collections.Generic; 
using System.Text; 
using UnityEngine; 
using System;

namespace ZenteDex.GameData
{
public class DBC_RegularData : DBC_Base
{ 
    /// <summary>
    /// Becomes true after the first request for the handle, whether or not it succeeded; only Clear
    /// sets it back to false.
    /// </summary>
    private static bool ms_InitDB;
    private static RsSqliteDB ms_DB;
    private static List<DBC_RegularData> ms_CashedList;
    /// <summary>
    /// Lists of rows per RegularIndex; GetAll() replaces the whole dictionary.
    /// </summary>
    private static Dictionary<int, List<DBC_RegularData>> ms_CashedDic;

    public int RegularIndex{ get; set; }



    public int RegularType{ get; set; }



    public int RegularDay{ get; set; }



    public int GetGoldValue{ get; set; }



    public int GetHeartValue{ get; set; }



    public int GetPayCashValue{ get; set; }



    public int GetFreeCashValue{ get; set; }

    /// <summary>
    /// Empty by default, so a NULL column gives a zero-length array. It is filled separately from
    /// GetItemValueArray, and nothing here checks that the two arrays have the same length.
    /// </summary>
    public int[] GetItemIdArray = new int[]{}; 


    public int[] GetItemValueArray = new int[]{}; 


    public string Desc_Kor{ get; set; }



    public string Desc_Eng{ get; set; }



    public string Desc_Jpn{ get; set; }



    public bool IsTestData{ get; set; }

/// <summary>
/// Falls back to Desc_Eng for any language outside the three cases.
/// </summary>
public string Desc { get { switch(RsLanguage.CurrentLanguage) { 
			case RsLanguage.eDefine._Kor:  return Desc_Kor; 
			case RsLanguage.eDefine._Eng:  return Desc_Eng; 
			case RsLanguage.eDefine._Jpn:  return Desc_Jpn; 
		 } return Desc_Eng; } }


    /// <summary>
    /// Prints only RegularIndex, RegularType and RegularDay.
    /// </summary>
    public override string ToString()
    {
        string sTemp = "DBC_RegularData[";
        sTemp += "RegularIndex=";
        sTemp += RegularIndex.ToString();
        sTemp += ", ";
        sTemp += "RegularType=";
        sTemp += RegularType.ToString();
        sTemp += ", ";
        sTemp += "RegularDay=";
        sTemp += RegularDay.ToString();
        sTemp +="]";
        return sTemp;  
    }

    protected static void InitDB()
    {
        if (!ms_InitDB)
        {
            ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);

            ms_InitDB = true;
            
            if (ms_DB == null)
            {
            	RsSqliteDBMgr.Instance.Log("DBC_RegularData:InitDB Failed!!!");  
            }
        }
    }

    /// <summary>
    /// Returns list[0] of the rows for the key, or null, with an optional log, when the lookup
    /// failed or found no rows.
    /// </summary>
    public static DBC_RegularData GetData(int key_RegularIndex, bool IsOutputLog = true)
	{
        List<DBC_RegularData> list = GetAll(key_RegularIndex); 
        if (list != null && list.Count > 0) {
			return list[0];
		} else {
			if(IsOutputLog) RsSqliteDBMgr.Instance.Log(string.Format("DBC_RegularData::GetData(RegularIndex={0})  Failed!!!", key_RegularIndex));  
			return null;
		}
	}

	/// <summary>
	/// A cached key returns without touching the database, including a key cached with an empty
	/// list. A miss queries with a condition such as RegularIndex=3 and stores the list. With no
	/// database, nothing is cached and null is returned after a log.
	/// </summary>
	public static List<DBC_RegularData> GetAll(int key_RegularIndex)
	{
        if (ms_CashedDic == null) {
			ms_CashedDic = new Dictionary<int, List<DBC_RegularData>>();
		}
		if (!ms_CashedDic.ContainsKey(key_RegularIndex)) {
	        InitDB();  
	        
	        if (ms_DB != null)
	        { 
	            string sQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_RegularIndex));
	            List<DBC_RegularData> DB_List = ConvertToList(ms_DB.Execute(sQuery));
				ms_CashedDic.Add(key_RegularIndex, DB_List);
				return DB_List;
	        }
		} else {
			return ms_CashedDic[key_RegularIndex];
		}
		RsSqliteDBMgr.Instance.Log(string.Format("DBC_RegularData::GetAll(RegularIndex={0})  Failed!!!", key_RegularIndex));  
		return null;
	}

	/// <summary>
	/// On the first call it reads every row and builds ms_CashedDic anew from them, replacing lists
	/// added earlier by GetAll(int). Later calls return the cached list object itself.
	/// </summary>
	public static List<DBC_RegularData> GetAll()
	{
        if (ms_CashedList == null)
        { 
	        InitDB();  
	        
	        if (ms_DB != null)
	        { 
	            string sQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
	            ms_CashedList = ConvertToList(ms_DB.Execute(sQuery));
	            ms_CashedDic = new Dictionary<int, List<DBC_RegularData>>();
	            for (int i = 0; i < ms_CashedList.Count; i++) {
	            	DBC_RegularData item = ms_CashedList[i];
	            	if (item != null) {
		            	if(!ms_CashedDic.ContainsKey(item.RegularIndex)) {
			            	ms_CashedDic.Add(item.RegularIndex, new List<DBC_RegularData>());
			            }
			            ms_CashedDic[item.RegularIndex].Add(item);
		            }
	            }
	            
                return ms_CashedList;
	        }
	        
	    } 
	    else 
	    { 
	        return ms_CashedList;
	    }  
	    RsSqliteDBMgr.Instance.Log(string.Format("DBC_RegularData::GetAll()"));    
        
        return null;
	}

    /// <summary>
    /// Reads one row only and disposes the reader; when there is no row, it logs and returns null.
    /// </summary>
    private static DBC_RegularData ConvertTo(IDataReader dataReader)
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
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_RegularData::ConvertTo    Failed !!!"));
        }
        return null;
        
    }
    
    /// <summary>
    /// Reads every row and then disposes the reader through using; a null reader gives an empty
    /// list.
    /// </summary>
    private static List<DBC_RegularData> ConvertToList(IDataReader dataReader)
    {
        List<DBC_RegularData> rs = new List<DBC_RegularData>();
        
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
    /// Ordinals 0 to 12 must follow _ColumnNames. NULL integers and booleans stay 0 and false, and
    /// NULL descriptions become string.Empty.
    /// </summary>
    private static DBC_RegularData Create(IDataReader dataReader)
    {
        DBC_RegularData item = new DBC_RegularData();  
        
        if (!dataReader.IsDBNull(0))
        {
            item.RegularIndex = dataReader.GetInt32(0); 
        }

        if (!dataReader.IsDBNull(1))
        {
            item.RegularType = dataReader.GetInt32(1); 
        }

        if (!dataReader.IsDBNull(2))
        {
            item.RegularDay = dataReader.GetInt32(2); 
        }

        if (!dataReader.IsDBNull(3))
        {
            item.GetGoldValue = dataReader.GetInt32(3); 
        }

        if (!dataReader.IsDBNull(4))
        {
            item.GetHeartValue = dataReader.GetInt32(4); 
        }

        if (!dataReader.IsDBNull(5))
        {
            item.GetPayCashValue = dataReader.GetInt32(5); 
        }

        if (!dataReader.IsDBNull(6))
        {
            item.GetFreeCashValue = dataReader.GetInt32(6); 
        }

        string GetItemId_AllData = string.Empty;
        if (dataReader.IsDBNull(7))
        {
            GetItemId_AllData = string.Empty; 
        }
        else
        {
            GetItemId_AllData = dataReader.GetString(7);
            // Pipe-separated ids, e.g. "101|205" gives {101,205}. An empty text gives no ids. Any
            // other non-integer part, including an empty one, throws from int.Parse.
            string[] GetItemId_Data = GetItemId_AllData.Length == 0 ? new string[0] : GetItemId_AllData.Split('|');
            int len = GetItemId_Data.Length;
            item.GetItemIdArray = new int[len];
            for (int i = 0; i < len; i++) {
	            item.GetItemIdArray[i] = int.Parse(GetItemId_Data[i]);
			}
        }
        
        string GetItemValue_AllData = string.Empty;
        if (dataReader.IsDBNull(8))
        {
            GetItemValue_AllData = string.Empty; 
        }
        else
        {
            GetItemValue_AllData = dataReader.GetString(8);
            // Parsed the same way as the item ids, so "5|1" gives {5, 1}.
            string[] GetItemValue_Data = GetItemValue_AllData.Length == 0 ? new string[0] : GetItemValue_AllData.Split('|');
            int len = GetItemValue_Data.Length;
            item.GetItemValueArray = new int[len];
            for (int i = 0; i < len; i++) {
	            item.GetItemValueArray[i] = int.Parse(GetItemValue_Data[i]);
			}
        }

        if (dataReader.IsDBNull(9))
        {
            item.Desc_Kor = string.Empty; 
        }
        else
        {
            item.Desc_Kor = dataReader.GetString(9);
        }

        if (dataReader.IsDBNull(10))
        {
            item.Desc_Eng = string.Empty; 
        }
        else
        {
            item.Desc_Eng = dataReader.GetString(10);
        }

        if (dataReader.IsDBNull(11))
        {
            item.Desc_Jpn = string.Empty; 
        }
        else
        {
            item.Desc_Jpn = dataReader.GetString(11);
        }

        if (!dataReader.IsDBNull(12))
        {
            item.IsTestData = dataReader.GetBoolean(12); 
        }

        return item;
    }
   	
    
	/// <summary>
	/// Resets both caches and the handle, so the next lookup fetches the database again.
	/// </summary>
	public static void Clear()
	{   
		ms_CashedList = null;
		ms_CashedDic = null;
		ms_DB = null;
		ms_InitDB = false;
	}
    
    /// <summary>
    /// When force is false, a non-null ms_CashedDic from any earlier lookup stops the load.
    /// Otherwise it registers the given bytes as the database, fills both caches with GetAll() and
    /// disposes the database afterwards, so lookups are answered from the caches.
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
        	RsSqliteDBMgr.Instance.Log("DBC_RegularData ResisterDB Failed!!!");
        }
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName); 
    }
    
    /// <summary>
    /// This order fixes the ordinals used in Create; GetItemId and GetItemValue are '|'-separated
    /// integer lists.
    /// </summary>
    public static string _ColumnNames = "RegularIndex,RegularType,RegularDay,GetGoldValue,GetHeartValue,GetPayCashValue,GetFreeCashValue,GetItemId,GetItemValue,Desc_Kor,Desc_Eng,Desc_Jpn,IsTestData";
    public static string _QuotedTableName = "RegularData";
    public static string _KeyName = "RegularIndex";
}
}// namespace ZenteDex.GameData
