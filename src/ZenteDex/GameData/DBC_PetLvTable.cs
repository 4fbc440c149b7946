/*
 * Loads rows of the PetLvTable SQLite table, keyed by PetLv, into DBC_PetLvTable objects held in
 * static caches. Each row carries twenty experience values laid out as five G groups of four E
 * steps, plus two flags. GetData returns the first row from GetAll(key), which queries one level
 * and caches the result by key. GetAll() reads the whole table once and rebuilds the per-key
 * dictionary. InitDB supplies the database, and ConvertToList with Create turns reader rows into
 * objects. Clear resets the caches, and LoadByEditor registers bytes and preloads all rows.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
    public class DBC_PetLvTable : DBC_Base
    {
        /// <summary>
        /// Create reads columns by position in this order: PetLv is 0, the twenty experience
        /// columns are 1 to 20, and the two flags are 21 and 22.
        /// </summary>
        public static string _ColumnNames = "PetLv,PetG1E1to2Exp,PetG1E2to3Exp,PetG1E3to4Exp,PetG1E4to5Exp,PetG2E1to2Exp,PetG2E2to3Exp,PetG2E3to4Exp,PetG2E4to5Exp,PetG3E1to2Exp,PetG3E2to3Exp,PetG3E3to4Exp,PetG3E4to5Exp,PetG4E1to2Exp,PetG4E2to3Exp,PetG4E3to4Exp,PetG4E4to5Exp,PetG5E1to2Exp,PetG5E2to3Exp,PetG5E3to4Exp,PetG5E4to5Exp,isTestData,IsShow";
        public static string _QuotedTableName = "PetLvTable";
        public static string _KeyName = "PetLv";

        /// <summary>
        /// Set to true after the first GetDB call even if it returned null, so no second attempt is
        /// made before Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Filled only by GetAll(); LoadByEditor checks this field to decide whether the table is
        /// already loaded.
        /// </summary>
        private static List<DBC_PetLvTable> ms_CashedList = null;
        /// <summary>
        /// Maps each level to its rows; an empty list marks a level that was queried and not found.
        /// </summary>
        private static Dictionary<int, List<DBC_PetLvTable>> ms_CashedDic = null;

        #region Columns

        public int PetLv { get; set; }
        /// <summary>
        /// Each PetG{g}E{e}to{e+1}Exp value sits at ordinal 4*(g-1)+e, which fixes its position in
        /// _ColumnNames and in Create.
        /// </summary>
        public int PetG1E1to2Exp { get; set; }
        public int PetG1E2to3Exp { get; set; }
        public int PetG1E3to4Exp { get; set; }
        public int PetG1E4to5Exp { get; set; }
        public int PetG2E1to2Exp { get; set; }
        public int PetG2E2to3Exp { get; set; }
        public int PetG2E3to4Exp { get; set; }
        public int PetG2E4to5Exp { get; set; }
        public int PetG3E1to2Exp { get; set; }
        public int PetG3E2to3Exp { get; set; }
        public int PetG3E3to4Exp { get; set; }
        public int PetG3E4to5Exp { get; set; }
        public int PetG4E1to2Exp { get; set; }
        public int PetG4E2to3Exp { get; set; }
        public int PetG4E3to4Exp { get; set; }
        public int PetG4E4to5Exp { get; set; }
        public int PetG5E1to2Exp { get; set; }
        public int PetG5E2to3Exp { get; set; }
        public int PetG5E3to4Exp { get; set; }
        public int PetG5E4to5Exp { get; set; }
        public bool isTestData { get; set; }
        public bool IsShow { get; set; }
        #endregion

        #region Extend Members
        #endregion
        public DBC_PetLvTable()
        {
        }

        /// <summary>
        /// Prints only the level and the first two experience values. For example, level 5 with
        /// values 100 and 200 gives "DBC_PetLvTable[PetLv=5, PetG1E1to2Exp=100,
        /// PetG1E2to3Exp=200]".
        /// </summary>
        public override string ToString()
        {
            string temp = "DBC_PetLvTable[";
            temp += "PetLv=";
            temp += PetLv.ToString();
            temp += ", ";

            temp += "PetG1E1to2Exp=";
            temp += PetG1E1to2Exp.ToString();
            temp += ", ";

            temp += "PetG1E2to3Exp=";
            temp += PetG1E2to3Exp.ToString();
            temp += "]";
		
            return temp;
        }

        /// <summary>
        /// Fetches the database once per Clear cycle; a null result is logged, and the GetAll
        /// methods then return null.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetLvTable:InitDB Failed!!!"));    
                }
            }
        }

        /// <summary>
        /// Returns the first row for the level, or null when there is none, logging the miss unless
        /// IsOutputLog is false.
        /// </summary>
        public static DBC_PetLvTable GetData(int key_PetLv, bool IsOutputLog = true)
        {
            List<DBC_PetLvTable> List = GetAll(key_PetLv);
            if (null != List && 0 < List.Count)
            {
                return List[0];
            }
            else
            {
                if (IsOutputLog)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetLvTable::GetData(PetLv={0})  Failed!!!", key_PetLv));    
                }
                return null;
            }
        }

        public static List<DBC_PetLvTable> GetAll(int key_PetLv)
        {
            // Created lazily so single-level lookups work before any GetAll() call.
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_PetLvTable>>();
            }

            if (!ms_CashedDic.ContainsKey(key_PetLv))
            {
                InitDB();
                if (null != ms_DB)
                {
                    // For level 12 the condition is "PetLv=12".
                    string SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_PetLv));

                    List<DBC_PetLvTable> Data = ConvertToList(ms_DB.Execute(SelectStatement));
                    // Cached even when empty, and the same list instance is handed to every later
                    // caller for this level.
                    ms_CashedDic.Add(key_PetLv, Data);
                 
                    return Data;
                }
            }
            else
            {
                return ms_CashedDic[key_PetLv];
            }
              
            // Reached only when the level is uncached and no database is available; the level
            // stays uncached.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetLvTable::GetAll(PetLv={0})  Failed!!!", key_PetLv));    
            return null;
        }

        /// <summary>
        /// Queries the whole table on the first call only; later calls return the same cached list.
        /// </summary>
        public static List<DBC_PetLvTable> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();
                if (null != ms_DB)
                {
                    string SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(SelectStatement));

                    // 키값으로의 캐시도
                    ms_CashedDic = new Dictionary<int, List<DBC_PetLvTable>>();
                    // Replaces the per-level dictionary with one built from the full list,
                    // dropping earlier single-level entries; rows that share a level are appended
                    // to one list in table order.
                    for(int i=0;i< ms_CashedList.Count; ++i)
                    {
                        DBC_PetLvTable kData = ms_CashedList[i];
                        if (null != kData)
                        {
                            if (!ms_CashedDic.ContainsKey(kData.PetLv))
                            {
                                ms_CashedDic.Add(kData.PetLv, new List<DBC_PetLvTable>());
                            }
                            ms_CashedDic[kData.PetLv].Add(kData);
                        }
                    }

                    return ms_CashedList;
                    
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetLvTable::GetAll()"));    
            return null;
        }

        /// <summary>
        /// Reads only the first row and disposes the reader; an empty result is logged and gives
        /// null.
        /// </summary>
        private static DBC_PetLvTable ConvertTo(IDataReader dataReader)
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
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetLvTable::ConvertTo    Failed !!!"));    
                    return null;
                }
            }
        }

		/// <summary>
		/// A null reader yields an empty list; otherwise every row is read before the reader is
		/// disposed.
		/// </summary>
		private static List<DBC_PetLvTable> ConvertToList(IDataReader dataReader)
        {
            List<DBC_PetLvTable> ReturnList = new List<DBC_PetLvTable>();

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
        /// Reads each experience column at ordinal 4*(g-1)+e; for example, PetG3E2to3Exp is at
        /// 4*2+2 = 10. A NULL column leaves the value at 0 or false.
        /// </summary>
        private static DBC_PetLvTable Create(IDataReader dataReader)
        {
            DBC_PetLvTable NewInstance = new DBC_PetLvTable();
            if (!dataReader.IsDBNull(0))
            {
                NewInstance.PetLv = dataReader.GetInt32(0);
            }
            if (!dataReader.IsDBNull(1))
            {
                NewInstance.PetG1E1to2Exp = dataReader.GetInt32(1);
            }
            if (!dataReader.IsDBNull(2))
            {
                NewInstance.PetG1E2to3Exp = dataReader.GetInt32(2);
            }
            if (!dataReader.IsDBNull(3))
            {
                NewInstance.PetG1E3to4Exp = dataReader.GetInt32(3);
            }
            if (!dataReader.IsDBNull(4))
            {
                NewInstance.PetG1E4to5Exp = dataReader.GetInt32(4);
            }
            if (!dataReader.IsDBNull(5))
            {
                NewInstance.PetG2E1to2Exp = dataReader.GetInt32(5);
            }
            if (!dataReader.IsDBNull(6))
            {
                NewInstance.PetG2E2to3Exp = dataReader.GetInt32(6);
            }
            if (!dataReader.IsDBNull(7))
            {
                NewInstance.PetG2E3to4Exp = dataReader.GetInt32(7);
            }
            if (!dataReader.IsDBNull(8))
            {
                NewInstance.PetG2E4to5Exp = dataReader.GetInt32(8);
            }
            if (!dataReader.IsDBNull(9))
            {
                NewInstance.PetG3E1to2Exp = dataReader.GetInt32(9);
            }
            if (!dataReader.IsDBNull(10))
            {
                NewInstance.PetG3E2to3Exp = dataReader.GetInt32(10);
            }
            if (!dataReader.IsDBNull(11))
            {
                NewInstance.PetG3E3to4Exp = dataReader.GetInt32(11);
            }
            if (!dataReader.IsDBNull(12))
            {
                NewInstance.PetG3E4to5Exp = dataReader.GetInt32(12);
            }
            if (!dataReader.IsDBNull(13))
            {
                NewInstance.PetG4E1to2Exp = dataReader.GetInt32(13);
            }
            if (!dataReader.IsDBNull(14))
            {
                NewInstance.PetG4E2to3Exp = dataReader.GetInt32(14);
            }
            if (!dataReader.IsDBNull(15))
            {
                NewInstance.PetG4E3to4Exp = dataReader.GetInt32(15);
            }
            if (!dataReader.IsDBNull(16))
            {
                NewInstance.PetG4E4to5Exp = dataReader.GetInt32(16);
            }
            if (!dataReader.IsDBNull(17))
            {
                NewInstance.PetG5E1to2Exp = dataReader.GetInt32(17);
            }
            if (!dataReader.IsDBNull(18))
            {
                NewInstance.PetG5E2to3Exp = dataReader.GetInt32(18);
            }
            if (!dataReader.IsDBNull(19))
            {
                NewInstance.PetG5E3to4Exp = dataReader.GetInt32(19);
            }
            if (!dataReader.IsDBNull(20))
            {
                NewInstance.PetG5E4to5Exp = dataReader.GetInt32(20);
            }
            if (!dataReader.IsDBNull(21))
            {
                NewInstance.isTestData = dataReader.GetBoolean(21);
            }
            if (!dataReader.IsDBNull(22))
            {
                NewInstance.IsShow = dataReader.GetBoolean(22);
            }
			return NewInstance;
        }

        /// <summary>
        /// Clears the caches, the database reference and the init flag, so the next lookup fetches
        /// the database again.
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
            // Unlike a check on the dictionary, this check on the full list means that earlier
            // single-level lookups do not stop a non-forced load; only a completed GetAll() does.
            if (!force && ms_CashedList != null)
            {
                return;
            }

            //Editor일때 수동로딩
            Clear(); //캐시 삭제
            // The database is disposed both before registering the bytes and after GetAll(); the
            // preload in between leaves both caches filled from the registered file.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                //모든 내용을 미리 로드 해둔다. 
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_PetLvTable ResisterDB Failed!!!");
            }

            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }

    }
}
