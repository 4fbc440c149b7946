/*
 * Loads daily mission reward rows from a SQLite table through RsSqliteDBMgr and keeps them in
 * static caches that every caller shares. Each row holds a level key and three reward slots, and
 * each slot has a type, a status value, an item id and an item count. GetData and the keyed GetAll
 * query one level at a time and cache its rows under that level. The unkeyed GetAll reads the
 * whole table and rebuilds the per-level dictionary from it. Clear resets the caches and the
 * handle, and LoadByEditor registers a database from bytes, fills the caches and then releases the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace ZenteDex.GameData
{
    public class DBC_DailyMissionRewardTable : DBC_Base
    {
        /// <summary>
        /// Lookup key; several rows may share a value, which is why both caches hold lists of rows
        /// rather than single rows.
        /// </summary>
        public int RewardLv { get; set; }

        /// <summary>
        /// Each numbered slot groups four values for one reward; a NULL column leaves its member at
        /// the type default, so a missing count reads as 0.
        /// </summary>
        public Ref_RewardType RewType1;
        public int RewStatusValue1 { get; set; }
        public int RewItemId1 { get; set; }
        public int RewItemCnt1 { get; set; }

        public Ref_RewardType RewType2;
        public int RewStatusValue2 { get; set; }
        public int RewItemId2 { get; set; }
        public int RewItemCnt2 { get; set; }

        public Ref_RewardType RewType3;
        public int RewStatusValue3 { get; set; }
        public int RewItemId3 { get; set; }
        public int RewItemCnt3 { get; set; }

        public bool IsTestData { get; set; }


        /// <summary>
        /// Shows only RewardLv and the first slot's type and status value, so the other slots and
        /// IsTestData never appear in log output.
        /// </summary>
        public override string ToString()
        {
            string strRet = "DBC_DailyMissionRewardTable[";

            strRet += "RewardLv=";
            strRet += RewardLv.ToString();
            strRet += ", ";
            strRet += "RewType1=";
            strRet += RewType1.ToString();
            strRet += ", ";
            strRet += "RewStatusValue1=";
            strRet += RewStatusValue1.ToString();
            strRet += "]";
            return strRet;
        }


        /// <summary>
        /// Set once InitDB has asked the manager for the handle, even when that call returned null,
        /// so a failed fetch is not repeated until Clear resets this flag.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;

        /// <summary>
        /// Whole table in reader order, filled only by the unkeyed GetAll; null means the full
        /// table has not been loaded yet.
        /// </summary>
        private static List<DBC_DailyMissionRewardTable> ms_CashedList;
        /// <summary>
        /// Rows grouped by RewardLv, filled either one key at a time by GetAll(int) or all at once
        /// by GetAll(), which replaces the dictionary outright.
        /// </summary>
        private static Dictionary<int, List<DBC_DailyMissionRewardTable>> ms_CashedDic;

        /// <summary>
        /// The order here must match the ordinals Create reads: position 0 is RewardLv and 13 is
        /// IsTestData, so inserting or moving a name shifts every field read after it.
        /// </summary>
        public static string _ColumnNames = "RewardLv," +
                                            "RewType1," +
                                            "RewStatusValue1," +
                                            "RewItemId1," +
                                            "RewItemCnt1," +
                                            "RewType2," +
                                            "RewStatusValue2," +
                                            "RewItemId2," +
                                            "RewItemCnt2," +
                                            "RewType3," +
                                            "RewStatusValue3," +
                                            "RewItemId3," +
                                            "RewItemCnt3," +
                                            "IsTestData";


        public static string _QuotedTableName = "DailyMissionRewardTable";
        /// <summary>
        /// Column name that GetAll(int) formats into its WHERE condition.
        /// </summary>
        public static string _KeyName = "RewardLv";


        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_DailyMissionRewardTable:InitDB Failed!!!");
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first row cached for the level, so with duplicate levels the row the reader
        /// returned first wins. A level with no rows, or no database, yields null and a log line
        /// unless IsOutputLog is false.
        /// </summary>
        public static DBC_DailyMissionRewardTable GetData(int key_RewardLv, bool IsOutputLog = true)
        {
            List<DBC_DailyMissionRewardTable> ListData = GetAll(key_RewardLv);
            if ((ListData != null) && (0 < ListData.Count))
            {
                return ListData[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionRewardTable::GetData(RewardLv={0})  Failed!!!", key_RewardLv));
            }
            return null;
        }


        public static List<DBC_DailyMissionRewardTable> GetAll(int key_RewardLv)
        {
            // dic
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_DailyMissionRewardTable>>();
            }
            // A lookup that reaches the database is cached even when no row matched: the empty
            // list is stored, so later calls for that level return it without another query.
            if (ms_CashedDic.ContainsKey(key_RewardLv) == false)
            {
                InitDB();
                // For key 5 the condition passed to ToSelectStatement is the text RewardLv=5; the
                // key is an int, so it is formatted straight into that text.
                if (ms_DB != null)
                {
                    // create select statement
                    string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_RewardLv));
                    // execute and convert to List
                    var tmplist = ConvertToList(ms_DB.Execute(sqlStatement));
                    ms_CashedDic.Add(key_RewardLv, tmplist);
                    return tmplist;
                }
            }
            else
            {
                return ms_CashedDic[key_RewardLv];
            }
            // Reached only when the level was not cached and no handle exists. Nothing is cached
            // in this case, but InitDB will not fetch the handle again until Clear runs.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionRewardTable::GetAll(RewardLv={0})  Failed!!!", key_RewardLv));
            return null;
        }


        /// <summary>
        /// Loads every row once. Later calls return the same list object, so a caller that changes
        /// it changes the shared cache.
        /// </summary>
        public static List<DBC_DailyMissionRewardTable> GetAll()
        {
            // list
            if (ms_CashedList == null)
            {
                // initialize
                InitDB();
                if (ms_DB != null)
                {
                    // create select statement
                    string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    // execute and convert to List
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlStatement));
                    // dic
                    ms_CashedDic = new Dictionary<int, List<DBC_DailyMissionRewardTable>>();
                    // Rebuilds the per-level dictionary from the full list and discards entries
                    // that GetAll(int) cached earlier; rows with the same RewardLv collect into
                    // one list in reader order.
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_DailyMissionRewardTable item = ms_CashedList[i];
                        if (item != null)
                        {
                            // dic
                            if (ms_CashedDic.ContainsKey(item.RewardLv) == false)
                            {
                                ms_CashedDic.Add(item.RewardLv, new List<DBC_DailyMissionRewardTable>());
                            }
                            ms_CashedDic[item.RewardLv].Add(item);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionRewardTable::GetAll()"));
            return null;
        }


        /// <summary>
        /// Reads at most one row and disposes the reader in every case; an empty result logs and
        /// returns null.
        /// </summary>
        private static DBC_DailyMissionRewardTable ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;
            using (dataReader)
            {
                // read
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyMissionRewardTable::ConvertTo    Failed !!!"));
                return null;
            }
        }


        /// <summary>
        /// A null reader gives an empty list instead of null, and GetAll(int) then caches that
        /// list; otherwise every row is read before the reader is disposed.
        /// </summary>
        private static List<DBC_DailyMissionRewardTable> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DailyMissionRewardTable> objList = new List<DBC_DailyMissionRewardTable>();
            if (dataReader == null) return objList;
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    objList.Add(Create(dataReader));
                }
            }
            return objList;
        }


        /// <summary>
        /// Reads columns by ordinal, so these indices depend on the order in _ColumnNames. A NULL
        /// leaves the member at its default, so a NULL item id cannot be told apart from a stored
        /// 0. Type columns hold integers that are cast to Ref_RewardType without a range check.
        /// </summary>
        private static DBC_DailyMissionRewardTable Create(IDataReader dataReader)
        {
            DBC_DailyMissionRewardTable data = new DBC_DailyMissionRewardTable();
            if (dataReader.IsDBNull(0) == false)
            {
                data.RewardLv = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1) == false)
            {
                data.RewType1 = (Ref_RewardType)dataReader.GetInt32(1);
            }
            if (dataReader.IsDBNull(2) == false)
            {
                data.RewStatusValue1 = dataReader.GetInt32(2);
            }
            if (dataReader.IsDBNull(3) == false)
            {
                data.RewItemId1 = dataReader.GetInt32(3);
            }
            if (dataReader.IsDBNull(4) == false)
            {
                data.RewItemCnt1 = dataReader.GetInt32(4);
            }
            if (dataReader.IsDBNull(5) == false)
            {
                data.RewType2 = (Ref_RewardType)dataReader.GetInt32(5);
            }
            if (dataReader.IsDBNull(6) == false)
            {
                data.RewStatusValue2 = dataReader.GetInt32(6);
            }
            if (dataReader.IsDBNull(7) == false)
            {
                data.RewItemId2 = dataReader.GetInt32(7);
            }
            if (dataReader.IsDBNull(8) == false)
            {
                data.RewItemCnt2 = dataReader.GetInt32(8);
            }
            if (dataReader.IsDBNull(9) == false)
            {
                data.RewType3 = (Ref_RewardType)dataReader.GetInt32(9);
            }
            if (dataReader.IsDBNull(10) == false)
            {
                data.RewStatusValue3 = dataReader.GetInt32(10);
            }
            if (dataReader.IsDBNull(11) == false)
            {
                data.RewItemId3 = dataReader.GetInt32(11);
            }
            if (dataReader.IsDBNull(12) == false)
            {
                data.RewItemCnt3 = dataReader.GetInt32(12);
            }
            if (dataReader.IsDBNull(13) == false)
            {
                data.IsTestData = dataReader.GetBoolean(13);
            }
            return data;
        }


        /// <summary>
        /// Drops both caches and the handle and clears ms_InitDB, so the next lookup asks the
        /// manager for the database again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false and the dictionary already built, it returns without reloading.
        /// Otherwise it resets the caches, disposes any database under this table name, registers
        /// the bytes and reads the whole table into the caches, then disposes the database again.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force && (ms_CashedDic != null))
            {
                return;
            }
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_DailyMissionRewardTable ResisterDB Failed!!!");
            }
            // CleanUP
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // After this, cached rows are the only source for lookups. ms_InitDB stays true, so a
            // keyed query for an uncached level finds no handle and returns null until Clear runs.
            ms_DB = null;
        }

    }
}
