/*
 * Reads the DefaultTodayMessage SQLite table into DBC_DefaultTodayMessage objects, each holding an
 * Id and texts in three languages, and caches them in static fields. InitDB obtains the table's
 * database from RsSqliteDBMgr on first use. GetAll() loads every row into a list and a dictionary
 * grouped by Id, while GetAll(key) queries and caches one Id, and GetData returns the first row
 * for it. The Desc property picks the text for the current language. Clear resets the caches, and
 * LoadByEditor refills them from a database passed in as bytes.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    /// <summary>
    /// One message row. The instances in the caches are shared by every caller.
    /// </summary>
    public class DBC_DefaultTodayMessage : DBC_Base
    {

        public DBC_DefaultTodayMessage()
        {
        }

        public int Id
        {
            get;
            set;
        }
        /// <summary>
        /// Create sets each text to an empty string when its column is NULL, so null only appears
        /// on instances built some other way.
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
        public bool IsTestData
        {
            get;
            set;
        }
        /// <summary>
        /// Returns the text for RsLanguage.CurrentLanguage. Any other language, or none of the
        /// listed three, yields Desc_Eng.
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
        /// Shows Id, Desc_Kor and Desc_Eng but not Desc_Jpn. A null text prints as nothing after
        /// the equals sign, as in DBC_DefaultTodayMessage[Id=1, Desc_Kor=, Desc_Eng=Hello].
        /// </summary>
        public override string ToString()
        {
            string str  = "DBC_DefaultTodayMessage[";
                   str += "Id=" + Id.ToString() ;
                    str += ", " ;
                    str += "Desc_Kor=";
                    if (null != Desc_Kor)
                    {
                str += Desc_Kor;
              }
                    str += ", " ;
                    str += "Desc_Eng=";
                    if (null != Desc_Eng)
                    {
                str += Desc_Eng;
              }
            str += "]";
            return str;
        }

        /// <summary>
        /// Marks that InitDB has already asked for the database. It stays true even after a null
        /// answer, until Clear.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;
        private static List<DBC_DefaultTodayMessage> ms_CashedList;
        /// <summary>
        /// Rows grouped by Id. GetAll(key) fills it per Id, and GetAll() rebuilds it from the full
        /// list.
        /// </summary>
        private static Dictionary< int, List<DBC_DefaultTodayMessage> > ms_CashedDic;

        protected static void InitDB()
        {
            if (false == ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_DefaultTodayMessage:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row with this Id, or null when there is none or no database. Passing
        /// false for IsOutputLog suppresses the log line.
        /// </summary>
        public static DBC_DefaultTodayMessage GetData(
                            int key_Id
                            , bool IsOutputLog = true)
        {
            List<DBC_DefaultTodayMessage> tempValueList = GetAll(
                                                                    key_Id
                                                                    );
            if (null != tempValueList && 0 < tempValueList.Count)
            {
                return tempValueList[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_DefaultTodayMessage::GetData(" +    "Id={0})" +                   "  Failed!!!"                    , key_Id)                    );
            }
            return null;
        }

        public static List<DBC_DefaultTodayMessage> GetAll(
                                                            int key_Id
                                                            )
        {
            // Made lazily so that GetData works without a prior full load.
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary< int, List<DBC_DefaultTodayMessage> >();
            }
            // An Id is queried only once, and an empty result is cached as an empty list.
            if (false == ms_CashedDic.ContainsKey(key_Id))
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    // For Id 3 the condition text becomes Id=3.
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,                          string.Format("{0}={1}", _KeyName,                          key_Id)                          );
                    List<DBC_DefaultTodayMessage> newValueList = ConvertToList(
                                            ms_DB.Execute(strSQL)
                                            );
                    ms_CashedDic.Add(
                        key_Id
                        , newValueList
                        );
                    return newValueList;
                }
            }
			else
			{
					// The returned list is the cached object itself.
					return ms_CashedDic[key_Id];
			}
            // Reached only without a database. The Id stays uncached.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_DefaultTodayMessage::GetAll(" +    "Id={0})" +                   "  Failed!!!"                    , key_Id)                    );
            return null;
        }

        public static List<DBC_DefaultTodayMessage> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();

    		    if (null != ms_DB)
                {
                    string strSQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strSQL));
                    // The new dictionary replaces any per-key entries made earlier, so both caches
                    // refer to the same objects.
                    ms_CashedDic = new Dictionary< int, List<DBC_DefaultTodayMessage> >();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_DefaultTodayMessage tempData = ms_CashedList[i];
                        if (null != tempData)
                        {
                            // Rows that repeat an Id share one list in reader order.
                            if (false == ms_CashedDic.ContainsKey(tempData.Id))
                            {
                                ms_CashedDic.Add(tempData.Id, new List<DBC_DefaultTodayMessage>());
                            }
                            ms_CashedDic[tempData.Id].Add(tempData);
                        }
                    }
                    return ms_CashedList;
                }
            }
			else
			{
					return ms_CashedList;
			}
            // The database is missing, so ms_CashedList stays null for the next attempt.
            RsSqliteDBMgr.Instance.Log("DBC_DefaultTodayMessage::GetAll()");
            return null;
        }

        /// <summary>
        /// Reads only the first row, disposes the reader, and logs and returns null when there is
        /// no row.
        /// </summary>
        private static DBC_DefaultTodayMessage ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log("DBC_DefaultTodayMessage::ConvertTo" +                                               "    Failed !!!");
            }
            return null;
        }

        /// <summary>
        /// Yields an empty list for a null reader and disposes the reader when done.
        /// </summary>
        private static List<DBC_DefaultTodayMessage> ConvertToList(IDataReader dataReader)
        {
            List<DBC_DefaultTodayMessage> newValueList = new List<DBC_DefaultTodayMessage>();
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
        /// Positions 0 to 4 must follow _ColumnNames. A NULL text becomes an empty string, while a
        /// NULL Id or IsTestData stays at 0 or false.
        /// </summary>
        private static DBC_DefaultTodayMessage Create(IDataReader dataReader)
        { 
            DBC_DefaultTodayMessage entity = new DBC_DefaultTodayMessage();
            if (false == dataReader.IsDBNull(0))
            {   
                entity.Id = dataReader.GetInt32(0);
            }
            if (true == dataReader.IsDBNull(1))
            {   
                entity.Desc_Kor = string.Empty;
            }
            else
            {
                entity.Desc_Kor = dataReader.GetString(1);
            }
            if (true == dataReader.IsDBNull(2))
            {   
                entity.Desc_Eng = string.Empty;
            }
            else
            {
                entity.Desc_Eng = dataReader.GetString(2);
            }
            if (true == dataReader.IsDBNull(3))
            {   
                entity.Desc_Jpn = string.Empty;
            }
            else
            {
                entity.Desc_Jpn = dataReader.GetString(3);
            }
            if (false == dataReader.IsDBNull(4))
            {   
                entity.IsTestData = dataReader.GetBoolean(4);
            }
            return entity;
        }

        /// <summary>
        /// Resets the caches, the database reference and the init flag so the next lookup fetches
        /// again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        /// <summary>
        /// When force is false and the keyed cache exists, the call does nothing. Otherwise the
        /// bytes are registered as the table's database, every row is loaded through GetAll(), and
        /// the database is disposed.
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
                DBC_DefaultTodayMessage.GetAll();
            }
            else
            {
              RsSqliteDBMgr.Instance.Log("DBC_DefaultTodayMessage ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        /// <summary>
        /// Create depends on this column order.
        /// </summary>
        public static string _ColumnNames = "Id" +     ",Desc_Kor" +     ",Desc_Eng" +     ",Desc_Jpn" +     ",IsTestData";
        public static string _QuotedTableName = "DefaultTodayMessage";
        public static string _KeyName = "Id";
    }
} // namespace ZenteDex.GameData
