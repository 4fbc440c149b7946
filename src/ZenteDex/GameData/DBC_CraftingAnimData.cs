/*
 * Loads rows of the CraftingAnimData SQLite table into DBC_CraftingAnimData objects and keeps them
 * in two static caches: a full list filled by GetAll(), and a dictionary of per-ItemId lists
 * filled by GetAll() or, one key at a time, by GetAll(int). Every lookup goes through InitDB,
 * which fetches the table's connection from RsSqliteDBMgr once. The lookup then builds a SELECT
 * with RsSqliteUtil and turns each result row into an object through ConvertToList and Create.
 * Clear drops the caches and the connection. LoadByEditor registers the table from a byte array,
 * fills the caches, then disposes the registered database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;

namespace ZenteDex.GameData
{

    // CraftingAnimData
    public class DBC_CraftingAnimData : DBC_Base
    {
        #region Key Members
	
	    public int  ItemId{ get; set; } 		// Range: [0,   -]   0,   0
	
        #endregion

        #region Property Members
	
	    public string 		AnimName{ get; set; } 		// Range: [0,   -]   varchar  반드시 0이 아닌것, 결과물 아이템 아이디 (ItemId)
	
	    public string 		AnimAttachedSkin{ get; set; } 		// Range: [0,   -]   varchar  0이 아닌것, 애니메이션에 붙여주는 스킨(다물레이션용)
	/// <summary>
	/// Starts as an empty array rather than null, and Create replaces it only when column 3 is not
	/// NULL, so callers can iterate it without a null check.
	/// </summary>
	public string[] 	TouchAnimNamesArray			= new string[] {}; 	// Range: [0,   -]    uchar(255)  "|"구분자, 캐릭터에 터치하는등 주기적으로 출력할 애니메이션들
	
	    public string 		NpcCheerAnimName{ get; set; } 		// Range: [0,   -]   varchar  0이 아닌것, 애니메이션 출력중 npc의 애니메이션
	
	    public bool 		IsTestData{ get; set; } 		// Range: [0,   -]   bit  0 INDEX 추가
	#endregion

        #region func
        public override string ToString()
        {
            // Covers only ItemId, AnimName and AnimAttachedSkin, and a null string is written as
            // nothing after its equals sign, e.g. "DBC_CraftingAnimData[ItemId=7, AnimName=,
            // AnimAttachedSkin=]".
            string text = "DBC_CraftingAnimData[";

            text += "ItemId=";
			text += ItemId.ToString();
			text += ", ";	
			text += "AnimName="; 
			if( AnimName != null)
			{
				text += AnimName;	
			}
			text += ", ";	
			text += "AnimAttachedSkin="; 
			if( AnimAttachedSkin != null)
			{
				text += AnimAttachedSkin;	
			}
            text += "]";		

            return text;
        }
        #endregion

        // 임시 static

        public static string _ColumnNames 		= "ItemId,AnimName,AnimAttachedSkin,TouchAnimNames,NpcCheerAnimName,IsTestData"; 
	/// <summary>
	/// The _ColumnNames list above sets the order in which Create reads columns by index, from
	/// ItemId at 0 to IsTestData at 5, so reordering or inserting a name there shifts every index
	/// in Create.
	/// </summary>
	public static string _QuotedTableName	= "CraftingAnimData";
	public static string _KeyName			= "ItemId";


	// DB 로드
        public static DBC_CraftingAnimData GetData(int key_ItemId , bool IsOutputLog = true)
        {
            // Returns only the first row for the key, so other rows with the same ItemId can be
            // reached only through GetAll(int). A null from GetAll(int) (no connection) and an
            // empty list (no matching row) both end in null here.
            List<DBC_CraftingAnimData> List_New =  GetAll(key_ItemId);
            if ( List_New != null && List_New.Count > 0)
            {
                return List_New[0];
            }
            else
            {
                if ( IsOutputLog)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::GetData(ItemId={0})  Failed!!!" , key_ItemId) );
                }
                return null;
            }
        }

        // ItemId 가 같은 것만 리턴한다. 복수 Key 테이블일 경우에 중복 Key 가 존재하는 경우 이 Static 함수를 사용할 수 있다 .
        public static List<DBC_CraftingAnimData> GetAll(int key_ItemId)
        {
            if (ms_CashedDic == null)
            {
                // 500 데이터
                // Key 데이터 순회 X
                ms_CashedDic = new Dictionary<int, List<DBC_CraftingAnimData>>();
            }
            // A key is cached after its first query even when no row matched, so an absent ItemId
            // is stored as an empty list and later calls return it without touching the database.
            if ( !ms_CashedDic.ContainsKey(key_ItemId))
			{
                InitDB();
                if (ms_DB != null)
                {
				    // The key is an int, so the WHERE text holds only digits and an optional minus
				    // sign; key 1201 gives "ItemId=1201".
				    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}" , _KeyName , key_ItemId ));
                    List<DBC_CraftingAnimData> List_New  = ConvertToList(ms_DB.Execute(sql));
                    ms_CashedDic.Add(key_ItemId , List_New);
                    return List_New;
                }
            }
            else
            {
                return ms_CashedDic[key_ItemId];
            }
            // Reached only when InitDB left ms_DB null. Nothing is cached, and InitDB does not ask
            // for the connection again until Clear, so every later miss also ends here with null.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::GetAll(ItemId={0})  Failed!!!" , key_ItemId) );
            return null;
        }


        // 전체 데이터
        public static List<DBC_CraftingAnimData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {

                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName,null );
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                    // Rebuilds the dictionary from scratch and replaces entries cached earlier by
                    // GetAll(int). Rows that share an ItemId go into one list in read order;
                    // ItemIds 5, 7, 5 give a list of two for 5 and a list of one for 7.
                    ms_CashedDic = new Dictionary<int, List<DBC_CraftingAnimData>>();
                    for( int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_CraftingAnimData Data = ms_CashedList[i];
                        if (Data != null)
                        {
                            if ( !ms_CashedDic.ContainsKey(Data.ItemId))
                            {
                                ms_CashedDic.Add(Data.ItemId , new List<DBC_CraftingAnimData>());
                            }
                            ms_CashedDic[Data.ItemId].Add(Data);
                        }
                    }
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // A missing connection leaves ms_CashedList null, so each later call repeats this
            // attempt and fails the same way until Clear resets the connection.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::GetAll()" ) );
            return null;
        }
        #region
        /// <summary>
        /// Reads at most one row and disposes the reader before returning, whether or not a row was
        /// found.
        /// </summary>
        private static DBC_CraftingAnimData ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::ConvertTo    Failed !!!" ) );
                return null;
            }
        }
        /// <summary>
        /// Never returns null: a null reader gives an empty list, and the using block disposes the
        /// reader after the last row is read.
        /// </summary>
        private static List<DBC_CraftingAnimData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CraftingAnimData> List_Result = new List<DBC_CraftingAnimData>();

            if (dataReader == null)
            {
                return List_Result;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    List_Result.Add(Create(dataReader));
                }
            }
            return List_Result;
        }
        #endregion
        /// <summary>
        /// Integer and bool columns that are NULL keep 0 and false, and string columns become
        /// string.Empty. TouchAnimNames is split on '|', so "Idle|Wave" gives two names, while a
        /// non-NULL empty string gives an array with one empty entry.
        /// </summary>
        private static DBC_CraftingAnimData Create(IDataReader dataReader)
        {
            DBC_CraftingAnimData Data      = new DBC_CraftingAnimData();
	

		if(!dataReader.IsDBNull(0))
		{
		Data.ItemId = dataReader.GetInt32(0);
		}
	if(dataReader.IsDBNull(1)) { Data.AnimName = string.Empty; } else { Data.AnimName = dataReader.GetString(1); }
	if(dataReader.IsDBNull(2)) { Data.AnimAttachedSkin = string.Empty; } else { Data.AnimAttachedSkin = dataReader.GetString(2); }
	string _TouchAnimNames = string.Empty;
	if(dataReader.IsDBNull(3)) 	{ _TouchAnimNames = string.Empty; }
	else	{ _TouchAnimNames = dataReader.GetString(3); 
		string[] strs = _TouchAnimNames.Split('|');
		int arrayLength = strs.Length; 
		Data.TouchAnimNamesArray = new string[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.TouchAnimNamesArray[index] = strs[index];
		}
	}
	if(dataReader.IsDBNull(4)) { Data.NpcCheerAnimName = string.Empty; } else { Data.NpcCheerAnimName = dataReader.GetString(4); }
		if(!dataReader.IsDBNull(5))
		{
		Data.IsTestData = dataReader.GetBoolean(5);
		}

            return Data;
        }

        /// <summary>
        /// Resetting ms_InitDB as well makes the next lookup call GetDB again instead of keeping
        /// the stored connection.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
        }
       
        
        /// <summary>
        /// With force false, an existing dictionary counts as loaded and the bytes are ignored,
        /// even when only a single GetAll(int) call created that dictionary.
        /// </summary>
        public static void LoadByEditor(byte[] bytes,bool force = true)
        {
            if (!force && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Loads the whole table into ms_CashedList and ms_CashedDic while the registered
                // database is still open.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_CraftingAnimData ResisterDB Failed!!!");
            }
            // The caches stay filled after disposal, and resetting ms_DB and ms_InitDB makes a
            // later cache miss fetch the connection from RsSqliteDBMgr again.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// Set once InitDB has asked for the connection, even when that request returned null.
        /// </summary>
        private static bool                                         ms_InitDB;
		private static RsSqliteDB						            ms_DB;
		private static List<DBC_CraftingAnimData>					ms_CashedList;  // 전체 데이터 리스트(한번 가져온 후에 캐싱한 리스트 , 전체적인 테이블 순회시 빠른 접근하기위함)
        private static Dictionary<int, List<DBC_CraftingAnimData>>  ms_CashedDic;  // 테이블에 존재하는 KEY   리스트에  해당하는 캐싱 딕셔너리 ,  키???쪽 데이터 순회 접근시 빠르게 하기위함

        /// <summary>
        /// Calls GetDB only on the first call after start or after Clear. A null result is logged
        /// once and then kept.
        /// </summary>
        protected static void InitDB()
        {
			if( !ms_InitDB)
			{
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

            if (ms_DB == null)
            {
					RsSqliteDBMgr.Instance.Log("DBC_CraftingAnimData:InitDB Failed!!!");
                }	
            }
        }
    }
}
