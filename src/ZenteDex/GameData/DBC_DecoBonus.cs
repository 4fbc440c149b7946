/*
 * Loads rows of the DecoBonus SQLite table into DBC_DecoBonus objects, each holding MinDeco,
 * MaxDeco and DecoRate values, and caches them in static fields. On first use, InitDB takes the
 * database for the table from RsSqliteDBMgr by name. GetAll() loads every row into a list and
 * regroups it into a dictionary keyed by DecoBonusId, while GetAll(key) queries and caches a
 * single id, and GetData returns the first row of that list. Clear drops all shared state, and
 * LoadByEditor refills the caches from a database given as bytes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// One row of the table. Create builds each instance, and the static caches hand out the same
    /// instances on every lookup.
    /// </summary>
    public class DBC_DecoBonus : DBC_Base
    {

        public DBC_DecoBonus()
        {
        }

        public int DecoBonusId
        {
            get;
            set;
        }
        public int MinDeco
        {
            get;
            set;
        }
        public int MaxDeco
        {
            get;
            set;
        }
        public int DecoRate
        {
            get;
            set;
        }
        public bool IsTestData
        {
            get;
            set;
        }

        /// <summary>
        /// Debug text showing only the id, MinDeco and MaxDeco, for example
        /// DBC_DecoBonus[DecoBonusId=2, MinDeco=10, MaxDeco=19].
        /// </summary>
        public override string ToString()
        {
            string str  = "DBC_DecoBonus[";
                   str += "DecoBonusId=" + DecoBonusId.ToString() + ", " ;
                    str += "MinDeco=" + MinDeco.ToString() + ", " ;
                    str += "MaxDeco=" + MaxDeco.ToString() ;
            str += "]";
            return str;
        }

        /// <summary>
        /// Becomes true after the first InitDB, whether or not a database was found, and only Clear
        /// turns it back to false.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        private static List<DBC_DecoBonus> ms_CashedList;
        /// <summary>
        /// Rows grouped by DecoBonusId: filled per key by GetAll(key) and replaced wholesale by
        /// GetAll().
        /// </summary>
        private static Dictionary< int, List<DBC_DecoBonus> > ms_CashedDic;

        protected static void InitDB()
        {
            if (false == ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_DecoBonus:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Gives back the first row for the id, or null when there is none or no database. The log
        /// can be turned off through IsOutputLog.
        /// </summary>
        public static DBC_DecoBonus GetData(
                            int key_DecoBonusId
                            , bool IsOutputLog = true)
        {
            List<DBC_DecoBonus> tempValueList = GetAll(
                                                                    key_DecoBonusId
                                                                    );
            if (null != tempValueList && 0 < tempValueList.Count)
            {
                return tempValueList[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoBonus::GetData(" +    "DecoBonusId={0})" +                   "  Failed!!!"                    , key_DecoBonusId)                    );
            }
            return null;
        }

        public static List<DBC_DecoBonus> GetAll(
                                                            int key_DecoBonusId
                                                            )
        {
            // Created on demand so a keyed lookup can run before the full table is loaded.
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary< int, List<DBC_DecoBonus> >();
            }
            // Only a key never queried before reaches the database. An empty result is cached too,
            // so repeated lookups of a missing id stay in memory.
            if (false == ms_CashedDic.ContainsKey(key_DecoBonusId))
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    // For key 7 the condition text becomes DecoBonusId=7.
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,                          string.Format("{0}={1}", _KeyName,                          key_DecoBonusId)                          );
                    List<DBC_DecoBonus> newValueList = ConvertToList(
                                            ms_DB.Execute(strSQL)
                                            );
                    ms_CashedDic.Add(
                        key_DecoBonusId
                        , newValueList
                        );
                    return newValueList;
                }
            }
			else
			{
					// The cached list is shared with the caller, not copied.
					return ms_CashedDic[key_DecoBonusId];
			}
            // Reached only when the database is unavailable, in which case the key is not cached.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoBonus::GetAll(" +    "DecoBonusId={0})" +                   "  Failed!!!"                    , key_DecoBonusId)                    );
            return null;
        }

        public static List<DBC_DecoBonus> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strSQL));
                    // A fresh dictionary replaces any per-key entries, so after a full load it
                    // holds only ids that have rows.
                    ms_CashedDic = new Dictionary< int, List<DBC_DecoBonus> >();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_DecoBonus tempData = ms_CashedList[i];
                        if (null != tempData)
                        {
                            // Rows with a repeated id are appended to the same list in reader
                            // order.
                            if (false == ms_CashedDic.ContainsKey(tempData.DecoBonusId))
                            {
                                ms_CashedDic.Add(tempData.DecoBonusId, new List<DBC_DecoBonus>());
                            }
                            ms_CashedDic[tempData.DecoBonusId].Add(tempData);
                        }
                    }
                    return ms_CashedList;
                }
            }
			else
			{
					return ms_CashedList;
			}
            // The database was missing, so the list stays null and nothing is cached.
            RsSqliteDBMgr.Instance.Log("DBC_DecoBonus::GetAll()");
            return null;
        }

        /// <summary>
        /// Builds one object from the first row if there is one, otherwise logs and returns null.
        /// The reader is disposed either way.
        /// </summary>
        private static DBC_DecoBonus ConvertTo(IDataReader dataReader)
        {
            if (null == dataReader)
            {
                return null;
            }
            using ( dataReader )
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                RsSqliteDBMgr.Instance.Log("DBC_DecoBonus::ConvertTo" +                                               "    Failed !!!");
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list for a null reader and disposes the reader after reading.
        /// </summary>
        private static List<DBC_DecoBonus> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DecoBonus> newValueList = new List<DBC_DecoBonus>();
            if (null != dataReader)
            {
                using ( dataReader )
                {
                    while (dataReader.Read())
                    {
                        newValueList.Add(Create(dataReader));
                    }
                }
            }
            return newValueList;
        }

        /// <summary>
        /// Column positions 0 to 4 follow the order of _ColumnNames. A NULL value leaves the
        /// property at 0 or false.
        /// </summary>
        private static DBC_DecoBonus Create(IDataReader dataReader)
        { 
            DBC_DecoBonus entity = new DBC_DecoBonus();
            if (false == dataReader.IsDBNull(0))
            {   
                entity.DecoBonusId = dataReader.GetInt32(0);
            }
            if (false == dataReader.IsDBNull(1))
            {   
                entity.MinDeco = dataReader.GetInt32(1);
            }
            if (false == dataReader.IsDBNull(2))
            {   
                entity.MaxDeco = dataReader.GetInt32(2);
            }
            if (false == dataReader.IsDBNull(3))
            {   
                entity.DecoRate = dataReader.GetInt32(3);
            }
            if (false == dataReader.IsDBNull(4))
            {   
                entity.IsTestData = dataReader.GetBoolean(4);
            }
            return entity;
        }

        /// <summary>
        /// Resets the caches and the database reference so the next lookup starts over through
        /// InitDB.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        /// <summary>
        /// When force is false and the keyed cache already exists, nothing is reloaded. Otherwise
        /// it registers the bytes as the table's database, reads all rows into the caches through
        /// GetAll(), and disposes the database afterwards.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (false == force
                && ms_CashedDic != null)
            {
                return;
            }
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(
                                                                    _QuotedTableName
                                                                    , bytes))
            {
                DBC_DecoBonus.GetAll();
            }
            else
            {
              RsSqliteDBMgr.Instance.Log("DBC_DecoBonus ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        /// <summary>
        /// Create reads columns by their position in this list.
        /// </summary>
        public static string _ColumnNames = "DecoBonusId" +     ",MinDeco" +     ",MaxDeco" +     ",DecoRate" +     ",IsTestData";
        public static string _QuotedTableName = "DecoBonus";
        public static string _KeyName = "DecoBonusId";
    }
} // namespace ZenteDex.GameData
