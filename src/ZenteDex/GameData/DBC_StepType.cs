/*
 * Loads rows of the StepType table from an SQLite database obtained through RsSqliteDBMgr and
 * keeps them in static caches shared by every caller. GetAll() reads the whole table once into
 * ms_CashedList and groups it by StepType into ms_CashedDic. GetAll(int) fills that dictionary one
 * key at a time with a filtered query, and GetData returns the first row for a key. InitDB fetches
 * the database handle once and Clear drops all cached state. LoadByEditor registers table bytes,
 * fills the caches and then disposes the database.
 */
namespace ZenteDex.GameData
{
    using ZenteDex;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Each instance is one table row, and the static members are the shared loader and cache for
    /// all rows.
    /// </summary>
    public class DBC_StepType : DBC_Base
    {
        /// <summary>
        /// The column order must match the ordinals Create reads: StepType is column 0 and
        /// IsTestData is column 22, so inserting or reordering a name shifts every later field.
        /// </summary>
        public static string _ColumnNames = "StepType,StepTypeIconType,AtlasType,StepTypeIcon,IsGuest,ShortcutType,ToInven,ToInvenParent,ToFarming,ToCrafting,ToShop,ToNpcShop,ToCashShop,ToMarket,ToRequestBoard,ToField,ToDressroom,ToLuckyBox,UILink,CheckType,BookUseValue,StepValue1Type,IsTestData";
        public static string _KeyName = "StepType";
        public static string _QuotedTableName = "StepType";
        public Type_AtlasType AtlasType;
        /// <summary>
        /// Holds the full-table result of GetAll(); null means not loaded yet, which is the
        /// condition GetAll() tests.
        /// </summary>
        private static List<DBC_StepType> ms_CashedList;
        /// <summary>
        /// Holds rows grouped by StepType. GetAll() fills it all at once and GetAll(int) fills it
        /// key by key; a key mapped to an empty list records a lookup that found no row.
        /// </summary>
        private static Dictionary<int, List<DBC_StepType>> ms_CashedDic;
        private static RsSqliteDB ms_DB;
        /// <summary>
        /// Set true after the first InitDB attempt, even when that attempt failed, so the handle is
        /// not fetched again until Clear resets it.
        /// </summary>
        private static bool ms_InitDB;
        public Type_ShortcutType ShortcutType;
        public Ref_UiLinkType UILink;

        public int StepType { get; set; }
        public int StepTypeIconType { get; set; }
        public string StepTypeIcon { get; set; }
        public bool IsGuest { get; set; }
        public bool ToInven { get; set; }
        public bool ToInvenParent { get; set; }
        public bool ToFarming { get; set; }
        public bool ToCrafting { get; set; }
        public bool ToShop { get; set; }
        public bool ToNpcShop { get; set; }
        public bool ToCashShop { get; set; }
        public bool ToMarket { get; set; }
        public bool ToRequestBoard { get; set; }
        public bool ToField { get; set; }
        public bool ToDressroom { get; set; }
        public bool ToLuckyBox { get; set; }
        public int CheckType { get; set; }
        public bool BookUseValue { get; set; }
        public int StepValue1Type { get; set; }
        public bool IsTestData { get; set; }

        /// <summary>
        /// Resets all static state, so the next lookup fetches the database handle again and
        /// rereads rows.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// Maps the reader's current row to an instance by column ordinal. A NULL column leaves the
        /// field at its default (0, false or enum value 0), except StepTypeIcon, which becomes an
        /// empty string instead of null.
        /// </summary>
        private static DBC_StepType Create(IDataReader dataReader)
        {
            DBC_StepType type = new DBC_StepType();
            if (!dataReader.IsDBNull(0))
            {
                type.StepType = dataReader.GetInt32(0);
            }
            if (!dataReader.IsDBNull(1))
            {
                type.StepTypeIconType = dataReader.GetInt32(1);
            }
            if (!dataReader.IsDBNull(2))
            {
                // The stored integer is cast to the enum with no range check, so a value with no
                // named member is kept as it is.
                type.AtlasType = (Type_AtlasType) dataReader.GetInt32(2);
            }
            if (!dataReader.IsDBNull(3))
            {
                type.StepTypeIcon = dataReader.GetString(3);
            }
            else
            {
                type.StepTypeIcon = string.Empty;
            }
            if (!dataReader.IsDBNull(4))
            {
                type.IsGuest = dataReader.GetBoolean(4);
            }
            if (!dataReader.IsDBNull(5))
            {
                type.ShortcutType = (Type_ShortcutType) dataReader.GetInt32(5);
            }
            if (!dataReader.IsDBNull(6))
            {
                type.ToInven = dataReader.GetBoolean(6);
            }
            if (!dataReader.IsDBNull(7))
            {
                type.ToInvenParent = dataReader.GetBoolean(7);
            }
            if (!dataReader.IsDBNull(8))
            {
                type.ToFarming = dataReader.GetBoolean(8);
            }
            if (!dataReader.IsDBNull(9))
            {
                type.ToCrafting = dataReader.GetBoolean(9);
            }
            if (!dataReader.IsDBNull(10))
            {
                type.ToShop = dataReader.GetBoolean(10);
            }
            if (!dataReader.IsDBNull(11))
            {
                type.ToNpcShop = dataReader.GetBoolean(11);
            }
            if (!dataReader.IsDBNull(12))
            {
                type.ToCashShop = dataReader.GetBoolean(12);
            }
            if (!dataReader.IsDBNull(13))
            {
                type.ToMarket = dataReader.GetBoolean(13);
            }
            if (!dataReader.IsDBNull(14))
            {
                type.ToRequestBoard = dataReader.GetBoolean(14);
            }
            if (!dataReader.IsDBNull(15))
            {
                type.ToField = dataReader.GetBoolean(15);
            }
            // Ordinals 16 to 22 are mostly written in hexadecimal: 0x10 is 16 (ToDressroom) and
            // 0x16 is 22 (IsTestData), with decimal 20 between them.
            if (!dataReader.IsDBNull(0x10))
            {
                type.ToDressroom = dataReader.GetBoolean(0x10);
            }
            if (!dataReader.IsDBNull(0x11))
            {
                type.ToLuckyBox = dataReader.GetBoolean(0x11);
            }
            if (!dataReader.IsDBNull(0x12))
            {
                type.UILink = (Ref_UiLinkType) dataReader.GetInt32(0x12);
            }
            if (!dataReader.IsDBNull(0x13))
            {
                type.CheckType = dataReader.GetInt32(0x13);
            }
            if (!dataReader.IsDBNull(20))
            {
                type.BookUseValue = dataReader.GetBoolean(20);
            }
            if (!dataReader.IsDBNull(0x15))
            {
                type.StepValue1Type = dataReader.GetInt32(0x15);
            }
            if (!dataReader.IsDBNull(0x16))
            {
                type.IsTestData = dataReader.GetBoolean(0x16);
            }
            return type;
        }

        /// <summary>
        /// Reads every row into a list and disposes the reader. A null reader yields an empty list
        /// rather than null, so callers can cache the result directly.
        /// </summary>
        private static List<DBC_StepType> ConvertToList(IDataReader dataReader)
        {
            List<DBC_StepType> list = new List<DBC_StepType>();
            if (dataReader == null)
            {
                return list;
            }
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    list.Add(Create(dataReader));
                }
            }
            return list;
        }

        /// <summary>
        /// Reads only the first row; with no rows it logs and returns null. The reader is disposed
        /// in both cases.
        /// </summary>
        private static DBC_StepType ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::ConvertTo    Failed !!!", new object[0]), new string[0]);
            }
            return null;
        }

        /// <summary>
        /// Returns the first row for the key, so when keys are duplicated the later rows are
        /// ignored. It returns null when the lookup failed or found nothing, and IsOutputLog false
        /// suppresses the log for expected misses.
        /// </summary>
        public static DBC_StepType GetData(int key_StepType, bool IsOutputLog = true)
        {
            List<DBC_StepType> all = GetAll(key_StepType);
            if ((all != null) && (all.Count > 0))
            {
                return all[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::GetData(StepType={0})  Failed!!!", key_StepType), new string[0]);
            }
            return null;
        }

        /// <summary>
        /// On first success the dictionary is rebuilt from the full list, which replaces any
        /// entries GetAll(int) added earlier. If the handle is null, it logs and returns null and
        /// ms_CashedList stays null; because InitDB does not retry, later calls keep failing until
        /// Clear runs.
        /// </summary>
        public static List<DBC_StepType> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlCommand));
                    ms_CashedDic = new Dictionary<int, List<DBC_StepType>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_StepType item = ms_CashedList[i];
                        if (item != null)
                        {
                            // Grouping keeps rows that share a StepType together, in table order.
                            if (!ms_CashedDic.ContainsKey(item.StepType))
                            {
                                ms_CashedDic.Add(item.StepType, new List<DBC_StepType>());
                            }
                            ms_CashedDic[item.StepType].Add(item);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::GetAll()", new object[0]), new string[0]);
            return null;
        }

        /// <summary>
        /// An uncached key runs a filtered query, so for key 5 the condition is StepType=5. The
        /// result is cached even when it is empty, so repeated misses do not query again. When the
        /// database is unavailable nothing is cached and null is returned.
        /// </summary>
        public static List<DBC_StepType> GetAll(int key_StepType)
        {
            if (ms_CashedDic == null)
            {
                // Created here so per-key lookups work without a prior GetAll().
                ms_CashedDic = new Dictionary<int, List<DBC_StepType>>();
            }
            if (!ms_CashedDic.ContainsKey(key_StepType))
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_StepType));
                    List<DBC_StepType> list = ConvertToList(ms_DB.Execute(sqlCommand));
                    ms_CashedDic.Add(key_StepType, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_StepType];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::GetAll(StepType={0})  Failed!!!", key_StepType), new string[0]);
            return null;
        }

        /// <summary>
        /// Fetches the handle for this table once. A failure is only logged and leaves ms_DB null,
        /// which every caller checks.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_StepType:InitDB Failed!!!", new string[0]);
                }
            }
        }

        /// <summary>
        /// Without force, it reloads only when ms_CashedDic has not been created since the last
        /// Clear. Clear and the first DisposeDB make the registered bytes the source that GetAll
        /// reads. GetAll fills both caches before the second DisposeDB releases the database, so
        /// keys present in the bytes are then served from the cache.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force || (ms_CashedDic == null))
            {
                Clear();
                RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
                if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
                {
                    GetAll();
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log("DBC_StepType ResisterDB Failed!!!", new string[0]);
                }
                RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            }
        }

        /// <summary>
        /// Shows only StepType, StepTypeIconType and AtlasType.
        /// </summary>
        public override string ToString()
        {
            string str = "DBC_StepType[";
            return ((((str + "StepType=" + this.StepType + ", ") + "StepTypeIconType=" + this.StepTypeIconType + ", ") + "AtlasType=" + this.AtlasType + "]"));
        }
    }
}
