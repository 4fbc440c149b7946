/*
 * Maps rows of the DdayReward SQLite table onto DBC_DdayReward objects and keeps them in two
 * static caches. One cache is a list of every row, and the other is a dictionary that groups rows
 * by DdayRewId. On first use, InitDB fetches the table's database by name from RsSqliteDBMgr.
 * GetAll() or GetAll(key) then build a SELECT from _ColumnNames, _QuotedTableName and _KeyName,
 * and ConvertToList turns the returned reader into objects through Create. GetData sits on top of
 * the keyed lookup and returns one row, while Clear and LoadByEditor reset the shared state and
 * refill it from a database passed in as bytes.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// One row of the table. Instances come from Create and are handed out from the static caches,
    /// so a change to a property is seen by every later caller that gets the same cached row.
    /// </summary>
    public class DBC_DdayReward : DBC_Base
    {

        public DBC_DdayReward()
        {
        }

        public int DdayRewId
        {
            get;
            set;
        }
        public int NpcId
        {
            get;
            set;
        }
        public int DdayRewDay
        {
            get;
            set;
        }
        /// <summary>
        /// The three per-language texts come from columns 3 to 5. When the row is built by Create,
        /// a NULL column is stored as an empty string rather than null.
        /// </summary>
        public string Desc_Kor
        {
            get;
            set;
        }
        public string Desc_Eng
        {
            get;
            set;
        }
        public string Desc_Jpn
        {
            get;
            set;
        }
        public bool IsRew
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike the other columns this is a public field. Create fills it by casting the integer
        /// in column 7 straight to Ref_RewardType, and a NULL column leaves the enum's default
        /// value.
        /// </summary>
        public Ref_RewardType RewType;
        public int RewItemId
        {
            get;
            set;
        }
        public int RewValue
        {
            get;
            set;
        }
        public bool IsExpire
        {
            get;
            set;
        }
        public int ExpireTime
        {
            get;
            set;
        }
        public int SortIndex
        {
            get;
            set;
        }
        public bool IsTestData
        {
            get;
            set;
        }
        public bool IsShow
        {
            get;
            set;
        }
        /// <summary>
        /// Chooses the text matching RsLanguage.CurrentLanguage. Any language other than the three
        /// listed falls through the switch to Desc_Eng.
        /// </summary>
        public string Desc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return this.Desc_Kor;
                    case RsLanguage.eDefine._Eng: return this.Desc_Eng;
                    case RsLanguage.eDefine._Jpn: return this.Desc_Jpn;
                }
                return this.Desc_Eng;
            }
        }

        /// <summary>
        /// Debug text built from the key, NpcId and DdayRewDay only, for example
        /// DBC_DdayReward[DdayRewId=3, NpcId=12, DdayRewDay=7].
        /// </summary>
        public override string ToString()
        {
            string str  = "DBC_DdayReward[";
                   str += "DdayRewId=" + DdayRewId.ToString() + ", " ;
                    str += "NpcId=" + NpcId.ToString() + ", " ;
                    str += "DdayRewDay=" + DdayRewDay.ToString() ;
            str += "]";
            return str;
        }

        /// <summary>
        /// Set as soon as InitDB has asked for the database, even if the answer was null. A failed
        /// lookup is therefore not repeated until Clear resets this flag.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        /// <summary>
        /// Full-table cache, filled only by GetAll(). A null value means the table has not been
        /// loaded yet.
        /// </summary>
        private static List<DBC_DdayReward> ms_CashedList;
        /// <summary>
        /// Rows grouped by DdayRewId. GetAll(key) fills it one key at a time, storing an empty list
        /// for a key with no rows, and GetAll() rebuilds it from scratch.
        /// </summary>
        private static Dictionary< int, List<DBC_DdayReward> > ms_CashedDic;

        protected static void InitDB()
        {
            if (false == ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_DdayReward:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row of the keyed list, in the order the reader produced the rows. When
        /// the key has no rows or no database is available, it returns null and logs unless
        /// IsOutputLog is false. If id 4 matched two rows, only the first would come back.
        /// </summary>
        public static DBC_DdayReward GetData(
                            int key_DdayRewId
                            , bool IsOutputLog = true)
        {
            List<DBC_DdayReward> tempValueList = GetAll(
                                                                    key_DdayRewId
                                                                    );
            if (null != tempValueList && 0 < tempValueList.Count)
            {
                return tempValueList[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DdayReward::GetData(" +    "DdayRewId={0})" +                   "  Failed!!!"                    , key_DdayRewId)                    );
            }
            return null;
        }

        public static List<DBC_DdayReward> GetAll(
                                                            int key_DdayRewId
                                                            )
        {
            // The dictionary is created lazily so that keyed lookups work before any full-table
            // load has happened.
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary< int, List<DBC_DdayReward> >();
            }
            // A key that has been queried once stays cached even when its list is empty, so a
            // missing id costs only a single query.
            if (false == ms_CashedDic.ContainsKey(key_DdayRewId))
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    // The key is formatted into the condition text; for key 5 the condition passed
                    // on is DdayRewId=5.
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,                          string.Format("{0}={1}", _KeyName,                          key_DdayRewId)                          );
                    List<DBC_DdayReward> newValueList = ConvertToList(
                                            ms_DB.Execute(strSQL)
                                            );
                    ms_CashedDic.Add(
                        key_DdayRewId
                        , newValueList
                        );
                    return newValueList;
                }
            }
			else
			{
					// Returns the cached list object itself, so callers share it with the cache.
					return ms_CashedDic[key_DdayRewId];
			}
            // Reached only when no database was obtained. Nothing is cached for the key, but
            // InitDB will not ask the manager again until Clear has run.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DdayReward::GetAll(" +    "DdayRewId={0})" +                   "  Failed!!!"                    , key_DdayRewId)                    );
            return null;
        }

        public static List<DBC_DdayReward> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strSQL));
                    // The dictionary is replaced, not merged. Lists cached earlier by GetAll(key),
                    // including empty lists for absent ids, are dropped and regrouped from the
                    // full list, so both caches hold the same objects.
                    ms_CashedDic = new Dictionary< int, List<DBC_DdayReward> >();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_DdayReward tempData = ms_CashedList[i];
                        if (null != tempData)
                        {
                            // Rows sharing an id end up together in one list, in reader order.
                            if (false == ms_CashedDic.ContainsKey(tempData.DdayRewId))
                            {
                                ms_CashedDic.Add(tempData.DdayRewId, new List<DBC_DdayReward>());
                            }
                            ms_CashedDic[tempData.DdayRewId].Add(tempData);
                        }
                    }
                    return ms_CashedList;
                }
            }
			else
			{
					return ms_CashedList;
			}
            // Reached only when the database is missing. ms_CashedList stays null, so the next
            // call goes through this branch again.
            RsSqliteDBMgr.Instance.Log("DBC_DdayReward::GetAll()");
            return null;
        }

        /// <summary>
        /// Reads at most one row and disposes the reader. If the reader has no rows, it logs and
        /// returns null.
        /// </summary>
        private static DBC_DdayReward ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log("DBC_DdayReward::ConvertTo" +                                               "    Failed !!!");
            }
            return null;
        }

        /// <summary>
        /// Never returns null: a null reader yields an empty list. The using block disposes the
        /// reader once every row has been read.
        /// </summary>
        private static List<DBC_DdayReward> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DdayReward> newValueList = new List<DBC_DdayReward>();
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
        /// Reads columns by position, so each index must match that column's place in _ColumnNames;
        /// reordering one without the other puts values into the wrong properties. A NULL numeric
        /// or boolean column leaves the property at 0 or false.
        /// </summary>
        private static DBC_DdayReward Create(IDataReader dataReader)
        { 
            DBC_DdayReward entity = new DBC_DdayReward();
            if (false == dataReader.IsDBNull(0))
            {   
                entity.DdayRewId = dataReader.GetInt32(0);
            }
            if (false == dataReader.IsDBNull(1))
            {   
                entity.NpcId = dataReader.GetInt32(1);
            }
            if (false == dataReader.IsDBNull(2))
            {   
                entity.DdayRewDay = dataReader.GetInt32(2);
            }
            if (true == dataReader.IsDBNull(3))
            {   
                entity.Desc_Kor = string.Empty;
            }
            else
            {
                entity.Desc_Kor = dataReader.GetString(3);
            }
            if (true == dataReader.IsDBNull(4))
            {   
                entity.Desc_Eng = string.Empty;
            }
            else
            {
                entity.Desc_Eng = dataReader.GetString(4);
            }
            if (true == dataReader.IsDBNull(5))
            {   
                entity.Desc_Jpn = string.Empty;
            }
            else
            {
                entity.Desc_Jpn = dataReader.GetString(5);
            }
            if (false == dataReader.IsDBNull(6))
            {   
                entity.IsRew = dataReader.GetBoolean(6);
            }
            if (false == dataReader.IsDBNull(7))
            {   
                entity.RewType = (Ref_RewardType) dataReader.GetInt32(7);
            }
            if (false == dataReader.IsDBNull(8))
            {   
                entity.RewItemId = dataReader.GetInt32(8);
            }
            if (false == dataReader.IsDBNull(9))
            {   
                entity.RewValue = dataReader.GetInt32(9);
            }
            if (false == dataReader.IsDBNull(10))
            {   
                entity.IsExpire = dataReader.GetBoolean(10);
            }
            if (false == dataReader.IsDBNull(11))
            {   
                entity.ExpireTime = dataReader.GetInt32(11);
            }
            if (false == dataReader.IsDBNull(12))
            {   
                entity.SortIndex = dataReader.GetInt32(12);
            }
            if (false == dataReader.IsDBNull(13))
            {   
                entity.IsTestData = dataReader.GetBoolean(13);
            }
            if (false == dataReader.IsDBNull(14))
            {   
                entity.IsShow = dataReader.GetBoolean(14);
            }
            return entity;
        }

        /// <summary>
        /// Forgets both caches and the database reference and lets InitDB fetch again. The database
        /// object itself is not disposed here.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        /// <summary>
        /// With force false, returns at once if the keyed cache exists, which is also true after
        /// any GetAll(key) call. Otherwise it clears state, disposes any database under the table
        /// name and registers the bytes as the new one. It then loads every row through GetAll()
        /// and disposes the database again.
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
                // Because Clear reset ms_InitDB, this call makes InitDB pick up the database that
                // was just registered.
                DBC_DdayReward.GetAll();
            }
            else
            {
              RsSqliteDBMgr.Instance.Log("DBC_DdayReward ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        /// <summary>
        /// The order of names here fixes the column positions that Create reads.
        /// </summary>
        public static string _ColumnNames = "DdayRewId" +     ",NpcId" +     ",DdayRewDay" +     ",Desc_Kor" +     ",Desc_Eng" +     ",Desc_Jpn" +     ",IsRew" +     ",RewType" +     ",RewItemId" +     ",RewValue" +     ",IsExpire" +     ",ExpireTime" +     ",SortIndex" +     ",IsTestData" +     ",IsShow";
        public static string _QuotedTableName = "DdayReward";
        public static string _KeyName = "DdayRewId";
    }
} // namespace ZenteDex.GameData
