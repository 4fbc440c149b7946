/*
 * Reads rows of the FlatColorData table from a SQLite database held by RsSqliteDBMgr and turns
 * each row into a record of enum-typed category fields plus face and outline RGBA channels.
 * Lookups go through two static caches: a list of every row, filled by GetAll(), and a dictionary
 * from fc_Id to the matching records, filled in bulk by GetAll() or one key at a time by
 * GetAll(int). InitDB opens the database on the first cache miss, and Create maps one reader row
 * by column position. Clear resets all static state so the next lookup opens the database again,
 * and LoadByEditor registers database bytes, fills the caches, then disposes the database.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_FlatColorData : DBC_Base
	{
        // Static
        //----------------------------------------------------------------------------------------------------------------
        private static bool ms_InitDB = false;

        /// <summary>
        /// Null before InitDB runs or when the open failed; every query path checks it before use.
        /// </summary>
        private static RsSqliteDB ms_DB = null;

        /// <summary>
        /// Every row in reader order, filled only by GetAll(); null means the full table has not
        /// been loaded since the last Clear.
        /// </summary>
        private static List<DBC_FlatColorData> ms_CashedList = null;
        /// <summary>
        /// Maps fc_Id to all records with that id. Keys added by GetAll(int) may map to an empty
        /// list when no row matched, and that empty list is served on later calls without querying
        /// again.
        /// </summary>
        private static Dictionary<int, List<DBC_FlatColorData>> ms_CashedDic = null;

        //--------------------------------------------------------------------------
        // Member Variables
        //--------------------------------------------------------------------------
        public int fc_Id { get; set; }
		/// <summary>
		/// Category fields are read as integers and cast straight to their enum types, so a stored
		/// number with no named member is kept unchanged.
		/// </summary>
		public Type_FlatColorType fc_Type;
		public Type_FlatColorSystemType fc_SystemType;
		public Ref_ItemType fc_ItemType;
		public Type_ItemPlaceType fc_PlaceType;
		public Type_MakeType fc_MakeType;
		public Type_ItemPlaceLocateType fc_PlaceLocate;
		public Type_ItemFloorType fc_FloorType;
		public Type_ItemWallType fc_WallType;
		/// <summary>
		/// Channels are kept as the ints read from the table; nothing here limits them to 0..255,
		/// and a null column leaves a channel at 0.
		/// </summary>
		public int fc_FaceColorR { get; set; }
		public int fc_FaceColorG { get; set; }
		public int fc_FaceColorB { get; set; }
		public int fc_FaceColorA { get; set; }
		public int fc_OutlineColorR { get; set; }
		public int fc_OutlineColorG { get; set; }
		public int fc_OutlineColorB { get; set; }
		public int fc_OutlineColorA { get; set; }
		public bool IsTestData { get; set; }

		//--------------------------------------------------------------------------
        // ToString
        //--------------------------------------------------------------------------
        public override string ToString()
        {
            // Only the id and the two type fields are printed, e.g. "DBC_FlatColorData[fc_Id=3,
            // fc_Type=X, fc_SystemType=Y]"; colors and placement fields are left out.
            string __str = "DBC_FlatColorData[";
            __str += "fc_Id=";
            __str += fc_Id.ToString();
            __str += ", ";
            __str += "fc_Type=";
            __str += fc_Type.ToString();
            __str += ", ";
            __str += "fc_SystemType=";
            __str += fc_SystemType.ToString();
            __str += "]";
            return __str;
        }
        
        //--------------------------------------------------------------------------
        // GetData
        //--------------------------------------------------------------------------
        protected static void InitDB()
        {
            if ( ! ms_InitDB)
            {
                // The table name is also the key under which the manager holds the database.
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                // Set before the null check, so a missing database logs once instead of on every
                // lookup.
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log(
                        "DBC_FlatColorData:InitDB Failed!!!");
                }
            }
        }


        /// <summary>
        /// Returns the first record for the key, so when several rows share an id the others are
        /// reached only through GetAll(int). When the list is null or empty it returns null,
        /// logging unless IsOutputLog is false.
        /// </summary>
        public static DBC_FlatColorData GetData(
                    int key_fc_Id
            ,       bool IsOutputLog = true
        ) {
            List<DBC_FlatColorData> __List = 
                GetAll(
                      key_fc_Id
                    );

            if (__List != null && __List.Count > 0)
            {
                return __List[0]; 
            }

            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(
                    string.Format(
                        "DBC_FlatColorData::GetData(fc_Id={0})  Failed!!!"
                        ,key_fc_Id
                    )
                );            
            }

            return null;
        }


        public static List<DBC_FlatColorData> GetAll (
                    int key_fc_Id
        ) {
            // Created here so keyed lookups work before the full table is loaded; GetAll() later
            // replaces it wholesale.
            if (ms_CashedDic == null)
            {
              ms_CashedDic = new Dictionary<int, List<DBC_FlatColorData>>();
            }

            // A cached key is answered from memory even when its list is empty, so each id is
            // queried at most once between Clear calls.
            if ( ! ms_CashedDic.ContainsKey(key_fc_Id))
            {

                InitDB();

                if (ms_DB != null)
                {
                    // The filter is the key column and the integer key joined by "=", e.g. key 42
                    // gives "fc_Id=42".
                    string __Statement = RsSqliteUtil.ToSelectStatement (
                        _ColumnNames
                    ,   _QuotedTableName
                    ,   string.Format (
                               "{0}={1}"
                            ,  _KeyName
                            ,  key_fc_Id
                        )
                    );

                    // ConvertToList gives an empty list for a null reader, so a failed execute is
                    // cached the same way as an id with no rows.
                    List<DBC_FlatColorData> __List = ConvertToList (
                        ms_DB.Execute(__Statement)
                    );

                    ms_CashedDic.Add(key_fc_Id, __List);

                    return __List;
                }
            }
            else
            {
                return ms_CashedDic[key_fc_Id];
            }

            // Reached only when the key was not cached and the database could not be opened.
            RsSqliteDBMgr.Instance.Log(
                string.Format (
                        "DBC_FlatColorData::GetAll(fc_Id={0})  Failed!!!"
                    ,  key_fc_Id
                )
            );

            return null;
        }


        public static List<DBC_FlatColorData> GetAll ()
        {
            // Once loaded, the list is returned as is until Clear; later changes in the database
            // are not seen.
            if (ms_CashedList == null)
            {
                InitDB();

                if (ms_DB != null)
                {
                    // A null filter selects every row.
                    string __Statement = RsSqliteUtil.ToSelectStatement (
                        _ColumnNames
                    ,   _QuotedTableName
                    ,   null
                    );

                    ms_CashedList = ConvertToList (
                        ms_DB.Execute(__Statement)
                    );

                    // Rebuilt from scratch, which drops entries made earlier by GetAll(int),
                    // including cached empty results for ids the table does not hold.
                    ms_CashedDic = new Dictionary<int, List<DBC_FlatColorData>>();

                    for (int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_FlatColorData __Data = ms_CashedList[i];
                        if (__Data == null)
                        {
                            continue;
                        }

						// Duplicate ids are grouped, not rejected: rows with ids 7, 7, 9 give two
						// records under 7 and one under 9.
						if ( ! ms_CashedDic.ContainsKey(__Data.fc_Id))
                        {
                            ms_CashedDic.Add(__Data.fc_Id, new List<DBC_FlatColorData>());
                        }

						ms_CashedDic[__Data.fc_Id].Add(__Data);
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }

            // Reached only when the database could not be opened.
            RsSqliteDBMgr.Instance.Log(
                string.Format (
                        "DBC_FlatColorData::GetAll()"
                )
            );

            return null;
        }



        /// <summary>
        /// Reads at most one row: the first becomes a record; with no rows it logs and returns
        /// null. After the null check the reader is disposed on every path.
        /// </summary>
        private static DBC_FlatColorData ConvertTo(
                IDataReader dataReader
        ) {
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

                RsSqliteDBMgr.Instance.Log(
                    string.Format("DBC_FlatColorData::ConvertTo    " + "Failed !!!")
                );
            }

            return null;
        }

        
        /// <summary>
        /// Always returns a list, empty for a null reader or no rows, and disposes the reader it is
        /// given.
        /// </summary>
        private static List<DBC_FlatColorData> ConvertToList(
                IDataReader dataReader
        ) {
            List<DBC_FlatColorData> __List = new List<DBC_FlatColorData>();

            if (dataReader == null)
            {
                return __List;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    __List.Add(Create(dataReader));
                }
            }
            
            return __List;
        }


        /// <summary>
        /// Columns are read by position, so indexes 0 to 17 must follow the order of _ColumnNames.
        /// A null column leaves the field at its default: 0 for ints and enums, false for
        /// IsTestData.
        /// </summary>
        private static DBC_FlatColorData Create(
                IDataReader dataReader
        ) {
            DBC_FlatColorData __Record = new DBC_FlatColorData();

            if (dataReader.IsDBNull(0) == false)
            {
				__Record.fc_Id = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1) == false)
            {
				__Record.fc_Type = (Type_FlatColorType)dataReader.GetInt32(1);
            }
            if (dataReader.IsDBNull(2) == false)
            {
				__Record.fc_SystemType = (Type_FlatColorSystemType)dataReader.GetInt32(2);
            }
            if (dataReader.IsDBNull(3) == false)
            {
				__Record.fc_ItemType = (Ref_ItemType)dataReader.GetInt32(3);
            }
            if (dataReader.IsDBNull(4) == false)
            {
				__Record.fc_PlaceType = (Type_ItemPlaceType)dataReader.GetInt32(4);
            }
            if (dataReader.IsDBNull(5) == false)
            {
				__Record.fc_MakeType = (Type_MakeType)dataReader.GetInt32(5);
            }
            if (dataReader.IsDBNull(6) == false)
            {
				__Record.fc_PlaceLocate = (Type_ItemPlaceLocateType)dataReader.GetInt32(6);
            }
            if (dataReader.IsDBNull(7) == false)
            {
				__Record.fc_FloorType = (Type_ItemFloorType)dataReader.GetInt32(7);
            }
            if (dataReader.IsDBNull(8) == false)
            {
				__Record.fc_WallType = (Type_ItemWallType)dataReader.GetInt32(8);
            }
            if (dataReader.IsDBNull(9) == false)
            {
				__Record.fc_FaceColorR = dataReader.GetInt32(9);
            }
            if (dataReader.IsDBNull(10) == false)
            {
				__Record.fc_FaceColorG = dataReader.GetInt32(10);
            }
            if (dataReader.IsDBNull(11) == false)
            {
				__Record.fc_FaceColorB = dataReader.GetInt32(11);
            }
            if (dataReader.IsDBNull(12) == false)
            {
				__Record.fc_FaceColorA = dataReader.GetInt32(12);
            }
            if (dataReader.IsDBNull(13) == false)
            {
				__Record.fc_OutlineColorR = dataReader.GetInt32(13);
            }
            if (dataReader.IsDBNull(14) == false)
            {
				__Record.fc_OutlineColorG = dataReader.GetInt32(14);
            }
            if (dataReader.IsDBNull(15) == false)
            {
				__Record.fc_OutlineColorB = dataReader.GetInt32(15);
            }
            if (dataReader.IsDBNull(16) == false)
            {
				__Record.fc_OutlineColorA = dataReader.GetInt32(16);
            }
            if (dataReader.IsDBNull(17) == false)
            {
				__Record.IsTestData = dataReader.GetBoolean(17);
            }

            return __Record;
        }

        /// <summary>
        /// Does not dispose the database in the manager; it only forgets the handle and the caches
        /// so InitDB opens the database again on the next miss.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;

            ms_DB = null;
            ms_InitDB = false;
        }


        /// <summary>
        /// With force false the load is skipped once ms_CashedDic exists, and a single earlier
        /// GetAll(int) call is enough to create it.
        /// </summary>
        public static void LoadByEditor(byte[] bytes,  bool force = true)
        {
            if ( ! force && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            // On success GetAll() reads the whole table into both caches while the database is
            // open.
            if (RsSqliteDBMgr.Instance.ResisterDBFile (_QuotedTableName, bytes))
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log(
                    "DBC_FlatColorData ResisterDB Failed!!!"
                );
            }

            // Only cached records stay usable afterwards. ms_InitDB stays true with ms_DB null, so
            // a keyed lookup for an uncached id skips the query and logs a failure until Clear
            // runs.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            ms_DB = null;
        }

	    /// <summary>
	    /// This order fixes the reader indexes used in Create.
	    /// </summary>
	    public static string _ColumnNames = "fc_Id,fc_Type,fc_SystemType,fc_ItemType,fc_PlaceType,fc_MakeType,fc_PlaceLocate,fc_FloorType,fc_WallType,fc_FaceColorR,fc_FaceColorG,fc_FaceColorB,fc_FaceColorA,fc_OutlineColorR,fc_OutlineColorG,fc_OutlineColorB,fc_OutlineColorA,IsTestData";
	    public static string _QuotedTableName = "FlatColorData";
	    public static string _KeyName = "fc_Id";
	}
}
