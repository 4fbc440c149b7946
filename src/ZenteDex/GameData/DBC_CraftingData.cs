/*
 * Maps rows of the CraftingData SQLite table into DBC_CraftingData recipe objects, and picks the
 * name and description text for the current RsLanguage. Lookups go through two static caches.
 * GetAll() loads the whole table once and groups it by CraftId, while GetAll(int) and GetData
 * query one CraftId on demand and store the result. Both paths get the table connection through
 * InitDB, build the SELECT with RsSqliteUtil and pass the reader to ConvertToList, which builds
 * each object with Create by column index and splits '|'-separated columns into arrays. Clear
 * resets the caches and the connection, and LoadByEditor registers the table from bytes and
 * preloads the caches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;

namespace ZenteDex.GameData
{
    // CraftingData
    public class DBC_CraftingData : DBC_Base
    {
        #region Key Members
	
	    public int  CraftId{ get; set; } 		// Range: [0,   -]   0,   0
	
        #endregion

        #region Property Members
	
	    public int 		CraftObjItemId{ get; set; } 		// Range: [1,   -]   bigint
	
	    public int 		CraftObjGroupId{ get; set; } 		// Range: [1,   -]   bigint  NpcGroup.xlsx 테이블에 있는 그룹 ID
	/// <summary>
	/// A public field rather than a property. When column 3 is NULL it keeps the enum's zero value,
	/// and AtlasType and CraftPriceType below follow the same rule for their columns.
	/// </summary>
	public Ref_CraftType  		CraftType; 		// 기본값을 Ref_ 이런 형태로 가져야함

	    public string 		IconId{ get; set; } 		// Range: [0, 256]  IconData.xlsx 테이블에 , varchar(256)
	public Type_AtlasType  		AtlasType; 		// 기본값을 Type_ 이런 형태로 가져야함(IconData.xlsx 에는 저장안됨, 루트 3d패치 아틀라스 타입 있음)
	
	    public string 		Name_Kor{ get; set; } 		// varchar
	
	    public string 		Name_Eng{ get; set; } 		// varchar
	
	    public string 		Name_Jpn{ get; set; } 		// Range: [0, 20]
	
	    public string 		Desc_Kor{ get; set; } 		// varchar
	
	    public string 		Desc_Eng{ get; set; } 		// varchar
	
	    public string 		Desc_Jpn{ get; set; } 		// Range: [0, 20]
	
	    public int 		CraftCount{ get; set; } 		// Range: [0,   -]   bigint
	/// <summary>
	/// Every array field starts empty rather than null and is replaced only when its column is not
	/// NULL, so callers cannot tell a NULL column from an unset field.
	/// </summary>
	public int[] 		OpenDataIdArray			= new int[] {};
	public int[] 		OpenValueArray			= new int[] {};
	/// <summary>
	/// Ids and amounts come from separate columns and are parsed separately. Create does not
	/// compare the lengths of ReqItemIdArray and ReqItemValueArray, or of the GetItem and RareItem
	/// groups, so pairing them by index relies on the table data.
	/// </summary>
	public int[] 		ReqItemIdArray			= new int[] {};
	public int[] 		ReqItemValueArray			= new int[] {}; 	// Range: [1,   -]   uchar(255)  "|"구분자, 제작에 필요한 아이템 isOwned 숨겨져있음 [50000]
	public int[] 		UserExpLevelArray			= new int[] {};
	public int[] 		UserExpLimitArray			= new int[] {}; 	// Range: [1,   -]   uchar(255)  "|"구분자, 제작으로 인한 UserExp  증가 량 [0]
	
	    public int 		UserExp{ get; set; } 		// Range: [0,   -]   bigint
	public int[] 		GetItemIdArray			= new int[] {}; 	// Range: [1,   -]   uchar(255)
	public int[] 		GetItemValueArray			= new int[] {};
	
	    public int 		RareItemCnt{ get; set; } 		// Range: [1,   -]   bigint  "|"구분자, 제작 보상 아이템 최대 선택 횟수 UX에서 선택하지 못했을시 
	public int[] 		RareItemIdArray			= new int[] {}; 	// Range: [1,   -]   uchar(255)  "|"구분자, 제작 보상 아이템  아이디 (BundleData.xlsx 에 있는 ID, 제작 버블 보상 DB)
	public int[] 		RareItemValueArray			= new int[] {}; 	// Range: [1,   -]   uchar(255)  "|"구분자, 제작 보상 아이템  수량
	public int[] 		RareItemRateArray			= new int[] {}; 	// Range: [1,   -]   uchar(255)  "|"구분자, 제작 보상 아이템  확률[ ex) 2000 = 20% ]
	/// <summary>
	/// Filled from integers, where any nonzero value becomes true.
	/// </summary>
	public bool[] 		RareItemUIShowArray			= new bool[] {}; 	// Range: [0,   -]   uchar(255)  1~ 0(1 = true , 0 = false)
	
	    public int 		RareItemRateMax{ get; set; } 		// Range: [0,   -]   bigint  제작 보상내 모든 확률의 합 ( 보상의 개수보다 항상 커야한다. 만약 제작 보상의 합이 RareItemRateMax 보다 크면 최대 보상 개수보다 적은 보상을 받게된다. RareItemRateMax 0 일경우 항상 최종 보상으로 끝이난다)
	public Ref_PriceType  		CraftPriceType; 		// 기본값을 Ref_ 이런 형태로 가져야함 (소비 재화 타입)
	
	    public int 		CraftPriceValue{ get; set; } 		// Range: [0,   -]   bigint  기본 제작 비용
	
	    public int 		CraftMax{ get; set; } 		// Range: [1, 100]  bigint [1부터 100까지] (첫제작 횟수 설정) 최대 100번!! 제작 최대 횟수 0이면 항상 최대 1회 이상 제작가능(제자기 무한일경우는 음수값을 설정 하면 된다.)
	
	    public int 		MultiStart{ get; set; } 		// Range: [0,   -]   bigint  첫제작시 다수제작 
	
	    public int 		MultiValue{ get; set; } 		// Range: [0,   -]   bigint  다수 제작 횟수 설정 x 2^MultiValue
	
	    public string 		AnimName{ get; set; } 		// Range: [0,   -]   varchar  반드시 0이 아닌것, 결과물 아이템 아이디 (ItemId)
	
	    public string 		AnimAttachedSkin{ get; set; } 		// Range: [0,   -]   varchar  반드시 0이 아닌것, 스킨 설정 추가
	public string[] 	TouchAnimNamesArray			= new string[] {}; 	// Range: [0,   -]    uchar(255)  "|"구분자, "Touch" 라는 이름을 포함시킨 애니메이션 파일들
	
	    public int 		AnimTime{ get; set; } 		// Range: [0,   -]   bigint  제작시 애니메이션 시간
	
	    public bool 		ShowItemInfoShotcut{ get; set; } 		// Range: [0,   -]   bit  해당 제작 제작과 무관한 UI(제작 기록 ) 에서도 유저가 직접 획득 가능
	
	    public bool 		IsTestData{ get; set; } 		// Range: [0,   -]   bit  0 INDEX 추가
	
	    public bool 		IsShow{ get; set; } 		// Range: [0,   -]   bit  아이템 숨김 처리
	
	    public int 		SortIndex{ get; set; } 		// Range: [0,   -]  int  UI 정렬 SortIndex 마이너스 값은 숨김처리
	
	    /// <summary>
	    /// Kept as the raw text of column 41. Nothing in this class parses StartDate or EndDate as
	    /// a date.
	    /// </summary>
	    public string 		StartDate{ get; set; } 		// Range: [0,   -]   char  Attend.xlsx 에서 [최신으로 적용된 StartDate 날짜와 ] 비교하여 아이템 숨김 또는 보임 처리
	
	    public string 		EndDate{ get; set; } 		// Range: [0,   -]   char  2025-03-31
	#endregion

        #region func
        public override string ToString()
        {
            string text = "DBC_CraftingData[";

            // Lists only the key and the two object ids, e.g. "DBC_CraftingData[CraftId=3,
            // CraftObjItemId=1001, CraftObjGroupId=20]".
            text += "CraftId="; text += CraftId.ToString(); text += ", ";
			text += "CraftObjItemId="; text += CraftObjItemId.ToString(); text += ", ";
			text += "CraftObjGroupId="; text += CraftObjGroupId.ToString(); text += "]";		

            return text;
        }

/// <summary>
        /// 한국어/영어/일본어 중 해당 국가에 맞는 설명을 출력.
        /// </summary>
        public string Name
        {
            // Any language other than _Kor, _Eng or _Jpn falls through to the English name. For an
            // object built by Create, a NULL column gives string.Empty rather than null.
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
        public string Desc
        {
            // Uses the same language choice and English fallback as Name, applied to the three
            // description columns.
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

        #endregion

        // 임시 static

        public static string _ColumnNames 		= "CraftId,CraftObjItemId,CraftObjGroupId,CraftType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,CraftCount,OpenDataId,OpenValue,ReqItemId,ReqItemValue,UserExpLevel,UserExpLimit,UserExp,GetItemId,GetItemValue,RareItemCnt,RareItemId,RareItemValue,RareItemRate,RareItemUIShow,RareItemRateMax,CraftPriceType,CraftPriceValue,CraftMax,MultiStart,MultiValue,AnimName,AnimAttachedSkin,TouchAnimNames,AnimTime,ShowItemInfoShotcut,IsTestData,IsShow,SortIndex,StartDate,EndDate"; 
	/// <summary>
	/// The _ColumnNames list above sets the read order: Create reads CraftId at index 0 through
	/// EndDate at index 42. The 43 names and the indexes in Create must change together, or values
	/// land in the wrong fields or the casts fail.
	/// </summary>
	public static string _QuotedTableName	= "CraftingData";
	public static string _KeyName			= "CraftId";


	// DB 로드
        public static DBC_CraftingData GetData(int key_CraftId , bool IsOutputLog = true)
        {
            // Returns only the first row for the CraftId. A null from GetAll(int) (no connection)
            // and an empty list (no row) both end in null, and the failure is logged only when
            // IsOutputLog is true.
            List<DBC_CraftingData> List_New =  GetAll(key_CraftId);
            if ( List_New != null && List_New.Count > 0)
            {
                return List_New[0];
            }
            else
            {
                if ( IsOutputLog)
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::GetData(CraftId={0})  Failed!!!" , key_CraftId) );
                }
                return null;
            }
        }

        // CraftId 가 같은 것만 리턴한다. 복수 Key 테이블일 경우에 중복 Key 가 존재하는 경우 이 Static 함수를 사용할 수 있다 .
        public static List<DBC_CraftingData> GetAll(int key_CraftId)
        {
            // The dictionary is created on first use, so a per-key lookup works without GetAll()
            // having loaded the full table.
            if (ms_CashedDic == null)
            {
                // 500 데이터
                // Key 데이터 순회 X
                ms_CashedDic = new Dictionary<int, List<DBC_CraftingData>>();
            }
            // A key is cached after its first query even when no row matched, so an absent CraftId
            // is stored as an empty list and is not queried again until Clear or GetAll() replaces
            // the dictionary.
            if ( !ms_CashedDic.ContainsKey(key_CraftId))
			{
                InitDB();
                if (ms_DB != null)
                {
				    // The key is an int, so the condition holds only digits and an optional minus
				    // sign; key 42 gives "CraftId=42".
				    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}" , _KeyName , key_CraftId ));
                    List<DBC_CraftingData> List_New  = ConvertToList(ms_DB.Execute(sql));
                    // The same list instance is cached and returned, so a caller that adds or
                    // removes items changes what later calls for this CraftId return.
                    ms_CashedDic.Add(key_CraftId , List_New);
                    return List_New;
                }
            }
            else
            {
                return ms_CashedDic[key_CraftId];
            }
            // Reached only when InitDB left ms_DB null. Nothing is cached, and InitDB does not
            // retry before Clear, so later misses for any key end here too.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::GetAll(CraftId={0})  Failed!!!" , key_CraftId) );
            return null;
        }


        // 전체 데이터
        public static List<DBC_CraftingData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {

                    string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName,null );
                    ms_CashedList = ConvertToList(ms_DB.Execute(sql));
                    // Replaces any dictionary built by earlier GetAll(int) calls. Rows are grouped
                    // by CraftId in read order, so CraftIds 3, 4, 3 give a list of two for 3 and a
                    // list of one for 4.
                    ms_CashedDic = new Dictionary<int, List<DBC_CraftingData>>();
                    for( int i = 0; i < ms_CashedList.Count; ++i)
                    {
                        DBC_CraftingData Data = ms_CashedList[i];
                        if (Data != null)
                        {
                            if ( !ms_CashedDic.ContainsKey(Data.CraftId))
                            {
                                ms_CashedDic.Add(Data.CraftId , new List<DBC_CraftingData>());
                            }
                            ms_CashedDic[Data.CraftId].Add(Data);
                        }
                    }
                    // Both caches now hold the same row objects, so a row changed through the list
                    // is also changed when reached through the dictionary.
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // The connection is missing, so ms_CashedList stays null and each later call logs and
            // returns null again until Clear.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::GetAll()" ) );
            return null;
        }
        #region
        /// <summary>
        /// Reads at most one row and disposes the reader on both outcomes.
        /// </summary>
        private static DBC_CraftingData ConvertTo(IDataReader dataReader)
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
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::ConvertTo    Failed !!!" ) );
                return null;
            }
        }
        /// <summary>
        /// Never returns null. If Create throws, for example from int.Parse, the using block still
        /// disposes the reader and the exception leaves GetAll before anything is stored in the
        /// caches.
        /// </summary>
        private static List<DBC_CraftingData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CraftingData> List_Result = new List<DBC_CraftingData>();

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
        /// Each column is read by a fixed index. NULL integer and bool columns keep 0 and false,
        /// NULL string columns become string.Empty, and NULL list columns leave the empty array
        /// from the field initializer.
        /// </summary>
        private static DBC_CraftingData Create(IDataReader dataReader)
        {
            DBC_CraftingData Data      = new DBC_CraftingData();
	

		if(!dataReader.IsDBNull(0))
		{
		Data.CraftId = dataReader.GetInt32(0);
		}
		if(!dataReader.IsDBNull(1))
		{
		Data.CraftObjItemId = dataReader.GetInt32(1);
		}
		if(!dataReader.IsDBNull(2))
		{
		Data.CraftObjGroupId = dataReader.GetInt32(2);
		}
		if(!dataReader.IsDBNull(3))
		{
		// The cast accepts any integer and does not check it against the members defined in
		// Ref_CraftType.
		Data.CraftType = (Ref_CraftType)dataReader.GetInt32(3);
		}
	if(dataReader.IsDBNull(4)) { Data.IconId = string.Empty; } else { Data.IconId = dataReader.GetString(4); }
		if(!dataReader.IsDBNull(5))
		{
		Data.AtlasType = (Type_AtlasType)dataReader.GetInt32(5);
		}
	if(dataReader.IsDBNull(6)) { Data.Name_Kor = string.Empty; } else { Data.Name_Kor = dataReader.GetString(6); }
	if(dataReader.IsDBNull(7)) { Data.Name_Eng = string.Empty; } else { Data.Name_Eng = dataReader.GetString(7); }
	if(dataReader.IsDBNull(8)) { Data.Name_Jpn = string.Empty; } else { Data.Name_Jpn = dataReader.GetString(8); }
	if(dataReader.IsDBNull(9)) { Data.Desc_Kor = string.Empty; } else { Data.Desc_Kor = dataReader.GetString(9); }
	if(dataReader.IsDBNull(10)) { Data.Desc_Eng = string.Empty; } else { Data.Desc_Eng = dataReader.GetString(10); }
	if(dataReader.IsDBNull(11)) { Data.Desc_Jpn = string.Empty; } else { Data.Desc_Jpn = dataReader.GetString(11); }
		if(!dataReader.IsDBNull(12))
		{
		Data.CraftCount = dataReader.GetInt32(12);
		}
	string _OpenDataId = string.Empty;
	if(dataReader.IsDBNull(13)) 	{ _OpenDataId = string.Empty; }
	else	{ _OpenDataId = dataReader.GetString(13); 
		// Split keeps empty segments, so "101|102|103" gives three ids, but "101||103" or a
		// non-NULL empty string gives an empty segment. int.Parse then throws FormatException on
		// it, and that exception propagates out of the caller.
		string[] strs = _OpenDataId.Split('|');
		int arrayLength = strs.Length; 
		Data.OpenDataIdArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.OpenDataIdArray[index] = int.Parse(strs[index]);
		}
	}
	string _OpenValue = string.Empty;
	if(dataReader.IsDBNull(14)) 	{ _OpenValue = string.Empty; }
	else	{ _OpenValue = dataReader.GetString(14); 
		string[] strs = _OpenValue.Split('|');
		int arrayLength = strs.Length; 
		Data.OpenValueArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.OpenValueArray[index] = int.Parse(strs[index]);
		}
	}
	string _ReqItemId = string.Empty;
	if(dataReader.IsDBNull(15)) 	{ _ReqItemId = string.Empty; }
	else	{ _ReqItemId = dataReader.GetString(15); 
		string[] strs = _ReqItemId.Split('|');
		int arrayLength = strs.Length; 
		Data.ReqItemIdArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.ReqItemIdArray[index] = int.Parse(strs[index]);
		}
	}
	string _ReqItemValue = string.Empty;
	if(dataReader.IsDBNull(16)) 	{ _ReqItemValue = string.Empty; }
	else	{ _ReqItemValue = dataReader.GetString(16); 
		string[] strs = _ReqItemValue.Split('|');
		int arrayLength = strs.Length; 
		Data.ReqItemValueArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.ReqItemValueArray[index] = int.Parse(strs[index]);
		}
	}
	string _UserExpLevel = string.Empty;
	if(dataReader.IsDBNull(17)) 	{ _UserExpLevel = string.Empty; }
	else	{ _UserExpLevel = dataReader.GetString(17); 
		string[] strs = _UserExpLevel.Split('|');
		int arrayLength = strs.Length; 
		Data.UserExpLevelArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.UserExpLevelArray[index] = int.Parse(strs[index]);
		}
	}
	string _UserExpLimit = string.Empty;
	if(dataReader.IsDBNull(18)) 	{ _UserExpLimit = string.Empty; }
	else	{ _UserExpLimit = dataReader.GetString(18); 
		string[] strs = _UserExpLimit.Split('|');
		int arrayLength = strs.Length; 
		Data.UserExpLimitArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.UserExpLimitArray[index] = int.Parse(strs[index]);
		}
	}
		if(!dataReader.IsDBNull(19))
		{
		Data.UserExp = dataReader.GetInt32(19);
		}
	string _GetItemId = string.Empty;
	if(dataReader.IsDBNull(20)) 	{ _GetItemId = string.Empty; }
	else	{ _GetItemId = dataReader.GetString(20); 
		string[] strs = _GetItemId.Split('|');
		int arrayLength = strs.Length; 
		Data.GetItemIdArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.GetItemIdArray[index] = int.Parse(strs[index]);
		}
	}
	string _GetItemValue = string.Empty;
	if(dataReader.IsDBNull(21)) 	{ _GetItemValue = string.Empty; }
	else	{ _GetItemValue = dataReader.GetString(21); 
		string[] strs = _GetItemValue.Split('|');
		int arrayLength = strs.Length; 
		Data.GetItemValueArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.GetItemValueArray[index] = int.Parse(strs[index]);
		}
	}
		if(!dataReader.IsDBNull(22))
		{
		Data.RareItemCnt = dataReader.GetInt32(22);
		}
	string _RareItemId = string.Empty;
	if(dataReader.IsDBNull(23)) 	{ _RareItemId = string.Empty; }
	else	{ _RareItemId = dataReader.GetString(23); 
		string[] strs = _RareItemId.Split('|');
		int arrayLength = strs.Length; 
		Data.RareItemIdArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.RareItemIdArray[index] = int.Parse(strs[index]);
		}
	}
	string _RareItemValue = string.Empty;
	if(dataReader.IsDBNull(24)) 	{ _RareItemValue = string.Empty; }
	else	{ _RareItemValue = dataReader.GetString(24); 
		string[] strs = _RareItemValue.Split('|');
		int arrayLength = strs.Length; 
		Data.RareItemValueArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.RareItemValueArray[index] = int.Parse(strs[index]);
		}
	}
	string _RareItemRate = string.Empty;
	if(dataReader.IsDBNull(25)) 	{ _RareItemRate = string.Empty; }
	else	{ _RareItemRate = dataReader.GetString(25); 
		string[] strs = _RareItemRate.Split('|');
		int arrayLength = strs.Length; 
		Data.RareItemRateArray = new int[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.RareItemRateArray[index] = int.Parse(strs[index]);
		}
	}
	string _RareItemUIShow = string.Empty;
	if(dataReader.IsDBNull(26)) 	{ _RareItemUIShow = string.Empty; }
	else	{ _RareItemUIShow = dataReader.GetString(26); 
		string[] strs = _RareItemUIShow.Split('|');
		int arrayLength = strs.Length; 
		Data.RareItemUIShowArray = new bool[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		// Each segment is parsed as an integer first, so "1|0|2" gives true, false, true, and a
		// segment that is not a number throws.
		Data.RareItemUIShowArray[index] = int.Parse(strs[index]) == 0? false : true;
		}
	}
		if(!dataReader.IsDBNull(27))
		{
		Data.RareItemRateMax = dataReader.GetInt32(27);
		}
		if(!dataReader.IsDBNull(28))
		{
		Data.CraftPriceType = (Ref_PriceType)dataReader.GetInt32(28);
		}
		if(!dataReader.IsDBNull(29))
		{
		Data.CraftPriceValue = dataReader.GetInt32(29);
		}
		if(!dataReader.IsDBNull(30))
		{
		Data.CraftMax = dataReader.GetInt32(30);
		}
		if(!dataReader.IsDBNull(31))
		{
		Data.MultiStart = dataReader.GetInt32(31);
		}
		if(!dataReader.IsDBNull(32))
		{
		Data.MultiValue = dataReader.GetInt32(32);
		}
	if(dataReader.IsDBNull(33)) { Data.AnimName = string.Empty; } else { Data.AnimName = dataReader.GetString(33); }
	if(dataReader.IsDBNull(34)) { Data.AnimAttachedSkin = string.Empty; } else { Data.AnimAttachedSkin = dataReader.GetString(34); }
	string _TouchAnimNames = string.Empty;
	if(dataReader.IsDBNull(35)) 	{ _TouchAnimNames = string.Empty; }
	else	{ _TouchAnimNames = dataReader.GetString(35); 
		string[] strs = _TouchAnimNames.Split('|');
		int arrayLength = strs.Length; 
		// These names stay as strings and are never parsed, so "A||B" gives three entries with an
		// empty middle one instead of an error.
		Data.TouchAnimNamesArray = new string[arrayLength];
		for (int index = 0; index < arrayLength; ++index)
		{
		Data.TouchAnimNamesArray[index] = strs[index];
		}
	}
		if(!dataReader.IsDBNull(36))
		{
		Data.AnimTime = dataReader.GetInt32(36);
		}
		if(!dataReader.IsDBNull(37))
		{
		// Read with GetBoolean, like IsTestData and IsShow below. A NULL column leaves false.
		Data.ShowItemInfoShotcut = dataReader.GetBoolean(37);
		}
		if(!dataReader.IsDBNull(38))
		{
		Data.IsTestData = dataReader.GetBoolean(38);
		}
		if(!dataReader.IsDBNull(39))
		{
		Data.IsShow = dataReader.GetBoolean(39);
		}
		if(!dataReader.IsDBNull(40))
		{
		Data.SortIndex = dataReader.GetInt32(40);
		}
	if(dataReader.IsDBNull(41)) { Data.StartDate = string.Empty; } else { Data.StartDate = dataReader.GetString(41); }
	if(dataReader.IsDBNull(42)) { Data.EndDate = string.Empty; } else { Data.EndDate = dataReader.GetString(42); }

            return Data;
        }

        public static void Clear()
        {
            // Resetting ms_InitDB along with the caches makes the next lookup call GetDB again.
            ms_CashedList = null;
            ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
        }
       
        
        public static void LoadByEditor(byte[] bytes,bool force = true)
        {
            // With force false, an existing dictionary counts as loaded, even when only a single
            // GetAll(int) call created it, and the bytes are ignored.
            if (!force && ms_CashedDic != null)
            {
                return;
            }

            Clear();

            // Drops any database already held under this table name before the bytes are
            // registered under it.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Loads every row into ms_CashedList and ms_CashedDic while the registered
                // database is open.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_CraftingData ResisterDB Failed!!!");
            }
            // After this dispose, lookups that find their data in ms_CashedList or ms_CashedDic
            // still work because they never touch the database.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }

        /// <summary>
        /// Set once InitDB has asked for the connection, even when that request returned null.
        /// </summary>
        private static bool                                         ms_InitDB;
		private static RsSqliteDB						            ms_DB;
		private static List<DBC_CraftingData>					ms_CashedList;  // 전체 데이터 리스트(한번 가져온 후에 캐싱한 리스트 , 전체적인 테이블 순회시 빠른 접근하기위함)
        private static Dictionary<int, List<DBC_CraftingData>>  ms_CashedDic;  // 테이블에 존재하는 KEY   리스트에  해당하는 캐싱 딕셔너리 ,  키???쪽 데이터 순회 접근시 빠르게 하기위함

        /// <summary>
        /// Calls GetDB only on the first call after start or after Clear. A null result is logged
        /// once and then kept, so later lookups do not ask again.
        /// </summary>
        protected static void InitDB()
        {
			if( !ms_InitDB)
			{
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

            if (ms_DB == null)
            {
					RsSqliteDBMgr.Instance.Log("DBC_CraftingData:InitDB Failed!!!");
                }	
            }
        }
    }
}
