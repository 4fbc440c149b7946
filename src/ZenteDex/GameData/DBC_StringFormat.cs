/*
 * Loads the StringFormat table, keyed by the string column Enum, with the same static caching
 * scheme as the StepType loader. GetAll() reads every row once and groups it by Enum,
 * GetAll(string) queries and caches one key at a time, and GetData returns the first row for a
 * key. Param0 and Param1 choose between the Korean and English parameter columns by
 * RsLanguage.CurrentLanguage. Clear, InitDB and LoadByEditor manage the shared database handle and
 * caches.
 */
namespace ZenteDex.GameData
{
    using ZenteDex;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class DBC_StringFormat : DBC_Base
    {
        /// <summary>
        /// The order must match Create's ordinals 0 to 7, with Enum at column 0 and IsTestData at
        /// column 7.
        /// </summary>
        public static string _ColumnNames = "Enum,String_ID,IsJongCheck,Param0_Kor,Param1_Kor,Param0_Eng,Param1_Eng,IsTestData";
        public static string _KeyName = "Enum";
        public static string _QuotedTableName = "StringFormat";
        private static List<DBC_StringFormat> ms_CashedList;
        /// <summary>
        /// Keyed by Enum text with the default string comparer, which is ordinal and
        /// case-sensitive, so "abc" and "ABC" are separate entries. An empty list marks a key whose
        /// lookup found no row.
        /// </summary>
        private static Dictionary<string, List<DBC_StringFormat>> ms_CashedDic;
        private static RsSqliteDB ms_DB;
        /// <summary>
        /// Becomes true after the first InitDB call whether or not it succeeded, and only Clear
        /// sets it back to false.
        /// </summary>
        private static bool ms_InitDB;
        public Ref_StringFormat String_ID;

        public string Enum { get; set; }

        public bool IsJongCheck { get; set; }

        public string Param0_Kor { get; set; }

        public string Param1_Kor { get; set; }

        public string Param0_Eng { get; set; }

        public string Param1_Eng { get; set; }

        public bool IsTestData { get; set; }

        /// <summary>
        /// Korean returns Param0_Kor, and English or any language with no case here returns
        /// Param0_Eng.
        /// </summary>
        public string Param0
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return this.Param0_Kor;

                    case RsLanguage.eDefine._Eng:
                        return this.Param0_Eng;
                }
                return this.Param0_Eng;
            }
        }

        /// <summary>
        /// Makes the same language choice as Param0, for the second parameter.
        /// </summary>
        public string Param1
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return this.Param1_Kor;

                    case RsLanguage.eDefine._Eng:
                        return this.Param1_Eng;
                }
                return this.Param1_Eng;
            }
        }

        /// <summary>
        /// Drops both caches and the handle, so the next lookup starts from InitDB again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// A NULL string column becomes an empty string, so Enum is never null on a created row and
        /// can safely be a dictionary key in GetAll(). A NULL String_ID, IsJongCheck or IsTestData
        /// keeps the default of 0 or false.
        /// </summary>
        private static DBC_StringFormat Create(IDataReader dataReader)
        {
            DBC_StringFormat format = new DBC_StringFormat();
            if (dataReader.IsDBNull(0))
            {
                format.Enum = string.Empty;
            }
            else
            {
                format.Enum = dataReader.GetString(0);
            }
            if (!dataReader.IsDBNull(1))
            {
                format.String_ID = (Ref_StringFormat) dataReader.GetInt32(1);
            }
            if (!dataReader.IsDBNull(2))
            {
                format.IsJongCheck = dataReader.GetBoolean(2);
            }
            if (dataReader.IsDBNull(3))
            {
                format.Param0_Kor = string.Empty;
            }
            else
            {
                format.Param0_Kor = dataReader.GetString(3);
            }
            if (dataReader.IsDBNull(4))
            {
                format.Param1_Kor = string.Empty;
            }
            else
            {
                format.Param1_Kor = dataReader.GetString(4);
            }
            if (dataReader.IsDBNull(5))
            {
                format.Param0_Eng = string.Empty;
            }
            else
            {
                format.Param0_Eng = dataReader.GetString(5);
            }
            if (dataReader.IsDBNull(6))
            {
                format.Param1_Eng = string.Empty;
            }
            else
            {
                format.Param1_Eng = dataReader.GetString(6);
            }
            if (!dataReader.IsDBNull(7))
            {
                format.IsTestData = dataReader.GetBoolean(7);
            }
            return format;
        }

        /// <summary>
        /// A null reader yields an empty list. Otherwise every row is read and the reader is
        /// disposed when the loop ends.
        /// </summary>
        private static List<DBC_StringFormat> ConvertToList(IDataReader dataReader)
        {
            List<DBC_StringFormat> list = new List<DBC_StringFormat>();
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
        /// Builds only from the first row and disposes the reader. It logs and returns null when
        /// there is no row.
        /// </summary>
        private static DBC_StringFormat ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::ConvertTo    Failed !!!", new object[0]), new string[0]);
            }
            return null;
        }

        /// <summary>
        /// Returns the first row cached or queried for key_Enum, or null when none exists or the
        /// database is unavailable. The log line is written only when IsOutputLog is true.
        /// </summary>
        public static DBC_StringFormat GetData(string key_Enum, bool IsOutputLog = true)
        {
            List<DBC_StringFormat> all = GetAll(key_Enum);
            if ((all != null) && (all.Count > 0))
            {
                return all[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::GetData(Enum={0})  Failed!!!", key_Enum), new string[0]);
            }
            return null;
        }

        /// <summary>
        /// The first successful call caches every row and replaces ms_CashedDic with a full index,
        /// discarding entries added by GetAll(string). A null handle logs and returns null without
        /// caching, and because InitDB does not retry, the call keeps failing until Clear.
        /// </summary>
        public static List<DBC_StringFormat> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlCommand));
                    ms_CashedDic = new Dictionary<string, List<DBC_StringFormat>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_StringFormat item = ms_CashedList[i];
                        if (item != null)
                        {
                            if (!ms_CashedDic.ContainsKey(item.Enum))
                            {
                                ms_CashedDic.Add(item.Enum, new List<DBC_StringFormat>());
                            }
                            ms_CashedDic[item.Enum].Add(item);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::GetAll()", new object[0]), new string[0]);
            return null;
        }

        /// <summary>
        /// A null key throws from ContainsKey before any query runs. For an uncached key, each
        /// single quote is doubled inside the quoted literal, so the key a'b becomes the condition
        /// Enum='a''b'. The unescaped key is cached, including when the result is empty.
        /// </summary>
        public static List<DBC_StringFormat> GetAll(string key_Enum)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<string, List<DBC_StringFormat>>();
            }
            if (!ms_CashedDic.ContainsKey(key_Enum))
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}='{1}'", _KeyName, key_Enum.Replace("'", "''")));
                    List<DBC_StringFormat> list = ConvertToList(ms_DB.Execute(sqlCommand));
                    ms_CashedDic.Add(key_Enum, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_Enum];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::GetAll(Enum={0})  Failed!!!", key_Enum), new string[0]);
            return null;
        }

        /// <summary>
        /// Asks the manager for this table's handle only on the first call, and logs when none is
        /// returned.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_StringFormat:InitDB Failed!!!", new string[0]);
                }
            }
        }

        /// <summary>
        /// Runs when force is true or no dictionary exists yet. It clears the caches and disposes
        /// any open database, registers the bytes under the table name and loads every row through
        /// GetAll. It then disposes the database again and logs if registration failed.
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
                    RsSqliteDBMgr.Instance.Log("DBC_StringFormat ResisterDB Failed!!!", new string[0]);
                }
                RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            }
        }

        /// <summary>
        /// Enum is null-checked because it is a settable property, even though rows built by Create
        /// always hold a string there.
        /// </summary>
        public override string ToString()
        {
            string str = "DBC_StringFormat[" + "Enum=";
            if (this.Enum != null)
            {
                str = str + this.Enum;
            }
            return (((str + ", " + "String_ID=" + this.String_ID + ", ") + "IsJongCheck=" + this.IsJongCheck + "]"));
        }
    }
}
