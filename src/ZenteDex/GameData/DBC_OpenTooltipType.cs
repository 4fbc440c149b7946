/*
 * Loads the OpenTooltipType table, keyed by its Value column, through RsSqliteDBMgr into
 * DBC_OpenTooltipType objects held in static caches shared by all callers. GetData and GetAll(key)
 * query once per key and cache the outcome, and GetAll() reads the whole table once and regroups
 * it by Value. Create maps each row by column position in the order of _ColumnNames. Clear resets
 * the caches and the lazily opened handle, and LoadByEditor loads the table from raw database
 * bytes.
 */
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_OpenTooltipType : DBC_Base
	{
	    /// <summary>
	    /// Set after the first GetDB attempt whatever its result, so a missing database is not
	    /// looked up again until Clear.
	    /// </summary>
	    static bool                                       ms_InitDB;
	    static RsSqliteDB                                 ms_DB;
	    static List<DBC_OpenTooltipType>                  ms_CashedList;
	    /// <summary>
	    /// Value to matching rows; empty lists record keys already queried without a match.
	    /// </summary>
	    static Dictionary<int, List<DBC_OpenTooltipType>> ms_CashedDic;
		
#region Property
		public int Value { get; set; }
		public string Desc { get; set; }
		public Type_AtlasType AtlasType;
		public string MediumIcon { get; set; }

#endregion //Property
		
		/// <summary>
		/// Prints Value, Desc and AtlasType but not MediumIcon; a null Desc prints as nothing after
		/// Desc=.
		/// </summary>
		public override string ToString() 
		{
		    string tRet = "DBC_OpenTooltipType[";
				tRet += "Value=";
				tRet += Value.ToString();
			tRet += ", ";
						tRet += "Desc=";
				if (Desc != null) {
					tRet += Desc.ToString();
				}
			tRet += ", ";
						tRet += "AtlasType=";
				tRet += AtlasType.ToString();
			tRet += "]";

			return tRet;
		}
		
	    protected static void InitDB()
	    {
	        if (false == ms_InitDB) {
	            ms_DB        = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
	            ms_InitDB    = true;

	            if (ms_DB == null) {
					RsSqliteDBMgr.Instance.Log("DBC_OpenTooltipType:InitDB Failed!!!");
	            }
	        }
	    }
		/// <summary>
		/// Gives the first row with this Value, or null; IsOutputLog controls only the miss log
		/// written here.
		/// </summary>
		public static DBC_OpenTooltipType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_OpenTooltipType> tList = GetAll(key_Value);

			if (tList != null && tList.Count > 0) {
				return tList[ 0 ];
			}

			if (IsOutputLog) {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}

	    public static List<DBC_OpenTooltipType> GetAll(int key_Value) 
	    {
			if ( ms_CashedDic == null ) {
				ms_CashedDic = new Dictionary<int, List<DBC_OpenTooltipType>>();
			}
			if ( ms_CashedDic.ContainsKey(key_Value) == false ) 
			{
				InitDB();

				if (ms_DB != null) 
				{
				    // The condition is the key name and number, e.g. Value=2 for key 2.
				    var tSelectCmd = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
				    var tList      = ConvertToList(ms_DB.Execute(tSelectCmd));
			
					// Stores the list even when empty so a missing Value is queried only once.
					ms_CashedDic.Add(key_Value, tList);
					return tList;
				}
			}
			else {
				return ms_CashedDic[key_Value];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
        }
	    public static List<DBC_OpenTooltipType> GetAll() 
	    {
			if (ms_CashedList == null) 
			{
				InitDB();

				if (ms_DB != null) 
				{
				    string      tSelectCmd  = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);

					ms_CashedList = ConvertToList(ms_DB.Execute(tSelectCmd));
					// Rebuilt from the full list, discarding earlier single-key entries; duplicate
					// Values are grouped in table order.
					ms_CashedDic = new Dictionary<int, List<DBC_OpenTooltipType>>();
					for (int i = 0; i < ms_CashedList.Count; ++i) {
						var tOpen = ms_CashedList[i];
						if (tOpen != null) {
							if (ms_CashedDic.ContainsKey(tOpen.Value) == false) {
								ms_CashedDic.Add(tOpen.Value, new List<DBC_OpenTooltipType>());
							}
							ms_CashedDic[tOpen.Value].Add(tOpen);
						}
					}
					return ms_CashedList;
				}
			}
			else {
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::GetAll()"));
			return null;
        }
	    /// <summary>
	    /// Reads one row at most and disposes the reader, logging when there is none.
	    /// </summary>
	    static DBC_OpenTooltipType ConvertTo(IDataReader dataReader)
	    {
	        if (dataReader == null)
	            return null;
	
	        using(dataReader)
	        {
	            if (dataReader.Read())
	                return Create(dataReader);
	                
	            RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::ConvertTo    Failed !!!"));
	            return null;
	        }
	    }
	    
	    /// <summary>
	    /// A null reader yields an empty list; otherwise every row becomes one object and the
	    /// reader is disposed.
	    /// </summary>
	    static List<DBC_OpenTooltipType> ConvertToList(IDataReader dataReader) 
	    {
	        List<DBC_OpenTooltipType> tRet = new List<DBC_OpenTooltipType>();
	        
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

	    static DBC_OpenTooltipType Create(IDataReader dataReader)
	    {
	        DBC_OpenTooltipType data = new DBC_OpenTooltipType();

			// A NULL Value or AtlasType leaves 0 and NULL text becomes an empty string, so Desc
			// and MediumIcon are never null after loading.
			if (!dataReader.IsDBNull(0)) data.Value = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) data.Desc = dataReader.GetString(1); else data.Desc = string.Empty;
			if (!dataReader.IsDBNull(2)) data.AtlasType = (Type_AtlasType)dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) data.MediumIcon = dataReader.GetString(3); else data.MediumIcon = string.Empty;
			return data; 
	    }

		public static void Clear() {
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Skips the load when force is false and the dictionary already exists; otherwise it
		/// registers the bytes, fills both caches via GetAll() and releases the registration.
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
				RsSqliteDBMgr.Instance.Log("DBC_OpenTooltipType ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

	    /// <summary>
	    /// Must stay in the order Create reads the ordinals.
	    /// </summary>
	    public static string   _ColumnNames  = "Value,Desc,AtlasType,MediumIcon";
	    public static string   _QuotedTableName = "OpenTooltipType";
		public static string   _KeyName = "Value";
	}
}
