/*
 * Holds one row of the GroupItemData SQLite table, where one ItemGroupId can own several rows, and
 * caches lookups over it in static state. A per-key query fills ms_CashedDic one group at a time,
 * while a full read fills ms_CashedList and regroups every row into a fresh dictionary. Both paths
 * open the database lazily through InitDB and convert rows with Create. LoadByEditor loads a
 * database supplied as bytes into these caches.
 */
namespace ZenteDex.GameData
{
    public class DBC_GroupItemData : DBC_Base
    {
        public DBC_GroupItemData( ) : base()
        { }

        public int ItemGroupId { set; get; }
        public int ItemId { set; get; }
        public int Grade { set; get; }
        public bool IsTestData { set; get; }

        /// <summary>
        /// IsTestData is not included in the text.
        /// </summary>
        public override string ToString()
        {
            string szText = "DBC_GroupItemData[";
                   szText += "ItemGroupId=";
            szText += ItemGroupId.ToString();
            szText += ", ";
                   szText += "ItemId=";
            szText += ItemId.ToString();
            szText += ", ";
                   szText += "Grade=";
            szText += Grade.ToString();
            szText += "]";
			return szText;
        }

        /// <summary>
        /// Create reads by position in this order: ItemGroupId 0, ItemId 1, Grade 2, IsTestData 3.
        /// </summary>
        public static string _ColumnNames = "ItemGroupId,ItemId,Grade,IsTestData";
        public static string _QuotedTableName = "GroupItemData";
        public static string _KeyName = "ItemGroupId";
        /// <summary>
        /// InitDB sets this even when GetDB returns null. After that, uncached lookups skip the
        /// manager and log a failure until Clear resets the flag.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static System.Collections.Generic.List<DBC_GroupItemData> ms_CashedList = null;
        private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_GroupItemData>> ms_CashedDic = null;
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_GroupItemData:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// A group usually has several rows. For rows (10,1), (10,2) and (20,3), GetAll(10) returns
        /// two rows, while GetData(10) returns only the ItemId 1 row because it was read first.
        /// Null means no rows or no database.
        /// </summary>
        public static DBC_GroupItemData GetData(int key_ItemGroupId, bool IsOutputLog = true)
        {
            var list = GetAll(key_ItemGroupId);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::GetData(ItemGroupId={0})  Failed!!!", key_ItemGroupId));
            }
            return null;
        }

        /// <summary>
        /// The resulting list is stored even when empty, so an unknown group costs one query.
        /// Returned lists are the cached instances, and changes made to them persist for later
        /// callers.
        /// </summary>
        public static System.Collections.Generic.List<DBC_GroupItemData> GetAll(int key_ItemGroupId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_GroupItemData>>();
            }
            if (!ms_CashedDic.ContainsKey(key_ItemGroupId))
            {
                InitDB();
                if (ms_DB != null)
                {
                    var sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ItemGroupId));
                    var list = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic.Add(key_ItemGroupId, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_ItemGroupId];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::GetAll(ItemGroupId={0})  Failed!!!", key_ItemGroupId));
            return null;
        }

        /// <summary>
        /// Building the dictionary here replaces any groups cached by earlier per-key calls. With
        /// the rows above, it yields {10: two rows, 20: one row}, and groups with no rows get no
        /// entry.
        /// </summary>
        public static System.Collections.Generic.List<DBC_GroupItemData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_GroupItemData>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_GroupItemData data = ms_CashedList[i];
                        if (data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(data.ItemGroupId))
                            {
                                ms_CashedDic.Add(data.ItemGroupId, new System.Collections.Generic.List<DBC_GroupItemData>());
                            }
                            ms_CashedDic[data.ItemGroupId].Add(data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // ms_CashedList is still null here, so the next call tries again, but InitDB does not
            // re-request the database.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::GetAll()"));
            return null;
        }

        private static DBC_GroupItemData ConvertTo(System.Data.IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// The using block disposes the reader after all rows are read. A null reader yields an
        /// empty list rather than null.
        /// </summary>
        private static System.Collections.Generic.List<DBC_GroupItemData> ConvertToList(System.Data.IDataReader dataReader)
        {
            var list = new System.Collections.Generic.List<DBC_GroupItemData>();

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
        /// A NULL column is skipped, so its member stays 0 or false.
        /// </summary>
        private static DBC_GroupItemData Create(System.Data.IDataReader dataReader)
        {
            var data = new DBC_GroupItemData();
            if(!dataReader.IsDBNull( 0 ))
            {
                data.ItemGroupId = dataReader.GetInt32( 0 )	;
            }
            if(!dataReader.IsDBNull( 1 ))
            {
                data.ItemId = dataReader.GetInt32( 1 )	;
            }
            if(!dataReader.IsDBNull( 2 ))
            {
                data.Grade = dataReader.GetInt32( 2 )	;
            }
            if(!dataReader.IsDBNull( 3 ))
            {
                data.IsTestData = dataReader.GetBoolean( 3 )	;
            }

            return data;
        }

        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// Clears the caches, replaces any earlier registration with the bytes given, and preloads
        /// every row. The caches then keep serving loaded groups after the registration is disposed
        /// at the end.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force && ms_CashedDic != null)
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
                RsSqliteDBMgr.Instance.Log("DBC_GroupItemData ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

    }
}
