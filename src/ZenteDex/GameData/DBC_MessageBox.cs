using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using ZenteDex;

namespace ZenteDex.GameData
{
	/// <summary>
	/// One pop-up message definition, keyed by String_ID. It uses the same static caching as the
	/// other tables: single-key results and the full list are kept until Clear is called.
	/// </summary>
	public class DBC_MessageBox : DBC_Base
	{

		/// <summary>
		/// The order here must match the indexes read in Create: String_ID is 0, the three names
		/// are 1 to 3, MessageBoxKind is 4, IgnoreBackButton is 5, the button texts are 6 to 14
		/// grouped by language, and IsTestData is 15.
		/// </summary>
		public static string _ColumnNames 	= "String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,IgnoreBackButton,TextOkYes_Kor,TextNo_Kor,TextCancel_Kor,TextOkYes_Eng,TextNo_Eng,TextCancel_Eng,TextOkYes_Jpn,TextNo_Jpn,TextCancel_Jpn,IsTestData";
		public static string _QuotedTableName	= "MessageBox";
		public static string _KeyName 		= "String_ID";

		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;

		static List<DBC_MessageBox> ms_CashedList;
		static Dictionary<int, List<DBC_MessageBox> > ms_CashedDic;

		public DBC_MessageBox() : base()
		{

		}

		public override string ToString()
		{
			string str = "DBC_MessageBox[";
			str += "String_ID=" + String_ID.ToString();
			str += ", ";
			str += "Name_Kor=";
			// The null checks keep this safe on objects not built by Create. Rows from Create
			// always have non-null names.
			if(Name_Kor != null)
			{
			str += Name_Kor;
			}
			str += ", ";
			str += "Name_Eng=";
			if(Name_Eng != null)
			{
			str += Name_Eng;
			}
			str += "]";
			return str;
		}
		#region 변수
		///MessageBox 고유ID | String_ID 참조/별도 입력 int
		public int String_ID { get ; set ; }

		///이름 (한글) | 에디터 확인용 Name_Kor 참조/별도 입력 string
		public string Name_Kor{ get ; set ; }

		///이름 (영어) | 에디터 확인용 Name_Eng 참조/별도 입력 string
		public string Name_Eng{ get ; set ; }

		///Name_Jpn 참조/별도 입력 string
		public string Name_Jpn{ get ; set ; }

		///경고창 종류 ID (그 창 UI 분류) int
		public int MessageBoxKind{ get ; set ; }

		///백버튼 무시 여부 bool
		public bool IgnoreBackButton{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 우측 TextOkYes_Kor 참조/별도 입력 string
		public string TextOkYes_Kor{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 우측 TextNo_Kor 참조/별도 입력 string
		public string TextNo_Kor{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 좌측 TextCancel_Kor 참조/별도 입력 string
		public string TextCancel_Kor{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 우측 TextOkYes_Eng 참조/별도 입력 string
		public string TextOkYes_Eng{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 우측 TextNo_Eng 참조/별도 입력 string
		public string TextNo_Eng{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 좌측 TextCancel_Eng 참조/별도 입력 string
		public string TextCancel_Eng{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 우측 TextOkYes_Jpn 참조/별도 입력 string
		public string TextOkYes_Jpn{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 우측 TextNo_Jpn 참조/별도 입력 string
		public string TextNo_Jpn{ get ; set ; }

		///해당 버튼 글자 (언어별 분류) 좌측 TextCancel_Jpn 참조/별도 입력 string
		public string TextCancel_Jpn{ get ; set ; }

		///테스트 데이타 여부 | 데이타 테스트를 위하여 추가된 Row입니다. bool
		public bool IsTestData{ get ; set ; }

		///이름 (한글) | 에디터 확인용 Name_Kor 참조/별도 입력 string @language_handling
		public string Name
		{
			get
			{
				// Korean, English and Japanese are mapped. Any other language falls back to the
				// English column. The three button text properties below follow the same rule.
				switch(RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						{
							return Name_Kor;
						}
					case RsLanguage.eDefine._Eng:
						{
							return Name_Eng;
						}
					case RsLanguage.eDefine._Jpn:
						{
							return Name_Jpn;
						}
				}
				return Name_Eng;
			}
		}

		///해당 버튼 글자 (언어별 분류) 우측 TextOkYes_Kor 참조/별도 입력 string @language_handling
		public string TextOkYes
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						{
							return TextOkYes_Kor;
						}
					case RsLanguage.eDefine._Eng:
						{
							return TextOkYes_Eng;
						}
					case RsLanguage.eDefine._Jpn:
						{
							return TextOkYes_Jpn;
						}
				}
				return TextOkYes_Eng;
			}
		}

		///해당 버튼 글자 (언어별 분류) 우측 TextNo_Kor 참조/별도 입력 string @language_handling
		public string TextNo
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						{
							return TextNo_Kor;
						}
					case RsLanguage.eDefine._Eng:
						{
							return TextNo_Eng;
						}
					case RsLanguage.eDefine._Jpn:
						{
							return TextNo_Jpn;
						}
				}
				return TextNo_Eng;
			}
		}

		///해당 버튼 글자 (언어별 분류) 좌측 TextCancel_Kor 참조/별도 입력 string @language_handling
		public string TextCancel
		{
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						{
							return TextCancel_Kor;
						}
					case RsLanguage.eDefine._Eng:
						{
							return TextCancel_Eng;
						}
					case RsLanguage.eDefine._Jpn:
						{
							return TextCancel_Jpn;
						}
				}
				return TextCancel_Eng;
			}
		}
		#endregion // 변수		
		/////////////////////////////////////////////////////////////////////////
		#region Load
		/////////////////////////////////////////////////////////////////////////

		protected  static void InitDB()
		{
			// The lookup runs once. After a failure ms_DB stays null and queries are skipped until
			// Clear resets the flag.
			if ( ms_InitDB == false )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_MessageBox:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// If several rows share a String_ID, the first one is returned. Passing IsOutputLog false
		/// keeps a missing key quiet, and null is still returned.
		/// </summary>
		public static DBC_MessageBox GetData(int key_String_ID, bool IsOutputLog = true)
		{
			List<DBC_MessageBox> listData = GetAll(key_String_ID);
			if(listData != null && listData.Count > 0)
			{
				return listData[0];
			}

			if(IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MessageBox::GetData(String_ID={0})  Failed!!!", key_String_ID));
			}
			return null;
		}

		public static List<DBC_MessageBox> GetAll(int key_String_ID)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_MessageBox> >();
			}

			// A key with no rows is cached as an empty list, so it is not queried again. Callers
			// get the same list instance on each call.
			if (ms_CashedDic.ContainsKey(key_String_ID) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// String_ID is an int, so the WHERE text is simply "String_ID=12" for key 12.
					string szQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_String_ID));
					List<DBC_MessageBox> listData = DBC_MessageBox.ConvertToList(ms_DB.Execute(szQuery));

					ms_CashedDic.Add(key_String_ID, listData);
					return listData;
				}
			}
			else
			{
				return ms_CashedDic[key_String_ID];
			}

			// Only reached when the DB is unavailable. No entry is cached, so a later call
			// retries.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MessageBox::GetAll(String_ID={0})  Failed!!!", key_String_ID));
			return null;
		}

		public static List<DBC_MessageBox> GetAll()
		{
			if (ms_CashedList == null)
			{				
				InitDB();
				if (ms_DB != null)
				{
					string szQuery = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(szQuery));

					// The per-key cache is replaced with one built from every row. Lists cached
					// earlier by single-key lookups are discarded, and duplicate IDs are grouped
					// in query order.
					ms_CashedDic = new Dictionary<int, List<DBC_MessageBox> >();
					for (int i = 0; i < ms_CashedList.Count; ++i)
					{
						DBC_MessageBox data = ms_CashedList[i];
						if(data != null)
						{
							if (ms_CashedDic.ContainsKey(data.String_ID) == false)
							{
								ms_CashedDic.Add(data.String_ID, new List<DBC_MessageBox>());
							}

							ms_CashedDic[data.String_ID].Add(data);
						}
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			// The DB could not be opened. The list stays null so the next call retries the load.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MessageBox::GetAll()"));
			return null;
		}

		static DBC_MessageBox ConvertTo(IDataReader dataReader)
		{		
			if (dataReader == null)
			return null;
			
			using(dataReader)
			{
				if (dataReader.Read())
				{
					return DBC_MessageBox.Create(dataReader);
				}
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MessageBox::ConvertTo    Failed !!!"));
				return null;
			}
		}

		static List<DBC_MessageBox> ConvertToList(IDataReader dataReader)
		{		
			List<DBC_MessageBox> listObj = new List<DBC_MessageBox>();
			
			// Returning an empty list rather than null lets GetAll(int) cache "no rows" the same
			// way as a real miss.
			if (dataReader == null)
			return listObj;
			
			using(dataReader)
			{
				// The using block disposes the reader after the loop, even if Create throws
				// partway through.
				while (dataReader.Read())
				{
					listObj.Add(DBC_MessageBox.Create(dataReader));
				}
			}
			return listObj;
		}

		static DBC_MessageBox Create(IDataReader dataReader)
		{
			DBC_MessageBox newData = new DBC_MessageBox();

			// A NULL ID leaves String_ID at 0. Rows like that are grouped under key 0 in the
			// full-list cache.
			if (!dataReader.IsDBNull(0))	//String_ID
			{
				newData.String_ID = dataReader.GetInt32(0);
			}

			// Every text column maps NULL to an empty string, so the language properties never
			// return null for rows built here.
			if (dataReader.IsDBNull(1))	//Name_Kor
			{
				newData.Name_Kor = string.Empty;
			}
			else
			{
				newData.Name_Kor = dataReader.GetString(1);
			}

			if (dataReader.IsDBNull(2))	//Name_Eng
			{
				newData.Name_Eng = string.Empty;
			}
			else
			{
				newData.Name_Eng = dataReader.GetString(2);
			}

			if (dataReader.IsDBNull(3))	//Name_Jpn
			{
				newData.Name_Jpn = string.Empty;
			}
			else
			{
				newData.Name_Jpn = dataReader.GetString(3);
			}

			if (!dataReader.IsDBNull(4))	//MessageBoxKind
			{
				newData.MessageBoxKind = dataReader.GetInt32(4);
			}

			// A NULL IgnoreBackButton reads as false, so the back button is not ignored.
			if (!dataReader.IsDBNull(5))	//IgnoreBackButton
			{
				newData.IgnoreBackButton = dataReader.GetBoolean(5);
			}

			if (dataReader.IsDBNull(6))	//TextOkYes_Kor
			{
				newData.TextOkYes_Kor = string.Empty;
			}
			else
			{
				newData.TextOkYes_Kor = dataReader.GetString(6);
			}

			if (dataReader.IsDBNull(7))	//TextNo_Kor
			{
				newData.TextNo_Kor = string.Empty;
			}
			else
			{
				newData.TextNo_Kor = dataReader.GetString(7);
			}

			if (dataReader.IsDBNull(8))	//TextCancel_Kor
			{
				newData.TextCancel_Kor = string.Empty;
			}
			else
			{
				newData.TextCancel_Kor = dataReader.GetString(8);
			}

			if (dataReader.IsDBNull(9))	//TextOkYes_Eng
			{
				newData.TextOkYes_Eng = string.Empty;
			}
			else
			{
				newData.TextOkYes_Eng = dataReader.GetString(9);
			}

			if (dataReader.IsDBNull(10))	//TextNo_Eng
			{
				newData.TextNo_Eng = string.Empty;
			}
			else
			{
				newData.TextNo_Eng = dataReader.GetString(10);
			}

			if (dataReader.IsDBNull(11))	//TextCancel_Eng
			{
				newData.TextCancel_Eng = string.Empty;
			}
			else
			{
				newData.TextCancel_Eng = dataReader.GetString(11);
			}

			if (dataReader.IsDBNull(12))	//TextOkYes_Jpn
			{
				newData.TextOkYes_Jpn = string.Empty;
			}
			else
			{
				newData.TextOkYes_Jpn = dataReader.GetString(12);
			}

			if (dataReader.IsDBNull(13))	//TextNo_Jpn
			{
				newData.TextNo_Jpn = string.Empty;
			}
			else
			{
				newData.TextNo_Jpn = dataReader.GetString(13);
			}

			if (dataReader.IsDBNull(14))	//TextCancel_Jpn
			{
				newData.TextCancel_Jpn = string.Empty;
			}
			else
			{
				newData.TextCancel_Jpn = dataReader.GetString(14);
			}

			if (!dataReader.IsDBNull(15))	//IsTestData
			{
				newData.IsTestData = dataReader.GetBoolean(15);
			}

			return newData;
		}

		/// <summary>
		/// 데이터가 삭제될 때와 같이 특정 시점에 DB를 비우기 위해 사용가능
		/// </summary>
		public static void Clear()
		{
			// All four fields are reset together. Clearing the caches alone would keep using the
			// old DB handle.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		#endregion // Load


		#region Loader/Save처리
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// Skips reloading when data is already cached, unless force is true.
			if(force == false && ms_CashedDic != null)
			{
			return;
			}

			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			// When registration fails, the old caches stay cleared and the failure is only logged.
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
			// Fills both caches before the DB is disposed, so later lookups for loaded keys never
			// touch the DB.
			GetAll();
			}
			else
			{
			RsSqliteDBMgr.Instance.Log("DBC_MessageBox ResisterDB Failed!!!");
			}
		    // SQlitDB본 삭제
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		#endregion // Loader/Save처리
	}
}
