/*
 * Reads rows of the FarmSlotData SQLite table into DBC_FarmSlotData objects and keeps them in
 * static caches shared by every method. GetData and GetAll(key) look rows up by FarmSlotIndex and
 * query the database for one key on a cache miss. GetAll() reads the whole table once and rebuilds
 * the per-key dictionary from it. InitDB fetches the database handle lazily from RsSqliteDBMgr,
 * Create maps one reader row to an object by column position, Clear resets all static state, and
 * LoadByEditor registers a table from raw bytes, fills the caches, then releases the database.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;
using SqlColumn = System.UInt16;

namespace ZenteDex.GameData
{
    public class DBC_FarmSlotData : DBC_Base
    {
        public DBC_FarmSlotData() { }

        //FarmSlot인덱스
        public int FarmSlotIndex { get; set; }
        //FarmSlot아이디
        public int FarmSlotId { get; set; }
        //슬롯 타입
        public int SlotType { get; set; }
        //슬롯오픈 Type
        public int SlotOpenId { get; set; }
        //슬롯오픈 value
        public int SlotOpenValue { get; set; }
        //비용 타입
        public int[] SlotOpenPriceTypeArray = new int[0];
        //비용 value
        public int[] SlotOpenPriceValueArray = new int[0];
        //스롯 SortIndex
        public int SortIndex { get; set; }
        //슬롯 갯수
        public int FarmSlotCnt { get; set; }
	
        /// <summary>
        /// Only the first three columns appear, e.g. "DBC_FarmSlotData[FarmSlotIndex=1,
        /// FarmSlotId=10, SlotType=2]".
        /// </summary>
        public override string ToString()
        {
            string szLog = "DBC_FarmSlotData[";
            szLog += "FarmSlotIndex=";
            szLog += this.FarmSlotIndex.ToString();
            szLog += ", ";
            szLog += "FarmSlotId=";
            szLog += this.FarmSlotId.ToString();
            szLog += ", ";
            szLog += "SlotType=";
            szLog += this.SlotType.ToString();
            szLog += "]";
            return szLog;
        }
	
        /// <summary>
        /// The order here fixes the ordinals Create reads by (FarmSlotIndex is 0, FarmSlotCnt is
        /// 8), so reordering this string needs matching edits in Create.
        /// </summary>
        public static string _ColumnNames = "FarmSlotIndex,FarmSlotId,SlotType,SlotOpenId,SlotOpenValue,SlotOpenPriceType,SlotOpenPriceValue,SortIndex,FarmSlotCnt";
        public static string _QuotedTableName = "FarmSlotData";
        public static string _KeyName = "FarmSlotIndex"; //쿼리시 where문에 사용될 키항목.  별도 지정이 없으면 테이블명과 같도록 한다.
        /// <summary>
        /// Set to true once InitDB has asked for the handle, even if it got null, so a failed
        /// lookup is not repeated until Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Once this is non-null, GetAll(key) treats any key missing from ms_CashedDic as having no
        /// rows.
        /// </summary>
        static List<DBC_FarmSlotData> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by FarmSlotIndex; an empty list records a lookup that found nothing, so it
        /// is not queried again.
        /// </summary>
        static Dictionary<int, List<DBC_FarmSlotData>> ms_CashedDic = null;
	
        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_FarmSlotData:InitDB Failed!!!");
                }
            }
        }
	
        /// <summary>
        /// Returns the first row cached for the key, or null when the lookup failed or found no
        /// rows; IsOutputLog only controls whether that miss is logged.
        /// </summary>
        public static DBC_FarmSlotData GetData(int key_FarmSlotIndex, bool IsOutputLog = true)
        {
            List<DBC_FarmSlotData> listData = DBC_FarmSlotData.GetAll(key_FarmSlotIndex);
            if (listData != null && listData.Count > 0)
            {
                return listData[0];
            }
            else
            {
                if (IsOutputLog)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmSlotData::GetData(FarmSlotIndex={0})  Failed!!!", key_FarmSlotIndex));
                }
            }
            return null;
        }
	
        /// <summary>
        /// Serves a key from ms_CashedDic when present; otherwise it answers from the full-table
        /// state or queries the database, and caches the answer under the key.
        /// </summary>
        public static List<DBC_FarmSlotData> GetAll(int key_FarmSlotIndex)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_FarmSlotData>>();
            }
            if (ms_CashedDic.ContainsKey(key_FarmSlotIndex) == false)
            {
                // The whole table is already cached, so a key absent from the dictionary has no
                // rows; an empty list is stored and returned without touching the database.
                if (ms_CashedList != null)
                {
                    List<DBC_FarmSlotData> emptyList = new List<DBC_FarmSlotData>();
                    ms_CashedDic.Add(key_FarmSlotIndex, emptyList);
                    return emptyList;
                }
                DBC_FarmSlotData.InitDB();
                if (ms_DB != null)
                {
                    // For key 5 the filter is FarmSlotIndex=5; the result is cached even when it
                    // holds no rows.
                    String szQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, String.Format("{0}={1}", _KeyName, key_FarmSlotIndex));
                    List<DBC_FarmSlotData> listData = DBC_FarmSlotData.ConvertToList(ms_DB.Execute(szQuery));
                    ms_CashedDic.Add(key_FarmSlotIndex, listData);
                    return listData;
                }
            }
            else
            {
                return ms_CashedDic[key_FarmSlotIndex];
            }
            // Reached only when there is no database handle; nothing is cached for the key and
            // null is returned.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmSlotData::GetAll(FarmSlotIndex={0})  Failed!!!", key_FarmSlotIndex));
            return null;
        }
	
        /// <summary>
        /// Reads every row once; later calls return the same list instance.
        /// </summary>
        public static List<DBC_FarmSlotData> GetAll()
        {
            if (ms_CashedList == null)
            {
                DBC_FarmSlotData.InitDB();
                if (ms_DB != null)
                {
                    String szQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = DBC_FarmSlotData.ConvertToList(ms_DB.Execute(szQuery));
                    // Rebuilt from the full list, replacing per-key results cached earlier, so
                    // rows sharing a FarmSlotIndex end up together in one list in reader order.
                    ms_CashedDic = new Dictionary<int, List<DBC_FarmSlotData>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_FarmSlotData data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (ms_CashedDic.ContainsKey(data.FarmSlotIndex) == false)
                            {
                                ms_CashedDic.Add(data.FarmSlotIndex, new List<DBC_FarmSlotData>());
                            }
                            ms_CashedDic[data.FarmSlotIndex].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Reached when there is no database handle; ms_CashedList stays null, so a later call
            // checks again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmSlotData::GetAll()"));
            return null;
        }
	
        /// <summary>
        /// Reads only the first row and disposes the reader; a null reader gives null silently,
        /// while a reader with no rows is logged.
        /// </summary>
        private static DBC_FarmSlotData ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;
            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return DBC_FarmSlotData.Create(dataReader);
                }
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmSlotData::ConvertTo    Failed !!!"));
            return null;
        }
	
        /// <summary>
        /// Disposes the reader after reading all rows; a null reader yields an empty list rather
        /// than null, so callers can cache the result directly.
        /// </summary>
        private static List<DBC_FarmSlotData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_FarmSlotData> listData = new List<DBC_FarmSlotData>();
            if (dataReader == null)
                return listData;
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    listData.Add(DBC_FarmSlotData.Create(dataReader));
                }
            }
            return listData;
        }
		
        /// <summary>
        /// A NULL column leaves its member at the default, 0 for the ints and the empty array for
        /// the two price arrays.
        /// </summary>
        private static DBC_FarmSlotData Create(IDataReader dataReader)
        {
            DBC_FarmSlotData data = new DBC_FarmSlotData();
            if (!(dataReader.IsDBNull(0)))
            {
                data.FarmSlotIndex = dataReader.GetInt32(0);
            }
            if (!(dataReader.IsDBNull(1)))
            {
                data.FarmSlotId = dataReader.GetInt32(1);
            }
            if (!(dataReader.IsDBNull(2)))
            {
                data.SlotType = dataReader.GetInt32(2);
            }
            if (!(dataReader.IsDBNull(3)))
            {
                data.SlotOpenId = dataReader.GetInt32(3);
            }
            if (!(dataReader.IsDBNull(4)))
            {
                data.SlotOpenValue = dataReader.GetInt32(4);
            }
            string szType;
            if (dataReader.IsDBNull(5))
            {
                szType = string.Empty;
            }
            else
            {
                szType = dataReader.GetString(5);
                // A pipe-separated list such as "1|3" becomes {1, 3}; int.Parse throws
                // FormatException on a non-numeric part, which stops the whole ConvertToList pass.
                String[] szSplitedType = szType.Split('|');
                int count = szSplitedType.Length;
                data.SlotOpenPriceTypeArray = new int[count];
                for (int ix = 0; ix < count; ++ix)
                {
                    data.SlotOpenPriceTypeArray[ix] = int.Parse(szSplitedType[ix]);
                }
            }
            string szValue;
            if (dataReader.IsDBNull(6))
            {
                szValue = string.Empty;
            }
            else
            {
                szValue = dataReader.GetString(6);
                // Parsed separately from the price types, with no comparison of the two array
                // lengths.
                String[] szSplitedType = szValue.Split('|');
                int count = szSplitedType.Length;
                data.SlotOpenPriceValueArray = new int[count];
                for (int ix = 0; ix < count; ++ix)
                {
                    data.SlotOpenPriceValueArray[ix] = int.Parse(szSplitedType[ix]);
                }
            }
            if (!(dataReader.IsDBNull(7)))
            {
                data.SortIndex = dataReader.GetInt32(7);
            }
            if (!(dataReader.IsDBNull(8)))
            {
                data.FarmSlotCnt = dataReader.GetInt32(8);
            }
            return data;
        }
		
        /// <summary>
        /// Dropping the handle and resetting ms_InitDB makes the next getter fetch the database
        /// from RsSqliteDBMgr again and reload.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
		
        /// <summary>
        /// With force false this returns as soon as ms_CashedDic exists, and any earlier
        /// GetAll(key) call creates it.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force == false && ms_CashedDic != null)
                return;
            Clear();
            // Any database already registered under the table name is disposed before the bytes
            // are registered.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) == true)
            {
                // Fills ms_CashedList and ms_CashedDic while the registered database is still
                // open.
                DBC_FarmSlotData.GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_FarmSlotData ResisterDB Failed!!!");
            }
            // After disposal, ms_DB is cleared but ms_InitDB stays true, so InitDB fetches no new
            // handle; with the full list cached, GetAll(key) answers a missing key with an empty
            // list.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            ms_DB = null;
        }
    }
}
