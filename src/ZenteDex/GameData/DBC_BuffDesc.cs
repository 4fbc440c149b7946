/*
 * Reads buff description rows from the database registered as "BuffDesc" into DBC_BuffDesc objects
 * keyed by Value. Each row holds localized texts, farm item numbers, effect settings, icon data
 * and display flags. Rows are cached in a static list of the whole table and in a dictionary from
 * Value to its rows. Per-key lookups fill the dictionary on demand, while reading the whole table
 * replaces it with a full grouping. The three localized getters pick a text by the current
 * language; InitDB opens the handle lazily, Clear drops caches and handle, and LoadByEditor swaps
 * in a database from bytes and preloads it.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 버프 목록 리스트
	/// </summary>
	public class DBC_BuffDesc : DBC_Base {
		
		/// <summary>
		/// Becomes true after the first InitDB even if no database was found, so the manager is not
		/// asked again before Clear.
		/// </summary>
		private static bool		ms_InitDB		= false;
		private static RsSqliteDB ms_DB			= null;
		
		/// <summary>
		/// Whole-table cache, null until GetAll() succeeds.
		/// </summary>
		private static List<DBC_BuffDesc> ms_CashedList				= null;
		/// <summary>
		/// Groups rows by Value; an empty list means the key was queried and had no rows.
		/// </summary>
		private static Dictionary<int, List<DBC_BuffDesc>> ms_CashedDic	= null;
		
		/// <summary>
		/// Twenty-seven columns whose order fixes the ordinals in Create: 0 Value, 1 BuffType, 2–4
		/// Desc, 5–7 ToolTipDesc, 8 UseCustomIconTooltip, 9–11 IconToolTipDesc, through 26 IsShow;
		/// inserting a column shifts every later ordinal there.
		/// </summary>
		public static string	_ColumnNames	= "Value,BuffType,Desc_Kor,Desc_Eng,Desc_Jpn,ToolTipDesc_Kor,ToolTipDesc_Eng,ToolTipDesc_Jpn,UseCustomIconTooltip,IconToolTipDesc_Kor,IconToolTipDesc_Eng,IconToolTipDesc_Jpn,BuffFarmAddItemMinCnt,BuffFarmAddItemMaxCnt,BuffFarmAddItemRate,BuffAddEffName,BuffAddEffUseFollow,BuffAddEffUseRot,BuffAddEffInterval,BuffFarmExpLimitMax,BuffIconAtlasType,BuffIconSpriteName,ValueInDesc,ValueFormat,IsAddRemoveType,IsTestData,IsShow";
		
		public static string	_QuotedTableName= "BuffDesc";
		/// <summary>
		/// The key column is used both in the per-key condition and for grouping in GetAll().
		/// </summary>
		public static string	_KeyName		= "Value";
		
		/// <summary>
		/// 유닛 상태 이상 코드와 연관 있음. 일부 수치도 겹침 
		/// </summary>
	 	public int Value		{ get; set; }

		/// <summary>
		/// Filled from column 1 by casting the stored integer; a NULL leaves the enum's zero value.
		/// </summary>
		public Type_BuffType BuffType;
		
		/// <summary>
		/// 아이템 해당 버프 설명 텍스트
		/// </summary>
	 	public string Desc_Kor		{ get; set; }
		public string Desc_Eng		{ get; set; }
		public string Desc_Jpn		{ get; set; }
		/// <summary>
		/// 해당 버프 툴팁 텍스트( 예:해당 구역에 천둥번개가 칩니다. )
		/// </summary>
		public string ToolTipDesc_Kor		{ get; set; }
		public string ToolTipDesc_Eng		{ get; set; }
		public string ToolTipDesc_Jpn		{ get; set; }

		/// <summary>
		/// 커스텀 아이콘 툴팁 사용 여부
		/// </summary>
		public bool UseCustomIconTooltip		{ get; set; }

		/// <summary>
		/// 아이콘 툴팁 텍스트
		/// </summary>
		public string IconToolTipDesc_Kor		{ get; set; }
		public string IconToolTipDesc_Eng		{ get; set; }
		public string IconToolTipDesc_Jpn		{ get; set; }

		/// <summary>
		/// 버프 스킬에 따른 아이템 획득 최소
		/// </summary>
		public int BuffFarmAddItemMinCnt		{ get; set; }
		/// <summary>
		/// 버프 스킬에 따른 아이템 획득 최대
		/// </summary>
		public int BuffFarmAddItemMaxCnt		{ get; set; }
		/// <summary>
		/// 버프 스킬에 따른 아이템 획득 확률
		/// </summary>
		public int BuffFarmAddItemRate		{ get; set; }
		/// <summary>
		/// 버프 자체 이펙트 사용 시 병합 이펙트 명 ( Prefabs/BuffEffect/ 밑에 이펙트 셋팅)
		/// </summary>
		public string BuffAddEffName		{ get; set; }
		/// <summary>
		/// 버프 자체의 이펙트를 몬스터에게 붙일 경우( 붙일 위치 이름 sternum:가슴, oral:입, abdomen:배, shoulderL: 왼 어깨, shoulderR: 오른 어깨, clavicleL: 왼쪽 쇄골, clavicleR: 오른쪽 쇄골, side: 엉덩이 )
		/// </summary>
		public int BuffAddEffUseFollow		{ get; set; }
		/// <summary>
		/// 버프 자체의 이펙트를 몬스터에게 붙일 경우 추가 회전값이 필요한지( 0 사용 안함, 1 이펙트 추가 회전 각도 사용)
		/// </summary>
		public int BuffAddEffUseRot		{ get; set; }
		/// <summary>
		/// 버프 자체의 이펙트를 몬스터에게 붙일 경우 이펙트 실행 간격(초)
		/// </summary>
		public int BuffAddEffInterval		{ get; set; }
		/// <summary>
		/// 계절 버프 경험치 획득 한계치
		/// </summary>
		public int BuffFarmExpLimitMax		{ get; set; }
		/// <summary>
		/// 버프 아이콘 아틀라스
		/// </summary>
		public Type_AtlasType BuffIconAtlasType;
		/// <summary>
		/// 버프 스킬_해당 아틀라스 내 스프라이트 아이콘 이름
		/// </summary>
		public string BuffIconSpriteName		{ get; set; }
		/// <summary>
		/// 버프 설명에 값 표기 여부
		/// </summary>
		public bool ValueInDesc		{ get; set; }
		/// <summary>
		/// 버프 툴팁 설명 값 표시 타입
		/// </summary>
		public Ref_ValueFormatType ValueFormat;
		/// <summary>
		/// 버프에 값을 포함하여 표시할 수 있는 타입인지
		/// </summary>
		public bool IsAddRemoveType		{ get; set; }
		/// <summary>
		/// 테스트 데이터인지
		/// </summary>
		public bool IsTestData		{ get; set; }
		/// <summary>
		/// 화면에 표시할 지
		/// </summary>
		public bool IsShow		{ get; set; }

		/// <summary>
		/// Desc_Kor,Desc_Eng,Desc_Jpn
		/// </summary>
 		public string Desc
 		{
			get 
			{
				// Korean, English and Japanese map to their own columns; every other language gets
				// the English text.
				switch (RsLanguage.CurrentLanguage) 
				{
					case RsLanguage.eDefine._Kor: return Desc_Kor;
					case RsLanguage.eDefine._Eng: return Desc_Eng;
					case RsLanguage.eDefine._Jpn: return Desc_Jpn;
				}

				return Desc_Eng;
			}
		}

		/// <summary>
		/// ToolTipDesc_Kor,ToolTipDesc_Eng,ToolTipDesc_Jpn
		/// </summary>
 		public string ToolTipDesc
 		{
			get 
			{
				// Same language choice as Desc, applied to the tooltip columns.
				switch (RsLanguage.CurrentLanguage) 
				{
					case RsLanguage.eDefine._Kor: return ToolTipDesc_Kor;
					case RsLanguage.eDefine._Eng: return ToolTipDesc_Eng;
					case RsLanguage.eDefine._Jpn: return ToolTipDesc_Jpn;
				}

				return ToolTipDesc_Eng;
			}
		}

		/// <summary>
		/// IconToolTipDesc_Kor,IconToolTipDesc_Eng,IconToolTipDesc_Jpn
		/// </summary>
 		public string IconToolTipDesc
 		{
			get 
			{
				// Same rule for the icon tooltip texts; this getter does not look at
				// UseCustomIconTooltip.
				switch (RsLanguage.CurrentLanguage) 
				{
					case RsLanguage.eDefine._Kor: return IconToolTipDesc_Kor;
					case RsLanguage.eDefine._Eng: return IconToolTipDesc_Eng;
					case RsLanguage.eDefine._Jpn: return IconToolTipDesc_Jpn;
				}

				return IconToolTipDesc_Eng;
			}
		}
		
		public override string ToString() 
		{
			// Shows only Value, BuffType and the Korean description.
			string msg = "DBC_BuffDesc["; 
			msg += "Value=" + this.Value.ToString() + ", ";
			msg += "BuffType=" + this.BuffType.ToString() + ", ";
			msg += "Desc_Kor=" + (Desc_Kor != null ? this.Desc_Kor : "");
			msg += "]"; 
			return msg;
		}

		protected static void InitDB() 
		{ 
			if (false == ms_InitDB) 
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				
				if (null == ms_DB) {
					RsSqliteDBMgr.Instance.Log("DBC_BuffDesc:InitDB Failed!!!");
				}
			}
		}

		public static DBC_BuffDesc GetData(int key_Value, bool IsOutputLog = true) 
		{
			List<DBC_BuffDesc> listValue =  GetAll(key_Value);
			// The first of possibly several rows sharing a Value is returned.
			if(listValue != null && listValue.Count > 0)
				return listValue[0];

			// IsOutputLog silences only this message; GetAll(int) still logs when the database is
			// missing.
			if (IsOutputLog) 
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::GetData(Value={0})  Failed!!!", key_Value));

			return null;
		}

		public static List<DBC_BuffDesc> GetAll(int key_Value) 
		{
			if (null == ms_CashedDic) 
			{
				ms_CashedDic	= new Dictionary<int, List<DBC_BuffDesc>>();
			}
		
			// A miss runs one query and caches the list even when empty, so a Value with no rows,
			// say 40, stores 40 → empty list and later calls skip the query.
			if (false == ms_CashedDic.ContainsKey(key_Value)) 
			{
				InitDB();
				
				if (null != ms_DB) {
					// The condition is the key column and the number, e.g. 3 gives "Value=3".
					string statement = RsSqliteUtil.ToSelectStatement(
						_ColumnNames, 
						_QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_Value)
						);
					
					List<DBC_BuffDesc> listValue = ConvertToList( ms_DB.Execute(statement));
					
					ms_CashedDic.Add(key_Value, listValue );
					
					return listValue;
				} 
			}
			else {
				return ms_CashedDic[key_Value];
			}
		
			// Only reached without a database handle; nothing is cached, and since ms_InitDB is
			// already true, InitDB will not fetch the handle again until Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		
		public static List<DBC_BuffDesc> GetAll() 
		{		
			if (null == ms_CashedList) 
			{
				InitDB();

				if (null != ms_DB) 
				{
					string statement = RsSqliteUtil.ToSelectStatement(
						_ColumnNames, 
						_QuotedTableName, 
						null
						);
					
					ms_CashedList = ConvertToList( ms_DB.Execute(statement));

					// The new dictionary replaces any per-key entries, then each row is appended
					// under its Value in read order, so duplicates keep table order and GetData
					// picks the earliest.
					ms_CashedDic	= new Dictionary<int, List<DBC_BuffDesc>>();

					for (int i = 0; i < ms_CashedList.Count; i++) 
					{
						DBC_BuffDesc singleDBC = ms_CashedList[i];
						
						if (null != singleDBC) 
						{
							if (false == ms_CashedDic.ContainsKey(singleDBC.Value)) 
							{
								ms_CashedDic.Add(singleDBC.Value, new List<DBC_BuffDesc>());
							}

							ms_CashedDic[singleDBC.Value].Add(singleDBC);
						}
					}
					
					return ms_CashedList;
				} 
			}
			else {
				return ms_CashedList;
			}

			// Reached only with no handle; ms_CashedList stays null, so the next call goes through
			// InitDB again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::GetAll()"));
 			return null;
		}

		private static DBC_BuffDesc ConvertTo(	IDataReader dataReader ) {	
			// Takes just the first row and disposes the reader on every path.
			if (null == dataReader) return null;
			using (dataReader)
			{		
				if( dataReader.Read() )
					return Create( dataReader );
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::ConvertTo    Failed !!!"));
				return null;
			}
		}

		private static List<DBC_BuffDesc> ConvertToList(	IDataReader dataReader ) {
			List<DBC_BuffDesc> listResult = new List<DBC_BuffDesc>();

			// A null reader gives an empty list, which GetAll(int) then caches like a real empty
			// result.
			if (null == dataReader) return listResult;
			using (dataReader)
			{		
				// Each Read advances one row, and Create takes all its columns before the next
				// Read.
				while( dataReader.Read() ) 
					listResult.Add( Create( dataReader ) );
			}

			return listResult;
		}

		private static DBC_BuffDesc Create(	IDataReader dataReader )	{
			DBC_BuffDesc new_DBC_BuffDesc	= new DBC_BuffDesc();
			
			// Numeric, boolean and enum columns are set only when not NULL, leaving 0 or false;
			// every text column gets string.Empty for NULL, so the localized getters return
			// non-null text for rows built here.
			if(!dataReader.IsDBNull(0))
				new_DBC_BuffDesc.Value = dataReader.GetInt32(0);
			
			if(!dataReader.IsDBNull(1))
				new_DBC_BuffDesc.BuffType = (Type_BuffType)dataReader.GetInt32(1);
			
			if(dataReader.IsDBNull(2))
				new_DBC_BuffDesc.Desc_Kor = string.Empty;
			else
				new_DBC_BuffDesc.Desc_Kor = dataReader.GetString(2);
			
			if(dataReader.IsDBNull(3))
				new_DBC_BuffDesc.Desc_Eng = string.Empty;
			else
				new_DBC_BuffDesc.Desc_Eng = dataReader.GetString(3);
			
			if(dataReader.IsDBNull(4))
				new_DBC_BuffDesc.Desc_Jpn = string.Empty;
			else
				new_DBC_BuffDesc.Desc_Jpn = dataReader.GetString(4);
			
			if(dataReader.IsDBNull(5))
				new_DBC_BuffDesc.ToolTipDesc_Kor = string.Empty;
			else
				new_DBC_BuffDesc.ToolTipDesc_Kor = dataReader.GetString(5);
			
			if(dataReader.IsDBNull(6))
				new_DBC_BuffDesc.ToolTipDesc_Eng = string.Empty;
			else
				new_DBC_BuffDesc.ToolTipDesc_Eng = dataReader.GetString(6);
			
			if(dataReader.IsDBNull(7))
				new_DBC_BuffDesc.ToolTipDesc_Jpn = string.Empty;
			else
				new_DBC_BuffDesc.ToolTipDesc_Jpn = dataReader.GetString(7);
			
			// A NULL flag stays false, so the custom icon tooltip is off unless the column sets
			// it.
			if(!dataReader.IsDBNull(8))
				new_DBC_BuffDesc.UseCustomIconTooltip = dataReader.GetBoolean(8);
			
			if(dataReader.IsDBNull(9))
				new_DBC_BuffDesc.IconToolTipDesc_Kor = string.Empty;
			else
				new_DBC_BuffDesc.IconToolTipDesc_Kor = dataReader.GetString(9);
			
			if(dataReader.IsDBNull(10))
				new_DBC_BuffDesc.IconToolTipDesc_Eng = string.Empty;
			else
				new_DBC_BuffDesc.IconToolTipDesc_Eng = dataReader.GetString(10);
			
			if(dataReader.IsDBNull(11))
				new_DBC_BuffDesc.IconToolTipDesc_Jpn = string.Empty;
			else
				new_DBC_BuffDesc.IconToolTipDesc_Jpn = dataReader.GetString(11);
			
			// Min count, max count and rate are read as separate integers; no relation between
			// them is enforced here.
			if(!dataReader.IsDBNull(12))
				new_DBC_BuffDesc.BuffFarmAddItemMinCnt = dataReader.GetInt32(12);
			
			if(!dataReader.IsDBNull(13))
				new_DBC_BuffDesc.BuffFarmAddItemMaxCnt = dataReader.GetInt32(13);
			
			if(!dataReader.IsDBNull(14))
				new_DBC_BuffDesc.BuffFarmAddItemRate = dataReader.GetInt32(14);
			
			if(dataReader.IsDBNull(15))
				new_DBC_BuffDesc.BuffAddEffName = string.Empty;
			else
				new_DBC_BuffDesc.BuffAddEffName = dataReader.GetString(15);
			
			if(!dataReader.IsDBNull(16))
				new_DBC_BuffDesc.BuffAddEffUseFollow = dataReader.GetInt32(16);
			
			if(!dataReader.IsDBNull(17))
				new_DBC_BuffDesc.BuffAddEffUseRot = dataReader.GetInt32(17);
			
			if(!dataReader.IsDBNull(18))
				new_DBC_BuffDesc.BuffAddEffInterval = dataReader.GetInt32(18);
			
			if(!dataReader.IsDBNull(19))
				new_DBC_BuffDesc.BuffFarmExpLimitMax = dataReader.GetInt32(19);
			
			// Enum columns (20 atlas type, 23 value format) are plain casts from the stored
			// integer, so a number with no named member is kept as is.
			if(!dataReader.IsDBNull(20))
				new_DBC_BuffDesc.BuffIconAtlasType = (Type_AtlasType)dataReader.GetInt32(20);
			
			if(dataReader.IsDBNull(21))
				new_DBC_BuffDesc.BuffIconSpriteName = string.Empty;
			else
				new_DBC_BuffDesc.BuffIconSpriteName = dataReader.GetString(21);
			
			// ValueInDesc, IsAddRemoveType, IsTestData and IsShow all default to false on NULL; a
			// row with NULL IsShow therefore reads as not shown.
			if(!dataReader.IsDBNull(22))
				new_DBC_BuffDesc.ValueInDesc = dataReader.GetBoolean(22);
			
			if(!dataReader.IsDBNull(23))
				new_DBC_BuffDesc.ValueFormat = (Ref_ValueFormatType)dataReader.GetInt32(23);
			
			if(!dataReader.IsDBNull(24))
				new_DBC_BuffDesc.IsAddRemoveType = dataReader.GetBoolean(24);
			
			if(!dataReader.IsDBNull(25))
				new_DBC_BuffDesc.IsTestData = dataReader.GetBoolean(25);
			
			if(!dataReader.IsDBNull(26))
				new_DBC_BuffDesc.IsShow = dataReader.GetBoolean(26);
			

			return new_DBC_BuffDesc;
		}
	
		/// <summary>
		/// Clearing the flag as well as the handle makes the next query call GetDB again.
		/// </summary>
		public static void Clear() 
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing dictionary, even a partial one from per-key lookups,
			// skips the reload.
			if (force == false && ms_CashedDic != null)
				return;

			Clear();
			
			// The current database under "BuffDesc" is disposed before the new bytes are
			// registered.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Preloads both caches while the just-registered database is open.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_BuffDesc ResisterDB Failed!!!");
			}
			
			// The database is disposed again once loading ends; the caches keep the rows read
			// before that.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
