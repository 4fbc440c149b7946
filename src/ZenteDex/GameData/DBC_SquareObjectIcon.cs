/*
 * Maps an integer Value to an atlas type and a sprite name by reading the SquareObjectIcon table
 * into static caches on first use. GetData asks GetAll(int), which gets the SQLite database once
 * through InitDB, selects the rows whose Value matches and caches that list, even when it is
 * empty. GetAll() reads the full table and regroups it by Value, replacing the per-key dictionary.
 * Create reads columns by index in _ColumnNames order. Clear resets every static, and LoadByEditor
 * uses it before loading the table from a byte array.
 */
using System.Collections.Generic;
using System.Data;
using ZenteDex.GameData;

namespace ZenteDex.GameData
{
    public class DBC_SquareObjectIcon : DBC_Base
    {
        public int Value
        {
            get;
            set;
        }
        /// <summary>
        /// Cast from the stored integer without a range check.
        /// </summary>
        public Type_AtlasType AtlasType;
        public string IconSpriteName
        {
            get;
            set;
        }
        #region "값 출력"
        /// <summary>
        /// Prints all three members. AtlasType shows its enum name, or the number when the value
        /// has no name, and a null sprite name leaves its slot empty.
        /// </summary>
        public override string ToString()
        {
            string output;
            output = "DBC_SquareObjectIcon[";
            output += "Value=";
            output += Value;
            output += ", ";
            output += "AtlasType=";
            output += AtlasType;
            output += ", ";
            output += "IconSpriteName=";
            if (IconSpriteName != null)
            {
                output += IconSpriteName;
            }
            output += "]";
            return output;
        }
        #endregion

        #region "DB"
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;

        public static string _ColumnNames = "Value,AtlasType,IconSpriteName";
        public static string _QuotedTableName = "SquareObjectIcon";
        public static string _KeyName = "Value";
        /// <summary>
        /// Asks for the database once per Clear cycle; a failed open is logged and not tried again.
        /// </summary>
        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_SquareObjectIcon:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row for the Value, or null, with a log line unless IsOutputLog is
        /// false.
        /// </summary>
        public static DBC_SquareObjectIcon GetData(int key_Value, bool IsOutputLog = true)
        {
            List<DBC_SquareObjectIcon> list = GetAll(key_Value);
            if (list != null &&
                list.Count > 0)
            {
                return list[0];
            }

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log((string.Format("DBC_SquareObjectIcon::GetData(Value={0})  Failed!!!", key_Value)));
            return null;
        }


        /// <summary>
        /// An empty list is cached for a Value with no row, so a missing Value is queried only
        /// once.
        /// </summary>
        private static Dictionary<int, List<DBC_SquareObjectIcon>> ms_CashedDic;
        public static List<DBC_SquareObjectIcon> GetAll(int key_Value)
        {

            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_SquareObjectIcon>>();     // 오직 한번만 호출된다.
            }

            // A cached Value returns without touching the database.
            if (ms_CashedDic.ContainsKey(key_Value) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // Value 3 gives the condition "Value=3".
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
                    List<DBC_SquareObjectIcon> output = ConvertToList(ms_DB.Execute(query));
                    ms_CashedDic.Add(key_Value, output);
                    return output;
                }
            }
            else
            {
                return ms_CashedDic[key_Value];
            }

            // Reached only when the database is missing, and nothing is cached for the key.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_SquareObjectIcon::GetAll(Value={0})  Failed!!!", key_Value));
            return null;
        }

        private static List<DBC_SquareObjectIcon> ms_CashedList;
        public static List<DBC_SquareObjectIcon> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(query));
                    // This dictionary, grouped from the full table, replaces any per-key
                    // dictionary filled earlier.
                    ms_CashedDic = new Dictionary<int, List<DBC_SquareObjectIcon>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_SquareObjectIcon check = ms_CashedList[i];
                        if (check != null)
                        {
                            if (ms_CashedDic.ContainsKey(check.Value) == false)
                            {
                                ms_CashedDic.Add(check.Value, new List<DBC_SquareObjectIcon>());
                            }
                            ms_CashedDic[check.Value].Add(check);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_SquareObjectIcon::GetAll()"));
            return null;
        }


        private static DBC_SquareObjectIcon ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_SquareObjectIcon::ConvertTo    Failed !!!"));
                return null;
            }
        }
        /// <summary>
        /// A null reader or a result with no rows yields an empty list, never null.
        /// </summary>
        private static List<DBC_SquareObjectIcon> ConvertToList(IDataReader dataReader)
        {
            List<DBC_SquareObjectIcon> output = new List<DBC_SquareObjectIcon>();
            if (dataReader == null)
            {
                return output;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    output.Add(Create(dataReader));
                }
            }
            return output;
        }

        /// <summary>
        /// A null Value leaves 0 and a null AtlasType leaves the enum's zero value, while a null
        /// sprite name becomes string.Empty.
        /// </summary>
        private static DBC_SquareObjectIcon Create(IDataReader dataReader)
        {
            DBC_SquareObjectIcon output = new DBC_SquareObjectIcon();
            if (dataReader.IsDBNull(0) == false)
            {
                output.Value = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1) == false)
            {
                output.AtlasType = (Type_AtlasType)dataReader.GetInt32(1);
            }
            if (dataReader.IsDBNull(2))
            {
                output.IconSpriteName = string.Empty;
            }
            else
            {
                output.IconSpriteName = (dataReader.GetString(2));
            }
            return output;
        }

        #endregion
        #region "리소스 로딩"
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// Clears, registers the table from bytes between two DisposeDB calls and fills both caches
        /// with GetAll(). When force is false it returns early once ms_CashedDic exists, even if
        /// only GetAll(int) created it.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force == false && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                GetAll();
            }
            else RsSqliteDBMgr.Instance.Log("DBC_SquareObjectIcon ResisterDB Failed!!!");

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
