/*
 * Caches rows of the DecoPenalty SQLite table as DBC_DecoPenalty objects, keyed by EmptyTileRate.
 * InitDB fetches the table's database from RsSqliteDBMgr once. GetAll(key) queries rows whose
 * EmptyTileRate equals the key and caches the result, and GetAll() reads the whole table into a
 * list and a dictionary grouped by EmptyTileRate. GetData returns the first row for a key, while
 * Clear and LoadByEditor reset the shared state and reload it from a database passed as bytes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// One row of the table, shared through the static caches once loaded.
    /// </summary>
    public class DBC_DecoPenalty : DBC_Base
    {

        public DBC_DecoPenalty()
        {
        }

        public int EmptyTileRate
        {
            get;
            set;
        }
        public int DecoPenaltyValue
        {
            get;
            set;
        }
        /// <summary>
        /// Read from column 2, separately from DecoPenaltyValue in column 1. The two hold
        /// independent values.
        /// </summary>
        public int DecoPenaltyVaule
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
        /// Debug text with the three integer columns, for example DBC_DecoPenalty[EmptyTileRate=30,
        /// DecoPenaltyValue=5, DecoPenaltyVaule=8].
        /// </summary>
        public override string ToString()
        {
            string str  = "DBC_DecoPenalty[";
                   str += "EmptyTileRate=" + EmptyTileRate.ToString() + ", " ;
                    str += "DecoPenaltyValue=" + DecoPenaltyValue.ToString() + ", " ;
                    str += "DecoPenaltyVaule=" + DecoPenaltyVaule.ToString() ;
            str += "]";
            return str;
        }

        /// <summary>
        /// True after the first InitDB even if no database was returned, and cleared only by Clear.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        private static List<DBC_DecoPenalty> ms_CashedList;
        /// <summary>
        /// Groups rows by EmptyTileRate. Several rows can share one rate value, and each group
        /// keeps reader order.
        /// </summary>
        private static Dictionary< int, List<DBC_DecoPenalty> > ms_CashedDic;

        protected static void InitDB()
        {
            if (false == ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_DecoPenalty:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// The key is an EmptyTileRate value, not a row id. Returns the first matching row, or null
        /// with an optional log.
        /// </summary>
        public static DBC_DecoPenalty GetData(
                            int key_EmptyTileRate
                            , bool IsOutputLog = true)
        {
            List<DBC_DecoPenalty> tempValueList = GetAll(
                                                                    key_EmptyTileRate
                                                                    );
            if (null != tempValueList && 0 < tempValueList.Count)
            {
                return tempValueList[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoPenalty::GetData(" +    "EmptyTileRate={0})" +                   "  Failed!!!"                    , key_EmptyTileRate)                    );
            }
            return null;
        }

        public static List<DBC_DecoPenalty> GetAll(
                                                            int key_EmptyTileRate
                                                            )
        {
            // Lazy creation lets the keyed lookup run before any full load.
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary< int, List<DBC_DecoPenalty> >();
            }
            // Each rate value hits the database at most once, even when it has no rows, because
            // the empty list is cached.
            if (false == ms_CashedDic.ContainsKey(key_EmptyTileRate))
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    // For key 40 the condition text becomes EmptyTileRate=40, an exact match, not
                    // a range.
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,                          string.Format("{0}={1}", _KeyName,                          key_EmptyTileRate)                          );
                    List<DBC_DecoPenalty> newValueList = ConvertToList(
                                            ms_DB.Execute(strSQL)
                                            );
                    ms_CashedDic.Add(
                        key_EmptyTileRate
                        , newValueList
                        );
                    return newValueList;
                }
            }
			else
			{
					// Callers receive the cache's own list.
					return ms_CashedDic[key_EmptyTileRate];
			}
            // No database was available, so nothing is cached for this key.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoPenalty::GetAll(" +    "EmptyTileRate={0})" +                   "  Failed!!!"                    , key_EmptyTileRate)                    );
            return null;
        }

        public static List<DBC_DecoPenalty> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strSQL));
                    // Replaces the dictionary, dropping any empty lists cached earlier for rates
                    // absent from the table.
                    ms_CashedDic = new Dictionary< int, List<DBC_DecoPenalty> >();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_DecoPenalty tempData = ms_CashedList[i];
                        if (null != tempData)
                        {
                            // A rate seen for the first time gets a new list, and later rows with
                            // the same rate are appended to it.
                            if (false == ms_CashedDic.ContainsKey(tempData.EmptyTileRate))
                            {
                                ms_CashedDic.Add(tempData.EmptyTileRate, new List<DBC_DecoPenalty>());
                            }
                            ms_CashedDic[tempData.EmptyTileRate].Add(tempData);
                        }
                    }
                    return ms_CashedList;
                }
            }
			else
			{
					return ms_CashedList;
			}
            // Only reached when the database is missing. The list stays null.
            RsSqliteDBMgr.Instance.Log("DBC_DecoPenalty::GetAll()");
            return null;
        }

        /// <summary>
        /// Returns an object for the first row only, or logs and returns null when the reader is
        /// empty. It disposes the reader.
        /// </summary>
        private static DBC_DecoPenalty ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log("DBC_DecoPenalty::ConvertTo" +                                               "    Failed !!!");
            }
            return null;
        }

        /// <summary>
        /// A null reader gives an empty list, never null.
        /// </summary>
        private static List<DBC_DecoPenalty> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DecoPenalty> newValueList = new List<DBC_DecoPenalty>();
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
        /// Index 0 must be EmptyTileRate, because both the dictionary grouping and the WHERE
        /// condition rely on that column. A NULL value leaves the property at 0 or false.
        /// </summary>
        private static DBC_DecoPenalty Create(IDataReader dataReader)
        { 
            DBC_DecoPenalty entity = new DBC_DecoPenalty();
            if (false == dataReader.IsDBNull(0))
            {   
                entity.EmptyTileRate = dataReader.GetInt32(0);
            }
            if (false == dataReader.IsDBNull(1))
            {   
                entity.DecoPenaltyValue = dataReader.GetInt32(1);
            }
            if (false == dataReader.IsDBNull(2))
            {   
                entity.DecoPenaltyVaule = dataReader.GetInt32(2);
            }
            if (false == dataReader.IsDBNull(3))
            {   
                entity.IsTestData = dataReader.GetBoolean(3);
            }
            return entity;
        }

        /// <summary>
        /// Drops both caches and the database reference and re-enables InitDB.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        /// <summary>
        /// When force is false, an existing keyed cache, even one made only by GetAll(key), stops
        /// the reload. Otherwise the bytes are registered as the table's database, GetAll() loads
        /// every row into the caches, and the database is disposed.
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
                DBC_DecoPenalty.GetAll();
            }
            else
            {
              RsSqliteDBMgr.Instance.Log("DBC_DecoPenalty ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        /// <summary>
        /// The order of these names sets the indexes used in Create.
        /// </summary>
        public static string _ColumnNames = "EmptyTileRate" +     ",DecoPenaltyValue" +     ",DecoPenaltyVaule" +     ",IsTestData";
        public static string _QuotedTableName = "DecoPenalty";
        public static string _KeyName = "EmptyTileRate";
    }
} // namespace ZenteDex.GameData
