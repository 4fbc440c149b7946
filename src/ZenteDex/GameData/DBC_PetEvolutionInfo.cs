/*
 * Loads pet evolution rows from a database table, obtained through a manager object, into objects.
 * Each row carries four stages of material id lists, material counts, price type and price. Two
 * static caches hold the results. GetAll() fills a full list, and a dictionary maps an id to its
 * matching rows. GetAll(int) fills that dictionary one id at a time, and GetAll() rebuilds it in
 * one go. InitDB fetches the database handle from the manager once, and Clear drops the handle and
 * both caches so the next lookup fetches again. LoadByEditor registers a database from raw bytes,
 * loads every row into the caches and then disposes the database.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;

namespace ZenteDex.GameData
{
    //! DBC_PetEvolutionInfo
    public class DBC_PetEvolutionInfo : DBC_Base
    {
        /// <summary>
        /// Set by the first InitDB call even when the handle comes back null, so a missing database
        /// is not asked for again until Clear resets this flag.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB;
        /// <summary>
        /// Filled only by GetAll(). While it is non-null it is returned as is, and no new query
        /// runs.
        /// </summary>
        static List<DBC_PetEvolutionInfo> ms_CashedList;
        /// <summary>
        /// Maps an id to every row with that id. An id that was queried and had no matching rows
        /// maps to an empty list, so later lookups return that list without querying again.
        /// </summary>
        static Dictionary<int , List<DBC_PetEvolutionInfo>> ms_CashedDic;

        //! コンストラクター
        public DBC_PetEvolutionInfo()
        {

        }
        //! ペット図鑑ID
        public int PetEvolutionId
        { 
        	get; set;
        }
        //! ペットグレード
        public int PetGrade
        { 
        	get; set;
        }
        //! ペット進化素材ID（1→2）
        public int[] PetEv1To2ItemIdListArray = new int[0];
        //! ペット進化素材数（1→2）
        public int[] PetEv1To2ItemValueListArray = new int[0];
        //! ペット進化素材金額タイプ（1→2）
        public Ref_PriceType PetEv1To2BuyPriceType;
        //! ペット進化素材金額（1→2）
        public int PetEv1To2BuyPriceValue
        { 
        	get; set;
        }
        //! ペット進化素材ID（2→3）
        public int[] PetEv2To3ItemIdListArray = new int[0];
        //! ペット進化素材数（2→3）
        public int[] PetEv2To3ItemValueListArray = new int[0];
        //! ペット進化素材金額タイプ（2→3）
        public Ref_PriceType PetEv2To3BuyPriceType;
        //! ペット進化素材金額（2→3）
        public int PetEv2To3BuyPriceValue
        { 
        	get; set;
        }
        //! ペット進化素材ID（3→4）
        public int[] PetEv3To4ItemIdListArray = new int[0];
        //! ペット進化素材数（3→4）
        public int[] PetEv3To4ItemValueListArray = new int[0];
        //! ペット進化素材金額タイプ（3→4）
        public Ref_PriceType PetEv3To4BuyPriceType;
        //! ペット進化素材金額（3→4）
        public int PetEv3To4BuyPriceValue
        { 
        	get; set;
        }
        //! ペット進化素材ID（4→5）
        public int[] PetEv4To5ItemIdListArray = new int[0];
        //! ペット進化素材数（4→5）
        public int[] PetEv4To5ItemValueListArray = new int[0];
        //! ペット進化素材金額タイプ（4→5）
        public Ref_PriceType PetEv4To5BuyPriceType;
        //! ペット進化素材金額（4→5）
        public int PetEv4To5BuyPriceValue
        { 
        	get; set;
        }
        //! テスト用データか判断する
        public bool IsTestData
        { 
        	get; set;
        }
        //! 表示フラグ
        public bool IsShow
        { 
        	get; set;
        }


        /// <summary>
        /// Shows only the id, grade and first-stage price type. The item arrays and the other
        /// stages are left out.
        /// </summary>
        public override string ToString()
        {
            string str = "DBC_PetEvolutionInfo[";
            str += "PetEvolutionId=";
            str += PetEvolutionId;
            str += ", ";
            str += "PetGrade=";
            str += PetGrade;
            str += ", ";
            str += "PetEv1To2BuyPriceType=";
            str += PetEv1To2BuyPriceType;
            str += "]";

            return str;
        }


        //! マスタDBを使う時はInit
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_PetEvolutionInfo:InitDB Failed!!!");
                }
            }
        }


        //! 指定したIDのデータを取得する
        public static DBC_PetEvolutionInfo GetData(int key_PetEvolutionId , bool IsOutputLog = true)
        {
            // Several rows can share an id, and only the first one the query returned is handed
            // back. Both an empty list and a null from GetAll fall through to the log line and a
            // null result.
            List<DBC_PetEvolutionInfo> arr = GetAll(key_PetEvolutionId);

            if (arr != null && arr.Count > 0)
                return arr[0];

            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetEvolutionInfo::GetData(PetEvolutionId={0})  Failed!!!" , key_PetEvolutionId));
            }

            return null;
        }


        /// <summary>
        /// Returns the rows whose key column equals the given id and caches the list under that id.
        /// When the database handle is null, nothing is cached and null is returned. The next call
        /// tries again through InitDB, but InitDB no longer fetches a new handle until Clear runs.
        /// </summary>
        public static List<DBC_PetEvolutionInfo> GetAll(int key_PetEvolutionId)
        {
            // Created on demand so per-id lookups work before GetAll() has run.
            if(ms_CashedDic == null )
				ms_CashedDic = new Dictionary<int, List<DBC_PetEvolutionInfo>>();

			if(!ms_CashedDic.ContainsKey(key_PetEvolutionId) )
			{
				InitDB();

				if (ms_DB != null)
				{
					// The id is an int, so the where clause is built by appending its decimal
					// text, for example PetEvolutionId=3.
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName +  "=" + key_PetEvolutionId );
					List<DBC_PetEvolutionInfo> arr = ConvertToList(ms_DB.Execute(stmt));

					// Cached even when empty, so an id that is missing from the table costs one
					// query only.
					ms_CashedDic.Add(key_PetEvolutionId , arr);
					return arr;
				}
			}
			else
			{
				return ms_CashedDic[key_PetEvolutionId] ;
			}

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetEvolutionInfo::GetAll(PetEvolutionId={0})  Failed!!!" , key_PetEvolutionId));
            return null;
        }

        /// <summary>
        /// Loads every row once and keeps the list. On that first load, the per-id dictionary is
        /// replaced by one grouped from the full list. Entries cached earlier by GetAll(int) are
        /// dropped, and each id present in the table maps to its rows in query order. Ids absent
        /// from the table are not in the new dictionary, so GetAll(int) still queries for them.
        /// </summary>
        public static List<DBC_PetEvolutionInfo> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(stmt));

                    //! Dicを張り替える
					ms_CashedDic = new Dictionary<int, List<DBC_PetEvolutionInfo>>();
					for(int i = 0 ; i < ms_CashedList.Count ; i++)
					{
						var target = ms_CashedList[i] ;

						if(target != null)
						{
							// Rows sharing an id are appended to one list. For example, two rows
							// with id 7 give ms_CashedDic[7] holding both, in list order.
							if(!ms_CashedDic.ContainsKey(target.PetEvolutionId))
								ms_CashedDic.Add(target.PetEvolutionId , new List<DBC_PetEvolutionInfo>());

							ms_CashedDic[target.PetEvolutionId].Add(target);
						}
					}

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only when the handle is null. The list stays null, so a later call goes
            // through this branch again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetEvolutionInfo::GetAll()"));
            return null;
        }



        /// <summary>
        /// Returns only the first row and disposes the reader. It returns null when the reader is
        /// null or has no rows.
        /// </summary>
        static DBC_PetEvolutionInfo ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;

            using (dataReader)
            {
                if (dataReader.Read())
                    return Create(dataReader);

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetEvolutionInfo::ConvertTo    Failed !!!"));
            }

            return null;
        }


        /// <summary>
        /// Reads rows until the reader is exhausted, then disposes it. A null reader gives an empty
        /// list instead of null, so callers can always take Count of the result.
        /// </summary>
        static List<DBC_PetEvolutionInfo> ConvertToList(IDataReader dataReader)
        {
            List<DBC_PetEvolutionInfo> list = new List<DBC_PetEvolutionInfo>();

            if (dataReader == null) return list;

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
        /// Ordinals follow the order of _ColumnNames, so adding or moving a column there needs the
        /// same change here. A NULL column leaves the field at its default: zero, false, the enum's
        /// zero value, or the empty array set by the field initializer.
        /// </summary>
        static DBC_PetEvolutionInfo Create(IDataReader dataReader)
        {
            DBC_PetEvolutionInfo instance = new DBC_PetEvolutionInfo();

            if (!dataReader.IsDBNull(0)) instance.PetEvolutionId = dataReader.GetInt32(0);
            if (!dataReader.IsDBNull(1)) instance.PetGrade = dataReader.GetInt32(1);
			string itemList = string.Empty;
			if (dataReader.IsDBNull(2))
				itemList = string.Empty;
			else
			{
				itemList = dataReader.GetString(2);
				// Lists are stored as pipe-separated integers, so "101|205" becomes {101, 205}.
				// The id list and the count list are parsed separately, so their lengths come only
				// from the data.
				string[] itemListArray = itemList.Split('|');
				int itemListArrayCount = itemListArray.Length;
				instance.PetEv1To2ItemIdListArray = new int[itemListArrayCount];
				for (int i = 0; i < itemListArrayCount; i++)
				{
				    instance.PetEv1To2ItemIdListArray[i] = int.Parse(itemListArray[i]) ;
				}
			}
			string valueList = string.Empty;
			if (dataReader.IsDBNull(3))
				valueList = string.Empty;
			else
			{
				valueList = dataReader.GetString(3);
				string[] valueListArray = valueList.Split('|');
				int valueListArrayCount = valueListArray.Length;
				instance.PetEv1To2ItemValueListArray = new int[valueListArrayCount];
				for (int i = 0; i < valueListArrayCount; i++)
				{
				    instance.PetEv1To2ItemValueListArray[i] = int.Parse(valueListArray[i]) ;
				}
			}
            // The stored integer is cast to the enum as is.
            if (!dataReader.IsDBNull(4)) instance.PetEv1To2BuyPriceType = (Ref_PriceType)dataReader.GetInt32(4);
            if (!dataReader.IsDBNull(5)) instance.PetEv1To2BuyPriceValue = dataReader.GetInt32(5);
			string itemList1 = string.Empty;
			if (dataReader.IsDBNull(6))
				itemList1 = string.Empty;
			else
			{
				itemList1 = dataReader.GetString(6);
				string[] itemListArray1 = itemList1.Split('|');
				int itemListArrayCount1 = itemListArray1.Length;
				instance.PetEv2To3ItemIdListArray = new int[itemListArrayCount1];
				for (int i = 0; i < itemListArrayCount1; i++)
				{
				    instance.PetEv2To3ItemIdListArray[i] = int.Parse(itemListArray1[i]) ;
				}
			}
			string valueList1 = string.Empty;
			if (dataReader.IsDBNull(7))
				valueList1 = string.Empty;
			else
			{
				valueList1 = dataReader.GetString(7);
				string[] valueListArray1 = valueList1.Split('|');
				int valueListArrayCount1 = valueListArray1.Length;
				instance.PetEv2To3ItemValueListArray = new int[valueListArrayCount1];
				for (int i = 0; i < valueListArrayCount1; i++)
				{
				    instance.PetEv2To3ItemValueListArray[i] = int.Parse(valueListArray1[i]) ;
				}
			}
            if (!dataReader.IsDBNull(8)) instance.PetEv2To3BuyPriceType = (Ref_PriceType)dataReader.GetInt32(8);
            if (!dataReader.IsDBNull(9)) instance.PetEv2To3BuyPriceValue = dataReader.GetInt32(9);
			string itemList2 = string.Empty;
			if (dataReader.IsDBNull(10))
				itemList2 = string.Empty;
			else
			{
				itemList2 = dataReader.GetString(10);
				string[] itemListArray2 = itemList2.Split('|');
				int itemListArrayCount2 = itemListArray2.Length;
				instance.PetEv3To4ItemIdListArray = new int[itemListArrayCount2];
				for (int i = 0; i < itemListArrayCount2; i++)
				{
				    instance.PetEv3To4ItemIdListArray[i] = int.Parse(itemListArray2[i]) ;
				}
			}
			string valueList2 = string.Empty;
			if (dataReader.IsDBNull(11))
				valueList2 = string.Empty;
			else
			{
				valueList2 = dataReader.GetString(11);
				string[] valueListArray2 = valueList2.Split('|');
				int valueListArrayCount2 = valueListArray2.Length;
				instance.PetEv3To4ItemValueListArray = new int[valueListArrayCount2];
				for (int i = 0; i < valueListArrayCount2; i++)
				{
				    instance.PetEv3To4ItemValueListArray[i] = int.Parse(valueListArray2[i]) ;
				}
			}
            if (!dataReader.IsDBNull(12)) instance.PetEv3To4BuyPriceType = (Ref_PriceType)dataReader.GetInt32(12);
            if (!dataReader.IsDBNull(13)) instance.PetEv3To4BuyPriceValue = dataReader.GetInt32(13);
			string itemList3 = string.Empty;
			if (dataReader.IsDBNull(14))
				itemList3 = string.Empty;
			else
			{
				itemList3 = dataReader.GetString(14);
				string[] itemListArray3 = itemList3.Split('|');
				int itemListArrayCount3 = itemListArray3.Length;
				instance.PetEv4To5ItemIdListArray = new int[itemListArrayCount3];
				for (int i = 0; i < itemListArrayCount3; i++)
				{
				    instance.PetEv4To5ItemIdListArray[i] = int.Parse(itemListArray3[i]) ;
				}
			}
			string valueList3 = string.Empty;
			if (dataReader.IsDBNull(15))
				valueList3 = string.Empty;
			else
			{
				valueList3 = dataReader.GetString(15);
				string[] valueListArray3 = valueList3.Split('|');
				int valueListArrayCount3 = valueListArray3.Length;
				instance.PetEv4To5ItemValueListArray = new int[valueListArrayCount3];
				for (int i = 0; i < valueListArrayCount3; i++)
				{
				    instance.PetEv4To5ItemValueListArray[i] = int.Parse(valueListArray3[i]) ;
				}
			}
            if (!dataReader.IsDBNull(16)) instance.PetEv4To5BuyPriceType = (Ref_PriceType)dataReader.GetInt32(16);
            if (!dataReader.IsDBNull(17)) instance.PetEv4To5BuyPriceValue = dataReader.GetInt32(17);
            // Read with GetBoolean, so these two columns must hold values the reader accepts as
            // booleans.
            if (!dataReader.IsDBNull(18)) instance.IsTestData = dataReader.GetBoolean(18);
            if (!dataReader.IsDBNull(19)) instance.IsShow = dataReader.GetBoolean(19);

            return instance;
        }

        //! 手動でキャッシュをクリアしたい時に使う
        public static void Clear()
        {
            // Dropping ms_DB and resetting ms_InitDB makes the next InitDB ask the manager for the
            // handle again.
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// Replaces the loaded table with one given as raw bytes. With force false and a per-id
        /// dictionary already present, nothing changes; GetAll(int) creates that dictionary even on
        /// a failed lookup. Otherwise the caches are cleared, any database under the table name is
        /// disposed, the bytes are registered and GetAll() fills both caches. The database is then
        /// disposed again, while the cached rows stay.
        /// </summary>
        public static void LoadByEditor(byte[] bytes , bool force = true)
        {
            if(!force && ms_CashedDic != null)
            {
                return;
            }

            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName , bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_PetEvolutionInfo ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        /// <summary>
        /// The column order here fixes the ordinals that Create reads, from 0 for PetEvolutionId
        /// through 19 for IsShow.
        /// </summary>
        public static string _ColumnNames = "PetEvolutionId,PetGrade,PetEv1To2ItemIdList,PetEv1To2ItemValueList,PetEv1To2BuyPriceType,PetEv1To2BuyPriceValue,PetEv2To3ItemIdList,PetEv2To3ItemValueList,PetEv2To3BuyPriceType,PetEv2To3BuyPriceValue,PetEv3To4ItemIdList,PetEv3To4ItemValueList,PetEv3To4BuyPriceType,PetEv3To4BuyPriceValue,PetEv4To5ItemIdList,PetEv4To5ItemValueList,PetEv4To5BuyPriceType,PetEv4To5BuyPriceValue,"
			+"IsTestData,IsShow";
        public static string _QuotedTableName = "PetEvolutionInfo";
        /// <summary>
        /// Used as the left side of the where clause in GetAll(int).
        /// </summary>
        public static string _KeyName = "PetEvolutionId";
    }
}
