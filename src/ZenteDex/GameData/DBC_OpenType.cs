namespace ZenteDex.GameData
{

	// File Name: DBC_OpenType
	// Created : 5:52 2019-07-29

	/** 
	 * @breif		DBC 테이블 클래스
	 * @details 	
	 * @ingroup		ZenteDex
	 * @file		DBC_OpenType.cs
	 * @date		5:52 2019-07-29
	 * @version		
	 * @remark		
	 *   DBC_OpenType[Value={0},]
	 *   ○Value
	 *     - OpenIdx.Value
	 *   ○AtlasType
	 *     - 탭 이미지
	 *   ○MediumIcon
	 *     - 해금 모듈 이미지<br/>
	 * @see			
	 * @attention	
	 */
	public class DBC_OpenType : DBC_Base
	{
		/** 프로퍼티 
		 * @param		Value
		 * @param		AtlasType
		 * @param		MediumIcon
		 * @return
		 * @remark
		 *   - OpenIdx.Value
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		5:52 2019-07-29
		 * @warning		자동생성에서는 사용 불가능 멤버변수(BinaryData)<br/>
		 */
		public int Value { get; set; }
		/// <summary>
		/// Set from the second column only when it is not NULL; otherwise it stays at the enum's
		/// default value.
		/// </summary>
		public Type_AtlasType AtlasType;
		/// <summary>
		/// Never null on rows built by Create: a NULL column becomes an empty string.
		/// </summary>
		public string MediumIcon { get; set; }

		/** orm 관련 변수 
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		5:52 2019-07-29
		 */
		private static bool ms_InitDB = false;
		/// <summary>
		/// Stays null if the manager has no database for this table; InitDB does not retry until
		/// Clear resets ms_InitDB.
		/// </summary>
		private static RsSqliteDB ms_DB = null;
		/// <summary>
		/// Filled only by the parameterless GetAll; null means the full table has not been read
		/// yet.
		/// </summary>
		private static System.Collections.Generic.List<DBC_OpenType> ms_CashedList = null;
		/// <summary>
		/// Key to every row with that Value. A key looked up and not found maps to an empty list,
		/// so the miss is not queried again.
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenType>> ms_CashedDic = null;

		/// <summary>
		/// Column order must match the indexes read in Create (0 = Value, 1 = AtlasType, 2 =
		/// MediumIcon).
		/// </summary>
		public static string _ColumnNames = "Value,AtlasType,MediumIcon";
		public static string _QuotedTableName = "OpenType";
		public static string _KeyName = "Value";



		/** tostring 
		 * @param
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		5:52 2019-07-29
		 */
		override public string ToString( )
		{
			string result_ = "DBC_OpenType[";

			result_ += "Value=";
			result_ += Value.ToString();
			result_ += ", ";

			result_ += "AtlasType=";
			result_ += AtlasType.ToString();
			result_ += ", ";

			result_ += "MediumIcon=";
			if(null != MediumIcon)
			{
				result_ += MediumIcon;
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
		 * @date		5:52 2019-07-29
		 */
		protected static void InitDB()
		{
			// Runs at most once until Clear, even when GetDB returns null, so a failed lookup is
			// logged only once.
			if(!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;

				if(null == ms_DB)
				{
					RsSqliteDBMgr.Instance.Log("DBC_OpenType:InitDB Failed!!!");
				}
			}
		}



		/** 가져 오자 
		 * @param		key_Value
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		5:52 2019-07-29
		 */
		public static DBC_OpenType GetData(int key_Value , bool IsOutputLog = true)
		{
			// Returns only the first matching row; later rows with the same Value are reached only
			// through GetAll(key).
			System.Collections.Generic.List<DBC_OpenType> all_ = GetAll(key_Value);
			if( (null != all_) && (all_.Count > 0) )
			{
				return all_[0];
			}

			if(true == IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}



		/** 가져 오자 
		 * @param		key_Value
		 * @return
		 * @remark
		 * @sa
		 * @throws
		 * @Null
		 * @attention
		 * @date		5:52 2019-07-29
		 */
		public static System.Collections.Generic.List<DBC_OpenType> GetAll(int key_Value)
		{
			// Created lazily so that single-key lookups work before the full table has been
			// loaded.
			if(null == ms_CashedDic)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary< int, System.Collections.Generic.List<DBC_OpenType> >();
			}
			if(false == ms_CashedDic.ContainsKey(key_Value))
			{
				InitDB();
				if(null != ms_DB)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value) );
					System.Collections.Generic.List<DBC_OpenType> all = ConvertToList(ms_DB.Execute(sql));
					// An empty result is cached too, so repeated lookups of an unknown key cost
					// one query, not one per call.
					ms_CashedDic.Add(key_Value, all);
					return all;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}

			// Reached only when no database is available; the key is not cached, so the next call
			// tries again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::GetAll(Value={0})  Failed!!!", key_Value));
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
		 * @date		5:52 2019-07-29
		 */
		public static System.Collections.Generic.List<DBC_OpenType> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(null != ms_DB)
				{
					// A null condition selects every row of the table.
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));

					// Replaces any per-key cache built by earlier single lookups with one built
					// from the full list, grouping duplicate keys in table order.
					ms_CashedDic = new System.Collections.Generic.Dictionary< int, System.Collections.Generic.List<DBC_OpenType> >();
					for(int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_OpenType now = ms_CashedList[i];
						if(null != now)
						{
							if(false == ms_CashedDic.ContainsKey(now.Value))
							{
								ms_CashedDic.Add(now.Value, new System.Collections.Generic.List<DBC_OpenType>() );
							}
							ms_CashedDic[now.Value].Add(now);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			// Reached only when no database is available; ms_CashedList stays null, so the next
			// call tries again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::GetAll()"));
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
		 * @date		5:52 2019-07-29
		 */
		private static DBC_OpenType ConvertTo(System.Data.IDataReader dataReader)
		{
			if(null == dataReader)
			{
				return null;
			}
			// Disposing the reader here means callers must not read from it after this returns.
			using (dataReader)
			{
				if(true == dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::ConvertTo    Failed !!!"));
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
		 * @date		5:52 2019-07-29
		 */
		private static System.Collections.Generic.List<DBC_OpenType> ConvertToList(System.Data.IDataReader dataReader)
		{
			System.Collections.Generic.List<DBC_OpenType> list = new System.Collections.Generic.List<DBC_OpenType>();
			if(null == dataReader)
			{
				return list;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					// Each row becomes a new object; the cached lists share those same instances.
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
		 * @date		5:52 2019-07-29
		 */
		private static DBC_OpenType Create(System.Data.IDataReader dataReader)
		{
			DBC_OpenType data = new DBC_OpenType();

			// A NULL integer column leaves the field at 0 rather than throwing.
			if(!dataReader.IsDBNull(0)) {
				data.Value = dataReader.GetInt32(0) ;
			}
			if(!dataReader.IsDBNull(1)) {
				data.AtlasType =  (Type_AtlasType)dataReader.GetInt32(1) ;
			}
			if(dataReader.IsDBNull(2)) {
				data.MediumIcon = string.Empty;
			}
			else {
				data.MediumIcon =  dataReader.GetString(2) ;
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
		 * @date		5:52 2019-07-29
		 */
		public static void Clear()
		{
			// Both caches and the database handle are dropped together, so the next lookup reopens
			// the database and queries it again.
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
		 * @date		5:52 2019-07-29
		 */
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, an existing per-key cache, even one holding only single lookups,
			// blocks the reload.
			if(!force)
			{
				if(null != ms_CashedDic)
				{
					return;
				}
			}
			Clear();

			// Disposes any database already registered under this table name so that the bytes
			// below replace it.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if(true ==  RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Reads the whole table into the caches while the database registered from these
				// bytes is still open.
				GetAll();
			}
			else 
			{
				RsSqliteDBMgr.Instance.Log("DBC_OpenType ResisterDB Failed!!!");
			}

			// After this point lookups are answered from the caches filled above.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}


	}

}
