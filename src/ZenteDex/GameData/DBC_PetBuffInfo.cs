namespace ZenteDex.GameData
{

	// File Name: DBC_PetBuffInfo
	// Created : 2021-09-16

	/** 
	 * @breif		DBC 테이블 클래스
	 * @details 	
	 * @ingroup		ZenteDex
	 * @file		DBC_PetBuffInfo.cs
	 * @date		2021-09-16
	 * @version		
	 * @remark		
	 *   DBC_PetBuffInfo[PetBuffId={0},PetBuffType={0},PetBuffGrade={0},]
	 *   ○PetBuffId
	 *     - 타겟 아이디
	 *   ○PetBuffType
	 *     - 타입│Type_PetBuffType│0.없음,1.MaxStack,2.List Random
	 *   ○PetBuffGrade
	 *     - 등급
	 *   ○PetBuffEv1
	 *     - 버프효과1
	 *   ○PetBuffEv2
	 *     - 버프효과2
	 *   ○PetBuffEv3
	 *     - 버프효과3
	 *   ○PetBuffEv4
	 *     - 버프효과4
	 *   ○PetBuffEv5
	 *     - 버프효과5
	 *   ○PetRandomBuff
	 *     - 랜덤버프 여부
	 *   ○IsTestData
	 *     - 보류
	 *   ○IsShow
	 *     - UI 표시여부<br/>PC 제작에만 사용한다.
	 * @see			
	 * @attention	
	 */
	public class DBC_PetBuffInfo : DBC_Base
	{
		/** 프로퍼티 
		 * @param		PetBuffId
		 * @param		PetBuffType
		 * @param		PetBuffGrade
		 * @param		PetBuffEv1
		 * @param		PetBuffEv2
		 * @param		PetBuffEv3
		 * @param		PetBuffEv4
		 * @param		PetBuffEv5
		 * @param		PetRandomBuff
		 * @param		IsTestData
		 * @param		IsShow
		 * @return
		 * @remark
		 *   - 타겟 아이디
		 *   - 타입│Type_PetBuffType│0.없음,1.MaxStack,2.List Random
		 *   - 등급
		 *   - 버프효과1
		 *   - 버프효과2
		 *   - 버프효과3
		 *   - 버프효과4
		 *   - 버프효과5
		 *   - 랜덤버프 여부
		 *   - 보류
		 *   - UI 표시여부<br/>PC 제작에만 사용한다.
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		2021-09-16
		 * @warning		자동생성에서는 사용 불가능 멤버변수(BinaryData)<br/>
		 */
		public int PetBuffId { get; set; }
		/// <summary>
		/// NULL in the column leaves the enum's default value.
		/// </summary>
		public Type_PetBuffType PetBuffType;
		public int PetBuffGrade { get; set; }
		public int PetBuffEv1 { get; set; }
		public int PetBuffEv2 { get; set; }
		public int PetBuffEv3 { get; set; }
		public int PetBuffEv4 { get; set; }
		public int PetBuffEv5 { get; set; }
		/// <summary>
		/// The three flags default to false when their columns are NULL.
		/// </summary>
		public bool PetRandomBuff { get; set; }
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
		 * @date		2021-09-16
		 */
		private static bool ms_InitDB = false;
		/// <summary>
		/// Stays null when the manager has no database for this table; InitDB does not retry until
		/// Clear.
		/// </summary>
		private static RsSqliteDB ms_DB = null;
		private static System.Collections.Generic.List<DBC_PetBuffInfo> ms_CashedList = null;
		/// <summary>
		/// Each PetBuffId maps to all of its rows, kept in query order. Keys that were looked up
		/// but not found map to empty lists.
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_PetBuffInfo>> ms_CashedDic = null;

		/// <summary>
		/// Order must match the indexes in Create: 0 is PetBuffId through 10 for IsShow.
		/// </summary>
		public static string _ColumnNames = "PetBuffId,PetBuffType,PetBuffGrade,PetBuffEv1,PetBuffEv2,PetBuffEv3,PetBuffEv4,PetBuffEv5,PetRandomBuff,IsTestData,IsShow";
		public static string _QuotedTableName = "PetBuffInfo";
		public static string _KeyName = "PetBuffId";



		/** tostring 
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		2021-09-16
		 */
		override public string ToString( )
		{
			// Prints only the id, type and grade; the effect values and flags are left out.
			string result_ = "DBC_PetBuffInfo[";

			result_ += "PetBuffId=";
			result_ += PetBuffId.ToString();
			result_ += ", ";

			result_ += "PetBuffType=";
			result_ += PetBuffType.ToString();
			result_ += ", ";

			result_ += "PetBuffGrade=";
			result_ += PetBuffGrade.ToString();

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
		 * @date		2021-09-16
		 */
		protected static void InitDB()
		{
			// Sets the flag even when GetDB fails, so a missing database is logged once and not
			// retried until Clear.
			if(!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

				if(null == ms_DB)
				{
					RsSqliteDBMgr.Instance.Log("DBC_PetBuffInfo:InitDB Failed!!!");
				}
			}
		}



		/** 가져 오자 
		 * @param		key_PetBuffId
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		2021-09-16
		 */
		public static DBC_PetBuffInfo GetData(int key_PetBuffId , bool IsOutputLog = true)
		{
			// Only the first row for this id is returned; use GetAll(key) when an id can have
			// several rows.
			System.Collections.Generic.List<DBC_PetBuffInfo> all_ = GetAll(key_PetBuffId);
			if( (null != all_) && (all_.Count > 0) )
			{
				return all_[0];
			}

			// Pass false when a miss is expected, to keep the log quiet.
			if(true == IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffInfo::GetData(PetBuffId={0})  Failed!!!", key_PetBuffId));
			}
			return null;
		}



		/** 가져 오자 
		 * @param		key_PetBuffId
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		2021-09-16
		 */
		public static System.Collections.Generic.List<DBC_PetBuffInfo> GetAll(int key_PetBuffId)
		{
			if(null == ms_CashedDic)
			{
				// Created on demand so that single-id lookups work without loading the whole
				// table.
				ms_CashedDic = new System.Collections.Generic.Dictionary< int, System.Collections.Generic.List<DBC_PetBuffInfo> >();
			}
			if(false == ms_CashedDic.ContainsKey(key_PetBuffId))
			{
				InitDB();
				if(null != ms_DB)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_PetBuffId) );
					System.Collections.Generic.List<DBC_PetBuffInfo> all = ConvertToList(ms_DB.Execute(sql));
					// Caches empty results as well, so an unknown id is queried only once.
					ms_CashedDic.Add(key_PetBuffId, all);
					return all;
				}
			}
			else
			{
				return ms_CashedDic[key_PetBuffId];
			}

			// Reached only without a database; nothing is cached, so a later call queries again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffInfo::GetAll(PetBuffId={0})  Failed!!!", key_PetBuffId));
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
		 * @date		2021-09-16
		 */
		public static System.Collections.Generic.List<DBC_PetBuffInfo> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(null != ms_DB)
				{
					// A null condition reads every row of the table.
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Rebuilt from the full list, replacing entries cached by earlier single-id
					// lookups.
					ms_CashedDic = new System.Collections.Generic.Dictionary< int, System.Collections.Generic.List<DBC_PetBuffInfo> >();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_PetBuffInfo now = ms_CashedList[i];
						if(null != now)
						{
							if(false == ms_CashedDic.ContainsKey(now.PetBuffId))
							{
								ms_CashedDic.Add(now.PetBuffId, new System.Collections.Generic.List<DBC_PetBuffInfo>() );
							}
							ms_CashedDic[now.PetBuffId].Add(now);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffInfo::GetAll()"));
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
		 * @date		2021-09-16
		 */
		private static DBC_PetBuffInfo ConvertTo(System.Data.IDataReader dataReader)
		{
			if(null == dataReader)
			{
				return null;
			}
			// The reader is disposed on return, whether or not a row was read.
			using (dataReader)
			{
				if(true == dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PetBuffInfo::ConvertTo    Failed !!!"));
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
		 * @date		2021-09-16
		 */
		private static System.Collections.Generic.List<DBC_PetBuffInfo> ConvertToList(System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_PetBuffInfo> list = new System.Collections.Generic.List<DBC_PetBuffInfo>();
			if(null == dataReader)
			{
				return list;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					// Each row becomes a new object, and the list keeps it by reference.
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
		 * @date		2021-09-16
		 */
		private static DBC_PetBuffInfo Create(System.Data.IDataReader dataReader)
		{
			DBC_PetBuffInfo data = new DBC_PetBuffInfo();

			// Every column is guarded, so a NULL value leaves 0 or false and never throws.
			if(!dataReader.IsDBNull(0)) {
				data.PetBuffId = dataReader.GetInt32(0) ;
			}
			if(!dataReader.IsDBNull(1)) {
				data.PetBuffType =  (Type_PetBuffType)dataReader.GetInt32(1) ;
			}
			if(!dataReader.IsDBNull(2)) {
				data.PetBuffGrade = dataReader.GetInt32(2) ;
			}
			if(!dataReader.IsDBNull(3)) {
				data.PetBuffEv1 = dataReader.GetInt32(3) ;
			}
			if(!dataReader.IsDBNull(4)) {
				data.PetBuffEv2 = dataReader.GetInt32(4) ;
			}
			if(!dataReader.IsDBNull(5)) {
				data.PetBuffEv3 = dataReader.GetInt32(5) ;
			}
			if(!dataReader.IsDBNull(6)) {
				data.PetBuffEv4 = dataReader.GetInt32(6) ;
			}
			if(!dataReader.IsDBNull(7)) {
				data.PetBuffEv5 = dataReader.GetInt32(7) ;
			}
			if(!dataReader.IsDBNull(8)) {
				// Read with GetBoolean; how the stored value converts depends on the SQLite
				// provider.
				data.PetRandomBuff =  dataReader.GetBoolean(8) ;
			}
			if(!dataReader.IsDBNull(9)) {
				data.IsTestData =  dataReader.GetBoolean(9) ;
			}
			if(!dataReader.IsDBNull(10)) {
				data.IsShow =  dataReader.GetBoolean(10) ;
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
		 * @date		2021-09-16
		 */
		public static void Clear()
		{
			// Drops both caches together with the database handle, and resets ms_InitDB so the
			// next lookup calls GetDB again.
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
		 * @date		2021-09-16
		 */
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing per-key cache, even a partial one, skips the reload.
			if(!force)
			{
				if(null != ms_CashedDic)
				{
					return;
				}
			}
			Clear();

			// Removes the previously registered database so that these bytes can be registered
			// under the same name.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(true ==  RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Loads every row into the caches before the database is disposed below.
				GetAll();
			}
			else 
			{
				RsSqliteDBMgr.Instance.Log("DBC_PetBuffInfo ResisterDB Failed!!!");
			}

			// From here on, the data comes from the caches filled by GetAll.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}


	}

}
