/*
 * Loads rows of the FieldPreset SQLite table into DBC_FieldPreset objects, using lazy static
 * caches keyed by FieldId. GetData and GetAll(int) query one id and cache the result, GetAll()
 * reads the whole table and regroups it by FieldId, and Create maps the eight columns by position.
 * The dictionary keeps a list per FieldId, so GetAll(int) returns every row sharing an id while
 * GetData returns only the first in query order. Clear resets the shared state, and LoadByEditor
 * reloads it from supplied bytes.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace ZenteDex.GameData
{
    /// <summary>
    /// One row of the FieldPreset table. All eight members are ints or a bool, so a NULL column
    /// leaves 0 or false.
    /// </summary>
    [DBC_ClassAttribute()]
    public class DBC_FieldPreset : DBC_Base
    {
        /// <summary>
        /// Set after the first InitDB attempt even when no database was found, so the lookup is not
        /// retried until Clear.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        private static List<DBC_FieldPreset> ms_CashedList;
        /// <summary>
        /// Holds the rows for each FieldId. An id that GetAll(int) queried and found no rows for is
        /// stored as an empty list.
        /// </summary>
        private static Dictionary<int, List<DBC_FieldPreset>> ms_CashedDic;

        [DBC_FieldAttribute("필드번호")]
        public int FieldId { get; set; }
        [DBC_FieldAttribute("존번호")]
        public int ZoneId { get; set; }
        [DBC_FieldAttribute("생성번호")]
        public int CreateIndex { get; set; }
        [DBC_FieldAttribute("부모번호")]
        public int ParentIndex { get; set; }
        [DBC_FieldAttribute("아이템")]
        public int ItemId { get; set; }
        [DBC_FieldAttribute("반전여부")]
        public bool IsFlip { get; set; }
        [DBC_FieldAttribute("x좌표")]
        public int TileCoordX { get; set; }
        [DBC_FieldAttribute("y좌표")]
        public int TileCoordY { get; set; }

        /// <summary>
        /// Writes only FieldId, ZoneId and CreateIndex, for example "DBC_FieldPreset[FieldId=1,
        /// ZoneId=2, CreateIndex=3]".
        /// </summary>
        public override string ToString()
        {
            string legacysystemsoutputstring = "DBC_FieldPreset[";

            legacysystemsoutputstring += "FieldId=";
            legacysystemsoutputstring += FieldId.ToString();
            legacysystemsoutputstring += ", ";
            legacysystemsoutputstring += "ZoneId=";
            legacysystemsoutputstring += ZoneId.ToString();
            legacysystemsoutputstring += ", ";
            legacysystemsoutputstring += "CreateIndex=";
            legacysystemsoutputstring += CreateIndex.ToString();
            legacysystemsoutputstring += "]";

            return legacysystemsoutputstring;
        }

        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_FieldPreset:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first cached or queried row for the id, or null. IsOutputLog silences only
        /// this method's own message.
        /// </summary>
        public static DBC_FieldPreset GetData(int key_FieldId, bool IsOutputLog = true)
        {
            List<DBC_FieldPreset> legacysystemslist = GetAll(key_FieldId);

            if (legacysystemslist != null && legacysystemslist.Count > 0)
            {
                return legacysystemslist[0];
            }
            else if (IsOutputLog == true)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldPreset::GetData(FieldId={0})  Failed!!!", key_FieldId));
            }

            return null;
        }

        /// <summary>
        /// On a miss, queries rows matching FieldId=&lt;key&gt; and caches the list whether or not
        /// it is empty. When no database is available it returns null and caches nothing.
        /// </summary>
        public static List<DBC_FieldPreset> GetAll(int key_FieldId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_FieldPreset>>();
            }

            if (ms_CashedDic.ContainsKey(key_FieldId) == false)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_FieldId));
                    List<DBC_FieldPreset> list = ConvertToList(ms_DB.Execute(query));
                    ms_CashedDic.Add(key_FieldId, list);

                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_FieldId];
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldPreset::GetAll(FieldId={0})  Failed!!!", key_FieldId));
            return null;
        }
        /// <summary>
        /// Loads all rows once and replaces ms_CashedDic with a fresh grouping by FieldId,
        /// discarding entries GetAll(int) cached earlier.
        /// </summary>
        public static List<DBC_FieldPreset> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(query));

                    ms_CashedDic = new Dictionary<int, List<DBC_FieldPreset>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_FieldPreset data = ms_CashedList[i];

                        if (data != null)
                        {
                            if (ms_CashedDic.ContainsKey((data.FieldId)) == false)
                            {
                                ms_CashedDic.Add(data.FieldId, new List<DBC_FieldPreset>());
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

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldPreset::GetAll()"));
            return null;
        }

        /// <summary>
        /// Reads at most one row and disposes the reader, returning null when there is no row or no
        /// reader.
        /// </summary>
        private static DBC_FieldPreset ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
            {
                return null;
            }
            using (dataReader)
            {
                if (dataReader.Read() == true)
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldPreset::ConvertTo    Failed !!!"));
                return null;
            }
        }
        /// <summary>
        /// A null reader gives an empty list, and the reader is disposed after its last row is
        /// read.
        /// </summary>
        private static List<DBC_FieldPreset> ConvertToList(IDataReader dataReader)
        {
            List<DBC_FieldPreset> list = new List<DBC_FieldPreset>();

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

                return list;
            }
        }

        /// <summary>
        /// Reads columns by position 0 to 7, following the order of _ColumnNames. A NULL key leaves
        /// FieldId at 0, so GetAll() groups such rows under id 0.
        /// </summary>
        private static DBC_FieldPreset Create(IDataReader dataReader)
        {
            DBC_FieldPreset data = new DBC_FieldPreset();

            if (dataReader.IsDBNull(0) == false)
            {
                data.FieldId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1) == false)
            {
                data.ZoneId = dataReader.GetInt32(1);
            }
            if (dataReader.IsDBNull(2) == false)
            {
                data.CreateIndex = dataReader.GetInt32(2);
            }
            if (dataReader.IsDBNull(3) == false)
            {
                data.ParentIndex = dataReader.GetInt32(3);
            }
            if (dataReader.IsDBNull(4) == false)
            {
                data.ItemId = dataReader.GetInt32(4);
            }
            if (dataReader.IsDBNull(5) == false)
            {
                data.IsFlip = dataReader.GetBoolean(5);
            }
            if (dataReader.IsDBNull(6) == false)
            {
                data.TileCoordX = dataReader.GetInt32(6);
            }
            if (dataReader.IsDBNull(7) == false)
            {
                data.TileCoordY = dataReader.GetInt32(7);
            }
            return data;
        }

        /// <summary>
        /// Resets both caches and the handle, so the next lookup fetches the database again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false it returns as soon as any per-id cache exists. Otherwise it clears the
        /// caches, registers the bytes under the table name, loads every row into the static caches
        /// and disposes the table again.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force)
            {
                if (ms_CashedDic != null)
                {
                    return;
                }
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_FieldPreset ResisterDB Failed!!!");
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        // SQLite Reference
        public static string _ColumnNames = @"FieldId,ZoneId,CreateIndex,ParentIndex,ItemId,IsFlip,TileCoordX,TileCoordY";
        /// <summary>
        /// Names both the database registered with RsSqliteDBMgr and the table queried.
        /// </summary>
        public static string _QuotedTableName = "FieldPreset";
        /// <summary>
        /// Names the key column for GetAll(int)'s condition. It is first in _ColumnNames and is
        /// read into FieldId.
        /// </summary>
        public static string _KeyName = "FieldId";
    }
}
