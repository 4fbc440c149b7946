/*
 * Loads rows of the LoadingData table into DBC_LoadingData objects. Each object holds a loading
 * string in three languages, a loading type, a process maximum and two flags. GetData and
 * GetAll(int) look up by LoadingStringId and query only keys not yet cached. GetAll() loads and
 * groups the whole table, and Create maps reader columns by position. All caches and the database
 * handle are static and shared by every caller.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_LoadingData : DBC_Base
	{
		/// <summary>
		/// Create reads by these positions: LoadingType is 4, IsTestData 6 and IsShow 7.
		/// </summary>
		public static string _ColumnNames   = "LoadingStringId,Desc_Kor,Desc_Eng,Desc_Jpn,LoadingType,ProcessMax,IsTestData,IsShow";
		public static string _QuotedTableName = "LoadingData";
		public static string _KeyName = "LoadingStringId";
		
		public DBC_LoadingData()
		{
		}

		public int LoadingStringId { // PK
			get;
			set;
		}

		public string Desc_Kor {
			get;
			set;
		}

		public string Desc_Eng {
			get;
			set;
		}

		public string Desc_Jpn {
			get;
			set;
		}
		/// <summary>
		/// A public field rather than a property; Create casts the stored integer directly, so a
		/// number with no named Type_LoadingType member is kept as that number, and a NULL column
		/// leaves the zero value.
		/// </summary>
		public Type_LoadingType LoadingType;
		public int ProcessMax {
			get;
			set;
		}

		public bool IsTestData {
			get;
			set;
		}

		public bool IsShow {
			get;
			set;
		}
		
		public string Desc {
			get {
				// Languages not listed fall back to Desc_Eng.
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return Desc_Kor;
				case RsLanguage.eDefine._Eng:
					return Desc_Eng;
				case RsLanguage.eDefine._Jpn:
					return Desc_Jpn;
				default:
					return Desc_Eng;
				}
			}
		}

		/// <summary>
		/// A null description prints as nothing after the equals sign; Desc_Jpn and the remaining
		/// fields are not printed.
		/// </summary>
		public override string ToString()
		{
			string text = "DBC_LoadingData[";

			text += "LoadingStringId=";
			text += LoadingStringId.ToString();
			text += ", ";
			
			text += "Desc_Kor=";
			if(Desc_Kor != null)
			text += Desc_Kor;
			text += ", ";
			
			text += "Desc_Eng=";
			if(Desc_Eng != null)
			text += Desc_Eng;
			text += "]";
			return text;
		}
		
		//Database Section
		static bool ms_InitDB	= false;
		static RsSqliteDB ms_DB = null;
		static List<DBC_LoadingData> ms_CashedList = null;
		static Dictionary<int, List<DBC_LoadingData>> ms_CashedDic = null;

		protected static void InitDB()
		{
			if(!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_LoadingData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the key, or null if the database is unavailable or the key has
		/// no row; the failure is logged only when IsOutputLog is true.
		/// </summary>
		public static DBC_LoadingData GetData(int key_LoadingStringId, bool IsOutputLog = true)
		{
			List<DBC_LoadingData> dataList = GetAll(key_LoadingStringId);
			if(dataList != null && 0 < dataList.Count)
				return dataList[0];

			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::GetData(LoadingStringId={0})  Failed!!!", key_LoadingStringId));
			return null;
		}

		public static List<DBC_LoadingData> GetAll(int key_LoadingStringId)
		{
			if (null == ms_CashedDic)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_LoadingData>>();
			}

			// For key 12 the query filters on "LoadingStringId=12"; the resulting list, even an
			// empty one, is stored so the key is not queried again before Clear.
			if(!ms_CashedDic.ContainsKey(key_LoadingStringId))
			{
				InitDB();
				if(ms_DB != null)
				{
					string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_LoadingStringId));
					List<DBC_LoadingData> list = ConvertToList(ms_DB.Execute(sqlString));
					ms_CashedDic.Add(key_LoadingStringId, list);

					return list;
				}
			}
			else
			{
				return ms_CashedDic[key_LoadingStringId];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::GetAll(LoadingStringId={0})  Failed!!!", key_LoadingStringId));
			return null;
		}
		public static List<DBC_LoadingData> GetAll()
		{
			if(null == ms_CashedList)
			{
				InitDB();
				if(ms_DB != null)
				{
					string sqlString = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sqlString));

					// Rebuilding the dictionary discards per-key lists fetched before; each row is
					// then appended under its LoadingStringId in table order.
					ms_CashedDic = new Dictionary<int, List<DBC_LoadingData>>();

					for (int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_LoadingData pLoadingData = ms_CashedList[i];
						if (null != pLoadingData)
						{
							if (!ms_CashedDic.ContainsKey(pLoadingData.LoadingStringId))
								ms_CashedDic.Add(pLoadingData.LoadingStringId, new List<DBC_LoadingData>());

							ms_CashedDic[pLoadingData.LoadingStringId].Add(pLoadingData);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::GetAll()"));
			return null;
		}

		private static DBC_LoadingData ConvertTo(IDataReader dataReader)
		{
			if (null == dataReader)
				return null;

			using(dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				else
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}

		/// <summary>
		/// The using block disposes the reader after the last row, so the whole list is built
		/// before returning.
		/// </summary>
		private static List<DBC_LoadingData> ConvertToList(IDataReader dataReader)
		{
			var list = new List<DBC_LoadingData>();
			
			if (null == dataReader)
				return list;
			
			using(dataReader)
			{
				while (dataReader.Read())
				{
					list.Add(Create(dataReader));
				}
				return list;
			}
		}

		/// <summary>
		/// NULL text columns become string.Empty, so Desc does not return null for a row read here.
		/// </summary>
		private static DBC_LoadingData Create(IDataReader dataReader)
		{
			var result = new DBC_LoadingData();
			
			if((null != dataReader) && (!dataReader.IsDBNull(0)))
				result.LoadingStringId = dataReader.GetInt32(0); // PK
			
			if ((null != dataReader) && (dataReader.IsDBNull(1)))
				result.Desc_Kor = string.Empty;
			else
				result.Desc_Kor = dataReader.GetString(1);
				
			if ((null != dataReader) && (dataReader.IsDBNull(2)))
				result.Desc_Eng = string.Empty;
			else
				result.Desc_Eng = dataReader.GetString(2);
				
			if ((null != dataReader) && (dataReader.IsDBNull(3)))
				result.Desc_Jpn = string.Empty;
			else
				result.Desc_Jpn = dataReader.GetString(3);
			
			if((null != dataReader) && (!dataReader.IsDBNull(4)))
				result.LoadingType = (Type_LoadingType)dataReader.GetInt32(4);
			
			if((null != dataReader) && (!dataReader.IsDBNull(5)))
				result.ProcessMax = dataReader.GetInt32(5); // 최대 걸리는 프로세스량
			
			if((null != dataReader) && (!dataReader.IsDBNull(6)))
				result.IsTestData = dataReader.GetBoolean(6); // 테스트 데이터
			
			if((null != dataReader) && (!dataReader.IsDBNull(7)))
				result.IsShow = dataReader.GetBoolean(7); // 공개여부
			
			
			return result;
		}

		/// <summary>
		/// Resetting ms_InitDB makes the next InitDB call ask the manager for the database again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB	= false;
		}

		/// <summary>
		/// Any earlier database under this table name is disposed before the bytes are registered,
		/// and again after GetAll() has filled the caches; with force false nothing happens once
		/// the key cache exists.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null) return;
			
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool bResult = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (bResult)
			{
				GetAll();
			}
			else
				RsSqliteDBMgr.Instance.Log("DBC_LoadingData ResisterDB Failed!!!");
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
