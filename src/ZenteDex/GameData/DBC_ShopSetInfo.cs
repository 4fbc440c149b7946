/*
 * Holds one ShopSetInfo table row per instance and serves rows from static caches that fill on
 * first use. A lookup goes from GetData to GetAll(int), which calls InitDB to get the table's
 * SQLite database once. It then builds a condition on ShopSetId, runs it, and turns each reader
 * row into an object with Create, whose column indexes must follow the order in _ColumnNames.
 * GetAll() loads the whole table and regroups it by ShopSetId, replacing any per-key cache. Clear
 * resets every static so the next call reopens the database, and LoadByEditor uses it to reload
 * the table from a byte array.
 */
using System.Collections.Generic;
using System.Data;
using ZenteDex.GameData;

namespace ZenteDex.GameData
{
    /// <summary>
    /// Create fills these members from one reader row; after Create no string member is null,
    /// because null text columns become string.Empty.
    /// </summary>
    public class DBC_ShopSetInfo : DBC_Base
    {
        public int ShopSetId
        {
            get;
            set;
        }
        public string BannerResName
        {
            get;
            set;
        }
        public string IconResName
        {
            get;
            set;
        }
        public string PreviewResName
        {
            get;
            set;
        }
        public string Name_Kor
        {
            get;
            set;
        }
        public string Name_Eng
        {
            get;
            set;
        }
        public string Name_Jpn
        {
            get;
            set;
        }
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
        /// <summary>
        /// Stored as an integer column and cast in Create without a range check, so any integer in
        /// the table becomes a value of this enum, named or not.
        /// </summary>
        public Ref_PriceType BuyPriceType;
        public int BuyPriceValue
        {
            get;
            set;
        }
        public int SaleRate
        {
            get;
            set;
        }
        public Ref_IconTagType IconTag;
        public bool HasBonusItem
        {
            get;
            set;
        }
        public int ShowBonusItem
        {
            get;
            set;
        }
        public bool IsKor
        {
            get;
            set;
        }
        public bool IsEng
        {
            get;
            set;
        }
        public bool IsJpn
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
        public int SortIndex
        {
            get;
            set;
        }
        public Type_SetItemType SetItemType;
        /// <summary>
        /// Kept as the raw column text; nothing here parses it, and a null column gives an empty
        /// string.
        /// </summary>
        public string StartDate
        {
            get;
            set;
        }
        public string EndDate
        {
            get;
            set;
        }
        public bool ShowAvatar
        {
            get;
            set;
        }
        public int AvatarBodyType
        {
            get;
            set;
        }
        public int AvatarFaceType
        {
            get;
            set;
        }
        public int AvatarSkinColor
        {
            get;
            set;
        }
        public bool ShowSalesDay
        {
            get;
            set;
        }
        public string SalesDayUpperRow
        {
            get;
            set;
        }
        public string SalesDayUnderRow
        {
            get;
            set;
        }
        #region "커스텀 코드"
        /// <summary>
        /// Picks the name column that matches RsLanguage.CurrentLanguage, and any language outside
        /// the three cases falls back to Name_Eng. A missing translation comes back as an empty
        /// string with no fallback, since Create stores null columns as string.Empty.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Name_Kor;
                    case RsLanguage.eDefine._Eng: return Name_Eng;
                    case RsLanguage.eDefine._Jpn: return Name_Jpn;
                }

                return Name_Eng;
            }
        }

        /// <summary>
        /// Uses the same language choice as Name, applied to the description columns, with Desc_Eng
        /// as the fallback.
        /// </summary>
        public string Desc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Desc_Kor;
                    case RsLanguage.eDefine._Eng: return Desc_Eng;
                    case RsLanguage.eDefine._Jpn: return Desc_Jpn;
                }

                return Desc_Eng;
            }
        }
        #endregion
        #region "값 출력"
        /// <summary>
        /// Lists only ShopSetId and two resource names, and a null name leaves its slot empty.
        /// ShopSetId 5 with a null banner and icon "a" prints DBC_ShopSetInfo[ShopSetId=5,
        /// BannerResName=, IconResName=a].
        /// </summary>
        public override string ToString()
        {
            string output;
            output = "DBC_ShopSetInfo[";
            output += "ShopSetId=";
            output += ShopSetId;
            output += ", ";
            output += "BannerResName=";
            if (BannerResName != null)
            {
                output += BannerResName;
            }
            output += ", ";
            output += "IconResName=";
            if (IconResName != null)
            {
                output += IconResName;
            }
            output += "]";
            return output;
        }
        #endregion

        #region "DB"
        /// <summary>
        /// Set once InitDB has asked for the database, whether or not that worked, so a failed open
        /// is not tried again until Clear resets it.
        /// </summary>
        private static bool ms_InitDB;
        private static RsSqliteDB ms_DB;

        /// <summary>
        /// This order fixes the column indexes Create reads, from ShopSetId at 0 to
        /// SalesDayUnderRow at 31. Adding or moving a name means changing Create to match.
        /// </summary>
        public static string _ColumnNames = "ShopSetId,BannerResName,IconResName,PreviewResName,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SaleRate,IconTag,HasBonusItem,ShowBonusItem,IsKor,IsEng,IsJpn,IsTestData,IsShow,SortIndex,SetItemType,StartDate,EndDate,ShowAvatar,AvatarBodyType,AvatarFaceType,AvatarSkinColor,ShowSalesDay,SalesDayUpperRow,SalesDayUnderRow";
        public static string _QuotedTableName = "ShopSetInfo";
        /// <summary>
        /// Serves as the condition column in GetAll(int), while GetAll() groups by the ShopSetId
        /// property that holds the same column.
        /// </summary>
        public static string _KeyName = "ShopSetId";
        protected static void InitDB()
        {
            // GetDB runs only on the first call after start or after Clear.
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_ShopSetInfo:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row cached or loaded for the id, or null when no row matched or the
        /// database is missing. IsOutputLog silences only this log line; GetAll(int) still logs its
        /// own failure.
        /// </summary>
        public static DBC_ShopSetInfo GetData(int key_ShopSetId, bool IsOutputLog = true)
        {
            List<DBC_ShopSetInfo> list = GetAll(key_ShopSetId);
            if (list != null &&
                list.Count > 0)
            {
                return list[0];
            }

            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log((string.Format("DBC_ShopSetInfo::GetData(ShopSetId={0})  Failed!!!", key_ShopSetId)));
            return null;
        }


        /// <summary>
        /// Maps an id to every row fetched for it. An empty list is cached as well, so an id with
        /// no row is queried only once.
        /// </summary>
        private static Dictionary<int, List<DBC_ShopSetInfo>> ms_CashedDic;
        public static List<DBC_ShopSetInfo> GetAll(int key_ShopSetId)
        {

            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_ShopSetInfo>>();     // 오직 한번만 호출된다.
            }

            // A cached key returns at once without touching the database, even when it maps to an
            // empty list.
            if (ms_CashedDic.ContainsKey(key_ShopSetId) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // For key 7 the condition passed is "ShopSetId=7". The key is an int, so only
                    // digits and a sign enter the text.
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ShopSetId));
                    List<DBC_ShopSetInfo> output = ConvertToList(ms_DB.Execute(query));
                    // The miss check above keeps this Add from meeting a duplicate key.
                    ms_CashedDic.Add(key_ShopSetId, output);
                    return output;
                }
            }
            else
            {
                return ms_CashedDic[key_ShopSetId];
            }

            // Reached only when no database could be had. Nothing is cached, so each later call
            // for this key ends here again until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopSetInfo::GetAll(ShopSetId={0})  Failed!!!", key_ShopSetId));
            return null;
        }

        /// <summary>
        /// The whole-table result, which stays null until GetAll() succeeds once.
        /// </summary>
        private static List<DBC_ShopSetInfo> ms_CashedList;
        public static List<DBC_ShopSetInfo> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(query));
                    // A new dictionary replaces any that GetAll(int) filled, so ids marked earlier
                    // as having no row lose that mark.
                    ms_CashedDic = new Dictionary<int, List<DBC_ShopSetInfo>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_ShopSetInfo check = ms_CashedList[i];
                        if (check != null)
                        {
                            if (ms_CashedDic.ContainsKey(check.ShopSetId) == false)
                            {
                                ms_CashedDic.Add(check.ShopSetId, new List<DBC_ShopSetInfo>());
                            }
                            // Rows with the same ShopSetId share one list in reader order, so
                            // GetData returns the first of them.
                            ms_CashedDic[check.ShopSetId].Add(check);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Logged when no database could be had. ms_CashedList stays null, so the next call
            // comes back here while ms_DB stays null, until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopSetInfo::GetAll()"));
            return null;
        }


        /// <summary>
        /// Reads only the first row and disposes the reader either way. No row gives a log line and
        /// null.
        /// </summary>
        private static DBC_ShopSetInfo ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopSetInfo::ConvertTo    Failed !!!"));
                return null;
            }
        }
        /// <summary>
        /// Gives an empty list, never null, for a null reader or a result with no rows, and
        /// disposes the reader after the last row.
        /// </summary>
        private static List<DBC_ShopSetInfo> ConvertToList(IDataReader dataReader)
        {
            List<DBC_ShopSetInfo> output = new List<DBC_ShopSetInfo>();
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
        /// Reads columns by position, so the SELECT must list them in _ColumnNames order. Null text
        /// columns become string.Empty, and null number, flag and enum columns keep their defaults
        /// of 0 or false.
        /// </summary>
        private static DBC_ShopSetInfo Create(IDataReader dataReader)
        {
            DBC_ShopSetInfo output = new DBC_ShopSetInfo();
            // A null id leaves ShopSetId at 0.
            if (dataReader.IsDBNull(0) == false)
            {
                output.ShopSetId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1))
            {
                output.BannerResName = string.Empty;
            }
            else
            {
                output.BannerResName = (dataReader.GetString(1));
            }
            if (dataReader.IsDBNull(2))
            {
                output.IconResName = string.Empty;
            }
            else
            {
                output.IconResName = (dataReader.GetString(2));
            }
            if (dataReader.IsDBNull(3))
            {
                output.PreviewResName = string.Empty;
            }
            else
            {
                output.PreviewResName = (dataReader.GetString(3));
            }
            if (dataReader.IsDBNull(4))
            {
                output.Name_Kor = string.Empty;
            }
            else
            {
                output.Name_Kor = (dataReader.GetString(4));
            }
            if (dataReader.IsDBNull(5))
            {
                output.Name_Eng = string.Empty;
            }
            else
            {
                output.Name_Eng = (dataReader.GetString(5));
            }
            if (dataReader.IsDBNull(6))
            {
                output.Name_Jpn = string.Empty;
            }
            else
            {
                output.Name_Jpn = (dataReader.GetString(6));
            }
            if (dataReader.IsDBNull(7))
            {
                output.Desc_Kor = string.Empty;
            }
            else
            {
                output.Desc_Kor = (dataReader.GetString(7));
            }
            if (dataReader.IsDBNull(8))
            {
                output.Desc_Eng = string.Empty;
            }
            else
            {
                output.Desc_Eng = (dataReader.GetString(8));
            }
            if (dataReader.IsDBNull(9))
            {
                output.Desc_Jpn = string.Empty;
            }
            else
            {
                output.Desc_Jpn = (dataReader.GetString(9));
            }
            if (dataReader.IsDBNull(10) == false)
            {
                output.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(10);
            }
            if (dataReader.IsDBNull(11) == false)
            {
                output.BuyPriceValue = dataReader.GetInt32(11);
            }
            if (dataReader.IsDBNull(12) == false)
            {
                output.SaleRate = dataReader.GetInt32(12);
            }
            if (dataReader.IsDBNull(13) == false)
            {
                output.IconTag = (Ref_IconTagType)dataReader.GetInt32(13);
            }
            if (dataReader.IsDBNull(14) == false)
            {
                output.HasBonusItem = dataReader.GetBoolean(14);
            }
            if (dataReader.IsDBNull(15) == false)
            {
                output.ShowBonusItem = dataReader.GetInt32(15);
            }
            if (dataReader.IsDBNull(16) == false)
            {
                output.IsKor = dataReader.GetBoolean(16);
            }
            if (dataReader.IsDBNull(17) == false)
            {
                output.IsEng = dataReader.GetBoolean(17);
            }
            if (dataReader.IsDBNull(18) == false)
            {
                output.IsJpn = dataReader.GetBoolean(18);
            }
            if (dataReader.IsDBNull(19) == false)
            {
                output.IsTestData = dataReader.GetBoolean(19);
            }
            if (dataReader.IsDBNull(20) == false)
            {
                output.IsShow = dataReader.GetBoolean(20);
            }
            if (dataReader.IsDBNull(21) == false)
            {
                output.SortIndex = dataReader.GetInt32(21);
            }
            if (dataReader.IsDBNull(22) == false)
            {
                output.SetItemType = (Type_SetItemType)dataReader.GetInt32(22);
            }
            if (dataReader.IsDBNull(23))
            {
                output.StartDate = string.Empty;
            }
            else
            {
                output.StartDate = (dataReader.GetString(23));
            }
            if (dataReader.IsDBNull(24))
            {
                output.EndDate = string.Empty;
            }
            else
            {
                output.EndDate = (dataReader.GetString(24));
            }
            if (dataReader.IsDBNull(25) == false)
            {
                output.ShowAvatar = dataReader.GetBoolean(25);
            }
            if (dataReader.IsDBNull(26) == false)
            {
                output.AvatarBodyType = dataReader.GetInt32(26);
            }
            if (dataReader.IsDBNull(27) == false)
            {
                output.AvatarFaceType = dataReader.GetInt32(27);
            }
            if (dataReader.IsDBNull(28) == false)
            {
                output.AvatarSkinColor = dataReader.GetInt32(28);
            }
            if (dataReader.IsDBNull(29) == false)
            {
                output.ShowSalesDay = dataReader.GetBoolean(29);
            }
            if (dataReader.IsDBNull(30))
            {
                output.SalesDayUpperRow = string.Empty;
            }
            else
            {
                output.SalesDayUpperRow = (dataReader.GetString(30));
            }
            if (dataReader.IsDBNull(31))
            {
                output.SalesDayUnderRow = string.Empty;
            }
            else
            {
                output.SalesDayUnderRow = (dataReader.GetString(31));
            }
            return output;
        }

        #endregion
        #region "리소스 로딩"
        /// <summary>
        /// Resetting ms_DB and ms_InitDB together makes the next read call GetDB again, and
        /// dropping both caches makes it query again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// When force is false the call returns early whenever ms_CashedDic exists, and a single
        /// GetAll(int) call already creates it, not only a full load.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force == false && ms_CashedDic != null)
            {
                return;
            }

            // Caches are cleared first so that GetAll below reads the new bytes instead of
            // returning the old list.
            Clear();

            // Any database already held under this table name is disposed before the bytes are
            // registered.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills both caches while the registered database is open.
                GetAll();
            }
            else RsSqliteDBMgr.Instance.Log("DBC_ShopSetInfo ResisterDB Failed!!!");

            // Runs on success and on failure alike; the rows GetAll loaded stay in the static
            // caches.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
