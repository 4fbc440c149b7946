/*
 * Reads data version rows, each an integer VerId and a Version string, from a SQLite table through
 * RsSqliteDBMgr and caches them in static fields that every caller shares. GetData and the keyed
 * GetAll query and cache one id at a time. The unkeyed GetAll reads the whole table and rebuilds
 * the keyed cache from it. Clear resets the caches and the handle so that the next lookup opens
 * the database again, and LoadByEditor registers a database from bytes, fills the caches and then
 * disposes the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace ZenteDex.GameData
{
    public class DBC_DataVersion : DBC_Base
    {
        public int VerId { get; set; }

        public string Version { get; set; }

        public override string ToString()
        {
            string strRet = "DBC_DataVersion[";

            strRet += "VerId=";
            strRet += VerId.ToString();
            strRet += ", ";
            strRet += "Version=";
            if (Version != null)
            {
                strRet += Version;
            }
            strRet += "]";
            return strRet;
        }


        /// <summary>
        /// True once InitDB has run, even when no handle came back; only Clear sets it back to
        /// false.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;

        private static List<DBC_DataVersion> ms_CashedList;
        /// <summary>
        /// Rows grouped by VerId; GetAll() replaces the whole dictionary and drops entries that
        /// GetAll(int) cached before.
        /// </summary>
        private static Dictionary<int, List<DBC_DataVersion>> ms_CashedDic;

        /// <summary>
        /// Create reads VerId at ordinal 0 and Version at ordinal 1, so this order must stay in
        /// step with it.
        /// </summary>
        public static string _ColumnNames = "VerId, Version";

        public static string _QuotedTableName = "DataVersion";
        public static string _KeyName = "VerId";


        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_DataVersion:InitDB Failed!!!");
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first cached row for the id, or null with a log line unless IsOutputLog is
        /// false.
        /// </summary>
        public static DBC_DataVersion GetData(int key_VerId, bool IsOutputLog = true)
        {
            List<DBC_DataVersion> ListData = GetAll(key_VerId);
            if ((ListData != null) && (0 < ListData.Count))
            {
                return ListData[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DataVersion::GetData(Version={0})  Failed!!!", key_VerId));
            }
            return null;
        }


        public static List<DBC_DataVersion> GetAll(int key_VerId)
        {
            // dic
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_DataVersion>>();
            }
            // A miss that finds a handle caches its result even when the result is empty, so an
            // absent id is queried only once.
            if (ms_CashedDic.ContainsKey(key_VerId) == false)
            {
                InitDB();
                // For id 2 the condition passed to ToSelectStatement is the text VerId=2.
                if (ms_DB != null)
                {
                    // create select statement
                    string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_VerId));
                    // execute and convert to List
                    var tmplist = ConvertToList(ms_DB.Execute(sqlStatement));
                    ms_CashedDic.Add(key_VerId, tmplist);
                    return tmplist;
                }
            }
            else
            {
                return ms_CashedDic[key_VerId];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DataVersion::GetAll(VerIdCId={0})  Failed!!!", key_VerId));
            return null;
        }


        /// <summary>
        /// Loads all rows once; later calls return the same cached list object.
        /// </summary>
        public static List<DBC_DataVersion> GetAll()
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
                    ms_CashedDic = new Dictionary<int, List<DBC_DataVersion>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_DataVersion item = ms_CashedList[i];
                        if (item != null)
                        {
                            // dic
                            if (ms_CashedDic.ContainsKey(item.VerId) == false)
                            {
                                ms_CashedDic.Add(item.VerId, new List<DBC_DataVersion>());
                            }
                            ms_CashedDic[item.VerId].Add(item);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DataVersion::GetAll()"));
            return null;
        }


        /// <summary>
        /// Reads only the first row and disposes the reader; when no row comes back it logs and
        /// returns null.
        /// </summary>
        private static DBC_DataVersion ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;
            using (dataReader)
            {
                // read
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DataVersion::ConvertTo    Failed !!!"));
                return null;
            }
        }


        /// <summary>
        /// A null reader yields an empty list rather than null.
        /// </summary>
        private static List<DBC_DataVersion> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DataVersion> objList = new List<DBC_DataVersion>();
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
        /// A NULL VerId stays 0 and a NULL Version becomes string.Empty, so Version is never null
        /// for rows read here.
        /// </summary>
        private static DBC_DataVersion Create(IDataReader dataReader)
        {
            DBC_DataVersion data = new DBC_DataVersion();
            if (dataReader.IsDBNull(0) == false)
            {
                data.VerId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1))
            {
                data.Version = string.Empty;
            }
            else
            {
                data.Version = dataReader.GetString(1);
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
        /// Skips reloading when force is false and the keyed cache exists. Otherwise it resets the
        /// caches, registers the bytes, loads the whole table and disposes the database.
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
                RsSqliteDBMgr.Instance.Log("DBC_DataVersion ResisterDB Failed!!!");
            }
            // CleanUP
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

    }
}
