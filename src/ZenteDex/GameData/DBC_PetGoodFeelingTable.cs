/*
 * Loads rows of the PetGoodFeelingTable SQLite table into DBC_PetGoodFeelingTable objects and
 * caches them in static fields shared by all callers. GetData returns the first row from
 * GetAll(key). GetAll(key) queries a single id and caches that result per id. GetAll() reads the
 * whole table once and rebuilds the per-id dictionary from it. Both query paths call InitDB to get
 * the database from RsSqliteDBMgr, then ConvertToList and Create to turn reader rows into objects.
 * Clear resets every cache, and LoadByEditor registers raw database bytes and preloads all rows.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
    public class DBC_PetGoodFeelingTable : DBC_Base
    {
        /// <summary>
        /// The column order here sets the ordinals that Create reads: PetGFId is 0, the six text
        /// columns are 1 to 6, min and max are 7 and 8, and the two flags are 9 and 10. Reordering
        /// this string without changing Create shifts every field.
        /// </summary>
        public static string _ColumnNames = "PetGFId,PetGFName_Kor,PetGFName_Eng,PetGFName_Jpn,PetGFDesc_Kor,PetGFDesc_Eng,PetGFDesc_Jpn,PetGFMinValue,PetGFMaxValue,isTestData,IsShow";
        public static string _QuotedTableName = "PetGoodFeelingTable";
        public static string _KeyName = "PetGFId";

        /// <summary>
        /// Set to true after the first GetDB attempt even when it returns null, so a failed attempt
        /// is not retried until Clear resets the flag.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Whole-table cache, filled only by GetAll(); null means the table has not been loaded
        /// yet.
        /// </summary>
        private static List<DBC_PetGoodFeelingTable> ms_CashedList = null;
        /// <summary>
        /// Per-id cache: each id maps to the rows with that id. The list may be empty when the
        /// query found nothing, and an empty list is still cached, so a missing id is queried only
        /// once.
        /// </summary>
        private static Dictionary<int, List<DBC_PetGoodFeelingTable>> ms_CashedDic = null;

        #region Columns

        public int PetGFId { get; set; }
        public string PetGFName_Kor { get; set; }
        public string PetGFName_Eng { get; set; }
        public string PetGFName_Jpn { get; set; }
        public string PetGFDesc_Kor { get; set; }
        public string PetGFDesc_Eng { get; set; }
        public string PetGFDesc_Jpn { get; set; }
        public int PetGFMinValue { get; set; }
        public int PetGFMaxValue { get; set; }
        public bool isTestData { get; set; }
        public bool IsShow { get; set; }
        #endregion

        #region Extend Members
        /// <summary>
        /// Picks the name column for RsLanguage.CurrentLanguage; any language other than Korean,
        /// English or Japanese gets the English text.
        /// </summary>
        public string PetGFName
        {
            get
            {
                switch( RsLanguage.CurrentLanguage )
                {
                case RsLanguage.eDefine._Kor:	return PetGFName_Kor;
                case RsLanguage.eDefine._Eng:	return PetGFName_Eng;
                case RsLanguage.eDefine._Jpn:   return PetGFName_Jpn;
                default:						return PetGFName_Eng;
                }
            }
        }

        /// <summary>
        /// Uses the same language choice as PetGFName, applied to the description columns.
        /// </summary>
        public string PetGFDesc
        {
            get
            {
                switch( RsLanguage.CurrentLanguage )
                {
                case RsLanguage.eDefine._Kor:	return PetGFDesc_Kor;
                case RsLanguage.eDefine._Eng:	return PetGFDesc_Eng;
                case RsLanguage.eDefine._Jpn:   return PetGFDesc_Jpn;
                default:						return PetGFDesc_Eng;
                }
            }
        }
        #endregion
        public DBC_PetGoodFeelingTable()
        {
        }

        /// <summary>
        /// Prints only the id and the Korean and English names, and a null name prints as nothing.
        /// For example, id 3 with both names null gives "DBC_PetGoodFeelingTable[PetGFId=3,
        /// PetGFName_Kor=, PetGFName_Eng=]".
        /// </summary>
        public override string ToString()
        {
            string temp = "DBC_PetGoodFeelingTable[";
            temp += "PetGFId=";
            temp += PetGFId.ToString();
            temp += ", ";

            temp += "PetGFName_Kor=";
            if(PetGFName_Kor != null)
            {
			    temp += PetGFName_Kor;
            }
            temp += ", ";

            temp += "PetGFName_Eng=";
            if(PetGFName_Eng != null)
            {
			    temp += PetGFName_Eng;
            }
            temp += "]";
		
            return temp;
        }

        /// <summary>
        /// Asks RsSqliteDBMgr for this table's database on the first call only. A null result is
        /// logged and kept in ms_DB, and both GetAll methods check it before querying.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetGoodFeelingTable:InitDB Failed!!!"));    
                }
            }
        }

        /// <summary>
        /// Returns the first row of GetAll(key), or null when that list is null or empty; with
        /// IsOutputLog false the miss is not logged. Any further rows that share the id are ignored
        /// here.
        /// </summary>
        public static DBC_PetGoodFeelingTable GetData(int key_PetGFId, bool IsOutputLog = true)
        {
            List<DBC_PetGoodFeelingTable> List = GetAll(key_PetGFId);
            if (null != List && 0 < List.Count)
            {
                return List[0];
            }
            else
            {
                if (IsOutputLog)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetGoodFeelingTable::GetData(PetGFId={0})  Failed!!!", key_PetGFId));    
                }
                return null;
            }
        }

        public static List<DBC_PetGoodFeelingTable> GetAll(int key_PetGFId)
        {
            // The dictionary is created lazily so that a single-id lookup works without a prior
            // GetAll().
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_PetGoodFeelingTable>>();
            }

            if (!ms_CashedDic.ContainsKey(key_PetGFId))
            {
                InitDB();
                if (null != ms_DB)
                {
                    // The condition is built with string.Format, so key 3 gives "PetGFId=3".
                    string SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_PetGFId));

                    List<DBC_PetGoodFeelingTable> Data = ConvertToList(ms_DB.Execute(SelectStatement));
                    // The list is cached even when empty. Every later call for this id returns
                    // this same list object, so a change made by one caller is seen by the next.
                    ms_CashedDic.Add(key_PetGFId, Data);
                 
                    return Data;
                }
            }
            else
            {
                return ms_CashedDic[key_PetGFId];
            }
              
            // Reached only when the id is not cached and no database is available. Nothing is
            // cached, so later calls for the id return null the same way.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetGoodFeelingTable::GetAll(PetGFId={0})  Failed!!!", key_PetGFId));    
            return null;
        }

        /// <summary>
        /// Loads every row once into ms_CashedList; later calls return that same list without
        /// querying.
        /// </summary>
        public static List<DBC_PetGoodFeelingTable> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();
                if (null != ms_DB)
                {
                    string SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(SelectStatement));

                    // 키값으로의 캐시도
                    ms_CashedDic = new Dictionary<int, List<DBC_PetGoodFeelingTable>>();
                    // The per-id dictionary is replaced rather than merged, so entries cached
                    // earlier by GetAll(key) are dropped, including empty lists for absent ids.
                    // Rows that share an id are grouped into one list in table order.
                    for(int i=0;i< ms_CashedList.Count; ++i)
                    {
                        DBC_PetGoodFeelingTable kData = ms_CashedList[i];
                        if (null != kData)
                        {
                            if (!ms_CashedDic.ContainsKey(kData.PetGFId))
                            {
                                ms_CashedDic.Add(kData.PetGFId, new List<DBC_PetGoodFeelingTable>());
                            }
                            ms_CashedDic[kData.PetGFId].Add(kData);
                        }
                    }

                    return ms_CashedList;
                    
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only when the table is not loaded and no database is available; both caches
            // stay as they were.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetGoodFeelingTable::GetAll()"));    
            return null;
        }

        /// <summary>
        /// Reads at most one row and then disposes the reader; when there is no row it logs and
        /// returns null.
        /// </summary>
        private static DBC_PetGoodFeelingTable ConvertTo(IDataReader dataReader)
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
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetGoodFeelingTable::ConvertTo    Failed !!!"));    
                    return null;
                }
            }
        }

		/// <summary>
		/// A null reader gives an empty list rather than null, so the caches never store null from
		/// here. The using block disposes the reader after all rows are read.
		/// </summary>
		private static List<DBC_PetGoodFeelingTable> ConvertToList(IDataReader dataReader)
        {
            List<DBC_PetGoodFeelingTable> ReturnList = new List<DBC_PetGoodFeelingTable>();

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
        /// Maps one reader row by ordinal. NULL text columns become string.Empty, while NULL number
        /// and flag columns keep their defaults of 0 and false; for example, a NULL PetGFMinValue
        /// yields 0.
        /// </summary>
        private static DBC_PetGoodFeelingTable Create(IDataReader dataReader)
        {
            DBC_PetGoodFeelingTable NewInstance = new DBC_PetGoodFeelingTable();
            if (!dataReader.IsDBNull(0))
            {
                NewInstance.PetGFId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1))
            {
                NewInstance.PetGFName_Kor = string.Empty;
            }
            else
            {
                NewInstance.PetGFName_Kor = dataReader.GetString(1);
            }
            if (dataReader.IsDBNull(2))
            {
                NewInstance.PetGFName_Eng = string.Empty;
            }
            else
            {
                NewInstance.PetGFName_Eng = dataReader.GetString(2);
            }
            if (dataReader.IsDBNull(3))
            {
                NewInstance.PetGFName_Jpn = string.Empty;
            }
            else
            {
                NewInstance.PetGFName_Jpn = dataReader.GetString(3);
            }
            if (dataReader.IsDBNull(4))
            {
                NewInstance.PetGFDesc_Kor = string.Empty;
            }
            else
            {
                NewInstance.PetGFDesc_Kor = dataReader.GetString(4);
            }
            if (dataReader.IsDBNull(5))
            {
                NewInstance.PetGFDesc_Eng = string.Empty;
            }
            else
            {
                NewInstance.PetGFDesc_Eng = dataReader.GetString(5);
            }
            if (dataReader.IsDBNull(6))
            {
                NewInstance.PetGFDesc_Jpn = string.Empty;
            }
            else
            {
                NewInstance.PetGFDesc_Jpn = dataReader.GetString(6);
            }
            if (!dataReader.IsDBNull(7))
            {
                NewInstance.PetGFMinValue = dataReader.GetInt32(7);
            }
            if (!dataReader.IsDBNull(8))
            {
                NewInstance.PetGFMaxValue = dataReader.GetInt32(8);
            }
            if (!dataReader.IsDBNull(9))
            {
                NewInstance.isTestData = dataReader.GetBoolean(9);
            }
            if (!dataReader.IsDBNull(10))
            {
                NewInstance.IsShow = dataReader.GetBoolean(10);
            }
			return NewInstance;
        }

        /// <summary>
        /// Resets all static state, so the next lookup calls InitDB again and queries the database
        /// afresh.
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
            // With force false this returns early once ms_CashedDic exists, and a single
            // GetAll(key) call is enough to create it.
            if (!force && ms_CashedDic != null)
            {
                return;
            }

            //Editor일때 수동로딩
            Clear(); //캐시 삭제
            // The manager's database for this table is disposed both before the bytes are
            // registered and after preloading. The GetAll() in between fills both caches, so later
            // lookups for ids in the file are answered from them.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                //모든 내용을 미리 로드 해둔다. 
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_PetGoodFeelingTable ResisterDB Failed!!!");
            }

            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }

    }
}
