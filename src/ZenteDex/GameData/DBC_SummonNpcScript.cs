/*
 * Loads SummonNpcScript rows, keyed by the integer ScriptId, into static caches shared by all
 * callers. GetAll() reads the whole table once and indexes it by ScriptId, GetAll(int) fills the
 * index one key at a time, and GetData picks the first row for a key. Desc selects the description
 * column for the current RsLanguage. Database access goes through an RsSqliteDB handle that InitDB
 * fetches once, Clear resets, and LoadByEditor replaces with supplied bytes.
 */
namespace ZenteDex.GameData
{
    using ZenteDex;
    using System.Collections.Generic;
    using System.Data;

    public class DBC_SummonNpcScript : DBC_Base
    {
        /// <summary>
        /// Must stay in the order Create reads it, from ScriptId at ordinal 0 to IsTestData at
        /// ordinal 8.
        /// </summary>
        public static string _ColumnNames = "ScriptId,NpcId,ActionType,AnimName,Desc_Kor,Desc_Eng,Desc_Jpn,RemoveTime,IsTestData";
        public static string _KeyName = "ScriptId";
        public static string _QuotedTableName = "SummonNpcScript";
        private static List<DBC_SummonNpcScript> ms_CashedList;
        /// <summary>
        /// Maps ScriptId to its rows. GetAll() builds it in full and GetAll(int) adds single keys,
        /// caching empty lists for misses.
        /// </summary>
        private static Dictionary<int, List<DBC_SummonNpcScript>> ms_CashedDic;
        private static RsSqliteDB ms_DB;
        /// <summary>
        /// Prevents repeated GetDB calls, including after a failed one, until Clear resets it.
        /// </summary>
        private static bool ms_InitDB;
        public Type_SummonNpcActionType ActionType;

        public string AnimName { get; set; }

        /// <summary>
        /// Korean, English and Japanese each map to their own column, and any other language falls
        /// back to Desc_Eng.
        /// </summary>
        public string Desc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return this.Desc_Kor;

                    case RsLanguage.eDefine._Eng:
                        return this.Desc_Eng;

                    case RsLanguage.eDefine._Jpn:
                        return this.Desc_Jpn;
                }
                return this.Desc_Eng;
            }
        }

        public string Desc_Eng { get; set; }

        public string Desc_Jpn { get; set; }

        public string Desc_Kor { get; set; }

        public bool IsTestData { get; set; }

        public int NpcId { get; set; }

        public int RemoveTime { get; set; }

        public int ScriptId { get; set; }

        /// <summary>
        /// Forgets the cached rows and the handle, so the following lookup fetches and reads
        /// everything again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// AnimName and the three Desc columns become empty strings when NULL. The integer, enum
        /// and boolean columns keep their defaults, so a NULL RemoveTime reads as 0.
        /// </summary>
        private static DBC_SummonNpcScript Create(IDataReader dataReader)
        {
            DBC_SummonNpcScript script = new DBC_SummonNpcScript();
            if (!dataReader.IsDBNull(0))
            {
                script.ScriptId = dataReader.GetInt32(0);
            }
            if (!dataReader.IsDBNull(1))
            {
                script.NpcId = dataReader.GetInt32(1);
            }
            if (!dataReader.IsDBNull(2))
            {
                script.ActionType = (Type_SummonNpcActionType) dataReader.GetInt32(2);
            }
            if (dataReader.IsDBNull(3))
            {
                script.AnimName = string.Empty;
            }
            else
            {
                script.AnimName = dataReader.GetString(3);
            }
            if (dataReader.IsDBNull(4))
            {
                script.Desc_Kor = string.Empty;
            }
            else
            {
                script.Desc_Kor = dataReader.GetString(4);
            }
            if (dataReader.IsDBNull(5))
            {
                script.Desc_Eng = string.Empty;
            }
            else
            {
                script.Desc_Eng = dataReader.GetString(5);
            }
            if (dataReader.IsDBNull(6))
            {
                script.Desc_Jpn = string.Empty;
            }
            else
            {
                script.Desc_Jpn = dataReader.GetString(6);
            }
            if (!dataReader.IsDBNull(7))
            {
                script.RemoveTime = dataReader.GetInt32(7);
            }
            if (!dataReader.IsDBNull(8))
            {
                script.IsTestData = dataReader.GetBoolean(8);
            }
            return script;
        }

        /// <summary>
        /// Collects every row and disposes the reader, returning an empty list for a null reader so
        /// the caller's cache entry is never null.
        /// </summary>
        private static List<DBC_SummonNpcScript> ConvertToList(IDataReader dataReader)
        {
            List<DBC_SummonNpcScript> list = new List<DBC_SummonNpcScript>();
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
        /// Returns an instance for the first row only, or logs and returns null when the reader has
        /// none.
        /// </summary>
        private static DBC_SummonNpcScript ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_SummonNpcScript::ConvertTo    Failed !!!", new object[0]), new string[0]);
            }
            return null;
        }

        /// <summary>
        /// Takes element 0 of the list for the key, so only the first of several rows sharing a
        /// ScriptId is returned. A miss returns null and logs unless IsOutputLog is false.
        /// </summary>
        public static DBC_SummonNpcScript GetData(int key_ScriptId, bool IsOutputLog = true)
        {
            List<DBC_SummonNpcScript> all = GetAll(key_ScriptId);
            if ((all != null) && (all.Count > 0))
            {
                return all[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_SummonNpcScript::GetData(ScriptId={0})  Failed!!!", key_ScriptId), new string[0]);
            }
            return null;
        }

        /// <summary>
        /// Reads the table only while ms_CashedList is null. A successful read rebuilds
        /// ms_CashedDic from every row, overwriting per-key entries. With no handle it logs and
        /// returns null, and it keeps doing so until Clear, because InitDB runs only once.
        /// </summary>
        public static List<DBC_SummonNpcScript> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(sqlCommand));
                    ms_CashedDic = new Dictionary<int, List<DBC_SummonNpcScript>>();
                    for (int i = 0; i < ms_CashedList.Count; i++)
                    {
                        DBC_SummonNpcScript item = ms_CashedList[i];
                        if (item != null)
                        {
                            // Rows that share a ScriptId are appended to one list in the order the
                            // query returned them.
                            if (!ms_CashedDic.ContainsKey(item.ScriptId))
                            {
                                ms_CashedDic.Add(item.ScriptId, new List<DBC_SummonNpcScript>());
                            }
                            ms_CashedDic[item.ScriptId].Add(item);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_SummonNpcScript::GetAll()", new object[0]), new string[0]);
            return null;
        }

        /// <summary>
        /// A key already in the dictionary is returned without a query. Otherwise the condition is
        /// built from the integer, for example ScriptId=42, and the result list, even an empty one,
        /// is stored under that key. Without a handle nothing is stored and null is returned.
        /// </summary>
        public static List<DBC_SummonNpcScript> GetAll(int key_ScriptId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_SummonNpcScript>>();
            }
            if (!ms_CashedDic.ContainsKey(key_ScriptId))
            {
                InitDB();
                if (ms_DB != null)
                {
                    string sqlCommand = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ScriptId));
                    List<DBC_SummonNpcScript> list = ConvertToList(ms_DB.Execute(sqlCommand));
                    ms_CashedDic.Add(key_ScriptId, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_ScriptId];
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_SummonNpcScript::GetAll(ScriptId={0})  Failed!!!", key_ScriptId), new string[0]);
            return null;
        }

        /// <summary>
        /// Only the first call asks for the handle; a null result is logged and left in ms_DB.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_SummonNpcScript:InitDB Failed!!!", new string[0]);
                }
            }
        }

        /// <summary>
        /// Unless force is set, this does nothing once ms_CashedDic exists. Otherwise it resets the
        /// caches and disposes any open database before registering the bytes, and calls GetAll so
        /// the rows are cached before the database is disposed again.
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
                    RsSqliteDBMgr.Instance.Log("DBC_SummonNpcScript ResisterDB Failed!!!", new string[0]);
                }
                RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            }
        }

        /// <summary>
        /// Includes only ScriptId, NpcId and ActionType.
        /// </summary>
        public override string ToString()
        {
            string str = "DBC_SummonNpcScript[";
            return ((((str + "ScriptId=" + this.ScriptId + ", ") + "NpcId=" + this.NpcId + ", ") + "ActionType=" + this.ActionType + "]"));
        }
    }
}
