/*
 * Reads rows of the FieldCollectData SQLite table into DBC_FieldCollectData objects and keeps them
 * in static caches shared by every method. GetData and GetAll(key) look rows up by FieldId,
 * GetAll() reads the full table and groups it by FieldId, and both go through InitDB for a lazily
 * fetched handle. Create maps a reader row by column position, including an enum cast and two
 * pipe-separated int lists. Clear resets the state, and LoadByEditor registers raw database bytes,
 * fills the caches and disposes the database.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;
using SqlColumn = System.UInt16;

namespace ZenteDex.GameData
{
    public class DBC_FieldCollectData : DBC_Base
    {
        public DBC_FieldCollectData() { }

        //FieldId
        public int FieldId { get; set; }
        //채집 타입
        public Type_GatherFarmType GatherFarmType;
        //제한 레벨
        public int[] LimitCntLevelArray = new int[0];
        //제한 수량
        public int[] LimitCntArray = new int[0];
        //IsTestData
        public bool IsTestData { get; set; }
	
        public override string ToString()
        {
            string szLog = "DBC_FieldCollectData[";
            szLog += "FieldId=";
            szLog += this.FieldId.ToString();
            szLog += ", ";
            szLog += "GatherFarmType=";
            szLog += this.GatherFarmType.ToString();
            szLog += ", ";
            szLog += "IsTestData=";
            szLog += this.IsTestData.ToString();
            szLog += "]";
            return szLog;
        }
	
        /// <summary>
        /// Create reads by these positions: FieldId 0, GatherFarmType 1, LimitCntLevel 2, LimitCnt
        /// 3, IsTestData 4.
        /// </summary>
        public static string _ColumnNames = "FieldId,GatherFarmType,LimitCntLevel,LimitCnt,IsTestData";
        public static string _QuotedTableName = "FieldCollectData";
        public static string _KeyName = "FieldId"; //쿼리시 where문에 사용될 키항목.  별도 지정이 없으면 테이블명과 같도록 한다.
        /// <summary>
        /// Becomes true after the first handle request even if it failed; only Clear lets InitDB
        /// try again.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;
        static List<DBC_FieldCollectData> ms_CashedList = null;
        /// <summary>
        /// Keyed by FieldId; empty lists are kept so a key with no rows is not queried twice.
        /// </summary>
        static Dictionary<int, List<DBC_FieldCollectData>> ms_CashedDic = null;
	
        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_FieldCollectData:InitDB Failed!!!");
                }
            }
        }
	
        /// <summary>
        /// Returns the first row for the FieldId or null, logging the miss only when IsOutputLog is
        /// true.
        /// </summary>
        public static DBC_FieldCollectData GetData(int key_FieldId, bool IsOutputLog = true)
        {
            List<DBC_FieldCollectData> listData = DBC_FieldCollectData.GetAll(key_FieldId);
            if (listData != null && listData.Count > 0)
            {
                return listData[0];
            }
            else
            {
                if (IsOutputLog)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::GetData(FieldId={0})  Failed!!!", key_FieldId));
                }
            }
            return null;
        }
	
        /// <summary>
        /// A key absent from ms_CashedDic is queried from the database even after GetAll() has
        /// cached the whole table; the result, empty or not, is then stored under the key.
        /// </summary>
        public static List<DBC_FieldCollectData> GetAll(int key_FieldId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_FieldCollectData>>();
            }
            if (ms_CashedDic.ContainsKey(key_FieldId) == false)
            {
                DBC_FieldCollectData.InitDB();
                if (ms_DB != null)
                {
                    String szQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, String.Format("{0}={1}", _KeyName, key_FieldId));
                    List<DBC_FieldCollectData> listData = DBC_FieldCollectData.ConvertToList(ms_DB.Execute(szQuery));
                    ms_CashedDic.Add(key_FieldId, listData);
                    return listData;
                }
            }
            else
            {
                return ms_CashedDic[key_FieldId];
            }
            // Reached only without a database handle; nothing is cached, so the same key is
            // checked again next time.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::GetAll(FieldId={0})  Failed!!!", key_FieldId));
            return null;
        }
	
        /// <summary>
        /// Loads the whole table on first use and returns the same list instance afterwards.
        /// </summary>
        public static List<DBC_FieldCollectData> GetAll()
        {
            if (ms_CashedList == null)
            {
                DBC_FieldCollectData.InitDB();
                if (ms_DB != null)
                {
                    String szQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = DBC_FieldCollectData.ConvertToList(ms_DB.Execute(szQuery));
                    // Replaces any per-key results cached earlier with groups built from the full
                    // list, in reader order.
                    ms_CashedDic = new Dictionary<int, List<DBC_FieldCollectData>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_FieldCollectData data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (ms_CashedDic.ContainsKey(data.FieldId) == false)
                            {
                                ms_CashedDic.Add(data.FieldId, new List<DBC_FieldCollectData>());
                            }
                            ms_CashedDic[data.FieldId].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Reached when there is no database handle; ms_CashedList stays null.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::GetAll()"));
            return null;
        }
	
        /// <summary>
        /// Uses only the first row and disposes the reader; returns null when the reader is null or
        /// empty, logging only the empty case.
        /// </summary>
        private static DBC_FieldCollectData ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;
            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return DBC_FieldCollectData.Create(dataReader);
                }
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::ConvertTo    Failed !!!"));
            return null;
        }
	
        /// <summary>
        /// A null reader gives an empty list; the reader is disposed once all rows are read.
        /// </summary>
        private static List<DBC_FieldCollectData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_FieldCollectData> listData = new List<DBC_FieldCollectData>();
            if (dataReader == null)
                return listData;
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    listData.Add(DBC_FieldCollectData.Create(dataReader));
                }
            }
            return listData;
        }
		
        /// <summary>
        /// A NULL column keeps the default: 0, the first-declared enum value, an empty array, or
        /// false.
        /// </summary>
        private static DBC_FieldCollectData Create(IDataReader dataReader)
        {
            DBC_FieldCollectData data = new DBC_FieldCollectData();
            if (!(dataReader.IsDBNull(0)))
            {
                data.FieldId = dataReader.GetInt32(0);
            }
            if (!(dataReader.IsDBNull(1)))
            {
                // The cast does not check range, so a number with no matching Type_GatherFarmType
                // member is kept as that raw value.
                data.GatherFarmType = (Type_GatherFarmType)dataReader.GetInt32(1);
            }
            string szLimitLevel;
            if (dataReader.IsDBNull(2))
            {
                szLimitLevel = string.Empty;
            }
            else
            {
                szLimitLevel = dataReader.GetString(2);
                // "10|20|30" becomes {10, 20, 30}; a non-numeric part makes int.Parse throw
                // FormatException.
                String[] szSplitedType = szLimitLevel.Split('|');
                int count = szSplitedType.Length;
                data.LimitCntLevelArray = new int[count];
                for (int ix = 0; ix < count; ++ix)
                {
                    data.LimitCntLevelArray[ix] = int.Parse(szSplitedType[ix]);
                }
            }
            string szLimitCnt;
            if (dataReader.IsDBNull(3))
            {
                szLimitCnt = string.Empty;
            }
            else
            {
                szLimitCnt = dataReader.GetString(3);
                // Parsed on its own, with no comparison against LimitCntLevelArray's length.
                String[] szSplitedType = szLimitCnt.Split('|');
                int count = szSplitedType.Length;
                data.LimitCntArray = new int[count];
                for (int ix = 0; ix < count; ++ix)
                {
                    data.LimitCntArray[ix] = int.Parse(szSplitedType[ix]);
                }
            }
            if (!(dataReader.IsDBNull(4)))
            {
                data.IsTestData = dataReader.GetBoolean(4);
            }
            return data;
        }
		
        /// <summary>
        /// Resetting ms_InitDB makes the next getter request the database handle again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
		
        /// <summary>
        /// With force false this does nothing once ms_CashedDic exists, whether created by GetAll()
        /// or by GetAll(key).
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force == false && ms_CashedDic != null)
                return;
            Clear();
            // Disposes any database already registered under the table name before registering the
            // new bytes.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
            {
                // Fills both caches while the registered database is open.
                DBC_FieldCollectData.GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_FieldCollectData ResisterDB Failed!!!");
            }
            // ms_DB and ms_InitDB are left as they are after disposal; when registration
            // succeeded, ms_CashedList is set and GetAll() returns from it without a query.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
