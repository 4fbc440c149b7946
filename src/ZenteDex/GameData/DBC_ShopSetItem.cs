/*
 * Holds one ShopSetItem table row per instance and serves rows from static caches that fill on
 * first use. GetData goes through GetAll(int), which gets the SQLite database once through InitDB,
 * selects the rows whose ShopSetItemIndex equals the key and caches that list. GetAll() instead
 * loads the whole table and regroups it by ShopSetItemIndex, replacing the per-key dictionary.
 * Create maps reader columns by position in _ColumnNames order. Clear resets every static, and
 * LoadByEditor calls it before reloading the table from bytes.
 */
using System.Collections.Generic;
using System.Data;
using ZenteDex.GameData;

namespace ZenteDex.GameData
{
    public class DBC_ShopSetItem : DBC_Base
    {
        public int ShopSetItemIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Links this row to a set, but both caches here are keyed by ShopSetItemIndex, so finding
        /// a set's items means scanning the GetAll() list.
        /// </summary>
        public int ShopSetId
        {
            get;
            set;
        }
        public int ItemId
        {
            get;
            set;
        }
        public int ItemValue
        {
            get;
            set;
        }
        public bool IsBonusItem
        {
            get;
            set;
        }
        #region "값 출력"
        /// <summary>
        /// Prints only the three ids and leaves out ItemValue and IsBonusItem.
        /// </summary>
        public override string ToString()
        {
            string output;
            output = "DBC_ShopSetItem[";
            output += "ShopSetItemIndex=";
            output += ShopSetItemIndex;
            output += ", ";
            output += "ShopSetId=";
            output += ShopSetId;
            output += ", ";
            output += "ItemId=";
            output += ItemId;
            output += "]";
            return output;
        }
        #endregion

        #region "DB"
        /// <summary>
        /// Marks that GetDB has been asked once; a null result is not retried until Clear.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;

        public static string _ColumnNames = "ShopSetItemIndex,ShopSetId,ItemId,ItemValue,IsBonusItem";
        public static string _QuotedTableName = "ShopSetItem";
        /// <summary>
        /// The key for conditions and cache grouping is the item index, not ShopSetId.
        /// </summary>
        public static string _KeyName = "ShopSetItemIndex";
        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_ShopSetItem:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row for the index, or null, with a log line unless IsOutputLog is
        /// false.
        /// </summary>
        public static DBC_ShopSetItem GetData(int key_ShopSetItemIndex, bool IsOutputLog = true)
        {
            List<DBC_ShopSetItem> list = GetAll(key_ShopSetItemIndex);
            if (list != null &&
                list.Count > 0)
            {
                return list[0];
            }

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log((string.Format("DBC_ShopSetItem::GetData(ShopSetItemIndex={0})  Failed!!!", key_ShopSetItemIndex)));
            return null;
        }


        /// <summary>
        /// An empty list is cached for an index with no row, so a missing index is queried only
        /// once.
        /// </summary>
        private static Dictionary<int, List<DBC_ShopSetItem>> ms_CashedDic;
        public static List<DBC_ShopSetItem> GetAll(int key_ShopSetItemIndex)
        {

            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_ShopSetItem>>();     // 오직 한번만 호출된다.
            }

            if (ms_CashedDic.ContainsKey(key_ShopSetItemIndex) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // Key 12 gives the condition "ShopSetItemIndex=12".
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ShopSetItemIndex));
                    List<DBC_ShopSetItem> output = ConvertToList(ms_DB.Execute(query));
                    ms_CashedDic.Add(key_ShopSetItemIndex, output);
                    return output;
                }
            }
            else
            {
                return ms_CashedDic[key_ShopSetItemIndex];
            }

            // Reached only when the database is missing, and nothing is cached for the key.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopSetItem::GetAll(ShopSetItemIndex={0})  Failed!!!", key_ShopSetItemIndex));
            return null;
        }

        private static List<DBC_ShopSetItem> ms_CashedList;
        public static List<DBC_ShopSetItem> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(query));
                    // This dictionary, grouped from the full table, replaces any dictionary that
                    // GetAll(int) built.
                    ms_CashedDic = new Dictionary<int, List<DBC_ShopSetItem>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_ShopSetItem check = ms_CashedList[i];
                        if (check != null)
                        {
                            if (ms_CashedDic.ContainsKey(check.ShopSetItemIndex) == false)
                            {
                                ms_CashedDic.Add(check.ShopSetItemIndex, new List<DBC_ShopSetItem>());
                            }
                            ms_CashedDic[check.ShopSetItemIndex].Add(check);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopSetItem::GetAll()"));
            return null;
        }


        private static DBC_ShopSetItem ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
            {
                return null;
            }

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopSetItem::ConvertTo    Failed !!!"));
                return null;
            }
        }
        /// <summary>
        /// A null reader or a result with no rows yields an empty list, never null.
        /// </summary>
        private static List<DBC_ShopSetItem> ConvertToList(IDataReader dataReader)
        {
            List<DBC_ShopSetItem> output = new List<DBC_ShopSetItem>();
            if (dataReader == null)
            {
                return output;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    output.Add(Create(dataReader));
                }
            }
            return output;
        }

        /// <summary>
        /// Columns are read by position, and null columns keep their defaults: 0 for the ints and
        /// false for IsBonusItem.
        /// </summary>
        private static DBC_ShopSetItem Create(IDataReader dataReader)
        {
            DBC_ShopSetItem output = new DBC_ShopSetItem();

            if (dataReader.IsDBNull(0) == false)
            {
                output.ShopSetItemIndex = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1) == false)
            {
                output.ShopSetId = dataReader.GetInt32(1);
            }
            if (dataReader.IsDBNull(2) == false)
            {
                output.ItemId = dataReader.GetInt32(2);
            }
            if (dataReader.IsDBNull(3) == false)
            {
                output.ItemValue = dataReader.GetInt32(3);
            }
            if (dataReader.IsDBNull(4) == false)
            {
                output.IsBonusItem = dataReader.GetBoolean(4);
            }
            return output;
        }

        #endregion
        #region "리소스 로딩"
        /// <summary>
        /// Resets the caches and the database handle together, so the next read calls GetDB and
        /// queries again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// Clears, registers the table from bytes between two DisposeDB calls and fills both caches
        /// with GetAll(). When force is false it returns early once ms_CashedDic exists, even if
        /// only GetAll(int) created it.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force == false && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else RsSqliteDBMgr.Instance.Log("DBC_ShopSetItem ResisterDB Failed!!!");

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
