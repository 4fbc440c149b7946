/*
 * Loads rows of the PetHouseExpend SQLite table into DBC_PetHouseExpend objects and keeps them in
 * static caches shared by all callers. GetData returns the first row from GetAll(key), which
 * queries a single id and caches the result per id. GetAll() reads the whole table once and
 * rebuilds the per-id dictionary from that result. Both query paths use InitDB to get the database
 * from RsSqliteDBMgr, then ConvertToList and Create to build objects. Clear resets the caches, and
 * LoadByEditor registers database bytes and preloads every row.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
    public class DBC_PetHouseExpend : DBC_Base
    {
        /// <summary>
        /// Create reads columns by position in this order: id 0, slot number 1, price type 2, price
        /// value 3, and flags 4 and 5.
        /// </summary>
        public static string _ColumnNames = "PetHouseId,PetHouseSlotNum,PetHouseBuyPriceType,PetHouseBuyPriceValue,IsTestData,IsShow";
        public static string _QuotedTableName = "PetHouseExpend";
        public static string _KeyName = "PetHouseId";

        /// <summary>
        /// Becomes true after the first GetDB attempt whether or not it succeeded, so a null
        /// database is not fetched again until Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static List<DBC_PetHouseExpend> ms_CashedList = null;
        /// <summary>
        /// Maps each id to the rows carrying it. An empty list records an id that the database
        /// query did not find, and that id is not queried again.
        /// </summary>
        private static Dictionary<int, List<DBC_PetHouseExpend>> ms_CashedDic = null;

        #region Columns

        public int PetHouseId { get; set; }
        public int PetHouseSlotNum { get; set; }
        /// <summary>
        /// A plain field rather than a property; Create fills it by casting the stored integer to
        /// Ref_PriceType, so a stored 2 becomes (Ref_PriceType)2.
        /// </summary>
        public Ref_PriceType PetHouseBuyPriceType;
        public int PetHouseBuyPriceValue { get; set; }
        public bool IsTestData { get; set; }
        public bool IsShow { get; set; }
        #endregion

        #region Extend Members
        #endregion
        public DBC_PetHouseExpend()
        {
        }

        /// <summary>
        /// Prints only the id, the slot number and the price type. For example, id 1, slot 4 and
        /// price type value 0 give "DBC_PetHouseExpend[PetHouseId=1, PetHouseSlotNum=4,
        /// PetHouseBuyPriceType=" followed by the enum's text for 0 and "]".
        /// </summary>
        public override string ToString()
        {
            string temp = "DBC_PetHouseExpend[";
            temp += "PetHouseId=";
            temp += PetHouseId.ToString();
            temp += ", ";

            temp += "PetHouseSlotNum=";
            temp += PetHouseSlotNum.ToString();
            temp += ", ";

            temp += "PetHouseBuyPriceType=";
            temp += PetHouseBuyPriceType.ToString();
            temp += "]";
		
            return temp;
        }

        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetHouseExpend:InitDB Failed!!!"));    
                }
            }
        }

        /// <summary>
        /// Returns the first row from GetAll(key), or null with an optional log line when no row
        /// exists.
        /// </summary>
        public static DBC_PetHouseExpend GetData(int key_PetHouseId, bool IsOutputLog = true)
        {
            List<DBC_PetHouseExpend> List = GetAll(key_PetHouseId);
            if (null != List && 0 < List.Count)
            {
                return List[0];
            }
            else
            {
                if (IsOutputLog)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetHouseExpend::GetData(PetHouseId={0})  Failed!!!", key_PetHouseId));    
                }
                return null;
            }
        }

        public static List<DBC_PetHouseExpend> GetAll(int key_PetHouseId)
        {
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_PetHouseExpend>>();
            }

            if (!ms_CashedDic.ContainsKey(key_PetHouseId))
            {
                InitDB();
                if (null != ms_DB)
                {
                    // For key 7 the condition is "PetHouseId=7".
                    string SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_PetHouseId));

                    List<DBC_PetHouseExpend> Data = ConvertToList(ms_DB.Execute(SelectStatement));
                    // Empty results are cached too, and callers receive the cached list itself,
                    // not a copy.
                    ms_CashedDic.Add(key_PetHouseId, Data);
                 
                    return Data;
                }
            }
            else
            {
                return ms_CashedDic[key_PetHouseId];
            }
              
            // Reached only when the id is uncached and the database is null; nothing is cached.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetHouseExpend::GetAll(PetHouseId={0})  Failed!!!", key_PetHouseId));    
            return null;
        }

        /// <summary>
        /// Loads the whole table on the first call only; after that the cached list is returned.
        /// </summary>
        public static List<DBC_PetHouseExpend> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();
                if (null != ms_DB)
                {
                    string SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(SelectStatement));

                    // 키값으로의 캐시도
                    ms_CashedDic = new Dictionary<int, List<DBC_PetHouseExpend>>();
                    // The per-id dictionary is rebuilt from scratch, which discards anything
                    // GetAll(key) stored before; duplicate ids share one list in table order.
                    for(int i=0;i< ms_CashedList.Count; ++i)
                    {
                        DBC_PetHouseExpend kData = ms_CashedList[i];
                        if (null != kData)
                        {
                            if (!ms_CashedDic.ContainsKey(kData.PetHouseId))
                            {
                                ms_CashedDic.Add(kData.PetHouseId, new List<DBC_PetHouseExpend>());
                            }
                            ms_CashedDic[kData.PetHouseId].Add(kData);
                        }
                    }

                    return ms_CashedList;
                    
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetHouseExpend::GetAll()"));    
            return null;
        }

        private static DBC_PetHouseExpend ConvertTo(IDataReader dataReader)
        {
            if (null == dataReader)
            {
                return null;
            }

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetHouseExpend::ConvertTo    Failed !!!"));    
                    return null;
                }
            }
        }

		/// <summary>
		/// Returns an empty list for a null reader and disposes the reader once all rows are read.
		/// </summary>
		private static List<DBC_PetHouseExpend> ConvertToList(IDataReader dataReader)
        {
            List<DBC_PetHouseExpend> ReturnList = new List<DBC_PetHouseExpend>();

            if (null == dataReader)
            {
                return ReturnList;
            }   


            using (dataReader)
            {
				while (dataReader.Read())
				{
					ReturnList.Add( Create(dataReader) );
				}
            }           
			return ReturnList;
        }

        /// <summary>
        /// A NULL column leaves the field at its default, so a NULL price type stays at the enum's
        /// zero value.
        /// </summary>
        private static DBC_PetHouseExpend Create(IDataReader dataReader)
        {
            DBC_PetHouseExpend NewInstance = new DBC_PetHouseExpend();
            if (!dataReader.IsDBNull(0))
            {
                NewInstance.PetHouseId = dataReader.GetInt32(0);
            }
            if (!dataReader.IsDBNull(1))
            {
                NewInstance.PetHouseSlotNum = dataReader.GetInt32(1);
            }
            if (!dataReader.IsDBNull(2))
            {
                NewInstance.PetHouseBuyPriceType = (Ref_PriceType)dataReader.GetInt32(2);
            }
            if (!dataReader.IsDBNull(3))
            {
                NewInstance.PetHouseBuyPriceValue = dataReader.GetInt32(3);
            }
            if (!dataReader.IsDBNull(4))
            {
                NewInstance.IsTestData = dataReader.GetBoolean(4);
            }
            if (!dataReader.IsDBNull(5))
            {
                NewInstance.IsShow = dataReader.GetBoolean(5);
            }
			return NewInstance;
        }

        /// <summary>
        /// Drops both caches and the database reference, so the next lookup starts over with
        /// InitDB.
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
            // Skips reloading when force is false and ms_CashedDic already exists, even if it came
            // only from single-id lookups.
            if (!force && ms_CashedDic != null)
            {
                return;
            }

            //Editor일때 수동로딩
            Clear(); //캐시 삭제
            // The database is disposed before registering the bytes and again after GetAll() has
            // preloaded both caches from them.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                //모든 내용을 미리 로드 해둔다. 
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_PetHouseExpend ResisterDB Failed!!!");
            }

            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }

    }
}
