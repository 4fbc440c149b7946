/*
 * Reads EventFarmData rows from an SQLite table through RsSqliteDBMgr and caches them statically,
 * both as one full list and as lists grouped by FarmId. Create turns three '|'-separated text
 * columns into int arrays and keeps the start and end dates as raw strings. GetData, GetAll(key)
 * and GetAll() share the same lazily found database and caches. Clear resets them, and
 * LoadByEditor loads the table from raw bytes and then disposes the database.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData {
    public class DBC_EventFarmData : DBC_Base {

        /// <summary>
        /// The reader indexes in Create follow this order: RareItemId, RareItemValue and
        /// RareItemRate are 2, 3 and 4, and the dates are 6 and 7.
        /// </summary>
        public static string _ColumnNames = "FarmId,RareItemCnt,RareItemId,RareItemValue,RareItemRate,RareItemRateMax,StartDate,EndDate";
        public static string _QuotedTableName = "EventFarmData";
        public static string _KeyName = "FarmId";
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB;
        private static List<DBC_EventFarmData> ms_CashedList;
        private static Dictionary<int, List<DBC_EventFarmData>> ms_CashedDic;

        /// <summary>
        /// These start as empty arrays, so a NULL column leaves a zero-length array rather than
        /// null.
        /// </summary>
        public int[] RareItemIdArray = new int[0];
        public int[] RareItemValueArray = new int[0];
        public int[] RareItemRateArray = new int[0];

        public int FarmId { get; set; }

        public int RareItemCnt { get; set; }

        public int RareItemRateMax { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public override string ToString()
        {

			string DBRet = "DBC_EventFarmData[";
			DBRet += "FarmId=";
			DBRet += FarmId.ToString();
			DBRet += ", ";

			DBRet += "RareItemCnt=";
			DBRet += RareItemCnt.ToString();
			DBRet += ", ";

			DBRet += "RareItemRateMax=";
			DBRet += RareItemRateMax.ToString();

			DBRet += "]";

            return DBRet;
        }


        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_EventFarmData:InitDB Failed!!!");
            }
        }

        /// <summary>
        /// Only the first row for a FarmId is returned, and null means no row or no database.
        /// </summary>
        public static DBC_EventFarmData GetData(int key_FarmId, bool IsOutputLog = true)
        {
            List<DBC_EventFarmData> retList = GetAll(key_FarmId);

            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_EventFarmData::GetData(FarmId={0})  Failed!!!", key_FarmId));

            return null;
        }

        /// <summary>
        /// The query filters on "FarmId=&lt;key&gt;", and its result, even an empty one, is stored
        /// under that key for later calls.
        /// </summary>
        public static List<DBC_EventFarmData> GetAll(int key_FarmId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_EventFarmData>>();
            }

            if (!ms_CashedDic.ContainsKey(key_FarmId))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_FarmId));
                    List<DBC_EventFarmData> retList = ConvertToList(ms_DB.Execute(sql));

                    ms_CashedDic.Add(key_FarmId, retList);

                    return retList;
                }
            }
            else
            {
                return ms_CashedDic[key_FarmId];
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_EventFarmData::GetAll(FarmId={0})  Failed!!!", key_FarmId));

            return null;
        }

        /// <summary>
        /// The first load rebuilds the key dictionary from the whole table and replaces any per-key
        /// entries. Later calls return the same cached list.
        /// </summary>
        public static List<DBC_EventFarmData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));

                    ms_CashedDic = new Dictionary<int, List<DBC_EventFarmData>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_EventFarmData data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(data.FarmId))
                            {
                                ms_CashedDic.Add(data.FarmId, new List<DBC_EventFarmData>());
                            }
                            ms_CashedDic[data.FarmId].Add(data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_EventFarmData::GetAll()"));
            return null;
        }

        private static DBC_EventFarmData ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_EventFarmData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// NULL readers produce an empty list, and otherwise every row goes through Create.
        /// </summary>
        private static List<DBC_EventFarmData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_EventFarmData> retList = new List<DBC_EventFarmData>();

            if (dataReader == null)
                return retList;

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    retList.Add(Create(dataReader));
                }
            }

            return retList;
        }

        /// <summary>
        /// Each array column is split on '|' and each piece is parsed as an int. For example,
        /// "101|205|7" becomes [101, 205, 7]. An empty string or a trailing '|' gives an empty
        /// piece, and int.Parse throws FormatException on it.
        /// </summary>
        private static DBC_EventFarmData Create(IDataReader dataReader)
        {
            DBC_EventFarmData data = new DBC_EventFarmData();

			if (!dataReader.IsDBNull(0))
				data.FarmId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1))
				data.RareItemCnt = dataReader.GetInt32(1);
			string createRareItemIdArray = string.Empty;
			if (dataReader.IsDBNull(2))
				createRareItemIdArray = string.Empty;
			else
			{
				createRareItemIdArray = dataReader.GetString(2);
				// The array lengths come only from the split pieces. RareItemCnt is not used to
				// size them or check them.
				string[] resRareItemIdArray = createRareItemIdArray.Split('|');
				int countRareItemIdArray = resRareItemIdArray.Length;
				data.RareItemIdArray = new int[countRareItemIdArray];
				for (int j = 0; j < countRareItemIdArray; j++)
				{
					data.RareItemIdArray[j] = int.Parse(resRareItemIdArray[j]);
				}
			}

			string createRareItemValueArray = string.Empty;
			if (dataReader.IsDBNull(3))
				createRareItemValueArray = string.Empty;
			else
			{
				createRareItemValueArray = dataReader.GetString(3);
				string[] resRareItemValueArray = createRareItemValueArray.Split('|');
				int countRareItemValueArray = resRareItemValueArray.Length;
				data.RareItemValueArray = new int[countRareItemValueArray];
				for (int j = 0; j < countRareItemValueArray; j++)
				{
					data.RareItemValueArray[j] = int.Parse(resRareItemValueArray[j]);
				}
			}

			string createRareItemRateArray = string.Empty;
			if (dataReader.IsDBNull(4))
				createRareItemRateArray = string.Empty;
			else
			{
				createRareItemRateArray = dataReader.GetString(4);
				// Rates are kept as given, and nothing here compares their sum with
				// RareItemRateMax.
				string[] resRareItemRateArray = createRareItemRateArray.Split('|');
				int countRareItemRateArray = resRareItemRateArray.Length;
				data.RareItemRateArray = new int[countRareItemRateArray];
				for (int j = 0; j < countRareItemRateArray; j++)
				{
					data.RareItemRateArray[j] = int.Parse(resRareItemRateArray[j]);
				}
			}

			if (!dataReader.IsDBNull(5))
				data.RareItemRateMax = dataReader.GetInt32(5);
			// Dates stay as text with no parsing, and NULL becomes an empty string.
			if (dataReader.IsDBNull(6))
				data.StartDate = string.Empty;
			else
				data.StartDate = dataReader.GetString(6);
			if (dataReader.IsDBNull(7))
				data.EndDate = string.Empty;
			else
				data.EndDate = dataReader.GetString(7);
            return data;
        }


        /// <summary>
        /// Clears the lists, the dictionary and the database so that the next call looks everything
        /// up again.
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
			// Unless force is set, an existing dictionary means the table counts as loaded and the
			// call returns.
			if (!force && ms_CashedDic != null)
				return;

			Clear();

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			// On success GetAll fills both caches before the database is disposed below. On
			// failure only the log is written and the caches stay empty.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_EventFarmData ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
