/*
 * Reads rows of the CashPromotion SQLite table into DBC_CashPromotion objects and keeps them in
 * static caches. Lookups by id go through GetData or GetAll(int), which query only the matching
 * rows the first time an id is asked for. GetAll() loads the whole table once and regroups it by
 * id. InitDB fetches the database handle lazily, Create maps columns by their position in
 * _ColumnNames, and Clear resets every cache. LoadByEditor registers a database from raw bytes,
 * fills the caches, then disposes that database.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_CashPromotion : DBC_Base
    {
    
		public DBC_CashPromotion()
		{
		}
		
		#region Property
	
		public int CashPromotionId { get; set; } 
		public string CashPromotionResName { get; set; } 
		public string CashPromotionBannerResName { get; set; } 
		public int ShowType { get; set; } 
		public int CashPromotionType { get; set; } 
		public int ItemId { get; set; } 
		public string PriceDescAos { get; set; } 
		public string PriceDescIos { get; set; } 
		public int ExpireTime { get; set; } 
		public int ShowRate { get; set; } 
		public int UserLevel { get; set; } 
		public int UserLevelMin { get; set; } 
		public int UserLevelMax { get; set; } 
		public int UserType { get; set; } 
		public int UserTypeValue { get; set; } 
		public int BuyCnt { get; set; } 
		public int SortIndex { get; set; } 
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }
	
		/// <summary>
		/// Prints only the id and the two resource names; a null name leaves nothing after its
		/// equals sign.
		/// </summary>
		public override string ToString()
		{
			String ret = "DBC_CashPromotion["; 
			ret += "CashPromotionId="; ret += CashPromotionId; ret += ", ";
			ret += "CashPromotionResName="; if (CashPromotionResName != null){ ret += CashPromotionResName; } ret += ", ";
			ret += "CashPromotionBannerResName="; if (CashPromotionBannerResName != null){ ret += CashPromotionBannerResName; } 
			ret += "]";
			return ret;
		}

		#endregion
	
		#region Static	
		
		/// <summary>
		/// Set once InitDB has asked the manager for the database, even when the answer was null,
		/// so GetDB is not called again until Clear resets this flag.
		/// </summary>
		static bool ms_InitDB;
		static RsSqliteDB    ms_DB;
		/// <summary>
		/// Whole-table list filled by GetAll(); it stays null until a full load finds a database.
		/// </summary>
		static List<DBC_CashPromotion> ms_CashedList;
		/// <summary>
		/// Each key maps to every row sharing that CashPromotionId; a keyed lookup stores its
		/// result here even when it is empty.
		/// </summary>
		static Dictionary<int, List<DBC_CashPromotion>> ms_CashedDic;
		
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
                    RsSqliteDBMgr.Instance.Log("DBC_CashPromotion:InitDB Failed!!!");
            }
        }
        
        /// <summary>
        /// Takes the first row GetAll(int) returns for the id. A null or empty list gives null,
        /// with a log line unless IsOutputLog is false. For example, id 7 with two rows returns the
        /// row read first.
        /// </summary>
        public static new DBC_CashPromotion GetData(int key_CashPromotionId, bool IsOutputLog = true)
		{
			List<DBC_CashPromotion> list = GetAll(key_CashPromotionId);

			if (list is { Count: > 0 }) return list[0];

			if(IsOutputLog) RsSqliteDBMgr.Instance.Log($"DBC_CashPromotion::GetData(CashPromotionId={key_CashPromotionId})  Failed!!!");

			return null;
		}
		
		public static List<DBC_CashPromotion> GetAll(int key_CashPromotionId)
		{
			if (ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_CashPromotion>>();

            if (!ms_CashedDic.ContainsKey(key_CashPromotionId))
            {
                InitDB();

                if (ms_DB != null)
                {
                    // The filter compares the key column to the integer key, for example
                    // CashPromotionId=7 for key 7.
                    string QueryString   = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, $"{_KeyName}={key_CashPromotionId}" );
                    List<DBC_CashPromotion> CashedList = ConvertToList(ms_DB.Execute(QueryString));

                    // An empty result is cached too, so a later call for an id with no rows
                    // returns the same empty list without another query.
                    ms_CashedDic.Add(key_CashPromotionId, CashedList);

                    return CashedList;
                }
            }
            else
                return ms_CashedDic[key_CashPromotionId];

			// Reached only when no database handle exists; nothing is cached, so each later call
			// logs and returns null again until Clear lets InitDB ask the manager again.
			RsSqliteDBMgr.Instance.Log($"DBC_CashPromotion::GetAll(CashPromotionId={key_CashPromotionId})  Failed!!!");
            return null;
         }
		/// <summary>
		/// Loads every row once, then rebuilds the per-id dictionary from that list, dropping
		/// entries from earlier keyed lookups. Ids absent from the table get no entry, so
		/// GetAll(int) still queries the database for them.
		/// </summary>
		public static List<DBC_CashPromotion> GetAll()
		{
			if (ms_CashedList == null)
            {
				InitDB();
				if (ms_DB != null)
				{
					string QueryString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(QueryString));

                    ms_CashedDic = new Dictionary<int, List<DBC_CashPromotion>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        var element = ms_CashedList[i];
                        if (element != null)
                        {
                            if (!ms_CashedDic.ContainsKey(element.CashPromotionId))
                                ms_CashedDic.Add(element.CashPromotionId, new List<DBC_CashPromotion>());

                            ms_CashedDic[element.CashPromotionId].Add(element);
                        }
                    }

                    return ms_CashedList;
				}
			}
            else
            {
				return ms_CashedList;
			}

			// Reached only without a database handle; ms_CashedList stays null, so the next call
			// attempts the load again.
			RsSqliteDBMgr.Instance.Log($"DBC_CashPromotion::GetAll()");
            return null;
		}
		
		/// <summary>
		/// Maps just the first row, or logs and returns null when there is none; the using block
		/// disposes the reader on both paths.
		/// </summary>
		private static DBC_CashPromotion ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
                return null;

			using (dataReader)
			{
                if (dataReader.Read())
                    return Create(dataReader);

				RsSqliteDBMgr.Instance.Log($"DBC_CashPromotion::ConvertTo    Failed !!!");
                return null;
            }
        }

        /// <summary>
        /// A null reader gives an empty list rather than null, and GetAll(int) then caches that
        /// empty list for the key.
        /// </summary>
        private static List<DBC_CashPromotion> ConvertToList(IDataReader dataReader)
		{
			List<DBC_CashPromotion> cache = new List<DBC_CashPromotion>();
			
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
		/// Create reads each value by its position in this list, so adding or moving a column means
		/// changing the ordinals there as well.
		/// </summary>
		public static string _ColumnNames    = "CashPromotionId,CashPromotionResName,CashPromotionBannerResName,ShowType,CashPromotionType,ItemId,PriceDescAos,PriceDescIos,ExpireTime,ShowRate,UserLevel,UserLevelMin,UserLevelMax,UserType,UserTypeValue,BuyCnt,SortIndex,IsTestData,IsShow";
		public static string _QuotedTableName= "CashPromotion";
		public static string _KeyName        = "CashPromotionId";

        /// <summary>
        /// NULL text columns become string.Empty, while NULL numbers and flags keep their defaults
        /// of 0 and false.
        /// </summary>
        private static DBC_CashPromotion Create(IDataReader dataReader)
        {
			DBC_CashPromotion element = new DBC_CashPromotion();
		
		if(!dataReader.IsDBNull(0)) element.CashPromotionId = dataReader.GetInt32(0);
		if(!dataReader.IsDBNull(1)) element.CashPromotionResName = dataReader.GetString(1);
		else element.CashPromotionResName = string.Empty;
		if(!dataReader.IsDBNull(2)) element.CashPromotionBannerResName = dataReader.GetString(2);
		else element.CashPromotionBannerResName = string.Empty;
		if(!dataReader.IsDBNull(3)) element.ShowType = dataReader.GetInt32(3);
		if(!dataReader.IsDBNull(4)) element.CashPromotionType = dataReader.GetInt32(4);
		if(!dataReader.IsDBNull(5)) element.ItemId = dataReader.GetInt32(5);
		if(!dataReader.IsDBNull(6)) element.PriceDescAos = dataReader.GetString(6);
		else element.PriceDescAos = string.Empty;
		if(!dataReader.IsDBNull(7)) element.PriceDescIos = dataReader.GetString(7);
		else element.PriceDescIos = string.Empty;
		if(!dataReader.IsDBNull(8)) element.ExpireTime = dataReader.GetInt32(8);
		if(!dataReader.IsDBNull(9)) element.ShowRate = dataReader.GetInt32(9);
		if(!dataReader.IsDBNull(10)) element.UserLevel = dataReader.GetInt32(10);
		if(!dataReader.IsDBNull(11)) element.UserLevelMin = dataReader.GetInt32(11);
		if(!dataReader.IsDBNull(12)) element.UserLevelMax = dataReader.GetInt32(12);
		if(!dataReader.IsDBNull(13)) element.UserType = dataReader.GetInt32(13);
		if(!dataReader.IsDBNull(14)) element.UserTypeValue = dataReader.GetInt32(14);
		if(!dataReader.IsDBNull(15)) element.BuyCnt = dataReader.GetInt32(15);
		if(!dataReader.IsDBNull(16)) element.SortIndex = dataReader.GetInt32(16);
		if(!dataReader.IsDBNull(17)) element.IsTestData = dataReader.GetBoolean(17);
		if(!dataReader.IsDBNull(18)) element.IsShow = dataReader.GetBoolean(18);

			return element;
        }
		
		/// <summary>
		/// Clearing ms_InitDB makes the next lookup fetch the database handle from the manager
		/// again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB         = null;
			ms_InitDB     = false;
		}
		
        /// <summary>
        /// With force false, an existing per-id dictionary stops the load, and a single GetAll(int)
        /// call is enough to create one. Otherwise the caches are reset, the bytes are registered
        /// under the table name, GetAll() fills both caches, and the database is disposed after
        /// that load.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null) return;

			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
				GetAll();
			else
				RsSqliteDBMgr.Instance.Log("DBC_CashPromotion ResisterDB Failed!!!");

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

		#endregion
    }
}
