namespace ZenteDex.GameData
{

	// File Name: DBC_PetBuffPresetData
	// Created : 10:30 2021-09-15

	/** 
	 * @breif		DBC 테이블 클래스
	 * @details 	
	 * @ingroup		ZenteDex
	 * @file		DBC_PetBuffPresetData.cs
	 * @date		10:30 2021-09-15
	 * @version		
	 * @remark		
	 *   DBC_PetBuffPresetData[PBPId={0},PBPName_Kor={0},PBPName_Eng={0},PBPName_Jpn={0},PBPBuffType={0},PBPBuffType1ItemIdList={0},PBPBuffType1CntList={0},PBPBuffType1TermTime={0},PBPBuffType1TermStack={0},AddCraftCount={0},IsTestData={0},IsShow={0},]
	 *   ○PBPId
	 *     - 버프 아이디
	 *   ○PBPName_Kor => 'PBPName_{LANGUAGE}'
	 *     - 버프 이름
	 *   ○PBPName_Eng => 'PBPName_{LANGUAGE}'
	 *     - 버프 이름
	 *   ○PBPName_Jpn => 'PBPName_{LANGUAGE}'
	 *     - 버프 이름
	 *   ○PBPBuffType
	 *     - 버프 타입│Type_PetBuffPresetType│0.FixedValue,1.TermStack,2.OpenRandom
	 *   ○PBPBuffType1ItemIdList
	 *     - 분류1 - 아이템 ID 리스트
	 *   ○PBPBuffType1CntList
	 *     - 분류1 - 아이템 수량 리스트
	 *   ○PBPBuffType1TermTime
	 *     - 분류2 - 중간아이템 생성 시간(초)
	 *   ○PBPBuffType1TermStack
	 *     - 분류2 - 최대 중간아이템 수령 개수
	 *   ○AddCraftCount
	 *     - 연속 획득시 n 빠르게 가속
	 *   ○IsTestData
	 *     - 보류
	 *   ○IsShow
	 *     - UI 표시여부<br/>PC 제작에만 사용한다.
	 * @see			
	 * @attention	
	 */
	public class DBC_PetBuffPresetData : DBC_Base
	{
		/** 프로퍼티 
		 * @param		PBPId
		 * @param		PBPName_Kor
		 * @param		PBPName_Eng
		 * @param		PBPName_Jpn
		 * @param		PBPBuffType
		 * @param		PBPBuffType1ItemIdList
		 * @param		PBPBuffType1CntList
		 * @param		PBPBuffType1TermTime
		 * @param		PBPBuffType1TermStack
		 * @param		AddCraftCount
		 * @param		IsTestData
		 * @param		IsShow
		 * @return
		 * @remark
		 *   - 버프 아이디
		 *   - 버프 이름
		 *   - 버프 이름
		 *   - 버프 이름
		 *   - 버프 타입│Type_PetBuffPresetType│0.FixedValue,1.TermStack,2.OpenRandom
		 *   - 분류1 - 아이템 ID 리스트
		 *   - 분류1 - 아이템 수량 리스트
		 *   - 분류2 - 중간아이템 생성 시간(초)
		 *   - 분류2 - 최대 중간아이템 수령 개수
		 *   - 연속 획득시 n 빠르게 가속
		 *   - 보류
		 *   - UI 표시여부<br/>PC 제작에만 사용한다.
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 * @warning		자동생성에서는 사용 불가능 멤버변수(BinaryData)<br/>
		 */
		public int PBPId { get; set; }
		/// <summary>
		/// The three name columns never hold null after Create: NULL becomes an empty string.
		/// </summary>
		public string PBPName_Kor { get; set; }
		public string PBPName_Eng { get; set; }
		public string PBPName_Jpn { get; set; }
		public int PBPBuffType { get; set; }
		/// <summary>
		/// Starts empty, and stays empty when the column is NULL, so callers can read Length
		/// without a null check.
		/// </summary>
		public int[] PBPBuffType1ItemIdListArray = new int[0];
		/// <summary>
		/// Parsed separately from the item id list; Create does not check that the two lengths
		/// match.
		/// </summary>
		public int[] PBPBuffType1CntListArray = new int[0];
		public int PBPBuffType1TermTime { get; set; }
		public int PBPBuffType1TermStack { get; set; }
		public int AddCraftCount { get; set; }
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }

		/** orm 관련 변수 
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static System.Collections.Generic.List<DBC_PetBuffPresetData> ms_CashedList = null;
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_PetBuffPresetData>> ms_CashedDic = null;

		/// <summary>
		/// Order must match the indexes in Create: 0 is PBPId, 5 and 6 are the pipe-separated
		/// lists, and 11 is IsShow.
		/// </summary>
		public static string _ColumnNames = "PBPId,PBPName_Kor,PBPName_Eng,PBPName_Jpn,PBPBuffType,PBPBuffType1ItemIdList,PBPBuffType1CntList,PBPBuffType1TermTime,PBPBuffType1TermStack,AddCraftCount,IsTestData,IsShow";
		public static string _QuotedTableName = "PetBuffPresetData";
		public static string _KeyName = "PBPId";



		/** language localization
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		public string PBPName
		{
			get {
				// Picks the name column for the current language. Any language other than these
				// three falls back to the English column.
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor: return PBPName_Kor;
				case RsLanguage.eDefine._Eng: return PBPName_Eng;
				case RsLanguage.eDefine._Jpn: return PBPName_Jpn;
				default: return PBPName_Eng;
				}
			}
		}



		/** tostring 
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		override public string ToString( )
		{
			// Only the id and the Korean and English names are printed.
			string result_ = "DBC_PetBuffPresetData[";

			result_ += "PBPId=";
			result_ += PBPId.ToString();
			result_ += ", ";

			result_ += "PBPName_Kor=";
			if(null != PBPName_Kor)
			{
				result_ += PBPName_Kor;
			}
			result_ += ", ";

			result_ += "PBPName_Eng=";
			if(null != PBPName_Eng)
			{
				result_ += PBPName_Eng;
			}

			result_ += "]";
			return result_;
		}



		/** 전체 Dictionary
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		protected static void InitDB()
		{
			// Runs the GetDB call only once until Clear, even when it returns null.
			if(!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

				if(null == ms_DB)
				{
					RsSqliteDBMgr.Instance.Log("DBC_PetBuffPresetData:InitDB Failed!!!");
				}
			}
		}



		/** 가져 오자 
		 * @param		key_PBPId
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		public static DBC_PetBuffPresetData GetData(int key_PBPId , bool IsOutputLog = true)
		{
			// Returns the first row for this PBPId, or null with an optional log line when none
			// exists.
			System.Collections.Generic.List<DBC_PetBuffPresetData> all_ = GetAll(key_PBPId);
			if( (null != all_) && (all_.Count > 0) )
			{
				return all_[0];
			}

			if(true == IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffPresetData::GetData(PBPId={0})  Failed!!!", key_PBPId));
			}
			return null;
		}



		/** 가져 오자 
		 * @param		key_PBPId
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		public static System.Collections.Generic.List<DBC_PetBuffPresetData> GetAll(int key_PBPId)
		{
			// Created on demand so that single-key lookups can run before GetAll.
			if(null == ms_CashedDic)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary< int, System.Collections.Generic.List<DBC_PetBuffPresetData> >();
			}
			if(false == ms_CashedDic.ContainsKey(key_PBPId))
			{
				InitDB();
				if(null != ms_DB)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_PBPId) );
					System.Collections.Generic.List<DBC_PetBuffPresetData> all = ConvertToList(ms_DB.Execute(sql));
					// Empty results are cached too, so a missing PBPId is not queried again.
					ms_CashedDic.Add(key_PBPId, all);
					return all;
				}
			}
			else
			{
				return ms_CashedDic[key_PBPId];
			}

			// Reached only without a database; the key stays uncached.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffPresetData::GetAll(PBPId={0})  Failed!!!", key_PBPId));
			return null;
		}



		/** 전체 List
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		public static System.Collections.Generic.List<DBC_PetBuffPresetData> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(null != ms_DB)
				{
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Rebuilt from the full list, replacing the entries cached by earlier single
					// lookups.
					ms_CashedDic = new System.Collections.Generic.Dictionary< int, System.Collections.Generic.List<DBC_PetBuffPresetData> >();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_PetBuffPresetData now = ms_CashedList[i];
						if(null != now)
						{
							if(false == ms_CashedDic.ContainsKey(now.PBPId))
							{
								ms_CashedDic.Add(now.PBPId, new System.Collections.Generic.List<DBC_PetBuffPresetData>() );
							}
							ms_CashedDic[now.PBPId].Add(now);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffPresetData::GetAll()"));
			return null;
		}



		/** 일반 Dictionary convert to
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		private static DBC_PetBuffPresetData ConvertTo(System.Data.IDataReader dataReader)
		{
			if(null == dataReader)
			{
				return null;
			}
			// The reader is disposed here, so callers must not use it afterwards.
			using (dataReader)
			{
				if(true == dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffPresetData::ConvertTo    Failed !!!"));
				return null;
			}
		}



		/** 일반 List convert to
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		private static System.Collections.Generic.List<DBC_PetBuffPresetData> ConvertToList(System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_PetBuffPresetData> list = new System.Collections.Generic.List<DBC_PetBuffPresetData>();
			if(null == dataReader)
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



		/** DB컬럼 to 변수
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		private static DBC_PetBuffPresetData Create(System.Data.IDataReader dataReader)
		{
			DBC_PetBuffPresetData data = new DBC_PetBuffPresetData();

			// A NULL integer column leaves 0, a NULL string column becomes an empty string, and
			// NULL list columns keep zero-length arrays.
			if(!dataReader.IsDBNull(0)) {
				data.PBPId = dataReader.GetInt32(0) ;
			}
			if(dataReader.IsDBNull(1)) {
				data.PBPName_Kor = string.Empty;
			}
			else {
				data.PBPName_Kor =  dataReader.GetString(1) ;
			}
			if(dataReader.IsDBNull(2)) {
				data.PBPName_Eng = string.Empty;
			}
			else {
				data.PBPName_Eng =  dataReader.GetString(2) ;
			}
			if(dataReader.IsDBNull(3)) {
				data.PBPName_Jpn = string.Empty;
			}
			else {
				data.PBPName_Jpn =  dataReader.GetString(3) ;
			}
			if(!dataReader.IsDBNull(4)) {
				data.PBPBuffType = dataReader.GetInt32(4) ;
			}
			// Holds the raw text only while parsing; only the parsed array is kept on the row.
			string itemIdList = string.Empty;
			if(dataReader.IsDBNull(5)) {
				itemIdList = string.Empty;
			}
			else {
				itemIdList =  dataReader.GetString(5) ;
				// Example: "101|205|330" gives [101, 205, 330]. A non-NULL empty string or a
				// trailing '|' produces an empty segment, and int.Parse then throws
				// FormatException, which aborts the whole table read.
				string[] tempStrArray = itemIdList.Split('|');
				int len = tempStrArray.Length;
				data.PBPBuffType1ItemIdListArray = new int[len];
				for(int i = 0; i < len; ++i)
				{
					// int.Parse uses the current culture, and it throws on values outside the int
					// range.
					data.PBPBuffType1ItemIdListArray[i] = int.Parse(tempStrArray[i]);
				}
			}
			string cntList = string.Empty;
			if(dataReader.IsDBNull(6)) {
				cntList = string.Empty;
			}
			else {
				cntList =  dataReader.GetString(6) ;
				// Example: "1|5|10" gives [1, 5, 10], so position i is read alongside item id i.
				// Empty segments throw just as they do for the item list.
				string[] tempStrArray = cntList.Split('|');
				int len = tempStrArray.Length;
				data.PBPBuffType1CntListArray = new int[len];
				for(int i = 0; i < len; ++i)
				{
					data.PBPBuffType1CntListArray[i] = int.Parse(tempStrArray[i]);
				}
			}
			if(!dataReader.IsDBNull(7)) {
				data.PBPBuffType1TermTime = dataReader.GetInt32(7) ;
			}
			if(!dataReader.IsDBNull(8)) {
				data.PBPBuffType1TermStack = dataReader.GetInt32(8) ;
			}
			if(!dataReader.IsDBNull(9)) {
				data.AddCraftCount = dataReader.GetInt32(9) ;
			}
			if(!dataReader.IsDBNull(10)) {
				// A NULL flag stays false.
				data.IsTestData =  dataReader.GetBoolean(10) ;
			}
			if(!dataReader.IsDBNull(11)) {
				data.IsShow =  dataReader.GetBoolean(11) ;
			}
			return data;
		}



		/** cache 를 지웁니다.
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		public static void Clear()
		{
			// Drops the caches and the database handle together, so the next lookup reopens the
			// database and queries it again.
			ms_CashedList	= null;
			ms_CashedDic	= null;

			ms_DB			= null;
			ms_InitDB		= false;
		}



		/** editor 용 실행
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		10:30 2021-09-15
		 */
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, an existing per-key cache makes this call do nothing.
			if(!force)
			{
				if(null != ms_CashedDic)
				{
					return;
				}
			}
			Clear();

			// Removes whatever database is registered under this name so that the new bytes can
			// take its place.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(true ==  RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Fills both caches from the new bytes; a parse error in a list column throws
				// here.
				GetAll();
			}
			else 
			{
				RsSqliteDBMgr.Instance.Log("DBC_PetBuffPresetData ResisterDB Failed!!!");
			}

			// Later lookups rely on the caches filled by GetAll above.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			ms_DB			= null;
			ms_InitDB		= false;
		}


	}

}
