/*
 * Maps rows of a SQLite quest table onto objects and serves them from static in-memory caches.
 * Lookups by QuestId go through GetAll(int): on a cache miss it builds a WHERE query, turns every
 * returned row into an object with Create, and stores the resulting list under that id, and
 * GetData takes the first entry of that list. GetAll() loads the whole table once, keeps it as a
 * list and regroups it into the same per-id dictionary. Both paths open the database lazily
 * through InitDB, and Clear resets the shared caches and handle so that LoadByEditor can register
 * a new byte image and refill them.
 */
using ZenteDex.GameData;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
    /// <summary>
    /// Each instance holds one table row, with three reward slots that repeat the same nine columns
    /// under the suffixes 1, 2 and 3.
    /// </summary>
    public class DBC_QuestInfoTable : DBC_Base
    {
        /// <summary>
        /// The order of these names fixes the ordinal each column gets in the result set, and
        /// Create reads purely by ordinal (QuestId at 0 through RewDesc_Jpn at 52). Adding,
        /// removing or reordering a name here therefore needs the same change in Create, or values
        /// land in the wrong members.
        /// </summary>
        public static string _ColumnNames = "QuestId,QuestTitle_Kor,QuestTitle_Eng,QuestTitle_Jpn,QuestType,ReqQuestId,ReqMinLv,ReqMaxLv,ReqNpcId,ReqNpcAnim,ReqNpcGFMinLv,ReqNpcGFMaxLv,QuestNpcScript_Kor,QuestNpcScript_Eng,QuestNpcScript_Jpn,IsVisitNpc,QuestGroupId,IsTestData,RegDate,UsePeriod,LimitTimeStart,LimitTimeEnd,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewGfNpcId1,RewGfValue1,RewZoneId1,RewItemId1_Male,IsGenderCheck1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewGfNpcId2,RewGfValue2,RewZoneId2,RewItemId2_Male,IsGenderCheck2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,RewGfNpcId3,RewGfValue3,RewZoneId3,RewItemId3_Male,IsGenderCheck3,RewNpcAnim,RewDesc_Kor,RewDesc_Eng,RewDesc_Jpn";
        /// <summary>
        /// Serves both as the name under which the database is fetched, registered and disposed in
        /// the manager and as the table name in generated queries.
        /// </summary>
        public static string _QuotedTableName = "QuestInfoTable";
        /// <summary>
        /// The per-key query filters on this column, while GetAll() groups rows by the QuestId
        /// property, so both paths agree only while this names the column read into QuestId.
        /// </summary>
        public static string _KeyName = "QuestId";
        public int QuestId { get; set; } 
        public string QuestTitle_Kor { get; set; } 
        public string QuestTitle_Eng { get; set; } 
        public string QuestTitle_Jpn { get; set; } 
        /// <summary>
        /// Filled by casting the stored int in Create, so a number with no matching enum member is
        /// still kept as that raw value.
        /// </summary>
        public Type_QuestType QuestType; 
        public int ReqQuestId { get; set; } 
        public int ReqMinLv { get; set; } 
        public int ReqMaxLv { get; set; } 
        public int ReqNpcId { get; set; } 
        public string ReqNpcAnim { get; set; } 
        public int ReqNpcGFMinLv { get; set; } 
        public int ReqNpcGFMaxLv { get; set; } 
        public string QuestNpcScript_Kor { get; set; } 
        public string QuestNpcScript_Eng { get; set; } 
        public string QuestNpcScript_Jpn { get; set; } 
        public bool IsVisitNpc { get; set; } 
        public int QuestGroupId { get; set; } 
        public bool IsTestData { get; set; } 
        public string RegDate { get; set; } 
        public bool UsePeriod { get; set; } 
        public string LimitTimeStart { get; set; } 
        public string LimitTimeEnd { get; set; } 
        /// <summary>
        /// First reward slot; the slot 2 and slot 3 members below follow the same layout, and any
        /// of them whose column is NULL stays at 0 or false.
        /// </summary>
        public Ref_RewardType RewType1; 
        public int RewStatusValue1 { get; set; } 
        public int RewItemId1 { get; set; } 
        public int RewItemCnt1 { get; set; } 
        public int RewGfNpcId1 { get; set; } 
        public int RewGfValue1 { get; set; } 
        public int RewZoneId1 { get; set; } 
        public int RewItemId1_Male { get; set; } 
        public bool IsGenderCheck1 { get; set; } 
        public Ref_RewardType RewType2; 
        public int RewStatusValue2 { get; set; } 
        public int RewItemId2 { get; set; } 
        public int RewItemCnt2 { get; set; } 
        public int RewGfNpcId2 { get; set; } 
        public int RewGfValue2 { get; set; } 
        public int RewZoneId2 { get; set; } 
        public int RewItemId2_Male { get; set; } 
        public bool IsGenderCheck2 { get; set; } 
        public Ref_RewardType RewType3; 
        public int RewStatusValue3 { get; set; } 
        public int RewItemId3 { get; set; } 
        public int RewItemCnt3 { get; set; } 
        public int RewGfNpcId3 { get; set; } 
        public int RewGfValue3 { get; set; } 
        public int RewZoneId3 { get; set; } 
        public int RewItemId3_Male { get; set; } 
        public bool IsGenderCheck3 { get; set; } 
        public string RewNpcAnim { get; set; } 
        public string RewDesc_Kor { get; set; } 
        public string RewDesc_Eng { get; set; } 
        public string RewDesc_Jpn { get; set; } 
        /// <summary>
        /// Picks the title for the current language; any language other than the three handled
        /// falls back to the English text. Because Create replaces NULL strings with empty ones,
        /// this returns an empty string rather than null for loaded rows.
        /// </summary>
        public string QuestTitle
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return this.QuestTitle_Kor;
                    case RsLanguage.eDefine._Eng: return this.QuestTitle_Eng;
                    case RsLanguage.eDefine._Jpn: return this.QuestTitle_Jpn;
                    default: return this.QuestTitle_Eng;
                }
            }
        }        
        /// <summary>
        /// Same language selection and English fallback as QuestTitle, applied to the NPC script
        /// text.
        /// </summary>
        public string QuestNpcScript
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return this.QuestNpcScript_Kor;
                    case RsLanguage.eDefine._Eng: return this.QuestNpcScript_Eng;
                    case RsLanguage.eDefine._Jpn: return this.QuestNpcScript_Jpn;
                    default: return this.QuestNpcScript_Eng;
                }
            }
        }        
        /// <summary>
        /// Same language selection and English fallback as QuestTitle, applied to the reward
        /// description.
        /// </summary>
        public string RewDesc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return this.RewDesc_Kor;
                    case RsLanguage.eDefine._Eng: return this.RewDesc_Eng;
                    case RsLanguage.eDefine._Jpn: return this.RewDesc_Jpn;
                    default: return this.RewDesc_Eng;
                }
            }
        }        
        /// <summary>
        /// Summarises only the id and the Korean and English titles; for example id 5 yields
        /// "DBC_QuestInfoTable[QuestId=5, QuestTitle_Kor=&lt;kor&gt;, QuestTitle_Eng=&lt;eng&gt;]",
        /// and a null title leaves nothing after its equals sign.
        /// </summary>
        public override string ToString()
        {
            string s = "DBC_QuestInfoTable[";
            s += "QuestId=";
            s += QuestId.ToString();
            s += ", ";
            s += "QuestTitle_Kor=";
            if (this.QuestTitle_Kor != null)
            {
                s += QuestTitle_Kor;
            }
            s += ", ";
            s += "QuestTitle_Eng=";
            if (this.QuestTitle_Eng != null)
            {
                s += QuestTitle_Eng;
            }
            s += "]";
            return s;
        }


        /// <summary>
        /// Records that a database lookup was attempted, not that it succeeded.
        /// </summary>
        static bool ms_InitDB = false;
        /// <summary>
        /// Shared by every lookup; stays null if the manager had no database under the table name.
        /// </summary>
        static RsSqliteDB ms_DB = null;
        protected static void InitDB()
        {
            // The flag is set even when GetDB returns null, so a failed lookup is not retried
            // until Clear resets it; callers must test ms_DB afterwards instead of assuming it is
            // set.
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_QuestInfoTable._QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_QuestInfoTable:InitDB Failed!!!");
                }
            }
        }

        // 1：N

        // 리스트
        static List<DBC_QuestInfoTable> ms_CashedList = null;
        // Key key_QuestId 로 묶임
        static Dictionary<int, List<DBC_QuestInfoTable>> ms_CashedDic = null;


        // 특정
        public static DBC_QuestInfoTable GetData(int key_QuestId, bool IsOutputLog = true)
        {
            // A null list means no database was available and an empty list means no row has this
            // id; both are logged here when IsOutputLog is true. When several rows share the id,
            // only the first is returned and the rest are reachable through GetAll(int).
            List<DBC_QuestInfoTable> list = GetAll(key_QuestId);
            if ((list != null) && (list.Count > 0))
            {
                return list[0];
            }
            else if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestInfoTable::GetData(QuestId={0})  Failed!!!", key_QuestId));
            }
            return null;
        }


        // 1:N 탐색
        public static List<DBC_QuestInfoTable> GetAll(int key_QuestId)
        {
            // Created lazily so that per-key lookups work even if GetAll() has never run.
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_QuestInfoTable>>();
            }

            // A miss queries once and caches the result even when it is empty, so an id with no
            // rows keeps an empty list and is not queried again until Clear.
            if (ms_CashedDic.ContainsKey(key_QuestId) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // For key 1203 the condition text is "QuestId=1203"; the key is an int, so the
                    // formatted text is only digits and an optional minus sign.
                    string _query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", DBC_QuestInfoTable._KeyName, key_QuestId));
                    var list = ConvertToList(ms_DB.Execute(_query));
                    ms_CashedDic.Add(key_QuestId, list);
                    return list;
                }
            }
            else
            {
                // Returns the cached list instance itself, so changes made by a caller are seen by
                // every later lookup of the same id.
                return ms_CashedDic[key_QuestId];
            }
            // Reached only when no database handle exists; nothing is cached, and since InitDB
            // will not retry, each later call logs and returns null here until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestInfoTable::GetAll(QuestId={0})  Failed!!!", key_QuestId));
            return null;
        }


        //--------------------------------------------------------
        public static List<DBC_QuestInfoTable> GetAll()
        {
            // The full load runs at most once between Clear calls; later calls return the same
            // list instance.
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string _query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(_query));
                    // Replaces the dictionary, dropping entries cached by earlier per-key lookups,
                    // and rebuilds it from the full list. Rows sharing an id go into one list in
                    // query order; for rows with ids 7, 7 and 9 the result is 7 mapped to two rows
                    // and 9 mapped to one.
                    ms_CashedDic = new Dictionary<int, List<DBC_QuestInfoTable>>();
                    for (int _i = 0; _i < ms_CashedList.Count; ++_i)
                    {
                        var _item = ms_CashedList[_i];
                        if (_item != null)
                        {
                            if (ms_CashedDic.ContainsKey(_item.QuestId) == false)
                            {
                                ms_CashedDic.Add(_item.QuestId, new List<DBC_QuestInfoTable>());
                            }
                            ms_CashedDic[_item.QuestId].Add(_item);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Like the per-key path, reached only without a database; it returns null and leaves
            // ms_CashedList null, so the next call tries again.
            RsSqliteDBMgr.Instance.Log("DBC_QuestInfoTable::GetAll()");
            return null;
        }


        //--------------------------------------------------------
        static DBC_QuestInfoTable ConvertTo(System.Data.IDataReader dataReader)
        {
            // A null reader yields null without logging, unlike the no-row case below.
            if (dataReader == null)
                return null;

            // The reader is disposed on every path once this block exits, so the caller must not
            // use it afterwards; only the first row is read.
            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log("DBC_QuestInfoTable::ConvertTo    Failed !!!");
                    return null;
                }
            }
        }

        static List<DBC_QuestInfoTable> ConvertToList(System.Data.IDataReader dataReader)
        {
            // A null reader gives an empty list rather than null, which the GetAll paths then
            // cache like any other result.
            List<DBC_QuestInfoTable> list = new List<DBC_QuestInfoTable>();
            if (dataReader == null)
                return list;

            // Reads every remaining row, then disposes the reader, so the caller hands over
            // ownership of it.
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    list.Add(Create(dataReader));
                }
            }
            return list;
        }


        static DBC_QuestInfoTable Create(System.Data.IDataReader dataReader)
        {
            // Expects the reader already positioned on a row whose columns follow _ColumnNames.
            // NULL string columns become empty strings, while NULL numeric, bool and enum columns
            // are skipped and keep their defaults of 0, false or the enum's zero value.
            DBC_QuestInfoTable data = new global::ZenteDex.GameData.DBC_QuestInfoTable();
			if (!dataReader.IsDBNull(0))
            {
                data.QuestId = dataReader.GetInt32(0);
            }
			if (dataReader.IsDBNull(1))
            {
                data.QuestTitle_Kor = string.Empty;
            }
            else
            {
                data.QuestTitle_Kor = dataReader.GetString(1);
            }
			if (dataReader.IsDBNull(2))
            {
                data.QuestTitle_Eng = string.Empty;
            }
            else
            {
                data.QuestTitle_Eng = dataReader.GetString(2);
            }
			if (dataReader.IsDBNull(3))
            {
                data.QuestTitle_Jpn = string.Empty;
            }
            else
            {
                data.QuestTitle_Jpn = dataReader.GetString(3);
            }
			if (!dataReader.IsDBNull(4))
            {
                // The stored int is cast to the enum unchecked, as with the three reward type
                // columns later.
                data.QuestType = (Type_QuestType)dataReader.GetInt32(4);
            }
			if (!dataReader.IsDBNull(5))
            {
                data.ReqQuestId = dataReader.GetInt32(5);
            }
			if (!dataReader.IsDBNull(6))
            {
                data.ReqMinLv = dataReader.GetInt32(6);
            }
			if (!dataReader.IsDBNull(7))
            {
                data.ReqMaxLv = dataReader.GetInt32(7);
            }
			if (!dataReader.IsDBNull(8))
            {
                data.ReqNpcId = dataReader.GetInt32(8);
            }
			if (dataReader.IsDBNull(9))
            {
                data.ReqNpcAnim = string.Empty;
            }
            else
            {
                data.ReqNpcAnim = dataReader.GetString(9);
            }
			if (!dataReader.IsDBNull(10))
            {
                data.ReqNpcGFMinLv = dataReader.GetInt32(10);
            }
			if (!dataReader.IsDBNull(11))
            {
                data.ReqNpcGFMaxLv = dataReader.GetInt32(11);
            }
			if (dataReader.IsDBNull(12))
            {
                data.QuestNpcScript_Kor = string.Empty;
            }
            else
            {
                data.QuestNpcScript_Kor = dataReader.GetString(12);
            }
			if (dataReader.IsDBNull(13))
            {
                data.QuestNpcScript_Eng = string.Empty;
            }
            else
            {
                data.QuestNpcScript_Eng = dataReader.GetString(13);
            }
			if (dataReader.IsDBNull(14))
            {
                data.QuestNpcScript_Jpn = string.Empty;
            }
            else
            {
                data.QuestNpcScript_Jpn = dataReader.GetString(14);
            }
			// Boolean columns read through GetBoolean; how the stored value converts to bool is
			// left to the data provider.
			if (!dataReader.IsDBNull(15))
            {
                data.IsVisitNpc = dataReader.GetBoolean(15);
            }
			if (!dataReader.IsDBNull(16))
            {
                data.QuestGroupId = dataReader.GetInt32(16);
            }
			if (!dataReader.IsDBNull(17))
            {
                data.IsTestData = dataReader.GetBoolean(17);
            }
			// Date and time columns are kept as raw text; nothing here parses them.
			if (dataReader.IsDBNull(18))
            {
                data.RegDate = string.Empty;
            }
            else
            {
                data.RegDate = dataReader.GetString(18);
            }
			if (!dataReader.IsDBNull(19))
            {
                data.UsePeriod = dataReader.GetBoolean(19);
            }
			if (dataReader.IsDBNull(20))
            {
                data.LimitTimeStart = string.Empty;
            }
            else
            {
                data.LimitTimeStart = dataReader.GetString(20);
            }
			if (dataReader.IsDBNull(21))
            {
                data.LimitTimeEnd = string.Empty;
            }
            else
            {
                data.LimitTimeEnd = dataReader.GetString(21);
            }
			if (!dataReader.IsDBNull(22))
            {
                data.RewType1 = (Ref_RewardType)dataReader.GetInt32(22);
            }
			if (!dataReader.IsDBNull(23))
            {
                data.RewStatusValue1 = dataReader.GetInt32(23);
            }
			if (!dataReader.IsDBNull(24))
            {
                data.RewItemId1 = dataReader.GetInt32(24);
            }
			if (!dataReader.IsDBNull(25))
            {
                data.RewItemCnt1 = dataReader.GetInt32(25);
            }
			if (!dataReader.IsDBNull(26))
            {
                data.RewGfNpcId1 = dataReader.GetInt32(26);
            }
			if (!dataReader.IsDBNull(27))
            {
                data.RewGfValue1 = dataReader.GetInt32(27);
            }
			if (!dataReader.IsDBNull(28))
            {
                data.RewZoneId1 = dataReader.GetInt32(28);
            }
			if (!dataReader.IsDBNull(29))
            {
                data.RewItemId1_Male = dataReader.GetInt32(29);
            }
			if (!dataReader.IsDBNull(30))
            {
                data.IsGenderCheck1 = dataReader.GetBoolean(30);
            }
			if (!dataReader.IsDBNull(31))
            {
                data.RewType2 = (Ref_RewardType)dataReader.GetInt32(31);
            }
			if (!dataReader.IsDBNull(32))
            {
                data.RewStatusValue2 = dataReader.GetInt32(32);
            }
			if (!dataReader.IsDBNull(33))
            {
                data.RewItemId2 = dataReader.GetInt32(33);
            }
			if (!dataReader.IsDBNull(34))
            {
                data.RewItemCnt2 = dataReader.GetInt32(34);
            }
			if (!dataReader.IsDBNull(35))
            {
                data.RewGfNpcId2 = dataReader.GetInt32(35);
            }
			if (!dataReader.IsDBNull(36))
            {
                data.RewGfValue2 = dataReader.GetInt32(36);
            }
			if (!dataReader.IsDBNull(37))
            {
                data.RewZoneId2 = dataReader.GetInt32(37);
            }
			if (!dataReader.IsDBNull(38))
            {
                data.RewItemId2_Male = dataReader.GetInt32(38);
            }
			if (!dataReader.IsDBNull(39))
            {
                data.IsGenderCheck2 = dataReader.GetBoolean(39);
            }
			if (!dataReader.IsDBNull(40))
            {
                data.RewType3 = (Ref_RewardType)dataReader.GetInt32(40);
            }
			if (!dataReader.IsDBNull(41))
            {
                data.RewStatusValue3 = dataReader.GetInt32(41);
            }
			if (!dataReader.IsDBNull(42))
            {
                data.RewItemId3 = dataReader.GetInt32(42);
            }
			if (!dataReader.IsDBNull(43))
            {
                data.RewItemCnt3 = dataReader.GetInt32(43);
            }
			if (!dataReader.IsDBNull(44))
            {
                data.RewGfNpcId3 = dataReader.GetInt32(44);
            }
			if (!dataReader.IsDBNull(45))
            {
                data.RewGfValue3 = dataReader.GetInt32(45);
            }
			if (!dataReader.IsDBNull(46))
            {
                data.RewZoneId3 = dataReader.GetInt32(46);
            }
			if (!dataReader.IsDBNull(47))
            {
                data.RewItemId3_Male = dataReader.GetInt32(47);
            }
			if (!dataReader.IsDBNull(48))
            {
                data.IsGenderCheck3 = dataReader.GetBoolean(48);
            }
			// From here on the columns are strings again, so NULL maps to an empty string as for
			// the titles.
			if (dataReader.IsDBNull(49))
            {
                data.RewNpcAnim = string.Empty;
            }
            else
            {
                data.RewNpcAnim = dataReader.GetString(49);
            }
			if (dataReader.IsDBNull(50))
            {
                data.RewDesc_Kor = string.Empty;
            }
            else
            {
                data.RewDesc_Kor = dataReader.GetString(50);
            }
			if (dataReader.IsDBNull(51))
            {
                data.RewDesc_Eng = string.Empty;
            }
            else
            {
                data.RewDesc_Eng = dataReader.GetString(51);
            }
			if (dataReader.IsDBNull(52))
            {
                data.RewDesc_Jpn = string.Empty;
            }
            else
            {
                data.RewDesc_Jpn = dataReader.GetString(52);
            }
			return data;
        }



        /// <summary>
        /// Drops both caches and the database handle and resets the flag, so the next lookup goes
        /// through InitDB and GetDB again. It does not dispose the database in the manager;
        /// LoadByEditor does that separately.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        

        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // With force false, any existing dictionary, even one filled only by per-key lookups,
            // counts as loaded and the bytes are ignored.
            if (force == false && ms_CashedDic != null)
            {
                return;
            }
            // Clearing first makes the following GetAll() fetch a fresh handle for the newly
            // registered database instead of reusing the old one.
            Clear();
            // Removes any earlier registration under the table name before the new bytes are
            // registered.
            RsSqliteDBMgr.Instance.DisposeDB(DBC_QuestInfoTable._QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(DBC_QuestInfoTable._QuotedTableName, bytes))
            {
                // Fills the list and the per-id dictionary while the registered database is still
                // available.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_QuestInfoTable ResisterDB Failed!!!");
            }
            // Runs on both branches, so after a successful load the database is released while the
            // cached list and dictionary stay in memory for later lookups.
            RsSqliteDBMgr.Instance.DisposeDB(DBC_QuestInfoTable._QuotedTableName);
        }
    }
}
