/*
 * Loads rows of the FieldList SQLite table into DBC_FieldList objects and keeps them in static
 * caches keyed by FieldId. A lookup goes GetData → GetAll(int) → InitDB, which fetches this
 * table's database from RsSqliteDBMgr once, then runs a filtered SELECT whose reader ConvertToList
 * turns into objects through Create, one per row. GetAll() reads the whole table at once and
 * rebuilds the per-id dictionary from it. The list, dictionary and database handle are shared
 * static state that lasts until Clear resets it. LoadByEditor registers table bytes with the
 * manager, fills the caches through GetAll() and then disposes the table again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace ZenteDex.GameData
{
    /// <summary>
    /// One row of the FieldList table. Scalar columns become properties, and pipe-separated text
    /// columns become arrays. The arrays start as zero-length arrays, so a NULL list column leaves
    /// an empty array rather than null.
    /// </summary>
    public class DBC_FieldList : DBC_Base
    {
        /// <summary>
        /// Set by InitDB after its first attempt whether or not a database was found, so a failed
        /// lookup is not repeated until Clear sets it back to false.
        /// </summary>
        private static bool ms_InitDB;
        /// <summary>
        /// Database handle for this table as returned by the manager; while it is null both GetAll
        /// methods log and return null.
        /// </summary>
        private static RsSqliteDB ms_DB;
        /// <summary>
        /// Every row of the table in reader order. Only GetAll() fills it, so GetAll(int) lookups
        /// never set it, and while it is null GetAll() queries again.
        /// </summary>
        private static List<DBC_FieldList> ms_CashedList;
        /// <summary>
        /// Rows grouped by FieldId. GetAll(int) adds one entry per requested id, including an empty
        /// list for an id with no rows, while GetAll() replaces the whole dictionary with one built
        /// from all rows.
        /// </summary>
        private static Dictionary<int, List<DBC_FieldList>> ms_CashedDic;

        public int FieldId { get; set; }
        public string Name_Kor { get; set; }
        public string Desc_Kor { get; set; }
        public string Name_Eng { get; set; }
        public string Name_Jpn { get; set; }
        public string Desc_Eng { get; set; }
        public string Desc_Jpn { get; set; }
        public string FieldIcon { get; set; }
        public string FieldMinimapIcon { get; set; }
        public Type_AtlasType FieldAtlasType;
        public string FieldPrefabName { get; set; }
        public Ref_PriceType BuyPriceType;
        public int BuyPriceValue { get; set; }
        /// <summary>
        /// Paired by name with BuyPriceValueListArray. Create parses each from its own column, so
        /// the two lengths follow the data and are not compared.
        /// </summary>
        public Ref_PriceType[] BuyPriceTypeListArray = new Ref_PriceType[0];
        public int[] BuyPriceValueListArray = new int[0];
        public int LimitCnt { get; set; }
        public Ref_OpenType[] OpenTypeArray = new Ref_OpenType[0];
        public int[] OpenValueArray = new int[0];
        public int MaxLv { get; set; }
        /// <summary>
        /// Holds one value per entry of the column's pipe-separated text; for example "10|20|30"
        /// gives {10, 20, 30}.
        /// </summary>
        public int[] MaxDecoPointEachLevelListArray = new int[0];
        public int[] UpgradeMat1ItemIdListArray = new int[0];
        public int[] Upgrademat1ItemCntListArray = new int[0];
        public int[] UpgradeMat2ItemIdListArray = new int[0];
        public int[] Upgrademat2ItemCntListArray = new int[0];
        public Ref_PriceType[] UpgradePriceTypeListArray = new Ref_PriceType[0];
        public int[] UpgradePriceValueArray = new int[0];
        public string AnimName { get; set; }
        public string AnimAttachedSkin { get; set; }
        public int AnimTime { get; set; }
        public int StartX { get; set; }
        public int StartY { get; set; }
        public int EndX { get; set; }
        public int EndY { get; set; }
        public int XminusY_Min { get; set; }
        public int XminusY_Max { get; set; }
        public bool SaveToServer { get; set; }
        public Type_FieldType FieldType;
        public int ReqUserLv { get; set; }
        public int[] ReqMyhomeObjectIdListArray = new int[0];
        public int[] ReqMyhomeObjectCntListArray = new int[0];
        public bool isFirstSquare { get; set; }
        /// <summary>
        /// Split on '|' like the integer lists but kept as text, so a non-NULL empty column yields
        /// one empty string rather than an empty array.
        /// </summary>
        public string[] AssetBundleNameArray = new string[0];
        public string BGMPrefabName { get; set; }
        public int SortIndex { get; set; }
        public bool isShow { get; set; }
        public bool IsTestData { get; set; }

        /// <summary>
        /// Picks the name column for RsLanguage.CurrentLanguage, and any language other than the
        /// three handled falls back to Name_Eng. Create stores NULL columns as string.Empty, so a
        /// missing translation returns an empty string rather than the English name.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return Name_Kor;
                    case RsLanguage.eDefine._Eng:
                        return Name_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return Name_Jpn;
                }
                return Name_Eng;
            }
        }
        /// <summary>
        /// Uses the same language selection and English fallback as Name, applied to the
        /// description columns.
        /// </summary>
        public string Desc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return Desc_Kor;
                    case RsLanguage.eDefine._Eng:
                        return Desc_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return Desc_Jpn;
                }
                return Desc_Eng;
            }
        }
        /// <summary>
        /// Writes only FieldId, Name_Kor and Desc_Kor, and leaves out a null name or description.
        /// An object made with new and never filled therefore prints "DBC_FieldList[FieldId=0,
        /// Name_Kor=, Desc_Kor=]".
        /// </summary>
        public override string ToString()
        {
            string legacysystemsoutputstring = "DBC_FieldList[";

            legacysystemsoutputstring += "FieldId=";
            legacysystemsoutputstring += FieldId.ToString();
            legacysystemsoutputstring += ", ";

            legacysystemsoutputstring += "Name_Kor=";

            if (Name_Kor != null)
            {
                legacysystemsoutputstring += Name_Kor;
            }

            legacysystemsoutputstring += ", ";

            legacysystemsoutputstring += "Desc_Kor=";

            if (Desc_Kor != null)
            {
                legacysystemsoutputstring += Desc_Kor;
            }

            legacysystemsoutputstring += "]";

            return legacysystemsoutputstring;
        }

        /// <summary>
        /// Fetches this table's database from RsSqliteDBMgr on the first call only. Every query
        /// path in GetAll calls it before reading ms_DB.
        /// </summary>
        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                // The flag is set before the null check, so a failed lookup is logged once and is
                // not retried until Clear.
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_FieldList:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first row for the id in the order the query returned them, or null when
        /// there is none or no database. IsOutputLog silences only this method's own message, not
        /// the one GetAll(int) logs when the database is missing.
        /// </summary>
        public static DBC_FieldList GetData(int key_FieldId, bool IsOutputLog = true)
        {
            List<DBC_FieldList> legacysystemslist = GetAll(key_FieldId);

            if (legacysystemslist != null && legacysystemslist.Count > 0)
            {
                return legacysystemslist[0];
            }
            else if (IsOutputLog == true)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldList::GetData(FieldId={0})  Failed!!!", key_FieldId));
            }

            return null;
        }

        /// <summary>
        /// Returns every row whose FieldId equals the key and reads the database only on a cache
        /// miss. Results are cached even when empty, so asking again for an id with no rows returns
        /// the same empty list without a new query. When no database is available nothing is
        /// cached, the failure is logged and null is returned.
        /// </summary>
        public static List<DBC_FieldList> GetAll(int key_FieldId)
        {
            // The dictionary is created lazily here, so this method works before GetAll() has run
            // or without it.
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_FieldList>>();
            }

            if (ms_CashedDic.ContainsKey(key_FieldId) == false)
            {
                InitDB();

                if (ms_DB != null)
                {
                    // The WHERE condition is built from _KeyName and the key; for key 1001 it
                    // reads "FieldId=1001". Because the key is an int, the condition holds only
                    // digits and an optional minus sign.
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_FieldId));
                    List<DBC_FieldList> list = ConvertToList(ms_DB.Execute(query));
                    // Add is used rather than the indexer because the ContainsKey check above
                    // guarantees the key is new.
                    ms_CashedDic.Add(key_FieldId, list);

                    return list;
                }
            }
            else
            {
                // Returns the cached list object itself, so any change a caller makes to it is
                // seen by later callers of this id.
                return ms_CashedDic[key_FieldId];
            }

            // Reached only when the key was not cached and ms_DB is null.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldList::GetAll(FieldId={0})  Failed!!!", key_FieldId));
            return null;
        }
        /// <summary>
        /// Loads the whole table once and returns the cached list on later calls. It also rebuilds
        /// ms_CashedDic from all rows, dropping entries GetAll(int) cached earlier, so afterwards
        /// each id present in the table maps to all of its rows. Ids absent from the table are
        /// still missing from the dictionary, so GetAll(int) will query for them.
        /// </summary>
        public static List<DBC_FieldList> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(query));

                    ms_CashedDic = new Dictionary<int, List<DBC_FieldList>>();

                    // Groups rows by FieldId in reader order. For example, rows with FieldId 5, 7,
                    // 5 give 5 → [first, third] and 7 → [second].
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_FieldList data = ms_CashedList[i];

                        if (data != null)
                        {
                            if (ms_CashedDic.ContainsKey((data.FieldId)) == false)
                            {
                                ms_CashedDic.Add(data.FieldId, new List<DBC_FieldList>());
                            }

                            ms_CashedDic[data.FieldId].Add(data);
                        }
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only when nothing was cached and no database is available. Nothing is
            // stored, so later calls take this path again until Clear lets InitDB look the
            // database up anew.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldList::GetAll()"));
            return null;
        }

        /// <summary>
        /// Reads at most one row and disposes the reader. It returns null with a log when the
        /// reader has no rows, and null without a log for a null reader.
        /// </summary>
        private static DBC_FieldList ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
            {
                return null;
            }
            // The using block disposes the reader passed in, so callers must not use it
            // afterwards.
            using (dataReader)
            {
                if (dataReader.Read() == true)
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldList::ConvertTo    Failed !!!"));
                return null;
            }
        }
        /// <summary>
        /// Turns every row of the reader into an object and disposes the reader. A null reader
        /// gives an empty list, not null, which is why GetAll(int) can cache a miss.
        /// </summary>
        private static List<DBC_FieldList> ConvertToList(IDataReader dataReader)
        {
            List<DBC_FieldList> list = new List<DBC_FieldList>();

            if (dataReader == null)
            {
                return list;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    // Create reads the current row, so it must run only after Read has returned
                    // true.
                    list.Add(Create(dataReader));
                }

                return list;
            }
        }

        /// <summary>
        /// Maps the current row to a new object by column position 0 to 45, following the order of
        /// _ColumnNames. Changing that string without matching these indices would put columns into
        /// the wrong members. NULL text columns become string.Empty, NULL numeric, enum and bool
        /// columns keep their default of 0 or false, and NULL list columns keep the empty arrays
        /// from the field initialisers.
        /// </summary>
        private static DBC_FieldList Create(IDataReader dataReader)
        {
            DBC_FieldList data = new DBC_FieldList();

            if (dataReader.IsDBNull(0) == false)
            {
                // A NULL key leaves FieldId at 0, so GetAll() groups such rows under id 0.
                data.FieldId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1) == true)
            {
                data.Name_Kor = string.Empty;
            }
            else
            {
                data.Name_Kor = dataReader.GetString(1);
            }
            if (dataReader.IsDBNull(2) == true)
            {
                data.Desc_Kor = string.Empty;
            }
            else
            {
                data.Desc_Kor = dataReader.GetString(2);
            }
            if (dataReader.IsDBNull(3) == true)
            {
                data.Name_Eng = string.Empty;
            }
            else
            {
                data.Name_Eng = dataReader.GetString(3);
            }
            if (dataReader.IsDBNull(4) == true)
            {
                data.Name_Jpn = string.Empty;
            }
            else
            {
                data.Name_Jpn = dataReader.GetString(4);
            }
            if (dataReader.IsDBNull(5) == true)
            {
                data.Desc_Eng = string.Empty;
            }
            else
            {
                data.Desc_Eng = dataReader.GetString(5);
            }
            if (dataReader.IsDBNull(6) == true)
            {
                data.Desc_Jpn = string.Empty;
            }
            else
            {
                data.Desc_Jpn = dataReader.GetString(6);
            }
            if (dataReader.IsDBNull(7) == true)
            {
                data.FieldIcon = string.Empty;
            }
            else
            {
                data.FieldIcon = dataReader.GetString(7);
            }
            if (dataReader.IsDBNull(8) == true)
            {
                data.FieldMinimapIcon = string.Empty;
            }
            else
            {
                data.FieldMinimapIcon = dataReader.GetString(8);
            }
            if (dataReader.IsDBNull(9) == false)
            {
                // The integer is cast directly, so a value that matches no named member of the
                // enum is stored unchanged.
                data.FieldAtlasType = (Type_AtlasType)dataReader.GetInt32(9);
            }
            if (dataReader.IsDBNull(10) == true)
            {
                data.FieldPrefabName = string.Empty;
            }
            else
            {
                data.FieldPrefabName = dataReader.GetString(10);
            }
            if (dataReader.IsDBNull(11) == false)
            {
                data.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(11);
            }
            if (dataReader.IsDBNull(12) == false)
            {
                data.BuyPriceValue = dataReader.GetInt32(12);
            }

            // The temporary string exists only for the split. A NULL column leaves
            // BuyPriceTypeListArray as its empty initial array.
            string buyPriceTypeListTempString = string.Empty;

            if (dataReader.IsDBNull(13) == true)
            {
                buyPriceTypeListTempString = string.Empty;
            }
            else
            {
                buyPriceTypeListTempString = dataReader.GetString(13);

                // Each '|'-separated part goes through int.Parse and is cast to Ref_PriceType, so
                // "1|2" gives two entries. A non-NULL empty string splits into one empty part, and
                // int.Parse throws FormatException on it as on any non-numeric part. The exception
                // leaves Create and ConvertToList, so none of the query's rows are returned.
                string[] buyPriceTypeListTempStringParse = buyPriceTypeListTempString.Split('|');

                int buyPriceTypeListTempStringParseLength = buyPriceTypeListTempStringParse.Length;

                data.BuyPriceTypeListArray = new Ref_PriceType[buyPriceTypeListTempStringParseLength];

                for (int i = 0; i < buyPriceTypeListTempStringParseLength; ++i)
                {
                    data.BuyPriceTypeListArray[i] = (Ref_PriceType)int.Parse(buyPriceTypeListTempStringParse[i]);
                }
            }

            string buyPriceValueListTempString = string.Empty;

            if (dataReader.IsDBNull(14) == true)
            {
                buyPriceValueListTempString = string.Empty;
            }
            else
            {
                buyPriceValueListTempString = dataReader.GetString(14);

                // Uses the same split and parse as column 13; for example "100|250" gives {100,
                // 250}. Matching these values to the price types by index relies on both columns
                // holding the same count.
                string[] buyPriceValueListTempStringParse = buyPriceValueListTempString.Split('|');

                int buyPriceValueListTempStringParseLength = buyPriceValueListTempStringParse.Length;

                data.BuyPriceValueListArray = new int[buyPriceValueListTempStringParseLength];

                for (int i = 0; i < buyPriceValueListTempStringParseLength; ++i)
                {
                    data.BuyPriceValueListArray[i] = int.Parse(buyPriceValueListTempStringParse[i]);
                }
            }
            if (dataReader.IsDBNull(15) == false)
            {
                data.LimitCnt = dataReader.GetInt32(15);
            }

            string openTypeTempString = string.Empty;

            if (dataReader.IsDBNull(16) == true)
            {
                openTypeTempString = string.Empty;
            }
            else
            {
                openTypeTempString = dataReader.GetString(16);

                // Uses the same split and parse, cast to Ref_OpenType. It lines up with
                // OpenValueArray from column 17 only through the data.
                string[] openTypeTempStringParse = openTypeTempString.Split('|');

                int openTypeTempStringParseLength = openTypeTempStringParse.Length;

                data.OpenTypeArray = new Ref_OpenType[openTypeTempStringParseLength];

                for (int i = 0; i < openTypeTempStringParseLength; ++i)
                {
                    data.OpenTypeArray[i] = (Ref_OpenType)int.Parse(openTypeTempStringParse[i]);
                }
            }

            string OpenValueTempString = string.Empty;

            if (dataReader.IsDBNull(17) == true)
            {
                OpenValueTempString = string.Empty;
            }
            else
            {
                OpenValueTempString = dataReader.GetString(17);

                string[] OpenValueTempStringParse = OpenValueTempString.Split('|');

                int OpenValueTempStringParseLength = OpenValueTempStringParse.Length;

                data.OpenValueArray = new int[OpenValueTempStringParseLength];

                for (int i = 0; i < OpenValueTempStringParseLength; ++i)
                {
                    data.OpenValueArray[i] = int.Parse(OpenValueTempStringParse[i]);
                }
            }
            if (dataReader.IsDBNull(18) == false)
            {
                data.MaxLv = dataReader.GetInt32(18);
            }

            string maxDecoPointEachLevelListTempString = string.Empty;

            if (dataReader.IsDBNull(19) == true)
            {
                maxDecoPointEachLevelListTempString = string.Empty;
            }
            else
            {
                maxDecoPointEachLevelListTempString = dataReader.GetString(19);

                // List columns 19 to 25 follow the same split and parse. int.Parse also throws
                // OverflowException for a part outside the int range.
                string[] maxDecoPointEachLevelListTempStringParse = maxDecoPointEachLevelListTempString.Split('|');

                int maxDecoPointEachLevelListTempStringParseLength = maxDecoPointEachLevelListTempStringParse.Length;

                data.MaxDecoPointEachLevelListArray = new int[maxDecoPointEachLevelListTempStringParseLength];

                for (int i = 0; i < maxDecoPointEachLevelListTempStringParseLength; ++i)
                {
                    data.MaxDecoPointEachLevelListArray[i] = int.Parse(maxDecoPointEachLevelListTempStringParse[i]);
                }
            }

            string upgradeMat1ItemIdListTempString = string.Empty;

            if (dataReader.IsDBNull(20) == true)
            {
                upgradeMat1ItemIdListTempString = string.Empty;
            }
            else
            {
                upgradeMat1ItemIdListTempString = dataReader.GetString(20);

                // Item ids from column 20 and counts from column 21 are parsed separately, like
                // the second material's columns 22 and 23, so pairing id with count relies on
                // equal lengths in the data.
                string[] upgradeMat1ItemIdListTempStringParse = upgradeMat1ItemIdListTempString.Split('|');

                int upgradeMat1ItemIdListTempStringParseLength = upgradeMat1ItemIdListTempStringParse.Length;

                data.UpgradeMat1ItemIdListArray = new int[upgradeMat1ItemIdListTempStringParseLength];

                for (int i = 0; i < upgradeMat1ItemIdListTempStringParseLength; ++i)
                {
                    data.UpgradeMat1ItemIdListArray[i] = int.Parse(upgradeMat1ItemIdListTempStringParse[i]);
                }
            }

            string upgradeMat1ItemCntListTempString = string.Empty;

            if (dataReader.IsDBNull(21) == true)
            {
                upgradeMat1ItemCntListTempString = string.Empty;
            }
            else
            {
                upgradeMat1ItemCntListTempString = dataReader.GetString(21);

                string[] upgradeMat1ItemCntListTempStringParse = upgradeMat1ItemCntListTempString.Split('|');

                int upgradeMat1ItemCntListTempStringParseLength = upgradeMat1ItemCntListTempStringParse.Length;

                data.Upgrademat1ItemCntListArray = new int[upgradeMat1ItemCntListTempStringParseLength];

                for (int i = 0; i < upgradeMat1ItemCntListTempStringParseLength; ++i)
                {
                    data.Upgrademat1ItemCntListArray[i] = int.Parse(upgradeMat1ItemCntListTempStringParse[i]);
                }
            }

            string upgradeMat2ItemIdListTempString = string.Empty;

            if (dataReader.IsDBNull(22) == true)
            {
                upgradeMat2ItemIdListTempString = string.Empty;
            }
            else
            {
                upgradeMat2ItemIdListTempString = dataReader.GetString(22);

                string[] upgradeMat2ItemIdListTempStringParse = upgradeMat2ItemIdListTempString.Split('|');

                int upgradeMat2ItemIdListTempStringParseLength = upgradeMat2ItemIdListTempStringParse.Length;

                data.UpgradeMat2ItemIdListArray = new int[upgradeMat2ItemIdListTempStringParseLength];

                for (int i = 0; i < upgradeMat2ItemIdListTempStringParseLength; ++i)
                {
                    data.UpgradeMat2ItemIdListArray[i] = int.Parse(upgradeMat2ItemIdListTempStringParse[i]);
                }
            }

            string upgradeMat2ItemCntListTempString = string.Empty;

            if (dataReader.IsDBNull(23) == true)
            {
                upgradeMat2ItemCntListTempString = string.Empty;
            }
            else
            {
                upgradeMat2ItemCntListTempString = dataReader.GetString(23);

                string[] upgradeMat2ItemCntListTempStringParse = upgradeMat2ItemCntListTempString.Split('|');

                int upgradeMat2ItemCntListTempStringParseLength = upgradeMat2ItemCntListTempStringParse.Length;

                data.Upgrademat2ItemCntListArray = new int[upgradeMat2ItemCntListTempStringParseLength];

                for (int i = 0; i < upgradeMat2ItemCntListTempStringParseLength; ++i)
                {
                    data.Upgrademat2ItemCntListArray[i] = int.Parse(upgradeMat2ItemCntListTempStringParse[i]);
                }
            }

            string UpgradePriceTypeListTempString = string.Empty;

            if (dataReader.IsDBNull(24) == true)
            {
                UpgradePriceTypeListTempString = string.Empty;
            }
            else
            {
                UpgradePriceTypeListTempString = dataReader.GetString(24);

                string[] UpgradePriceTypeListTempStringParse = UpgradePriceTypeListTempString.Split('|');

                int UpgradePriceTypeListTempStringParseLength = UpgradePriceTypeListTempStringParse.Length;

                // Entries are cast to Ref_PriceType like the buy price types, with no check on the
                // enum's range.
                data.UpgradePriceTypeListArray = new Ref_PriceType[UpgradePriceTypeListTempStringParseLength];

                for (int i = 0; i < UpgradePriceTypeListTempStringParseLength; ++i)
                {
                    data.UpgradePriceTypeListArray[i] = (Ref_PriceType)int.Parse(UpgradePriceTypeListTempStringParse[i]);
                }
            }

            string upgradePriceValueListTempString = string.Empty;

            if (dataReader.IsDBNull(25) == true)
            {
                upgradePriceValueListTempString = string.Empty;
            }
            else
            {
                upgradePriceValueListTempString = dataReader.GetString(25);

                string[] upgradePriceValueListTempStringParse = upgradePriceValueListTempString.Split('|');

                int upgradePriceValueListTempStringParseLength = upgradePriceValueListTempStringParse.Length;

                data.UpgradePriceValueArray = new int[upgradePriceValueListTempStringParseLength];

                for (int i = 0; i < upgradePriceValueListTempStringParseLength; ++i)
                {
                    data.UpgradePriceValueArray[i] = int.Parse(upgradePriceValueListTempStringParse[i]);
                }
            }
            if (dataReader.IsDBNull(26) == true)
            {
                data.AnimName = string.Empty;
            }
            else
            {
                data.AnimName = dataReader.GetString(26);
            }
            if (dataReader.IsDBNull(27) == true)
            {
                data.AnimAttachedSkin = string.Empty;
            }
            else
            {
                data.AnimAttachedSkin = dataReader.GetString(27);
            }
            if (dataReader.IsDBNull(28) == false)
            {
                data.AnimTime = dataReader.GetInt32(28);
            }
            if (dataReader.IsDBNull(29) == false)
            {
                data.StartX = dataReader.GetInt32(29);
            }
            if (dataReader.IsDBNull(30) == false)
            {
                data.StartY = dataReader.GetInt32(30);
            }
            if (dataReader.IsDBNull(31) == false)
            {
                data.EndX = dataReader.GetInt32(31);
            }
            if (dataReader.IsDBNull(32) == false)
            {
                data.EndY = dataReader.GetInt32(32);
            }
            if (dataReader.IsDBNull(33) == false)
            {
                data.XminusY_Min = dataReader.GetInt32(33);
            }
            if (dataReader.IsDBNull(34) == false)
            {
                data.XminusY_Max = dataReader.GetInt32(34);
            }
            if (dataReader.IsDBNull(35) == false)
            {
                data.SaveToServer = dataReader.GetBoolean(35);
            }
            if (dataReader.IsDBNull(36) == false)
            {
                data.FieldType = (Type_FieldType)dataReader.GetInt32(36);
            }
            if (dataReader.IsDBNull(37) == false)
            {
                data.ReqUserLv = dataReader.GetInt32(37);
            }

            string reqMyhomeObjectIdListTempString = string.Empty;

            if (dataReader.IsDBNull(38) == true)
            {
                reqMyhomeObjectIdListTempString = string.Empty;
            }
            else
            {
                reqMyhomeObjectIdListTempString = dataReader.GetString(38);

                // Columns 38 and 39 follow the same split and parse into plain int arrays.
                string[] reqMyhomeObjectIdListTempStringParse = reqMyhomeObjectIdListTempString.Split('|');

                int reqMyhomeObjectIdListTempStringParseLength = reqMyhomeObjectIdListTempStringParse.Length;

                data.ReqMyhomeObjectIdListArray = new int[reqMyhomeObjectIdListTempStringParseLength];

                for (int i = 0; i < reqMyhomeObjectIdListTempStringParseLength; ++i)
                {
                    data.ReqMyhomeObjectIdListArray[i] = int.Parse(reqMyhomeObjectIdListTempStringParse[i]);
                }
            }

            string reqMyhomeObjectCntListTempString = string.Empty;

            if (dataReader.IsDBNull(39) == true)
            {
                reqMyhomeObjectCntListTempString = string.Empty;
            }
            else
            {
                reqMyhomeObjectCntListTempString = dataReader.GetString(39);

                string[] reqMyhomeObjectCntListTempStringParse = reqMyhomeObjectCntListTempString.Split('|');

                int reqMyhomeObjectCntListTempStringParseLength = reqMyhomeObjectCntListTempStringParse.Length;

                data.ReqMyhomeObjectCntListArray = new int[reqMyhomeObjectCntListTempStringParseLength];

                for (int i = 0; i < reqMyhomeObjectCntListTempStringParseLength; ++i)
                {
                    data.ReqMyhomeObjectCntListArray[i] = int.Parse(reqMyhomeObjectCntListTempStringParse[i]);
                }
            }
            if (dataReader.IsDBNull(40) == false)
            {
                data.isFirstSquare = dataReader.GetBoolean(40);
            }

            string assetBundleNameArrayTempString = string.Empty;

            if (dataReader.IsDBNull(41) == true)
            {
                assetBundleNameArrayTempString = string.Empty;
            }
            else
            {
                assetBundleNameArrayTempString = dataReader.GetString(41);

                // Column 41 is split but not parsed: "a|b" gives {"a", "b"}, and a non-NULL empty
                // string gives {""}.
                string[] assetBundleNameArrayTempStringParse = assetBundleNameArrayTempString.Split('|');

                int assetBundleNameArrayTempStringParseLength = assetBundleNameArrayTempStringParse.Length;

                data.AssetBundleNameArray = new string[assetBundleNameArrayTempStringParseLength];

                for (int i = 0; i < assetBundleNameArrayTempStringParseLength; ++i)
                {
                    data.AssetBundleNameArray[i] = assetBundleNameArrayTempStringParse[i];
                }
            }
            if (dataReader.IsDBNull(42) == true)
            {
                data.BGMPrefabName = string.Empty;
            }
            else
            {
                data.BGMPrefabName = dataReader.GetString(42);
            }
            if (dataReader.IsDBNull(43) == false)
            {
                data.SortIndex = dataReader.GetInt32(43);
            }
            if (dataReader.IsDBNull(44) == false)
            {
                data.isShow = dataReader.GetBoolean(44);
            }
            if (dataReader.IsDBNull(45) == false)
            {
                data.IsTestData = dataReader.GetBoolean(45);
            }
            return data;
        }

        /// <summary>
        /// Drops both caches and the database handle and rearms InitDB. The next lookup therefore
        /// fetches the database from RsSqliteDBMgr again and re-reads its rows.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// Replaces the table's data with the given bytes and preloads every row. With force false
        /// it does nothing once ms_CashedDic exists, which is already the case after a single
        /// GetAll(int) call, not only after a full load.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force)
            {
                if (ms_CashedDic != null)
                {
                    return;
                }
            }

            // Clear runs first so that GetAll below finds no cache and InitDB looks the database
            // up again.
            Clear();

            // Disposes any database already registered under this table name before the new bytes
            // are registered.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills ms_CashedList and ms_CashedDic while the newly registered database is
                // available.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_FieldList ResisterDB Failed!!!");
            }

            // The table is disposed again after loading, while the rows read by GetAll() stay in
            // the static caches.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        // SQLite Reference
        public static string _ColumnNames = @"FieldId,Name_Kor,Desc_Kor,Name_Eng,Name_Jpn,Desc_Eng,Desc_Jpn,FieldIcon,FieldMinimapIcon,FieldAtlasType,FieldPrefabName,BuyPriceType,BuyPriceValue,BuyPriceTypeList,BuyPriceValueList,LimitCnt,OpenType,OpenValue,MaxLv,MaxDecoPointEachLevelList,UpgradeMat1ItemIdList,Upgrademat1ItemCntList,UpgradeMat2ItemIdList,Upgrademat2ItemCntList,UpgradePriceTypeList,UpgradePriceValue,AnimName,AnimAttachedSkin,AnimTime,StartX,StartY,EndX,EndY,XminusY_Min,XminusY_Max,SaveToServer,FieldType,ReqUserLv,ReqMyhomeObjectIdList,ReqMyhomeObjectCntList,isFirstSquare,AssetBundleName,BGMPrefabName,SortIndex,isShow,IsTestData";
        /// <summary>
        /// Serves both as the name RsSqliteDBMgr keys this database by and as the table named in
        /// the generated SELECT.
        /// </summary>
        public static string _QuotedTableName = "FieldList";
        /// <summary>
        /// Names the column matched against the key in GetAll(int). It is the first column in
        /// _ColumnNames, which Create reads into FieldId.
        /// </summary>
        public static string _KeyName = "FieldId";
    }
}
