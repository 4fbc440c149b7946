/*
 * Loads rows of the BoxData SQLite table into DBC_BoxData objects and keeps them in static caches,
 * so that repeated lookups are served from memory instead of new queries. InitDB fetches the
 * table's database handle once, then the two GetAll overloads build a select statement, run it,
 * and pass the reader through ConvertToList and Create. Create turns each row into an object,
 * splitting pipe-separated text cells into int arrays. GetAll() fills the full row list and
 * rebuilds the per-BoxId dictionary, while GetAll(key) adds one BoxId's rows to that dictionary on
 * demand. Clear resets all of this shared state, and LoadByEditor uses it to load the whole table
 * from supplied bytes into the caches.
 */
namespace ZenteDex.GameData
{
    public class DBC_BoxData : DBC_Base
    {
        #region Table Info
        /// <summary>
        /// Create reads fields by position 0 to 33, in the same order as the names here: three
        /// scalars, seven groups of four list columns, then SelRewItemCnt and two selectable-reward
        /// lists. Reordering or inserting a name without changing Create shifts every later field.
        /// </summary>
        public static string _ColumnNames = "BoxId,BoxType,IsPreview,RanRew1ItemIdList,RanRew1RateList,RanRew1CntList,RanRew1CntRateList,RanRew2ItemIdList,RanRew2RateList,RanRew2CntList,RanRew2CntRateList,RanRew3ItemIdList,RanRew3RateList,RanRew3CntList,RanRew3CntRateList,RanRew4ItemIdList,RanRew4RateList,RanRew4CntList,RanRew4CntRateList,RanRew5ItemIdList,RanRew5RateList,RanRew5CntList,RanRew5CntRateList,RanRew6ItemIdList,RanRew6RateList,RanRew6CntList,RanRew6CntRateList,RanRew7ItemIdList,RanRew7RateList,RanRew7CntList,RanRew7CntRateList,SelRewItemCnt,SelRewItemIdList,SelRewCntList";
        public static string _QuotedTableName = "BoxData";
        /// <summary>
        /// GetAll(key) builds its condition as "BoxId=&lt;key&gt;" from this name, for example
        /// "BoxId=1001".
        /// </summary>
        public static string _KeyName = "BoxId";
        #endregion

        #region Property

        public int BoxId { get; set; }

        public int BoxType { get; set; }

        public bool IsPreview { get; set; }
        /// <summary>
        /// Each list field starts as an empty array, not null, so a NULL cell leaves it at length
        /// 0. Only a non-NULL cell replaces it with a parsed array. The same holds for every array
        /// field below.
        /// </summary>
        public int[] RanRew1ItemIdListArray = new int[0];
        public int[] RanRew1RateListArray = new int[0];
        public int[] RanRew1CntListArray = new int[0];
        public int[] RanRew1CntRateListArray = new int[0];
        public int[] RanRew2ItemIdListArray = new int[0];
        public int[] RanRew2RateListArray = new int[0];
        public int[] RanRew2CntListArray = new int[0];
        public int[] RanRew2CntRateListArray = new int[0];
        public int[] RanRew3ItemIdListArray = new int[0];
        public int[] RanRew3RateListArray = new int[0];
        public int[] RanRew3CntListArray = new int[0];
        public int[] RanRew3CntRateListArray = new int[0];
        public int[] RanRew4ItemIdListArray = new int[0];
        public int[] RanRew4RateListArray = new int[0];
        public int[] RanRew4CntListArray = new int[0];
        public int[] RanRew4CntRateListArray = new int[0];
        public int[] RanRew5ItemIdListArray = new int[0];
        public int[] RanRew5RateListArray = new int[0];
        public int[] RanRew5CntListArray = new int[0];
        public int[] RanRew5CntRateListArray = new int[0];
        public int[] RanRew6ItemIdListArray = new int[0];
        public int[] RanRew6RateListArray = new int[0];
        public int[] RanRew6CntListArray = new int[0];
        public int[] RanRew6CntRateListArray = new int[0];
        public int[] RanRew7ItemIdListArray = new int[0];
        public int[] RanRew7RateListArray = new int[0];
        public int[] RanRew7CntListArray = new int[0];
        public int[] RanRew7CntRateListArray = new int[0];

        /// <summary>
        /// Read from ordinal 31. It stays 0 when the cell is NULL.
        /// </summary>
        public int SelRewItemCnt { get; set; }
        public int[] SelRewItemIdListArray = new int[0];
        public int[] SelRewCntListArray = new int[0];
        #endregion

        #region Utils

        /// <summary>
        /// Only the three scalar fields are printed and the arrays are left out, for example
        /// "DBC_BoxData[BoxId=5, BoxType=1, IsPreview=True]".
        /// </summary>
        public override string ToString()
        {
            string _ToString_helpVariable;
            _ToString_helpVariable = "DBC_BoxData[";
            _ToString_helpVariable += "BoxId=";
            _ToString_helpVariable += BoxId.ToString();
            _ToString_helpVariable += ", ";
            _ToString_helpVariable += "BoxType=";
            _ToString_helpVariable += BoxType.ToString();
            _ToString_helpVariable += ", ";
            _ToString_helpVariable += "IsPreview=";
            _ToString_helpVariable += IsPreview.ToString();
            _ToString_helpVariable += "]";
            return _ToString_helpVariable;
        }


        /// <summary>
        /// Both fields are static and shared by every caller of this class, so one handle serves
        /// all lookups until Clear resets them.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;

        /// <summary>
        /// ms_InitDB is set to true even when GetDB returns null. A failed lookup is therefore not
        /// retried on later calls, and every query path sees ms_DB as null and logs until Clear
        /// resets the flag.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_BoxData:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first cached row for the key, or null when there is none. If a BoxId has two
        /// rows, only the one that came first from the query is returned. When GetAll itself fails
        /// it has already logged, so with IsOutputLog true a second message follows.
        /// </summary>
        public static DBC_BoxData GetData(int key_BoxId, bool IsOutputLog = true)
        {
            System.Collections.Generic.List<DBC_BoxData> data = GetAll(key_BoxId);
            if (data != null && data.Count > 0)
            {
                return data[0];
            }
            else if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_BoxData::GetData(BoxId={0})  Failed!!!", key_BoxId));
            }
            return null;
        }


        /// <summary>
        /// ms_CashedList holds every row from a full-table load. ms_CashedDic maps each BoxId to
        /// its list of rows, because a key lookup can return more than one row.
        /// </summary>
        static System.Collections.Generic.List<DBC_BoxData> ms_CashedList = null;
        static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_BoxData>> ms_CashedDic = null;

        /// <summary>
        /// The first call for a key runs a query and caches the result, even an empty list. Later
        /// calls for that key, including keys with no rows, return the cached list without querying
        /// again until Clear. Only a missing database handle yields null, and that case is not
        /// cached.
        /// </summary>
        public static System.Collections.Generic.List<DBC_BoxData> GetAll(int key_BoxId)
        {
            if (ms_CashedDic == null)
            {
                // The dictionary is created lazily here because it may be absent either at startup
                // or after Clear.
                ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_BoxData>>();
            }
            if (!ms_CashedDic.ContainsKey(key_BoxId))
            {
                InitDB();
                if (ms_DB != null)
                {
                    // The condition is built with string.Format and the int key, for example
                    // "BoxId=1001" for key 1001.
                    string _SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_BoxId));
                    // ConvertToList returns an empty list for a null reader, so what gets cached
                    // here is never null.
                    var _CashedList = ConvertToList(ms_DB.Execute(_SelectStatement));
                    ms_CashedDic.Add(key_BoxId, _CashedList);
                    return _CashedList;
                }
            }
            else
            {
                return ms_CashedDic[key_BoxId];
            }
            // Reached only when ms_DB is null after InitDB.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_BoxData::GetAll(BoxId={0})  Failed!!!", key_BoxId));
            return null;
        }

        /// <summary>
        /// Loads the whole table once and serves the same list instance afterwards. Callers share
        /// that list, so changes they make to it are visible to every later caller.
        /// </summary>
        public static System.Collections.Generic.List<DBC_BoxData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string _SelectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(_SelectStatement));

                    // A new dictionary replaces any per-key entries that GetAll(key) cached
                    // earlier, so both caches hold the same objects from this single query. Rows
                    // with the same BoxId end up together in one list, in query order.
                    ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_BoxData>>();
                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        var _Data = ms_CashedList[i];
                        if (_Data != null)
                        {
                            if (!ms_CashedDic.ContainsKey(_Data.BoxId))
                            {
                                ms_CashedDic.Add(_Data.BoxId, new System.Collections.Generic.List<DBC_BoxData>());
                            }
                            ms_CashedDic[_Data.BoxId].Add(_Data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Reached only when ms_DB is null after InitDB. The cache stays null, so the next call
            // tries again, but InitDB will not ask for the handle again until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_BoxData::GetAll()"));
            return null;
        }

        /// <summary>
        /// Turns only the first row into an object and disposes the reader. It returns null, with a
        /// log entry, when the reader yields no rows, and returns null without logging when the
        /// reader is null.
        /// </summary>
        private static DBC_BoxData ConvertTo(System.Data.IDataReader dataReader)
        {
            if (dataReader == null)
            {
                return null;
            }

            // The using block disposes the reader on every return path, so the caller must not use
            // it afterwards.
            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_BoxData::ConvertTo    Failed !!!"));
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads every row in order and disposes the reader when done. A null reader gives an empty
        /// list, which GetAll(key) then caches like a real empty result.
        /// </summary>
        private static System.Collections.Generic.List<DBC_BoxData> ConvertToList(System.Data.IDataReader dataReader)
        {
            System.Collections.Generic.List<DBC_BoxData> list = new System.Collections.Generic.List<DBC_BoxData>();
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
        /// Builds one object from the reader's current row, so the caller must have already called
        /// Read and got true. The position of each field must match the order in _ColumnNames.
        /// </summary>
        private static DBC_BoxData Create(System.Data.IDataReader dataReader)
        {
            DBC_BoxData r = new DBC_BoxData();
            // A NULL scalar cell is skipped, so BoxId, BoxType and IsPreview keep their defaults
            // of 0 and false.
            if (!dataReader.IsDBNull(0))
            {
                r.BoxId = dataReader.GetInt32(0);
            }
            if (!dataReader.IsDBNull(1))
            {
                r.BoxType = dataReader.GetInt32(1);
            }
            if (!dataReader.IsDBNull(2))
            {
                r.IsPreview = dataReader.GetBoolean(2);
            }
            string tmpString;
            // A NULL list cell keeps the field's initial empty array. The string.Empty stored in
            // the local is not read afterwards.
            if (dataReader.IsDBNull(3))
            {
                tmpString = string.Empty;
            }
            else
            {
                tmpString = dataReader.GetString(3);
                // The cell is split on '|', so "101|102|103" becomes three pieces and then the
                // array {101, 102, 103}.
                string[] arrayString = tmpString.Split(new char[] { '|' });
                // The array length equals the number of pieces. A non-NULL empty cell still splits
                // into one empty piece, and int.Parse throws a FormatException on it instead of
                // giving an empty array.
                int _Length = arrayString.Length;
                r.RanRew1ItemIdListArray = new int[_Length];
                for (int i = 0; i < _Length; ++i)
                {
                    // int.Parse throws on any piece that is not an integer literal, and that
                    // exception leaves Create and the whole list load. A cell such as "5||6"
                    // contains an empty piece and fails the same way.
                    r.RanRew1ItemIdListArray[i] = int.Parse(arrayString[i]);
                }
            }
            string tmpString2;
            // Every remaining list column follows the same NULL check, split and parse steps. Each
            // column is split on its own, so nothing here makes the item, rate and count arrays of
            // a group the same length.
            if (dataReader.IsDBNull(4))
            {
                tmpString2 = string.Empty;
            }
            else
            {
                tmpString2 = dataReader.GetString(4);
                string[] arrayString2 = tmpString2.Split(new char[] { '|' });
                int _Length2 = arrayString2.Length;
                r.RanRew1RateListArray = new int[_Length2];
                for (int i = 0; i < _Length2; ++i)
                {
                    r.RanRew1RateListArray[i] = int.Parse(arrayString2[i]);
                }
            }
            string tmpString3;
            if (dataReader.IsDBNull(5))
            {
                tmpString3 = string.Empty;
            }
            else
            {
                tmpString3 = dataReader.GetString(5);
                string[] arrayString3 = tmpString3.Split(new char[] { '|' });
                int _Length3 = arrayString3.Length;
                r.RanRew1CntListArray = new int[_Length3];
                for (int i = 0; i < _Length3; ++i)
                {
                    r.RanRew1CntListArray[i] = int.Parse(arrayString3[i]);
                }
            }
            string tmpString4;
            if (dataReader.IsDBNull(6))
            {
                tmpString4 = string.Empty;
            }
            else
            {
                tmpString4 = dataReader.GetString(6);
                string[] arrayString4 = tmpString4.Split(new char[] { '|' });
                int _Length4 = arrayString4.Length;
                r.RanRew1CntRateListArray = new int[_Length4];
                for (int i = 0; i < _Length4; ++i)
                {
                    r.RanRew1CntRateListArray[i] = int.Parse(arrayString4[i]);
                }
            }
            // Ordinals 7 to 10 fill the four arrays of the second random group, in the same
            // ItemId, Rate, Cnt, CntRate order as the first.
            string tmpString5;
            if (dataReader.IsDBNull(7))
            {
                tmpString5 = string.Empty;
            }
            else
            {
                tmpString5 = dataReader.GetString(7);
                string[] arrayString5 = tmpString5.Split(new char[] { '|' });
                int _Length5 = arrayString5.Length;
                r.RanRew2ItemIdListArray = new int[_Length5];
                for (int i = 0; i < _Length5; ++i)
                {
                    r.RanRew2ItemIdListArray[i] = int.Parse(arrayString5[i]);
                }
            }
            string tmpString6;
            if (dataReader.IsDBNull(8))
            {
                tmpString6 = string.Empty;
            }
            else
            {
                tmpString6 = dataReader.GetString(8);
                string[] arrayString6 = tmpString6.Split(new char[] { '|' });
                int _Length6 = arrayString6.Length;
                r.RanRew2RateListArray = new int[_Length6];
                for (int i = 0; i < _Length6; ++i)
                {
                    r.RanRew2RateListArray[i] = int.Parse(arrayString6[i]);
                }
            }
            string tmpString7;
            if (dataReader.IsDBNull(9))
            {
                tmpString7 = string.Empty;
            }
            else
            {
                tmpString7 = dataReader.GetString(9);
                string[] arrayString7 = tmpString7.Split(new char[] { '|' });
                int _Length7 = arrayString7.Length;
                r.RanRew2CntListArray = new int[_Length7];
                for (int i = 0; i < _Length7; ++i)
                {
                    r.RanRew2CntListArray[i] = int.Parse(arrayString7[i]);
                }
            }
            string tmpString8;
            if (dataReader.IsDBNull(10))
            {
                tmpString8 = string.Empty;
            }
            else
            {
                tmpString8 = dataReader.GetString(10);
                string[] arrayString8 = tmpString8.Split(new char[] { '|' });
                int _Length8 = arrayString8.Length;
                r.RanRew2CntRateListArray = new int[_Length8];
                for (int i = 0; i < _Length8; ++i)
                {
                    r.RanRew2CntRateListArray[i] = int.Parse(arrayString8[i]);
                }
            }
            // Ordinals 11 to 14 fill the third random group.
            string tmpString9;
            if (dataReader.IsDBNull(11))
            {
                tmpString9 = string.Empty;
            }
            else
            {
                tmpString9 = dataReader.GetString(11);
                string[] arrayString9 = tmpString9.Split(new char[] { '|' });
                int _Length9 = arrayString9.Length;
                r.RanRew3ItemIdListArray = new int[_Length9];
                for (int i = 0; i < _Length9; ++i)
                {
                    r.RanRew3ItemIdListArray[i] = int.Parse(arrayString9[i]);
                }
            }
            string tmpString10;
            if (dataReader.IsDBNull(12))
            {
                tmpString10 = string.Empty;
            }
            else
            {
                tmpString10 = dataReader.GetString(12);
                string[] arrayString10 = tmpString10.Split(new char[] { '|' });
                int _Length10 = arrayString10.Length;
                r.RanRew3RateListArray = new int[_Length10];
                for (int i = 0; i < _Length10; ++i)
                {
                    r.RanRew3RateListArray[i] = int.Parse(arrayString10[i]);
                }
            }
            string tmpString11;
            if (dataReader.IsDBNull(13))
            {
                tmpString11 = string.Empty;
            }
            else
            {
                tmpString11 = dataReader.GetString(13);
                string[] arrayString11 = tmpString11.Split(new char[] { '|' });
                int _Length11 = arrayString11.Length;
                r.RanRew3CntListArray = new int[_Length11];
                for (int i = 0; i < _Length11; ++i)
                {
                    r.RanRew3CntListArray[i] = int.Parse(arrayString11[i]);
                }
            }
            string tmpString12;
            if (dataReader.IsDBNull(14))
            {
                tmpString12 = string.Empty;
            }
            else
            {
                tmpString12 = dataReader.GetString(14);
                string[] arrayString12 = tmpString12.Split(new char[] { '|' });
                int _Length12 = arrayString12.Length;
                r.RanRew3CntRateListArray = new int[_Length12];
                for (int i = 0; i < _Length12; ++i)
                {
                    r.RanRew3CntRateListArray[i] = int.Parse(arrayString12[i]);
                }
            }
            // Ordinals 15 to 18 fill the fourth random group.
            string tmpString13;
            if (dataReader.IsDBNull(15))
            {
                tmpString13 = string.Empty;
            }
            else
            {
                tmpString13 = dataReader.GetString(15);
                string[] arrayString13 = tmpString13.Split(new char[] { '|' });
                int _Length13 = arrayString13.Length;
                r.RanRew4ItemIdListArray = new int[_Length13];
                for (int i = 0; i < _Length13; ++i)
                {
                    r.RanRew4ItemIdListArray[i] = int.Parse(arrayString13[i]);
                }
            }
            string tmpString14;
            if (dataReader.IsDBNull(16))
            {
                tmpString14 = string.Empty;
            }
            else
            {
                tmpString14 = dataReader.GetString(16);
                string[] arrayString14 = tmpString14.Split(new char[] { '|' });
                int _Length14 = arrayString14.Length;
                r.RanRew4RateListArray = new int[_Length14];
                for (int i = 0; i < _Length14; ++i)
                {
                    r.RanRew4RateListArray[i] = int.Parse(arrayString14[i]);
                }
            }
            string tmpString15;
            if (dataReader.IsDBNull(17))
            {
                tmpString15 = string.Empty;
            }
            else
            {
                tmpString15 = dataReader.GetString(17);
                string[] arrayString15 = tmpString15.Split(new char[] { '|' });
                int _Length15 = arrayString15.Length;
                r.RanRew4CntListArray = new int[_Length15];
                for (int i = 0; i < _Length15; ++i)
                {
                    r.RanRew4CntListArray[i] = int.Parse(arrayString15[i]);
                }
            }
            string tmpString16;
            if (dataReader.IsDBNull(18))
            {
                tmpString16 = string.Empty;
            }
            else
            {
                tmpString16 = dataReader.GetString(18);
                string[] arrayString16 = tmpString16.Split(new char[] { '|' });
                int _Length16 = arrayString16.Length;
                r.RanRew4CntRateListArray = new int[_Length16];
                for (int i = 0; i < _Length16; ++i)
                {
                    r.RanRew4CntRateListArray[i] = int.Parse(arrayString16[i]);
                }
            }
            // Ordinals 19 to 22 fill the fifth random group.
            string tmpString17;
            if (dataReader.IsDBNull(19))
            {
                tmpString17 = string.Empty;
            }
            else
            {
                tmpString17 = dataReader.GetString(19);
                string[] arrayString17 = tmpString17.Split(new char[] { '|' });
                int _Length17 = arrayString17.Length;
                r.RanRew5ItemIdListArray = new int[_Length17];
                for (int i = 0; i < _Length17; ++i)
                {
                    r.RanRew5ItemIdListArray[i] = int.Parse(arrayString17[i]);
                }
            }
            string tmpString18;
            if (dataReader.IsDBNull(20))
            {
                tmpString18 = string.Empty;
            }
            else
            {
                tmpString18 = dataReader.GetString(20);
                string[] arrayString18 = tmpString18.Split(new char[] { '|' });
                int _Length18 = arrayString18.Length;
                r.RanRew5RateListArray = new int[_Length18];
                for (int i = 0; i < _Length18; ++i)
                {
                    r.RanRew5RateListArray[i] = int.Parse(arrayString18[i]);
                }
            }
            string tmpString19;
            if (dataReader.IsDBNull(21))
            {
                tmpString19 = string.Empty;
            }
            else
            {
                tmpString19 = dataReader.GetString(21);
                string[] arrayString19 = tmpString19.Split(new char[] { '|' });
                int _Length19 = arrayString19.Length;
                r.RanRew5CntListArray = new int[_Length19];
                for (int i = 0; i < _Length19; ++i)
                {
                    r.RanRew5CntListArray[i] = int.Parse(arrayString19[i]);
                }
            }
            string tmpString20;
            if (dataReader.IsDBNull(22))
            {
                tmpString20 = string.Empty;
            }
            else
            {
                tmpString20 = dataReader.GetString(22);
                string[] arrayString20 = tmpString20.Split(new char[] { '|' });
                int _Length20 = arrayString20.Length;
                r.RanRew5CntRateListArray = new int[_Length20];
                for (int i = 0; i < _Length20; ++i)
                {
                    r.RanRew5CntRateListArray[i] = int.Parse(arrayString20[i]);
                }
            }
            // Ordinals 23 to 26 fill the sixth random group.
            string tmpString21;
            if (dataReader.IsDBNull(23))
            {
                tmpString21 = string.Empty;
            }
            else
            {
                tmpString21 = dataReader.GetString(23);
                string[] arrayString21 = tmpString21.Split(new char[] { '|' });
                int _Length21 = arrayString21.Length;
                r.RanRew6ItemIdListArray = new int[_Length21];
                for (int i = 0; i < _Length21; ++i)
                {
                    r.RanRew6ItemIdListArray[i] = int.Parse(arrayString21[i]);
                }
            }
            string tmpString22;
            if (dataReader.IsDBNull(24))
            {
                tmpString22 = string.Empty;
            }
            else
            {
                tmpString22 = dataReader.GetString(24);
                string[] arrayString22 = tmpString22.Split(new char[] { '|' });
                int _Length22 = arrayString22.Length;
                r.RanRew6RateListArray = new int[_Length22];
                for (int i = 0; i < _Length22; ++i)
                {
                    r.RanRew6RateListArray[i] = int.Parse(arrayString22[i]);
                }
            }
            string tmpString23;
            if (dataReader.IsDBNull(25))
            {
                tmpString23 = string.Empty;
            }
            else
            {
                tmpString23 = dataReader.GetString(25);
                string[] arrayString23 = tmpString23.Split(new char[] { '|' });
                int _Length23 = arrayString23.Length;
                r.RanRew6CntListArray = new int[_Length23];
                for (int i = 0; i < _Length23; ++i)
                {
                    r.RanRew6CntListArray[i] = int.Parse(arrayString23[i]);
                }
            }
            string tmpString24;
            if (dataReader.IsDBNull(26))
            {
                tmpString24 = string.Empty;
            }
            else
            {
                tmpString24 = dataReader.GetString(26);
                string[] arrayString24 = tmpString24.Split(new char[] { '|' });
                int _Length24 = arrayString24.Length;
                r.RanRew6CntRateListArray = new int[_Length24];
                for (int i = 0; i < _Length24; ++i)
                {
                    r.RanRew6CntRateListArray[i] = int.Parse(arrayString24[i]);
                }
            }
            // Ordinals 27 to 30 fill the seventh random group, the last before the
            // selectable-reward columns.
            string tmpString25;
            if (dataReader.IsDBNull(27))
            {
                tmpString25 = string.Empty;
            }
            else
            {
                tmpString25 = dataReader.GetString(27);
                string[] arrayString25 = tmpString25.Split(new char[] { '|' });
                int _Length25 = arrayString25.Length;
                r.RanRew7ItemIdListArray = new int[_Length25];
                for (int i = 0; i < _Length25; ++i)
                {
                    r.RanRew7ItemIdListArray[i] = int.Parse(arrayString25[i]);
                }
            }
            string tmpString26;
            if (dataReader.IsDBNull(28))
            {
                tmpString26 = string.Empty;
            }
            else
            {
                tmpString26 = dataReader.GetString(28);
                string[] arrayString26 = tmpString26.Split(new char[] { '|' });
                int _Length26 = arrayString26.Length;
                r.RanRew7RateListArray = new int[_Length26];
                for (int i = 0; i < _Length26; ++i)
                {
                    r.RanRew7RateListArray[i] = int.Parse(arrayString26[i]);
                }
            }
            string tmpString27;
            if (dataReader.IsDBNull(29))
            {
                tmpString27 = string.Empty;
            }
            else
            {
                tmpString27 = dataReader.GetString(29);
                string[] arrayString27 = tmpString27.Split(new char[] { '|' });
                int _Length27 = arrayString27.Length;
                r.RanRew7CntListArray = new int[_Length27];
                for (int i = 0; i < _Length27; ++i)
                {
                    r.RanRew7CntListArray[i] = int.Parse(arrayString27[i]);
                }
            }
            string tmpString28;
            if (dataReader.IsDBNull(30))
            {
                tmpString28 = string.Empty;
            }
            else
            {
                tmpString28 = dataReader.GetString(30);
                string[] arrayString28 = tmpString28.Split(new char[] { '|' });
                int _Length28 = arrayString28.Length;
                r.RanRew7CntRateListArray = new int[_Length28];
                for (int i = 0; i < _Length28; ++i)
                {
                    r.RanRew7CntRateListArray[i] = int.Parse(arrayString28[i]);
                }
            }
            // Ordinal 31 is the only scalar after the groups. It stays 0 when NULL.
            if (!dataReader.IsDBNull(31))
            {
                r.SelRewItemCnt = dataReader.GetInt32(31);
            }
            // Ordinals 32 and 33 fill the two selectable-reward arrays. Their lengths are parsed
            // independently of SelRewItemCnt, which is not compared with either of them.
            string tmpString29;
            if (dataReader.IsDBNull(32))
            {
                tmpString29 = string.Empty;
            }
            else
            {
                tmpString29 = dataReader.GetString(32);
                string[] arrayString29 = tmpString29.Split(new char[] { '|' });
                int _Length29 = arrayString29.Length;
                r.SelRewItemIdListArray = new int[_Length29];
                for (int i = 0; i < _Length29; ++i)
                {
                    r.SelRewItemIdListArray[i] = int.Parse(arrayString29[i]);
                }
            }
            string tmpString30;
            if (dataReader.IsDBNull(33))
            {
                tmpString30 = string.Empty;
            }
            else
            {
                tmpString30 = dataReader.GetString(33);
                string[] arrayString30 = tmpString30.Split(new char[] { '|' });
                int _Length30 = arrayString30.Length;
                r.SelRewCntListArray = new int[_Length30];
                for (int i = 0; i < _Length30; ++i)
                {
                    r.SelRewCntListArray[i] = int.Parse(arrayString30[i]);
                }
            }
            return r;
        }

        /// <summary>
        /// Drops both caches and the database reference and resets the init flag, so the next
        /// lookup calls GetDB again and queries again. It only nulls the reference here, and
        /// LoadByEditor pairs it with DisposeDB on the manager.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, nothing happens once ms_CashedDic exists. A single GetAll(key) call is
        /// enough to create it, even when the full table was never loaded.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (!force && ms_CashedDic != null)
            {
                return;
            }
            // Clear runs first so the InitDB inside GetAll asks the manager for the newly
            // registered database instead of reusing an older handle.
            Clear();

            // Disposing before registering makes sure no earlier database for this table name is
            // still held when the new bytes are registered.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // GetAll() loads every row into both caches while the database is registered.
                // Later lookups of the loaded keys are then answered from memory after the
                // database is disposed below.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_BoxData ResisterDB Failed!!!");
            }
            // This dispose runs on both the success and the failure path. After a failed
            // registration the caches stay null, as Clear left them.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
