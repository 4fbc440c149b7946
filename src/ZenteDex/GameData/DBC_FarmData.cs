/*
 * Reads rows of the FarmData SQLite table into DBC_FarmData objects and keeps them in static
 * caches shared by every caller. InitDB fetches the table's database handle from RsSqliteDBMgr
 * once. GetAll(int) selects the rows for one FarmId and caches that list under the key, while
 * GetAll() loads the whole table and rebuilds the per-key dictionary from it. GetData returns the
 * first cached row for a key. Create maps each reader row to an object by column position and
 * splits '|'-separated text into arrays. Clear drops all cached state so the next call starts
 * again from the database lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

//============================================================================================
/// <summary>
/// FarmData 테이블 정의.
/// </summary>
//============================================================================================
namespace ZenteDex.GameData
{
	//============================================================================================
	/// <summary>
	/// FarmData 클래스.
	/// </summary>
	//============================================================================================
	public class DBC_FarmData : DBC_Base
	{
		/// <summary>
		/// DB 초기화 여부.
		/// </summary>
		private static bool	ms_InitDB;
		/// <summary>
		/// 이 클래스에서 사용하는 DB.
		/// </summary>
		private static RsSqliteDB	ms_DB;
		/// <summary>
		/// 캐시된 전체 데이터.
		/// </summary>
		private static List<DBC_FarmData>	ms_CashedList;
		/// <summary>
		/// 키별로 캐시된 데이터.
		/// </summary>
		private static Dictionary<int, List<DBC_FarmData>>	ms_CashedDic;

		/// <summary>
		/// FarmId.
		/// </summary>
		public int	FarmId { get; set; }
		/// <summary>
		/// FarmType.
		/// </summary>
		public Type_FarmType	FarmType;
		/// <summary>
		/// MakeType.
		/// </summary>
		public Type_MakeType	MakeType;
		/// <summary>
		/// GatherFarmType.
		/// </summary>
		public Type_GatherFarmType	GatherFarmType;
		/// <summary>
		/// GatherUIType.
		/// </summary>
		public Ref_GatherUIType	GatherUIType;
		/// <summary>
		/// GatherUIGroup.
		/// </summary>
		public int	GatherUIGroup { get; set; }
		/// <summary>
		/// ItemId.
		/// </summary>
		public int	ItemId { get; set; }
		/// <summary>
		/// ResId.
		/// </summary>
		public string	ResId { get; set; }
		/// <summary>
		/// IconId.
		/// </summary>
		public string	IconId { get; set; }
		/// <summary>
		/// AtlasType.
		/// </summary>
		public Type_AtlasType	AtlasType;
		/// <summary>
		/// Name_Kor.
		/// </summary>
		public string	Name_Kor { get; set; }
		/// <summary>
		/// Name_Eng.
		/// </summary>
		public string	Name_Eng { get; set; }
		/// <summary>
		/// Name_Jpn.
		/// </summary>
		public string	Name_Jpn { get; set; }
		/// <summary>
		/// Desc_Kor.
		/// </summary>
		public string	Desc_Kor { get; set; }
		/// <summary>
		/// Desc_Eng.
		/// </summary>
		public string	Desc_Eng { get; set; }
		/// <summary>
		/// Desc_Jpn.
		/// </summary>
		public string	Desc_Jpn { get; set; }
		/// <summary>
		/// FarmCnt.
		/// </summary>
		public int	FarmCnt { get; set; }
		/// <summary>
		/// OpenDataId.
		/// </summary>
		public int[]	OpenDataIdArray = new int[0];
		/// <summary>
		/// OpenValue.
		/// </summary>
		public int[]	OpenValueArray = new int[0];
		/// <summary>
		/// LifeCnt.
		/// </summary>
		public int	LifeCnt { get; set; }
		/// <summary>
		/// UseItemId.
		/// </summary>
		public int	UseItemId { get; set; }
		/// <summary>
		/// BuyPriceType.
		/// </summary>
		public Ref_PriceType	BuyPriceType;
		/// <summary>
		/// BuyPriceValue.
		/// </summary>
		public int	BuyPriceValue { get; set; }
		/// <summary>
		/// IsPass.
		/// </summary>
		public string[]	IsPassArray = new string[0];
		/// <summary>
		/// PassPriceType.
		/// </summary>
		public Ref_PriceType	PassPriceType;
		/// <summary>
		/// PassPriceValue.
		/// </summary>
		public int	PassPriceValue { get; set; }
		/// <summary>
		/// GrowthTime.
		/// </summary>
		public int	GrowthTime { get; set; }
		/// <summary>
		/// GrowthDivideTime.
		/// </summary>
		public int	GrowthDivideTime { get; set; }
		/// <summary>
		/// UserExp.
		/// </summary>
		public int	UserExp { get; set; }
		/// <summary>
		/// GetItemId.
		/// </summary>
		public int[]	GetItemIdArray = new int[0];
		/// <summary>
		/// GetItemValue.
		/// </summary>
		public int[]	GetItemValueArray = new int[0];
		/// <summary>
		/// GetRareItemEffect.
		/// </summary>
		public bool	GetRareItemEffect { get; set; }
		/// <summary>
		/// RareItemCnt.
		/// </summary>
		public int	RareItemCnt { get; set; }
		/// <summary>
		/// RareItemId.
		/// </summary>
		public int[]	RareItemIdArray = new int[0];
		/// <summary>
		/// RareItemValue.
		/// </summary>
		public int[]	RareItemValueArray = new int[0];
		/// <summary>
		/// RareItemRate.
		/// </summary>
		public int[]	RareItemRateArray = new int[0];
		/// <summary>
		/// RareItemRateMax.
		/// </summary>
		public int	RareItemRateMax { get; set; }
		/// <summary>
		/// IsHeartBalloon.
		/// </summary>
		public bool	IsHeartBalloon { get; set; }
		/// <summary>
		/// HBRewHeartRate.
		/// </summary>
		public float	HBRewHeartRate { get; set; }
		/// <summary>
		/// HBRewHeartCntList.
		/// </summary>
		public int[]	HBRewHeartCntListArray = new int[0];
		/// <summary>
		/// HBRewHeartCntRateList.
		/// </summary>
		public float[]	HBRewHeartCntRateListArray = new float[0];
		/// <summary>
		/// HBRewItemIdList.
		/// </summary>
		public int[]	HBRewItemIdListArray = new int[0];
		/// <summary>
		/// HBRewItemCntList.
		/// </summary>
		public int[]	HBRewItemCntListArray = new int[0];
		/// <summary>
		/// HBRewItemRateList.
		/// </summary>
		public float[]	HBRewItemRateListArray = new float[0];
		/// <summary>
		/// AmpouleItemId.
		/// </summary>
		public int[]	AmpouleItemIdArray = new int[0];
		/// <summary>
		/// IsTestData.
		/// </summary>
		public bool	IsTestData { get; set; }
		/// <summary>
		/// IsShow.
		/// </summary>
		public bool	IsShow { get; set; }
		/// <summary>
		/// SortIndex.
		/// </summary>
		public int	SortIndex { get; set; }
		/// <summary>
		/// 이름.
		/// </summary>
		public string Name
		{
			// Chooses the name column from RsLanguage.CurrentLanguage. Korean and Japanese get
			// their own columns, and any other language falls back to the English column. For a
			// row built by Create the result is never null, because NULL name columns become
			// string.Empty.
			get
			{
				RsLanguage.eDefine current = RsLanguage.CurrentLanguage;
				switch (current)
				{
					// Each case returns directly, so no break is needed. To support a new
					// language, add a column, a field, a Create mapping and a case here.
					case RsLanguage.eDefine._Kor:
						return Name_Kor;
					case RsLanguage.eDefine._Eng:
						return Name_Eng;
					case RsLanguage.eDefine._Jpn:
						return Name_Jpn;
					// The default also covers any language value not listed above, so such a
					// language shows English text rather than nothing.
					default:
						return Name_Eng;
				}
			}
		}

		/// <summary>
		/// 설명.
		/// </summary>
		public string Desc
		{
			// Same selection as Name but over the description columns. It falls back to Desc_Eng
			// for any unlisted language, and it gives string.Empty rather than null for NULL
			// columns in rows read by Create.
			get
			{
				RsLanguage.eDefine current = RsLanguage.CurrentLanguage;
				switch (current)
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
		//------------------------------------------------------------
		/// <summary>
		/// 텍스트를 돌려준다.
		/// </summary>
		//------------------------------------------------------------
		public override string ToString()
		{
			// Only the key and two enum fields go into the text. For example, FarmId 12 yields
			// "DBC_FarmData[FarmId=12, FarmType=X, MakeType=Y]", where X and Y are the enum names,
			// or the plain numbers when no name matches the value.
			string text = "DBC_FarmData[";
			text += "FarmId=";
			text += FarmId.ToString();
			text += ", ";
			text += "FarmType=";
			text += FarmType.ToString();
			text += ", ";
			text += "MakeType=";
			text += MakeType.ToString();
			text += "]";
			return text;
		}

		//============================================================================================
		/// <summary>
		/// 이 클래스에서 사용할 DB를 초기화한다.
		/// </summary>
		//============================================================================================
		protected static void	InitDB()
		{
			// The lookup runs at most once per Clear cycle. ms_InitDB becomes true even when GetDB
			// returns null, so a failed lookup is not retried; callers just see ms_DB as null
			// until Clear resets the flag.
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				// The flag is set before the null check on purpose of ordering. Every later InitDB
				// call skips straight past this block, whatever the result was.
				ms_InitDB = true;

				if (ms_DB == null)
				{
					// This is logged only here; GetAll then logs its own failure message for the
					// same call.
					RsSqliteDBMgr.Instance.Log("DBC_FarmData:InitDB Failed!!!");
				}
			}
		}

		//============================================================================================
		/// <summary>
		/// 데이터를 돌려준다.
		/// </summary>
		/// <param name="key_FarmId">FarmId</param>
		/// <param name="IsOutputLog">로그를 출력할지 여부.</param>
		/// <returns>결과를 돌려준다.</returns>
		//============================================================================================
		public static DBC_FarmData	GetData(int key_FarmId, bool IsOutputLog = true)
		{
			// 전부 가져온다.
			List<DBC_FarmData>	list = GetAll( key_FarmId );

			// 있으면 돌려준다.
			if (list != null && list.Count > 0)
				return list[0];

			// This is reached when GetAll returned null (database unavailable) or an empty list
			// (no row with that FarmId). IsOutputLog silences only this message; GetAll still logs
			// its own failure when the database is missing.
			if (IsOutputLog)
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FarmData::GetData(FarmId={0})  Failed!!!", key_FarmId ) );
			// Callers must handle null. A FarmId with no rows gives null on every call, while the
			// empty list it maps to stays cached.
			return null;
		}

		//============================================================================================
		/// <summary>
		/// 데이터를 돌려준다.
		/// </summary>
		/// <param name="key_FarmId">FarmId</param>
		/// <returns>결과를 돌려준다.</returns>
		//============================================================================================
		public static List<DBC_FarmData>	GetAll(int key_FarmId)
		{
			// Dictionary가 없으면 만든다.
			if (ms_CashedDic == null)
				ms_CashedDic = new Dictionary<int, List<DBC_FarmData>>();

			// 캐시 되지 않았으면
			if (!ms_CashedDic.ContainsKey( key_FarmId ))
			{
				// DB를 생성하지 않았으면 가져온다.
				InitDB();

				// DB가 생성되어 있다면
				if (ms_DB != null)
				{
					// 전체 데이터 Select 쿼리를 만든다.
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_FarmId ) );

					// 전체 데이터를 돌려준다.
					List<DBC_FarmData>	list = ConvertToList( ms_DB.Execute( sql ) );

					// 캐시에 저장한다.
					ms_CashedDic.Add( key_FarmId, list );

					// The list is cached even when empty, so a FarmId with no rows is queried only
					// once. Later calls return this same list instance from the dictionary, and
					// changes a caller makes to it are seen by every other caller.
					return list;
				}
			}
			// 캐시되었다면
			else
				return ms_CashedDic[key_FarmId];


			// This is reached only when the key was not cached and ms_DB is null. Nothing is added
			// to the dictionary, so the next call for this key tries again. It still finds ms_DB
			// null until Clear lets InitDB look the handle up again.
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FarmData::GetAll(FarmId={0})  Failed!!!", key_FarmId ) );
			// Unlike an unknown key, which gives an empty list, a missing database gives null
			// here.
			return null;
		}

		//============================================================================================
		/// <summary>
		/// 테이블 전체 데이터를 돌려준다.
		/// </summary>
		/// <returns>결과를 돌려준다.</returns>
		//============================================================================================
		public static List<DBC_FarmData>	GetAll()
		{
			// Only a null ms_CashedList triggers the load. The dictionary is then replaced as a
			// whole, so per-key lists cached earlier by GetAll(int) are thrown away and rebuilt
			// from the full table.
			if (ms_CashedList == null)
			{
				// InitDB is a no-op after the first call, so the handle obtained earlier, or its
				// null result, is reused.
				InitDB();

				// DB가 생성되어 있다면
				if (ms_DB != null)
				{
					// 전체 데이터 Select 쿼리를 만든다.
					string		sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );

					// 전체 데이터를 돌려준다.
					ms_CashedList = ConvertToList( ms_DB.Execute( sql ) );

					// Dictionary도 같이 생성해준다.
					ms_CashedDic = new Dictionary<int, List<DBC_FarmData>>();
					// Dictionary에 끼워준다.
					for (int i = 0; i < ms_CashedList.Count; ++i)
					{
						// Rows are grouped by FarmId in the order the reader returned them. If two
						// rows share FarmId 3, ms_CashedDic[3] holds both, and GetData(3) returns
						// the one read first.
						DBC_FarmData	data = ms_CashedList[i];
						if (data != null)
						{
							// 없으면 만들어 준다.
							if (!ms_CashedDic.ContainsKey( data.FarmId ))
								ms_CashedDic.Add( data.FarmId, new List<DBC_FarmData>() );
							
							// The same object sits in both ms_CashedList and the dictionary list,
							// so a change made through either cache is visible through the other.
							ms_CashedDic[data.FarmId].Add( data );
						}
					}

					
					// The cached list itself is returned, not a copy. Repeated calls return the
					// same instance until Clear.
					return ms_CashedList;
				}
			}
			// 캐시되었다면
			else
				return ms_CashedList;


			// This is reached only when the full load found no database. ms_CashedList stays null,
			// so the next GetAll() call tries again.
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FarmData::GetAll()" ) );
			return null;
		}

		//============================================================================================
		/// <summary>
		/// 콜백. DB의 값을 추출해 이 클래스에 대입해 준다.
		/// </summary>
		/// <param name="dataReader">DB에서 추출한 데이터.</param>
		/// <returns>DB에서 추출한 데이터를 돌려준다.</returns>
		//============================================================================================
		static DBC_FarmData ConvertTo(IDataReader dataReader)
		{
			// A null reader is treated as no data and returns null without logging.
			if (dataReader == null)
				return null;
			
			// The using block disposes the reader on every path, including the failed-read path.
			// The caller must not touch it afterwards, and any rows past the first are never read.
			using (dataReader)
			{
				// Only the first row is converted, so this suits a query expected to match one
				// row.
				if (dataReader.Read())
					return Create( dataReader );
				
				// An empty result is logged and returned as null, not as a default object.
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FarmData::ConvertTo    Failed !!!" ) );
				return null;
			}
		}


		//============================================================================================
		/// <summary>
		/// 콜백. DB의 값을 추출해 이 클래스에 대입해 준다.
		/// </summary>
		/// <param name="dataReader">DB에서 추출한 데이터.</param>
		/// <returns>DB에서 추출한 데이터를 돌려준다.</returns>
		//============================================================================================
		static List<DBC_FarmData>	ConvertToList(IDataReader dataReader)
		{
			// A null reader gives an empty list rather than null. GetAll therefore caches an empty
			// list and treats it as a successful load.
			List<DBC_FarmData>		list = new List<DBC_FarmData>();
			if (dataReader == null)
				return list;
			
			using (dataReader)
			{
				// Each Read advances one row and Create builds a new object from it, so the list
				// follows the reader's row order. Disposal happens when the using block ends,
				// after the last row.
				while (dataReader.Read())
					list.Add( Create( dataReader ) );
			}
			
			return list;
		}
		
		//============================================================================================
		/// <summary>
		/// 데이터를 만든다.
		/// </summary>
		/// <param name="dataReader">데이터</param>
		/// <returns>만든 데이터를 돌려준다.</returns>
		//============================================================================================
		static DBC_FarmData Create(IDataReader dataReader)
		{
			// Columns are read by position, 0 through 47, in the order of the names in
			// _ColumnNames. Adding, removing or reordering a column means changing both that list
			// and these indices. A NULL column leaves the field at its default: 0 for numbers and
			// enums, false for bools, and the empty array from the field initializer for arrays.
			DBC_FarmData	data = new DBC_FarmData();
			if (!dataReader.IsDBNull(0))	{ data.FarmId = dataReader.GetInt32(0); }
			// The stored integer is cast straight to the enum. A value with no named member is
			// still stored as that number.
			if (!dataReader.IsDBNull(1))	{ data.FarmType = (Type_FarmType)dataReader.GetInt32(1); }
			if (!dataReader.IsDBNull(2))	{ data.MakeType = (Type_MakeType)dataReader.GetInt32(2); }
			if (!dataReader.IsDBNull(3))	{ data.GatherFarmType = (Type_GatherFarmType)dataReader.GetInt32(3); }
			if (!dataReader.IsDBNull(4))	{ data.GatherUIType = (Ref_GatherUIType)dataReader.GetInt32(4); }
			if (!dataReader.IsDBNull(5))	{ data.GatherUIGroup = dataReader.GetInt32(5); }
			if (!dataReader.IsDBNull(6))	{ data.ItemId = dataReader.GetInt32(6); }
			// NULL text columns become string.Empty rather than null, so code reading ResId,
			// IconId, names or descriptions can skip null checks for rows built here.
			if (dataReader.IsDBNull(7))		{ data.ResId = string.Empty; }
			else
			{
				data.ResId = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8))		{ data.IconId = string.Empty; }
			else
			{
				data.IconId = dataReader.GetString(8);
			}
			if (!dataReader.IsDBNull(9))	{ data.AtlasType = (Type_AtlasType)dataReader.GetInt32(9); }
			if (dataReader.IsDBNull(10))		{ data.Name_Kor = string.Empty; }
			else
			{
				data.Name_Kor = dataReader.GetString(10);
			}
			if (dataReader.IsDBNull(11))		{ data.Name_Eng = string.Empty; }
			else
			{
				data.Name_Eng = dataReader.GetString(11);
			}
			if (dataReader.IsDBNull(12))		{ data.Name_Jpn = string.Empty; }
			else
			{
				data.Name_Jpn = dataReader.GetString(12);
			}
			if (dataReader.IsDBNull(13))		{ data.Desc_Kor = string.Empty; }
			else
			{
				data.Desc_Kor = dataReader.GetString(13);
			}
			if (dataReader.IsDBNull(14))		{ data.Desc_Eng = string.Empty; }
			else
			{
				data.Desc_Eng = dataReader.GetString(14);
			}
			if (dataReader.IsDBNull(15))		{ data.Desc_Jpn = string.Empty; }
			else
			{
				data.Desc_Jpn = dataReader.GetString(15);
			}
			if (!dataReader.IsDBNull(16))	{ data.FarmCnt = dataReader.GetInt32(16); }
			string	OpenDataIdString = string.Empty;
			// The local string only holds the raw text and is not kept. The parsed array is what
			// is stored on the object.
			if (dataReader.IsDBNull(17))		{ OpenDataIdString = string.Empty; }
			else
			{
				OpenDataIdString = dataReader.GetString(17);
				// The text is split on '|' and each piece is parsed as an int. For example,
				// "101|102|103" gives [101, 102, 103], and "7" gives [7]. A non-NULL empty string
				// splits into one empty piece, so int.Parse throws a FormatException and the whole
				// load is abandoned, as does any stray space or trailing '|'.
				string[]	stringArray17 = OpenDataIdString.Split( '|' );
				int			numArray17 = stringArray17.Length;
				// The array length equals the number of pieces. It is not checked against
				// OpenValueArray, so the two lengths can differ if the table data differs.
				data.OpenDataIdArray = new int[numArray17];
				for (int index = 0; index < numArray17; ++index)
				{
					data.OpenDataIdArray[index] = int.Parse( stringArray17[index] );
				}
			}
			string	OpenValueString = string.Empty;
			if (dataReader.IsDBNull(18))		{ OpenValueString = string.Empty; }
			else
			{
				OpenValueString = dataReader.GetString(18);
				string[]	stringArray18 = OpenValueString.Split( '|' );
				int			numArray18 = stringArray18.Length;
				// This is sized independently of OpenDataIdArray. Code that pairs them by index
				// has to check both lengths itself.
				data.OpenValueArray = new int[numArray18];
				for (int index = 0; index < numArray18; ++index)
				{
					data.OpenValueArray[index] = int.Parse( stringArray18[index] );
				}
			}
			if (!dataReader.IsDBNull(19))	{ data.LifeCnt = dataReader.GetInt32(19); }
			if (!dataReader.IsDBNull(20))	{ data.UseItemId = dataReader.GetInt32(20); }
			if (!dataReader.IsDBNull(21))	{ data.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(21); }
			if (!dataReader.IsDBNull(22))	{ data.BuyPriceValue = dataReader.GetInt32(22); }
			string	IsPassString = string.Empty;
			if (dataReader.IsDBNull(23))		{ IsPassString = string.Empty; }
			else
			{
				// IsPass pieces are kept as text without parsing, so they cannot fail here. Empty
				// pieces survive as empty strings, for example "1||0" gives ["1", "", "0"].
				IsPassString = dataReader.GetString(23);
				string[]	stringArray23 = IsPassString.Split( '|' );
				int			numArray23 = stringArray23.Length;
				data.IsPassArray = new string[numArray23];
				for (int index = 0; index < numArray23; ++index)
				{
					data.IsPassArray[index] = stringArray23[index];
				}
			}
			if (!dataReader.IsDBNull(24))	{ data.PassPriceType = (Ref_PriceType)dataReader.GetInt32(24); }
			if (!dataReader.IsDBNull(25))	{ data.PassPriceValue = dataReader.GetInt32(25); }
			if (!dataReader.IsDBNull(26))	{ data.GrowthTime = dataReader.GetInt32(26); }
			if (!dataReader.IsDBNull(27))	{ data.GrowthDivideTime = dataReader.GetInt32(27); }
			if (!dataReader.IsDBNull(28))	{ data.UserExp = dataReader.GetInt32(28); }
			string	GetItemIdString = string.Empty;
			if (dataReader.IsDBNull(29))		{ GetItemIdString = string.Empty; }
			else
			{
				GetItemIdString = dataReader.GetString(29);
				string[]	stringArray29 = GetItemIdString.Split( '|' );
				int			numArray29 = stringArray29.Length;
				// This uses the same split-and-parse rule as OpenDataId. GetItemIdArray and
				// GetItemValueArray are built separately, with no length check between them.
				data.GetItemIdArray = new int[numArray29];
				for (int index = 0; index < numArray29; ++index)
				{
					data.GetItemIdArray[index] = int.Parse( stringArray29[index] );
				}
			}
			string	GetItemValueString = string.Empty;
			if (dataReader.IsDBNull(30))		{ GetItemValueString = string.Empty; }
			else
			{
				GetItemValueString = dataReader.GetString(30);
				string[]	stringArray30 = GetItemValueString.Split( '|' );
				int			numArray30 = stringArray30.Length;
				data.GetItemValueArray = new int[numArray30];
				for (int index = 0; index < numArray30; ++index)
				{
					data.GetItemValueArray[index] = int.Parse( stringArray30[index] );
				}
			}
			// A NULL flag leaves GetRareItemEffect false. Otherwise the value comes from the
			// provider's boolean conversion of the stored column.
			if (!dataReader.IsDBNull(31))	{ data.GetRareItemEffect = dataReader.GetBoolean(31); }
			if (!dataReader.IsDBNull(32))	{ data.RareItemCnt = dataReader.GetInt32(32); }
			string	RareItemIdString = string.Empty;
			if (dataReader.IsDBNull(33))		{ RareItemIdString = string.Empty; }
			else
			{
				RareItemIdString = dataReader.GetString(33);
				string[]	stringArray33 = RareItemIdString.Split( '|' );
				int			numArray33 = stringArray33.Length;
				// Each rare-item array is parsed on its own from its column. RareItemCnt and
				// RareItemRateMax are read as separate integers and are not compared with these
				// array lengths or sums here.
				data.RareItemIdArray = new int[numArray33];
				for (int index = 0; index < numArray33; ++index)
				{
					data.RareItemIdArray[index] = int.Parse( stringArray33[index] );
				}
			}
			string	RareItemValueString = string.Empty;
			if (dataReader.IsDBNull(34))		{ RareItemValueString = string.Empty; }
			else
			{
				RareItemValueString = dataReader.GetString(34);
				string[]	stringArray34 = RareItemValueString.Split( '|' );
				int			numArray34 = stringArray34.Length;
				data.RareItemValueArray = new int[numArray34];
				for (int index = 0; index < numArray34; ++index)
				{
					data.RareItemValueArray[index] = int.Parse( stringArray34[index] );
				}
			}
			string	RareItemRateString = string.Empty;
			if (dataReader.IsDBNull(35))		{ RareItemRateString = string.Empty; }
			else
			{
				RareItemRateString = dataReader.GetString(35);
				string[]	stringArray35 = RareItemRateString.Split( '|' );
				int			numArray35 = stringArray35.Length;
				data.RareItemRateArray = new int[numArray35];
				for (int index = 0; index < numArray35; ++index)
				{
					data.RareItemRateArray[index] = int.Parse( stringArray35[index] );
				}
			}
			// This is read as a plain integer. Nothing here relates it to the values in
			// RareItemRateArray.
			if (!dataReader.IsDBNull(36))	{ data.RareItemRateMax = dataReader.GetInt32(36); }
			if (!dataReader.IsDBNull(37))	{ data.IsHeartBalloon = dataReader.GetBoolean(37); }
			// GetFloat reads the stored number directly, so no culture-based parsing is involved
			// for this single value.
			if (!dataReader.IsDBNull(38))	{ data.HBRewHeartRate = dataReader.GetFloat(38); }
			string	HBRewHeartCntListString = string.Empty;
			if (dataReader.IsDBNull(39))		{ HBRewHeartCntListString = string.Empty; }
			else
			{
				HBRewHeartCntListString = dataReader.GetString(39);
				string[]	stringArray39 = HBRewHeartCntListString.Split( '|' );
				int			numArray39 = stringArray39.Length;
				// Heart counts use integer parsing, while the matching rate list in column 40 uses
				// invariant-culture float parsing.
				data.HBRewHeartCntListArray = new int[numArray39];
				for (int index = 0; index < numArray39; ++index)
				{
					data.HBRewHeartCntListArray[index] = int.Parse( stringArray39[index] );
				}
			}
			string	HBRewHeartCntRateListString = string.Empty;
			if (dataReader.IsDBNull(40))		{ HBRewHeartCntRateListString = string.Empty; }
			else
			{
				HBRewHeartCntRateListString = dataReader.GetString(40);
				string[]	stringArray40 = HBRewHeartCntRateListString.Split( '|' );
				int			numArray40 = stringArray40.Length;
				data.HBRewHeartCntRateListArray = new float[numArray40];
				for (int index = 0; index < numArray40; ++index)
				{
					// float.Parse uses the invariant culture, so a decimal is written as "0.5"
					// whatever the device's decimal separator; any piece that fails to parse throws and
					// aborts the load.
					float	tempValue = float.Parse( stringArray40[index], CultureInfo.InvariantCulture );
					data.HBRewHeartCntRateListArray[index] = tempValue;
				}
			}
			string	HBRewItemIdListString = string.Empty;
			if (dataReader.IsDBNull(41))		{ HBRewItemIdListString = string.Empty; }
			else
			{
				HBRewItemIdListString = dataReader.GetString(41);
				string[]	stringArray41 = HBRewItemIdListString.Split( '|' );
				int			numArray41 = stringArray41.Length;
				data.HBRewItemIdListArray = new int[numArray41];
				for (int index = 0; index < numArray41; ++index)
				{
					data.HBRewItemIdListArray[index] = int.Parse( stringArray41[index] );
				}
			}
			string	HBRewItemCntListString = string.Empty;
			if (dataReader.IsDBNull(42))		{ HBRewItemCntListString = string.Empty; }
			else
			{
				HBRewItemCntListString = dataReader.GetString(42);
				string[]	stringArray42 = HBRewItemCntListString.Split( '|' );
				int			numArray42 = stringArray42.Length;
				data.HBRewItemCntListArray = new int[numArray42];
				for (int index = 0; index < numArray42; ++index)
				{
					data.HBRewItemCntListArray[index] = int.Parse( stringArray42[index] );
				}
			}
			string	HBRewItemRateListString = string.Empty;
			if (dataReader.IsDBNull(43))		{ HBRewItemRateListString = string.Empty; }
			else
			{
				HBRewItemRateListString = dataReader.GetString(43);
				string[]	stringArray43 = HBRewItemRateListString.Split( '|' );
				int			numArray43 = stringArray43.Length;
				// Parsed the same way as the heart-count rates, so "0.25" becomes 0.25f on any
				// device. A piece like "0,25" throws instead of being read with a comma decimal
				// separator.
				data.HBRewItemRateListArray = new float[numArray43];
				for (int index = 0; index < numArray43; ++index)
				{
					float	tempValue = float.Parse( stringArray43[index], CultureInfo.InvariantCulture );
					data.HBRewItemRateListArray[index] = tempValue;
				}
			}
			string	AmpouleItemIdString = string.Empty;
			if (dataReader.IsDBNull(44))		{ AmpouleItemIdString = string.Empty; }
			else
			{
				AmpouleItemIdString = dataReader.GetString(44);
				string[]	stringArray44 = AmpouleItemIdString.Split( '|' );
				int			numArray44 = stringArray44.Length;
				// These parse with the same '|' rule. A single id such as "5001" gives a
				// one-element array.
				data.AmpouleItemIdArray = new int[numArray44];
				for (int index = 0; index < numArray44; ++index)
				{
					data.AmpouleItemIdArray[index] = int.Parse( stringArray44[index] );
				}
			}
			// The last three columns use the same NULL-means-default rule: false for both flags
			// and 0 for SortIndex.
			if (!dataReader.IsDBNull(45))	{ data.IsTestData = dataReader.GetBoolean(45); }
			if (!dataReader.IsDBNull(46))	{ data.IsShow = dataReader.GetBoolean(46); }
			if (!dataReader.IsDBNull(47))	{ data.SortIndex = dataReader.GetInt32(47); }
			// The object is always new and never null. Missing data shows up as defaults, while
			// malformed list text surfaces as an exception during parsing.
			return data;
		}
		//============================================================================================
		/// <summary>
		/// 메모리를 정리한다.
		/// </summary>
		//============================================================================================
		public static void	Clear()
		{
			// Lists handed out earlier stay valid for callers who hold them but are no longer
			// cached. The next GetAll or GetData queries the database again.
			ms_CashedList = null;
			ms_CashedDic = null;
			// Only the reference is dropped here. Disposing the database itself is left to
			// RsSqliteDBMgr.DisposeDB.
			ms_DB = null;
			// Resetting the flag makes the next InitDB ask RsSqliteDBMgr for the handle again.
			// This is the only way to retry after a failed lookup.
			ms_InitDB = false;
		}

		//============================================================================================
		/// <summary>
		/// 데이터를 로드한다. ( 에디터에서 사용할 전용 함수 )
		/// </summary>
		/// <param name="bytes">바디</param>
		/// <param name="force">강제로 로드할지 여부</param>
		//============================================================================================
		public static void LoadByEditor( byte[] bytes, bool force = true )
		{
			// 강제로 로딩하는게 아니면서 이미 캐시가 되어 있다면 NOP.
			if (!force && ms_CashedDic != null)
				return;

			// 메모리를 정리한다.
			Clear();
			// 리소스를 정리한다.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
			
			// DB를 등록한다.
			if (RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ))
			{
				// 데이터를 GET 한다.
				GetAll();
			}
			else
				RsSqliteDBMgr.Instance.Log("DBC_FarmData ResisterDB Failed!!!");

			// 리소스를 정리한다.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}


		/// <summary>
		/// 쿼리문 생성에 사용하는 컬럼 이름.
		/// </summary>
		public static string _ColumnNames = "FarmId,FarmType,MakeType,GatherFarmType,GatherUIType,GatherUIGroup,ItemId,ResId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,FarmCnt,OpenDataId,OpenValue,LifeCnt,UseItemId,BuyPriceType,BuyPriceValue,IsPass,PassPriceType,PassPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,GetRareItemEffect,RareItemCnt,RareItemId,RareItemValue,RareItemRate,RareItemRateMax,IsHeartBalloon,HBRewHeartRate,HBRewHeartCntList,HBRewHeartCntRateList,HBRewItemIdList,HBRewItemCntList,HBRewItemRateList,AmpouleItemId,IsTestData,IsShow,SortIndex";
		/// <summary>
		/// 쿼리문 생성에 사용하는 테이블 이름.
		/// </summary>
		public static string _QuotedTableName = "FarmData";
		/// <summary>
		/// 쿼리문 생성에 사용하는 키 이름.
		/// </summary>
		public static string _KeyName = "FarmId";
	}
}
