/*
 * Loads pet food presets from a database table into objects. Each preset carries spawn and catch
 * rates for grades one to five, catch time, eating rewards, cool time and a pass price. Lookups go
 * through two static caches. GetAll(int) fills a dictionary from preset id to matching rows one id
 * at a time, while GetAll() loads every row once and rebuilds that dictionary from the full list.
 * InitDB fetches the database handle once, Clear resets the handle and both caches, and
 * LoadByEditor swaps in a database given as bytes, fills the caches and disposes that database.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;

namespace ZenteDex.GameData
{
    //! DBC_PetFoodType
    public class DBC_PetFoodType : DBC_Base
    {
        /// <summary>
        /// Stays true after the first InitDB call even if no handle was found, so no second fetch
        /// happens until Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB;
        static List<DBC_PetFoodType> ms_CashedList;
        /// <summary>
        /// Maps a preset id to the rows with that id. A queried id with no rows keeps an empty
        /// list, so it is not queried again.
        /// </summary>
        static Dictionary<int , List<DBC_PetFoodType>> ms_CashedDic;

        //! コンストラクター
        public DBC_PetFoodType()
        {

        }
        //! ペット大餌プリセットID
        public int PetFoodPresetId
        { 
        	get; set;
        }
        //! 図鑑ID
        public int PetFoodGroupId
        { 
        	get; set;
        }
        //! ペット誕生をペットIDで絞るフラグ
        public bool PetSpawnUsePetID
        { 
        	get; set;
        }
        //! 出現により優先されるペットID一覧
        public int[] PetSpawnPetIdListArray = new int[0];
        //! ペット大餌タイプ
        public int PetFoodUseType
        { 
        	get; set;
        }
        //! ペット出現率 グレード１
        public int PetSpawnRateGrade1
        { 
        	get; set;
        }
        //! ペット出現率 グレード２
        public int PetSpawnRateGrade2
        { 
        	get; set;
        }
        //! ペット出現率 グレード３
        public int PetSpawnRateGrade3
        { 
        	get; set;
        }
        //! ペット出現率 グレード４
        public int PetSpawnRateGrade4
        { 
        	get; set;
        }
        //! ペット出現率 グレード５
        public int PetSpawnRateGrade5
        { 
        	get; set;
        }
        //! ペットゲット率 グレード１
        public int PetCatchRateGrade1
        { 
        	get; set;
        }
        //! ペットゲット率 グレード２
        public int PetCatchRateGrade2
        { 
        	get; set;
        }
        //! ペットゲット率 グレード３
        public int PetCatchRateGrade3
        { 
        	get; set;
        }
        //! ペットゲット率 グレード４
        public int PetCatchRateGrade4
        { 
        	get; set;
        }
        //! ペットゲット率 グレード５
        public int PetCatchRateGrade5
        { 
        	get; set;
        }
        //! ペットゲット時間
        public int PetCatchTime
        { 
        	get; set;
        }
        //! ペットが大餌を食べたときのEXP増分
        public int PetEatAddExp
        { 
        	get; set;
        }
        //! ペットが大餌を食べたときのGFポイント増分
        public int PetEatAddGFPoint
        { 
        	get; set;
        }
        //! ペット大餌クールタイム
        public int PetEatCoolTime
        { 
        	get; set;
        }
        //! クールタイム表示
        public Type_PetFoodCoolTimeShowType PetFoodCoolTimeShowType;
        //! パス金額タイプ
        public Ref_PriceType PassPriceType;
        //! パス金額
        public int PassPriceValue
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
        /// Includes only the preset id, group id and spawn flag.
        /// </summary>
        public override string ToString()
        {
            string str = "DBC_PetFoodType[";
            str += "PetFoodPresetId=";
            str += PetFoodPresetId;
            str += ", ";
            str += "PetFoodGroupId=";
            str += PetFoodGroupId;
            str += ", ";
            str += "PetSpawnUsePetID=";
            str += PetSpawnUsePetID;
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
                    RsSqliteDBMgr.Instance.Log("DBC_PetFoodType:InitDB Failed!!!");
                }
            }
        }


        //! 指定したIDのデータを取得する
        public static DBC_PetFoodType GetData(int key_PetFoodPresetId , bool IsOutputLog = true)
        {
            // Only the first row for the id is returned. An empty or null list is logged when
            // IsOutputLog is true and yields null.
            List<DBC_PetFoodType> arr = GetAll(key_PetFoodPresetId);

            if (arr != null && arr.Count > 0)
                return arr[0];

            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetFoodType::GetData(PetFoodPresetId={0})  Failed!!!" , key_PetFoodPresetId));
            }

            return null;
        }


        /// <summary>
        /// On a cache miss, queries the rows with this preset id and caches the result, even when
        /// it is empty. If the handle is null, nothing is cached and null comes back after a log
        /// line.
        /// </summary>
        public static List<DBC_PetFoodType> GetAll(int key_PetFoodPresetId)
        {
            if(ms_CashedDic == null )
				ms_CashedDic = new Dictionary<int, List<DBC_PetFoodType>>();

			if(!ms_CashedDic.ContainsKey(key_PetFoodPresetId) )
			{
				InitDB();

				if (ms_DB != null)
				{
					// The where clause is the key name, an equals sign and the id's decimal text,
					// for example PetFoodPresetId=12.
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, _KeyName +  "=" + key_PetFoodPresetId );
					List<DBC_PetFoodType> arr = ConvertToList(ms_DB.Execute(stmt));

					ms_CashedDic.Add(key_PetFoodPresetId , arr);
					return arr;
				}
			}
			else
			{
				return ms_CashedDic[key_PetFoodPresetId] ;
			}

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetFoodType::GetAll(PetFoodPresetId={0})  Failed!!!" , key_PetFoodPresetId));
            return null;
        }

        /// <summary>
        /// The first call loads all rows, keeps them in ms_CashedList and replaces the per-id
        /// dictionary with one grouped from that list. Any entries cached per id before that are
        /// dropped. Later calls return the same list without querying.
        /// </summary>
        public static List<DBC_PetFoodType> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName);
                    ms_CashedList = ConvertToList(ms_DB.Execute(stmt));

                    //! Dicを張り替える
					ms_CashedDic = new Dictionary<int, List<DBC_PetFoodType>>();
					for(int i = 0 ; i < ms_CashedList.Count ; i++)
					{
						var target = ms_CashedList[i] ;

						if(target != null)
						{
							// Rows with the same preset id share one list, kept in query order.
							if(!ms_CashedDic.ContainsKey(target.PetFoodPresetId))
								ms_CashedDic.Add(target.PetFoodPresetId , new List<DBC_PetFoodType>());

							ms_CashedDic[target.PetFoodPresetId].Add(target);
						}
					}

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only when no handle exists. The list stays null, so a later call tries
            // again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetFoodType::GetAll()"));
            return null;
        }



        /// <summary>
        /// Returns the first row of the reader and disposes the reader. It returns null for a null
        /// reader or one with no rows.
        /// </summary>
        static DBC_PetFoodType ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;

            using (dataReader)
            {
                if (dataReader.Read())
                    return Create(dataReader);

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetFoodType::ConvertTo    Failed !!!"));
            }

            return null;
        }


        /// <summary>
        /// A null reader yields an empty list. Otherwise every row becomes an object, and the
        /// reader is disposed at the end.
        /// </summary>
        static List<DBC_PetFoodType> ConvertToList(IDataReader dataReader)
        {
            List<DBC_PetFoodType> list = new List<DBC_PetFoodType>();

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
        /// Ordinals 0 to 23 follow _ColumnNames. A NULL column leaves the field at its default
        /// value, including the empty PetSpawnPetIdListArray.
        /// </summary>
        static DBC_PetFoodType Create(IDataReader dataReader)
        {
            DBC_PetFoodType instance = new DBC_PetFoodType();

            if (!dataReader.IsDBNull(0)) instance.PetFoodPresetId = dataReader.GetInt32(0);
            if (!dataReader.IsDBNull(1)) instance.PetFoodGroupId = dataReader.GetInt32(1);
            if (!dataReader.IsDBNull(2)) instance.PetSpawnUsePetID = dataReader.GetBoolean(2);
			string itemList = string.Empty;
			// A NULL or empty id list keeps the empty array, so callers never get null.
			if (dataReader.IsDBNull(3) || dataReader.GetString(3).Length == 0)
				itemList = string.Empty;
			else
			{
				// Pipe-separated ids are split into one array slot per piece, so "12|34|56"
				// becomes {12, 34, 56}.
				itemList = dataReader.GetString(3);
				string[] itemListArray = itemList.Split('|');
				int itemListArrayCount = itemListArray.Length;
				instance.PetSpawnPetIdListArray = new int[itemListArrayCount];
				for (int i = 0; i < itemListArrayCount; i++)
				{
				    instance.PetSpawnPetIdListArray[i] = int.Parse(itemListArray[i]) ;
				}
			}
            // Rates, times and rewards are copied as stored integers, with no scaling or range
            // check done here.
            if (!dataReader.IsDBNull(4)) instance.PetFoodUseType = dataReader.GetInt32(4);
            if (!dataReader.IsDBNull(5)) instance.PetSpawnRateGrade1 = dataReader.GetInt32(5);
            if (!dataReader.IsDBNull(6)) instance.PetSpawnRateGrade2 = dataReader.GetInt32(6);
            if (!dataReader.IsDBNull(7)) instance.PetSpawnRateGrade3 = dataReader.GetInt32(7);
            if (!dataReader.IsDBNull(8)) instance.PetSpawnRateGrade4 = dataReader.GetInt32(8);
            if (!dataReader.IsDBNull(9)) instance.PetSpawnRateGrade5 = dataReader.GetInt32(9);
            if (!dataReader.IsDBNull(10)) instance.PetCatchRateGrade1 = dataReader.GetInt32(10);
            if (!dataReader.IsDBNull(11)) instance.PetCatchRateGrade2 = dataReader.GetInt32(11);
            if (!dataReader.IsDBNull(12)) instance.PetCatchRateGrade3 = dataReader.GetInt32(12);
            if (!dataReader.IsDBNull(13)) instance.PetCatchRateGrade4 = dataReader.GetInt32(13);
            if (!dataReader.IsDBNull(14)) instance.PetCatchRateGrade5 = dataReader.GetInt32(14);
            if (!dataReader.IsDBNull(15)) instance.PetCatchTime = dataReader.GetInt32(15);
            if (!dataReader.IsDBNull(16)) instance.PetEatAddExp = dataReader.GetInt32(16);
            if (!dataReader.IsDBNull(17)) instance.PetEatAddGFPoint = dataReader.GetInt32(17);
            if (!dataReader.IsDBNull(18)) instance.PetEatCoolTime = dataReader.GetInt32(18);
            // Both enum fields take the stored integer as is.
            if (!dataReader.IsDBNull(19)) instance.PetFoodCoolTimeShowType = (Type_PetFoodCoolTimeShowType)dataReader.GetInt32(19);
            if (!dataReader.IsDBNull(20)) instance.PassPriceType = (Ref_PriceType)dataReader.GetInt32(20);
            if (!dataReader.IsDBNull(21)) instance.PassPriceValue = dataReader.GetInt32(21);
            if (!dataReader.IsDBNull(22)) instance.IsTestData = dataReader.GetBoolean(22);
            if (!dataReader.IsDBNull(23)) instance.IsShow = dataReader.GetBoolean(23);

            return instance;
        }

        //! 手動でキャッシュをクリアしたい時に使う
        public static void Clear()
        {
            // After this, the next lookup asks the manager for the handle again and reloads the
            // rows.
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// Skips the work only when force is false and a dictionary already exists, which any
        /// GetAll(int) call creates. Otherwise the caches are cleared, and the table's database is
        /// disposed and re-registered from the bytes. GetAll() then loads all rows into the caches,
        /// and the database is disposed again. The cached objects remain in memory after that
        /// disposal.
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
                RsSqliteDBMgr.Instance.Log("DBC_PetFoodType ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        /// <summary>
        /// The concatenated string lists 24 columns, and its order must match the ordinals read in
        /// Create.
        /// </summary>
        public static string _ColumnNames = "PetFoodPresetId,PetFoodGroupId,PetSpawnUsePetID,"
			+"PetSpawnPetIdList,PetFoodUseType,PetSpawnRateGrade1,PetSpawnRateGrade2,PetSpawnRateGrade3,PetSpawnRateGrade4,PetSpawnRateGrade5,"
			+"PetCatchRateGrade1,PetCatchRateGrade2,PetCatchRateGrade3,PetCatchRateGrade4,PetCatchRateGrade5,PetCatchTime,PetEatAddExp,PetEatAddGFPoint,PetEatCoolTime,PetFoodCoolTimeShowType,"
			+"PassPriceType,PassPriceValue,"
			+"IsTestData,IsShow";
        public static string _QuotedTableName = "PetFoodType";
        /// <summary>
        /// Key column for the per-id query in GetAll(int).
        /// </summary>
        public static string _KeyName = "PetFoodPresetId";
    }
}
