/*
 * Loads the SeasonShopSetInfo SQLite table into DBC_SeasonShopSetInfo objects holding a set's
 * type, banner, names, descriptions, sale rate, icon tag, flags and sort index. Lookups call
 * InitDB to get the table's database once, run a SELECT over the columns in _ColumnNames, convert
 * each row with Create, and keep the results in static caches. GetAll() holds the whole table as a
 * list plus a SeasonSetId index; GetAll(key) and GetData add to that index one id at a time. The
 * Name and Desc properties choose text by RsLanguage.CurrentLanguage. Clear resets the caches, and
 * LoadByEditor reloads them from supplied bytes.
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_SeasonShopSetInfo : DBC_Base
	{
		public static string _ColumnNames = "SeasonSetId,SetItemType,BannerResName,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,SaleRate,IconTag,IsTestData,IsShow,SortIndex";
		public static string _QuotedTableName = "SeasonShopSetInfo";
		public static string _KeyName = "SeasonSetId";

		/// <summary>
		/// Becomes true after the first GetDB call whatever it returned, so a missing database is
		/// not requested again until Clear.
		/// </summary>
		private static bool      	    ms_InitDB = false;
		private static RsSqliteDB 		ms_DB           		= null;
		private static List<DBC_SeasonShopSetInfo>   ms_CashedList     = null;
		/// <summary>
		/// Maps SeasonSetId to its rows; an empty list marks an id already queried with no result.
		/// </summary>
		private static Dictionary<int, List<DBC_SeasonShopSetInfo>> ms_CashedDic = null;
			
		/// <summary>
		/// 셋트 아이템 타입
		/// </summary>
		public Type_SetItemType SetItemType;
		/// <summary>
		/// 시즌 셋 아이디 인덱스 시즌 넘버 8자리임 캐릭터 3자리 성별 1자리 옵션 넘버 4자리
		/// </summary>
		public int SeasonSetId { get; set; }
		/// <summary>
		/// 배너 리소스 이름
		/// </summary>
		public string BannerResName { get; set; }
		/// <summary>
		/// Name_Kor
		/// </summary>
		public string Name_Kor { get; set; }
		/// <summary>
		/// Name_Eng
		/// </summary>
		public string Name_Eng { get; set; }
		/// <summary>
		/// 일어
		/// </summary>
		public string Name_Jpn { get; set; }
		/// <summary>
		/// 설명_Kor
		/// </summary>
		public string Desc_Kor { get; set; }
		/// <summary>
		/// 설명_Eng
		/// </summary>
		public string Desc_Eng { get; set; }
		/// <summary>
		/// 설명_일어
		/// </summary>
		public string Desc_Jpn { get; set; }
		/// <summary>
		/// 할인율 퍼센트 단위로 2자리
		/// </summary>
		public int SaleRate { get; set; }
		/// <summary>
		/// IconTag
		/// </summary>
		public Ref_IconTagType IconTag;
		/// <summary>
		/// 배포 리스트에 포함되는지 테스트 데이터인지 여부
		/// </summary>
		public bool IsTestData { get; set; }
		/// <summary>
		/// 노출 가능 여부
		/// </summary>
		public bool IsShow { get; set; }
		/// <summary>
		/// 우선순위 낮을수록 가장 위에 보여진다.
		/// </summary>
		public int SortIndex { get; set; }

        /// <summary>
        /// Languages other than Korean, English and Japanese fall back to Name_Eng.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Name_Kor;
                    case RsLanguage.eDefine._Eng: return Name_Eng;
                    case RsLanguage.eDefine._Jpn: return Name_Jpn;
                }
                return Name_Eng;
            }
        }

        /// <summary>
        /// Same selection as Name over the description columns, also falling back to English.
        /// </summary>
        public string Desc
        {
            get
            {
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
		/// Prints only SeasonSetId, SetItemType and BannerResName; names, descriptions and flags
		/// are left out.
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_SeasonShopSetInfo[";
			str += "SeasonSetId=" + SeasonSetId.ToString() + ", ";
			str += "SetItemType=" + SetItemType.ToString() + ", ";
			str += "BannerResName=";
			if (BannerResName != null)
				str += BannerResName;
			str += "]";
			return str;
		}
			
		protected static void InitDB()
		{
			if (false == ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);

				ms_InitDB = true;

				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_SeasonShopSetInfo:InitDB Failed!!!" );				
				}	
			}				
		}
			
		/// <summary>
		/// Takes the first row of GetAll(key); with no rows or no database it returns null, logging
		/// only when IsOutputLog is true.
		/// </summary>
		public static DBC_SeasonShopSetInfo GetData(int key_SeasonSetId, bool IsOutputLog = true)
		{						
			List<DBC_SeasonShopSetInfo> listRowData = GetAll(key_SeasonSetId);

			if (null != listRowData && listRowData.Count > 0)
			{
				return listRowData[0];
			}		
			
			if (IsOutputLog == true)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetInfo::GetData(SeasonSetId={0})  Failed!!!", key_SeasonSetId));
			}

			return null;
		}
			
		public static List<DBC_SeasonShopSetInfo> GetAll(int key_SeasonSetId)
		{
			if (null == ms_CashedDic)	
				ms_CashedDic = new Dictionary<int, List<DBC_SeasonShopSetInfo>>();
								
			// A cached empty list also counts, so an id absent from the table hits the database
			// once per Clear.
			if (false == ms_CashedDic.ContainsKey(key_SeasonSetId))
			{			
				InitDB();
	
				if (null != ms_DB)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_SeasonSetId));
					List<DBC_SeasonShopSetInfo> listResult = ConvertToList( ms_DB.Execute(statement) );
					ms_CashedDic.Add(key_SeasonSetId, listResult);
					
					return listResult;
				}	
			}
			else
			{
				return ms_CashedDic[key_SeasonSetId];
			}						

			// Reached only when the id is uncached and InitDB produced no database; because InitDB
			// will not retry before Clear, nothing is cached here.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetInfo::GetAll(SeasonSetId={0})  Failed!!!", key_SeasonSetId));							

			return null;
		}			
		
		public static List<DBC_SeasonShopSetInfo> GetAll()
		{			
			if (null == ms_CashedList)
			{			
				InitDB();
	
				if (null != ms_DB)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute(statement) );
					// Replaces the index built by keyed lookups; rows sharing a SeasonSetId are
					// grouped in read order, and GetData then returns the first one.
					ms_CashedDic = new Dictionary<int, List<DBC_SeasonShopSetInfo>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_SeasonShopSetInfo dbcRow = ms_CashedList[i];

						if (null != dbcRow)
						{
							if (false == ms_CashedDic.ContainsKey(dbcRow.SeasonSetId))
								ms_CashedDic.Add(dbcRow.SeasonSetId, new List<DBC_SeasonShopSetInfo>());
							ms_CashedDic[dbcRow.SeasonSetId].Add(dbcRow);
						}
					}
					
					return ms_CashedList;
				}	
			}
			else
			{
				return ms_CashedList;
			}									

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetInfo::GetAll()"));

			return null;
		}			

		/// <summary>
		/// Reads at most one row and disposes the reader either way, logging and returning null for
		/// an empty result.
		/// </summary>
		private static DBC_SeasonShopSetInfo ConvertTo(IDataReader dataReader)
		{
			if (null == dataReader)
				return null;

			using (IDataReader r = dataReader)
			{
				if (true == r.Read())
				{
					return Create(r);
				}

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_SeasonShopSetInfo::ConvertTo    Failed !!!"));
				return null;
			}
		}							

		/// <summary>
		/// Returns an empty list, not null, for a null reader, so cache entries are never null.
		/// </summary>
		private static List<DBC_SeasonShopSetInfo> ConvertToList(IDataReader dataReader)
		{
			List<DBC_SeasonShopSetInfo> listRowData = new List<DBC_SeasonShopSetInfo>();
			
			if (null == dataReader)
				return listRowData;		

			using (IDataReader r = dataReader)
			{				
				while (r.Read())
				{
					listRowData.Add(Create(r));
				}
			}
			
			return listRowData;
		}	
			
		/// <summary>
		/// Columns are read by position in _ColumnNames order, which differs from declaration
		/// order: SetItemType is column 1 although declared first. NULL text becomes an empty
		/// string; NULL numbers, enums and flags keep their defaults of 0 or false.
		/// </summary>
		private static DBC_SeasonShopSetInfo Create(IDataReader dataReader)
		{
			DBC_SeasonShopSetInfo rowData	= new DBC_SeasonShopSetInfo();
			
			if (false == dataReader.IsDBNull(0))
				rowData.SeasonSetId = dataReader.GetInt32( 0);		
			
			// The int cast accepts any value, including one that names no Type_SetItemType member.
			if (false == dataReader.IsDBNull(1))
				rowData.SetItemType = (Type_SetItemType)dataReader.GetInt32( 1);		
			
			if (dataReader.IsDBNull(2))
				rowData.BannerResName = string.Empty;
			else
				rowData.BannerResName = dataReader.GetString( 2);		
			
			if (dataReader.IsDBNull(3))
				rowData.Name_Kor = string.Empty;
			else
				rowData.Name_Kor = dataReader.GetString( 3);		
			
			if (dataReader.IsDBNull(4))
				rowData.Name_Eng = string.Empty;
			else
				rowData.Name_Eng = dataReader.GetString( 4);		
			
			if (dataReader.IsDBNull(5))
				rowData.Name_Jpn = string.Empty;
			else
				rowData.Name_Jpn = dataReader.GetString( 5);		
			
			if (dataReader.IsDBNull(6))
				rowData.Desc_Kor = string.Empty;
			else
				rowData.Desc_Kor = dataReader.GetString( 6);		
			
			if (dataReader.IsDBNull(7))
				rowData.Desc_Eng = string.Empty;
			else
				rowData.Desc_Eng = dataReader.GetString( 7);		
			
			if (dataReader.IsDBNull(8))
				rowData.Desc_Jpn = string.Empty;
			else
				rowData.Desc_Jpn = dataReader.GetString( 8);		
			
			if (false == dataReader.IsDBNull(9))
				rowData.SaleRate = dataReader.GetInt32( 9);		
			
			if (false == dataReader.IsDBNull(10))
				rowData.IconTag = (Ref_IconTagType)dataReader.GetInt32( 10);		
			
			// A NULL flag leaves the default false, so a row with NULL IsShow reads the same as
			// one with 0.
			if (false == dataReader.IsDBNull(11))
				rowData.IsTestData = dataReader.GetBoolean( 11);		
			
			if (false == dataReader.IsDBNull(12))
				rowData.IsShow = dataReader.GetBoolean( 12);		
			
			if (false == dataReader.IsDBNull(13))
				rowData.SortIndex = dataReader.GetInt32( 13);
			
			return rowData;
		}	
			
		/// <summary>
		/// Clears the cached stored table of all rows.
		/// </summary>
		public static void Clear()
		{
			// The next lookup then asks RsSqliteDBMgr for the database again and re-reads rows.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// With force false a load is skipped once ms_CashedDic exists, even if only keyed lookups
		/// created it.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// 이미 캐싱되있으면 로딩하지 않는다.
			if (false == force &&
				null != ms_CashedDic)
				return;
			
			Clear();
			// Disposes any open database for this table before ResisterDBFile registers the new
			// bytes under the same name.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// 원격 파일을 로딩해서 캐쉬에 올린다.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{				
				// Reads every row into both caches while the registered database is open, so
				// loaded ids are served from memory afterwards.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_SeasonShopSetInfo ResisterDB Failed!!!");				
			}
			// Runs on success and failure alike, leaving the table's database disposed once the
			// cache is filled.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
