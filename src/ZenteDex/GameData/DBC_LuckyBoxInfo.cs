/*
 * Loads lucky box definitions from the "LuckyBoxInfo" SQLite table on first use and keeps them in
 * static caches for the rest of the session. GetData and both GetAll overloads share the same
 * caches: a full list of rows, plus a dictionary that maps LBId to the rows with that id. On a
 * cache miss, InitDB opens the database through RsSqliteDBMgr, and Create turns each reader row
 * into an object by column position. Clear discards the caches and the database handle, and
 * LoadByEditor replaces the table with a byte image and fills the caches from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


namespace ZenteDex.GameData
{
	/// <summary>
	/// One row of the LuckyBoxInfo table, holding raw per-language text, prices, required item
	/// lists and schedule fields, with static members that query and cache rows.
	/// </summary>
	public class DBC_LuckyBoxInfo : DBC_Base
	{
		public DBC_LuckyBoxInfo(){}

		public int LBId { get; set; }
		public string LBIcon { get; set; }
		public Type_AtlasType LBIconAtlasType;
		public string LBName_Kor { get; set; }
		public string LBName_Eng { get; set; }
		public string LBName_Jpn { get; set; }
		public string LBDesc_Kor { get; set; }
		public string LBDesc_Eng { get; set; }
		public string LBDesc_Jpn { get; set; }
		public Type_LBBuyPriceType LBBuyPriceType;
		public int LBBuyPriceValue_1 { get; set; }
		public int LBBuyPriceValue_10 { get; set; }
		public int LBFreeCnt { get; set; }
		public int LBFreeCoolTime { get; set; }
		/// <summary>
		/// These arrays start empty, so when a column is NULL the field is an empty array rather
		/// than null.
		/// </summary>
		public int[] LBReqItemId_1Array = new int[0];
		public int[] LBReqItemIdValue_1Array = new int[0];
		public int[] LBReqItemId_10Array = new int[0];
		public int[] LBReqItemIdValue_10Array = new int[0];
		public int LBMustItemCnt { get; set; }
		public int LBTicketItemId { get; set; }
		public int LBTicketItemCnt { get; set; }
		public Type_AtlasType LBTicketAtlasType;
		public string LBTicketSmallIcon { get; set; }
		public int LBItemCnt { get; set; }
		public int SortIndex { get; set; }
		public int SaleRate { get; set; }
		public Ref_IconTagType IconTag;
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }
		public bool UseDate { get; set; }
		public string StartDate { get; set; }
		public string EndDate { get; set; }
		public bool ShowExchangeHelp { get; set; }
		public bool MPointUse { get; set; }
		public int[] MPointGradeValueArray = new int[0];
		public int GetMPointValue_1 { get; set; }
		public int GetMPointValue { get; set; }
		public int ReserveGroupId { get; set; }
		public bool IsBasicItem { get; set; }
		public bool UseReserve { get; set; }
		public bool[] ResWeeklyArray = new bool[0];
		public string ResStartTime { get; set; }
		public string ResEndTime { get; set; }
		/// <summary>
		/// Picks the name for RsLanguage.CurrentLanguage, and any language other than Korean,
		/// English or Japanese falls back to the English text.
		/// </summary>
		public string LBName
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor : return LBName_Kor;
					case RsLanguage.eDefine._Eng : return LBName_Eng;
					case RsLanguage.eDefine._Jpn : return LBName_Jpn;
				}
				return LBName_Eng;
			}
		}
		public string LBDesc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor : return LBDesc_Kor;
					case RsLanguage.eDefine._Eng : return LBDesc_Eng;
					case RsLanguage.eDefine._Jpn : return LBDesc_Jpn;
				}
				return LBDesc_Eng;
			}
		}

		/// <summary>
		/// Only LBId, LBIcon and LBIconAtlasType appear in the output, and a null LBIcon prints as
		/// nothing after "LBIcon=".
		/// </summary>
		public override string ToString()
		{
			string result = "DBC_LuckyBoxInfo[";
			result += "LBId=";
			result += LBId.ToString();
			result += ", ";
			result += "LBIcon=";
			if (LBIcon != null)
			{
				result += LBIcon;
			}
			result += ", ";
			result += "LBIconAtlasType=";
			result += LBIconAtlasType.ToString();
			result += "]";
			return result;
		}

		////////////////////////////////////////////////////////////////////////////////////////////////

		//!@ Get Data
		private static bool ms_InitDB = false;
		/// <summary>
		/// Set by InitDB and read by both GetAll overloads; it stays null when the manager has no
		/// database for the table.
		/// </summary>
		private static RsSqliteDB ms_DB = null;
		/// <summary>
		/// Every row from the last full load; while it is null, GetAll() queries the database
		/// again.
		/// </summary>
		private static List<DBC_LuckyBoxInfo> ms_CashedList;
		/// <summary>
		/// Maps LBId to every row with that id, so duplicate ids are kept together in one list
		/// rather than overwritten.
		/// </summary>
		private static Dictionary<int, List<DBC_LuckyBoxInfo>> ms_CashedDic;
		/// <summary>
		/// Runs the lookup only once per Clear, because ms_InitDB becomes true even when GetDB
		/// returns null, and later calls then keep seeing the missing database.
		/// </summary>
		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_LuckyBoxInfo:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first cached row for the id, and returns null (with an optional log line)
		/// when the lookup fails or finds no rows.
		/// </summary>
		public static DBC_LuckyBoxInfo GetData(int key_LBId, bool IsOutputLog = true)
		{
			List<DBC_LuckyBoxInfo> listResult = GetAll(key_LBId);
			if (listResult != null && listResult.Count > 0)
			{
				return listResult[0];
			}
			
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxInfo::GetData(LBId={0})  Failed!!!", key_LBId));
			}
			return null;
		}
		/// <summary>
		/// Serves from ms_CashedDic when the id has been seen before; otherwise it queries only
		/// rows whose key equals the id and caches the result.
		/// </summary>
		public static List<DBC_LuckyBoxInfo> GetAll(int key_LBId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_LuckyBoxInfo>>();
			}
			if (ms_CashedDic.ContainsKey(key_LBId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					// The filter is built as text from the key name and the integer, so id 5 gives
					// the condition "LBId=5".
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_LBId));
					List<DBC_LuckyBoxInfo> listResult = ConvertToList(ms_DB.Execute(statement));
					// An empty result is cached too, so repeat lookups of an absent id don't query
					// again; a null database is not cached, so those calls log and return null
					// each time.
					ms_CashedDic.Add(key_LBId, listResult);
					return listResult;
				}
			}
			else
			{
				return ms_CashedDic[key_LBId];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxInfo::GetAll(LBId={0})  Failed!!!", key_LBId));
			return null;
		}
		/// <summary>
		/// Loads the whole table once; later calls return the same list instance until Clear runs.
		/// </summary>
		public static List<DBC_LuckyBoxInfo> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(statement));
					// Replaces any per-id entries that GetAll(int) cached earlier with groups
					// rebuilt from the full load, so both caches describe the same rows.
					ms_CashedDic = new Dictionary<int, List<DBC_LuckyBoxInfo>>();
					for (int i = 0; i < ms_CashedList.Count; i++)
					{
						DBC_LuckyBoxInfo pData = ms_CashedList[i];
						if (pData != null)
						{
							if (ms_CashedDic.ContainsKey(pData.LBId) == false)
							{
								ms_CashedDic.Add(pData.LBId, new List<DBC_LuckyBoxInfo>());
							}
							ms_CashedDic[pData.LBId].Add(pData);
						}
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxInfo::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads only the first row, disposes the reader either way, and logs and returns null when
		/// there is no row.
		/// </summary>
		private static DBC_LuckyBoxInfo ConvertTo(IDataReader dataReader)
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
				else
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_LuckyBoxInfo::ConvertTo    Failed !!!"));
				}
			}

			return null;
		}
		/// <summary>
		/// Turns every remaining row into an object and disposes the reader; a null reader gives an
		/// empty list, not null.
		/// </summary>
		private static List<DBC_LuckyBoxInfo> ConvertToList(IDataReader dataReader)
		{
			List<DBC_LuckyBoxInfo> listResult = new List<DBC_LuckyBoxInfo>();
			if (dataReader == null)
			{
				return listResult;
			}

			using (dataReader)
			{
				while (dataReader.Read())
				{
					listResult.Add(Create(dataReader));
				}
			}

			return listResult;
		}

		/// <summary>
		/// Reads columns by index, so the index order must match the order in _ColumnNames. A NULL
		/// numeric, enum or bool column leaves the field at its default, for example 0 or false,
		/// and a NULL text column becomes string.Empty.
		/// </summary>
		private static DBC_LuckyBoxInfo Create(IDataReader dataReader)
		{
			DBC_LuckyBoxInfo pMemberInfo = new DBC_LuckyBoxInfo();

			if (!dataReader.IsDBNull(0))
				pMemberInfo.LBId = dataReader.GetInt32(0);
			if (dataReader.IsDBNull(1))
				pMemberInfo.LBIcon = string.Empty;
			else
				pMemberInfo.LBIcon = dataReader.GetString(1);
			if (!dataReader.IsDBNull(2))
				pMemberInfo.LBIconAtlasType = (Type_AtlasType)dataReader.GetInt32(2);
			if (dataReader.IsDBNull(3))
				pMemberInfo.LBName_Kor = string.Empty;
			else
				pMemberInfo.LBName_Kor = dataReader.GetString(3);
			if (dataReader.IsDBNull(4))
				pMemberInfo.LBName_Eng = string.Empty;
			else
				pMemberInfo.LBName_Eng = dataReader.GetString(4);
			if (dataReader.IsDBNull(5))
				pMemberInfo.LBName_Jpn = string.Empty;
			else
				pMemberInfo.LBName_Jpn = dataReader.GetString(5);
			if (dataReader.IsDBNull(6))
				pMemberInfo.LBDesc_Kor = string.Empty;
			else
				pMemberInfo.LBDesc_Kor = dataReader.GetString(6);
			if (dataReader.IsDBNull(7))
				pMemberInfo.LBDesc_Eng = string.Empty;
			else
				pMemberInfo.LBDesc_Eng = dataReader.GetString(7);
			if (dataReader.IsDBNull(8))
				pMemberInfo.LBDesc_Jpn = string.Empty;
			else
				pMemberInfo.LBDesc_Jpn = dataReader.GetString(8);
			if (!dataReader.IsDBNull(9))
				pMemberInfo.LBBuyPriceType = (Type_LBBuyPriceType)dataReader.GetInt32(9);
			if (!dataReader.IsDBNull(10))
				pMemberInfo.LBBuyPriceValue_1 = dataReader.GetInt32(10);
			if (!dataReader.IsDBNull(11))
				pMemberInfo.LBBuyPriceValue_10 = dataReader.GetInt32(11);
			if (!dataReader.IsDBNull(12))
				pMemberInfo.LBFreeCnt = dataReader.GetInt32(12);
			if (!dataReader.IsDBNull(13))
				pMemberInfo.LBFreeCoolTime = dataReader.GetInt32(13);
			// List columns are split on '|' and each part goes through int.Parse, so "101|205"
			// becomes {101, 205}. Every part must be a valid integer, because int.Parse throws on
			// anything else, including the empty part left by a trailing '|'.
			string LBReqItemId_1String = string.Empty;
			if (dataReader.IsDBNull(14))
			{
				LBReqItemId_1String = string.Empty;
			}
			else
			{
				LBReqItemId_1String = dataReader.GetString(14);
				string[] LBReqItemId_1Array = LBReqItemId_1String.Split('|');
				int LBReqItemId_1ArrayCount = LBReqItemId_1Array.Length;
				pMemberInfo.LBReqItemId_1Array = new int[LBReqItemId_1ArrayCount];
				for(int i=0;i<LBReqItemId_1ArrayCount;i++)
				{
					pMemberInfo.LBReqItemId_1Array[i] = int.Parse(LBReqItemId_1Array[i]);
				}
			}
			string LBReqItemIdValue_1String = string.Empty;
			if (dataReader.IsDBNull(15))
			{
				LBReqItemIdValue_1String = string.Empty;
			}
			else
			{
				LBReqItemIdValue_1String = dataReader.GetString(15);
				string[] LBReqItemIdValue_1Array = LBReqItemIdValue_1String.Split('|');
				int LBReqItemIdValue_1ArrayCount = LBReqItemIdValue_1Array.Length;
				pMemberInfo.LBReqItemIdValue_1Array = new int[LBReqItemIdValue_1ArrayCount];
				for(int i=0;i<LBReqItemIdValue_1ArrayCount;i++)
				{
					pMemberInfo.LBReqItemIdValue_1Array[i] = int.Parse(LBReqItemIdValue_1Array[i]);
				}
			}
			string LBReqItemId_10String = string.Empty;
			if (dataReader.IsDBNull(16))
			{
				LBReqItemId_10String = string.Empty;
			}
			else
			{
				LBReqItemId_10String = dataReader.GetString(16);
				string[] LBReqItemId_10Array = LBReqItemId_10String.Split('|');
				int LBReqItemId_10ArrayCount = LBReqItemId_10Array.Length;
				pMemberInfo.LBReqItemId_10Array = new int[LBReqItemId_10ArrayCount];
				for(int i=0;i<LBReqItemId_10ArrayCount;i++)
				{
					pMemberInfo.LBReqItemId_10Array[i] = int.Parse(LBReqItemId_10Array[i]);
				}
			}
			string LBReqItemIdValue_10String = string.Empty;
			if (dataReader.IsDBNull(17))
			{
				LBReqItemIdValue_10String = string.Empty;
			}
			else
			{
				LBReqItemIdValue_10String = dataReader.GetString(17);
				string[] LBReqItemIdValue_10Array = LBReqItemIdValue_10String.Split('|');
				int LBReqItemIdValue_10ArrayCount = LBReqItemIdValue_10Array.Length;
				pMemberInfo.LBReqItemIdValue_10Array = new int[LBReqItemIdValue_10ArrayCount];
				for(int i=0;i<LBReqItemIdValue_10ArrayCount;i++)
				{
					pMemberInfo.LBReqItemIdValue_10Array[i] = int.Parse(LBReqItemIdValue_10Array[i]);
				}
			}
			if (!dataReader.IsDBNull(18))
				pMemberInfo.LBMustItemCnt = dataReader.GetInt32(18);
			if (!dataReader.IsDBNull(19))
				pMemberInfo.LBTicketItemId = dataReader.GetInt32(19);
			if (!dataReader.IsDBNull(20))
				pMemberInfo.LBTicketItemCnt = dataReader.GetInt32(20);
			if (!dataReader.IsDBNull(21))
				pMemberInfo.LBTicketAtlasType = (Type_AtlasType)dataReader.GetInt32(21);
			if (dataReader.IsDBNull(22))
				pMemberInfo.LBTicketSmallIcon = string.Empty;
			else
				pMemberInfo.LBTicketSmallIcon = dataReader.GetString(22);
			if (!dataReader.IsDBNull(23))
				pMemberInfo.LBItemCnt = dataReader.GetInt32(23);
			if (!dataReader.IsDBNull(24))
				pMemberInfo.SortIndex = dataReader.GetInt32(24);
			if (!dataReader.IsDBNull(25))
				pMemberInfo.SaleRate = dataReader.GetInt32(25);
			if (!dataReader.IsDBNull(26))
				pMemberInfo.IconTag = (Ref_IconTagType)dataReader.GetInt32(26);
			if (!dataReader.IsDBNull(27))
				pMemberInfo.IsTestData = dataReader.GetBoolean(27);
			if (!dataReader.IsDBNull(28))
				pMemberInfo.IsShow = dataReader.GetBoolean(28);
			if (!dataReader.IsDBNull(29))
				pMemberInfo.UseDate = dataReader.GetBoolean(29);
			if (dataReader.IsDBNull(30))
				pMemberInfo.StartDate = string.Empty;
			else
				pMemberInfo.StartDate = dataReader.GetString(30);
			if (dataReader.IsDBNull(31))
				pMemberInfo.EndDate = string.Empty;
			else
				pMemberInfo.EndDate = dataReader.GetString(31);
			if (!dataReader.IsDBNull(32))
				pMemberInfo.ShowExchangeHelp = dataReader.GetBoolean(32);
			if (!dataReader.IsDBNull(33))
				pMemberInfo.MPointUse = dataReader.GetBoolean(33);
			string MPointGradeValueString = string.Empty;
			if (dataReader.IsDBNull(34))
			{
				MPointGradeValueString = string.Empty;
			}
			else
			{
				MPointGradeValueString = dataReader.GetString(34);
				string[] MPointGradeValueArray = MPointGradeValueString.Split('|');
				int MPointGradeValueArrayCount = MPointGradeValueArray.Length;
				pMemberInfo.MPointGradeValueArray = new int[MPointGradeValueArrayCount];
				for(int i=0;i<MPointGradeValueArrayCount;i++)
				{
					pMemberInfo.MPointGradeValueArray[i] = int.Parse(MPointGradeValueArray[i]);
				}
			}
			if (!dataReader.IsDBNull(35))
				pMemberInfo.GetMPointValue_1 = dataReader.GetInt32(35);
			if (!dataReader.IsDBNull(36))
				pMemberInfo.GetMPointValue = dataReader.GetInt32(36);
			if (!dataReader.IsDBNull(37))
				pMemberInfo.ReserveGroupId = dataReader.GetInt32(37);
			if (!dataReader.IsDBNull(38))
				pMemberInfo.IsBasicItem = dataReader.GetBoolean(38);
			if (!dataReader.IsDBNull(39))
				pMemberInfo.UseReserve = dataReader.GetBoolean(39);
			string ResWeeklyString = string.Empty;
			if (dataReader.IsDBNull(40))
			{
				ResWeeklyString = string.Empty;
			}
			else
			{
				ResWeeklyString = dataReader.GetString(40);
				string[] ResWeeklyArray = ResWeeklyString.Split('|');
				int ResWeeklyArrayCount = ResWeeklyArray.Length;
				pMemberInfo.ResWeeklyArray = new bool[ResWeeklyArrayCount];
				for(int i=0;i<ResWeeklyArrayCount;i++)
				{
					// Any non-zero entry counts as true, so "1|0|2" becomes {true, false, true}.
					pMemberInfo.ResWeeklyArray[i] = (int.Parse(ResWeeklyArray[i]) == 0) ? false : true;
				}
			}
			if (dataReader.IsDBNull(41))
				pMemberInfo.ResStartTime = string.Empty;
			else
				pMemberInfo.ResStartTime = dataReader.GetString(41);
			if (dataReader.IsDBNull(42))
				pMemberInfo.ResEndTime = string.Empty;
			else
				pMemberInfo.ResEndTime = dataReader.GetString(42);

			return pMemberInfo;
		}

		/// <summary>
		/// Drops both caches and the database reference and resets ms_InitDB, so the next lookup
		/// calls InitDB and queries again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false and a dictionary already built, nothing is reloaded. Otherwise the
		/// caches are cleared, any open database for the table is disposed, the bytes are
		/// registered as the table, and GetAll() fills both caches.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null)
			{
				return;
			}

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_LuckyBoxInfo ResisterDB Failed!!!");
			}
			// The database is disposed after GetAll() has loaded every row, so later lookups of
			// loaded ids are answered from the caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		/// <summary>
		/// The order of names here sets the column indexes that Create reads, so adding or moving a
		/// column means changing Create to match.
		/// </summary>
		public static string _ColumnNames = "LBId,LBIcon,LBIconAtlasType,LBName_Kor,LBName_Eng,LBName_Jpn,LBDesc_Kor,LBDesc_Eng,LBDesc_Jpn,LBBuyPriceType,LBBuyPriceValue_1,LBBuyPriceValue_10,LBFreeCnt,LBFreeCoolTime,LBReqItemId_1,LBReqItemIdValue_1,LBReqItemId_10,LBReqItemIdValue_10,LBMustItemCnt,LBTicketItemId,LBTicketItemCnt,LBTicketAtlasType,LBTicketSmallIcon,LBItemCnt,SortIndex,SaleRate,IconTag,IsTestData,IsShow,UseDate,StartDate,EndDate,ShowExchangeHelp,MPointUse,MPointGradeValue,GetMPointValue_1,GetMPointValue,ReserveGroupId,IsBasicItem,UseReserve,ResWeekly,ResStartTime,ResEndTime";
		public static string _QuotedTableName = "LuckyBoxInfo";
		public static string _KeyName = "LBId";
	}
}
