/*
 * Reads rows of the CharChangeData SQLite table, a price type, price value and sale settings per
 * ChangeSetType, into cached DBC_CharChangeData objects. GetData and GetAll(int) query and cache
 * one key at a time. GetAll() loads and groups the full table. Clear and LoadByEditor reset or
 * reload that static state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_CharChangeData : DBC_Base
    {
    
		public DBC_CharChangeData()
		{
		}
		
		#region Property
	
		public int ChangeSetType { get; set; } 
		/// <summary>
		/// Plain enum field filled in Create by casting the stored integer.
		/// </summary>
		public Ref_PriceType BuyPriceType;
		public int BuyPriceValue { get; set; } 
		public bool IsSale { get; set; } 
		public int SaleValue { get; set; } 
		public bool IsTestData { get; set; } 
	
		/// <summary>
		/// Prints only the set type and the buy price type and value.
		/// </summary>
		public override string ToString()
		{
			String ret = "DBC_CharChangeData["; 
			ret += "ChangeSetType="; ret += ChangeSetType; ret += ", ";
			ret += "BuyPriceType="; ret += BuyPriceType; ret += ", ";
			ret += "BuyPriceValue="; ret += BuyPriceValue; 
			ret += "]";
			return ret;
		}

		#endregion
	
		#region Static	
		
		/// <summary>
		/// Guards InitDB so the manager is asked once per Clear cycle, whatever it returned.
		/// </summary>
		static bool ms_InitDB;
		static RsSqliteDB    ms_DB;
		static List<DBC_CharChangeData> ms_CashedList;
		static Dictionary<int, List<DBC_CharChangeData>> ms_CashedDic;
		
        /// <summary>
		/// DB Init
		/// </summary>	
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB     = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_CharChangeData:InitDB Failed!!!");
            }
        }
        
        /// <summary>
        /// Returns the first row for the key; with IsOutputLog false, a missing row returns null
        /// silently.
        /// </summary>
        public static new DBC_CharChangeData GetData(int key_ChangeSetType, bool IsOutputLog = true)
		{
			List<DBC_CharChangeData> list = GetAll(key_ChangeSetType);

			if (list is { Count: > 0 }) return list[0];

			if(IsOutputLog) RsSqliteDBMgr.Instance.Log($"DBC_CharChangeData::GetData(ChangeSetType={key_ChangeSetType})  Failed!!!");

			return null;
		}
		
		public static List<DBC_CharChangeData> GetAll(int key_ChangeSetType)
		{
			if (ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_CharChangeData>>();

            if (!ms_CashedDic.ContainsKey(key_ChangeSetType))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string QueryString   = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, $"{_KeyName}={key_ChangeSetType}" );
                    List<DBC_CharChangeData> CashedList = ConvertToList(ms_DB.Execute(QueryString));

                    // An empty result is cached as well, so an unknown key costs one query only.
                    ms_CashedDic.Add(key_ChangeSetType, CashedList);

                    return CashedList;
                }
            }
            else
                return ms_CashedDic[key_ChangeSetType];

			// Reached only when no database handle exists; nothing is stored for the key.
			RsSqliteDBMgr.Instance.Log($"DBC_CharChangeData::GetAll(ChangeSetType={key_ChangeSetType})  Failed!!!");
            return null;
         }
		/// <summary>
		/// Loads the whole table once and replaces the per-id dictionary with groups built from
		/// that list.
		/// </summary>
		public static List<DBC_CharChangeData> GetAll()
		{
			if (ms_CashedList == null)
            {
				InitDB();
				if (ms_DB != null)
				{
					string QueryString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(QueryString));

                    ms_CashedDic = new Dictionary<int, List<DBC_CharChangeData>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        var element = ms_CashedList[i];
                        if (element != null)
                        {
                            if (!ms_CashedDic.ContainsKey(element.ChangeSetType))
                                ms_CashedDic.Add(element.ChangeSetType, new List<DBC_CharChangeData>());

                            ms_CashedDic[element.ChangeSetType].Add(element);
                        }
                    }

                    return ms_CashedList;
				}
			}
            else
            {
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log($"DBC_CharChangeData::GetAll()");
            return null;
		}
		
		/// <summary>
		/// Reads only the first row; the reader is disposed whether or not a row exists.
		/// </summary>
		private static DBC_CharChangeData ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
                return null;

			using (dataReader)
			{
                if (dataReader.Read())
                    return Create(dataReader);

				RsSqliteDBMgr.Instance.Log($"DBC_CharChangeData::ConvertTo    Failed !!!");
                return null;
            }
        }

        /// <summary>
        /// A null reader gives an empty list, never null.
        /// </summary>
        private static List<DBC_CharChangeData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_CharChangeData> cache = new List<DBC_CharChangeData>();
			
			if (dataReader == null)
                return cache;
			
			using (dataReader)
			{
                while (dataReader.Read())
                {
					cache.Add(Create(dataReader));
                }
            }

            return cache;
        }

		/// <summary>
		/// Create reads these columns by position, so their order here fixes the ordinals 0 to 5.
		/// </summary>
		public static string _ColumnNames    = "ChangeSetType,BuyPriceType,BuyPriceValue,IsSale,SaleValue,IsTestData";
		public static string _QuotedTableName= "CharChangeData";
		public static string _KeyName        = "ChangeSetType";

        private static DBC_CharChangeData Create(IDataReader dataReader)
        {
			DBC_CharChangeData element = new DBC_CharChangeData();
		
		if(!dataReader.IsDBNull(0)) element.ChangeSetType = dataReader.GetInt32(0);
		// NULL columns leave the defaults, so a missing price type stays the enum's zero value.
		if(!dataReader.IsDBNull(1)) element.BuyPriceType = (Ref_PriceType)(dataReader.GetInt32(1));
		if(!dataReader.IsDBNull(2)) element.BuyPriceValue = dataReader.GetInt32(2);
		if(!dataReader.IsDBNull(3)) element.IsSale = dataReader.GetBoolean(3);
		if(!dataReader.IsDBNull(4)) element.SaleValue = dataReader.GetInt32(4);
		if(!dataReader.IsDBNull(5)) element.IsTestData = dataReader.GetBoolean(5);

			return element;
        }
		
		/// <summary>
		/// Forgets all cached rows and the handle; the next lookup asks the manager for the
		/// database again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB         = null;
			ms_InitDB     = false;
		}
		
        /// <summary>
        /// With force false, an existing per-id dictionary, even one created by a single keyed
        /// lookup, skips the reload. Otherwise the caches are cleared, the bytes are registered
        /// under the table name, GetAll() loads every row, and the database is disposed again.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null) return;

			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
				GetAll();
			else
				RsSqliteDBMgr.Instance.Log("DBC_CharChangeData ResisterDB Failed!!!");

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

		#endregion
    }
}
