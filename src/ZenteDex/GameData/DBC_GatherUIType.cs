/*
 * Maps each GatherUIType Value to an icon sprite name, read from a database obtained through
 * RsSqliteDBMgr and cached in static fields. GetAll(key) queries and caches one Value, and
 * GetAll() loads every row and regroups the cache by Value. Both reach the database through InitDB
 * and map the two columns by position in Create. GetData returns the first row for a Value. Clear
 * resets the cached state, and LoadByEditor registers a database from bytes, loads all rows and
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// 집결 UI에서 쓰이는 타입정리(GatherUITable에서 사용됨)
    /// </summary>
    public class DBC_GatherUIType : DBC_Base
    {
        /// <summary>
        /// Set on the first InitDB call even when no database came back, so a missing one is not
        /// asked for again until Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Full-table result, returned as the same instance on each GetAll() call.
        /// </summary>
        static List<DBC_GatherUIType> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by Value; GetAll(key) adds single keys and GetAll() rebuilds it from the
        /// full list.
        /// </summary>
        static Dictionary<System.Int32, List<DBC_GatherUIType>> ms_CashedDic = null;

        /// <summary>
        /// Create depends on this order: Value is read as column 0 and IconSpriteName as column 1.
        /// </summary>
        public static string _ColumnNames = "Value,IconSpriteName";
        public static string _QuotedTableName = "GatherUIType";
        public static string _KeyName = "Value";

        #region Properties
        // 값
        public int Value { get; set; }

        // 아이콘 스프라이트명
        public string IconSpriteName { get; set; }
        #endregion

        public override string ToString()
        {
            string output = "DBC_GatherUIType[";
            output += "Value=";
            output += Value;
            output += ", ";
            output += "IconSpriteName=";
            if (IconSpriteName != null)
                output += IconSpriteName;
            output += ", ";
            output += "]";
            return output;
        }

        protected static void InitDB()
        {
            // Only the first call reaches the manager; ms_DB then keeps its value, null included.
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                    RsSqliteDBMgr.Instance.Log("DBC_GatherUIType:InitDB Failed!!!");
            }
        }

        static public DBC_GatherUIType GetData(int key_Value, bool IsOutputLog = true)
        {
            // If a Value has several rows, the first in reader order is returned.
            List<DBC_GatherUIType> List = GetAll(key_Value);
            if (List != null && List.Count > 0)
                return List[0];

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::GetData(Value={0})  Failed!!!", key_Value));
            return null;
        }
        static public List<DBC_GatherUIType> GetAll(int key_Value)
        {
            if (ms_CashedDic == null)
                ms_CashedDic = new Dictionary<int, List<DBC_GatherUIType>>();
            // A Value is queried once and its list reused even when empty, so a missing Value
            // makes GetData log on every call.
            if (!ms_CashedDic.ContainsKey(key_Value))
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    // The filter joins the key column and the number with "=", so key 2 gives
                    // Value=2.
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
                    List<DBC_GatherUIType> newList = ConvertToList(ms_DB.Execute(SQL));
                    ms_CashedDic.Add(key_Value, newList);
                    return newList;
                }
            }
            else
                return ms_CashedDic[key_Value];
            // Reached only when no database was obtained; nothing is cached, so later calls for
            // this key return here until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::GetAll(Value={0})  Failed!!!", key_Value));
            return null;
        }
        static public List<DBC_GatherUIType> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string SQL = "";
                    SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(SQL));

                    // The rebuilt dictionary replaces keys cached by GetAll(key). Rows with Value
                    // 1, 2 and 2 give key 1 with one row and key 2 with two.
                    ms_CashedDic = new Dictionary<int, List<DBC_GatherUIType>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_GatherUIType newData = ms_CashedList[i];
                        if (newData != null)
                        {
                            if (!ms_CashedDic.ContainsKey(newData.Value))
                                ms_CashedDic.Add(newData.Value, new List<DBC_GatherUIType>());
                            ms_CashedDic[newData.Value].Add(newData);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::GetAll()"));
            return null;
        }
        static DBC_GatherUIType ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
                return null;

            // The reader is disposed on both the row and no-row paths.
            using (dataReader)
            {
                if (dataReader.Read())
                    return Create(dataReader);
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::ConvertTo    Failed !!!"));
            }
            return null;
        }
        static List<DBC_GatherUIType> ConvertToList(IDataReader dataReader)
        {
            List<DBC_GatherUIType> item = new List<DBC_GatherUIType>();
            if (dataReader == null)
                return item;

            using (dataReader)
            {
                // A null reader gives an empty list, so the caches never hold null from here.
                while (dataReader.Read())
                    item.Add(Create(dataReader));
            }
            return item;
        }

        static DBC_GatherUIType Create(IDataReader dataReader)
        {
            DBC_GatherUIType newData = new DBC_GatherUIType();
            // A null Value keeps 0, and a null sprite name becomes an empty string rather than
            // null.
            if (!dataReader.IsDBNull(0))
                newData.Value = dataReader.GetInt32(0);
            if (dataReader.IsDBNull(1))
                newData.IconSpriteName = string.Empty;
            else
                newData.IconSpriteName = dataReader.GetString(1);

            return newData;
        }

        public static void Clear()
        {
            // Resetting the flag with the caches makes the next lookup fetch the database again.
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // With force false, an existing dictionary is kept and the bytes are ignored.
            if (!force && ms_CashedDic != null)
                return;
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GatherUIType._QuotedTableName);
            // GetAll() runs while the registered database is live, so the caches are filled before
            // the closing DisposeDB.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GatherUIType._QuotedTableName, bytes))
                DBC_GatherUIType.GetAll();
            else
                RsSqliteDBMgr.Instance.Log("DBC_GatherUIType ResisterDB Failed!!!");
            RsSqliteDBMgr.Instance.DisposeDB(DBC_GatherUIType._QuotedTableName);
        }
    }
}
