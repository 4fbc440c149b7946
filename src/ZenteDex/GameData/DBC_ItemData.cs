/*
 * Maps rows of an SQLite item table onto objects and keeps them in static caches that every caller
 * shares. A lookup by ItemId first checks a dictionary of per-key lists; on a miss it opens the
 * database once through InitDB, runs a SELECT with a WHERE on the key column, and stores the
 * result even when it is empty. The no-argument GetAll loads the whole table once and rebuilds
 * that dictionary by grouping rows on ItemId. Create reads each row by column ordinal in the order
 * given by _ColumnNames, and splits pipe-delimited text columns into arrays. Clear resets all
 * static state, and LoadByEditor registers a database from raw bytes, fills both caches, then
 * disposes the registration.
 */
namespace ZenteDex.GameData
{
	using System;
	using System.Collections.Generic;
	using System.Data;

	/// <summary>
	/// One instance holds one row of the item table. Plain values are auto-properties, while
	/// enum-typed values and all arrays are public fields, so code that reflects over properties
	/// sees only part of the row.
	/// </summary>
	public class DBC_ItemData : DBC_Base
	{

		/// <summary>
		/// Key column named by _KeyName. The per-key lookups query on it and the full-table load
		/// groups rows by it, so several rows may share one ItemId.
		/// </summary>
		public int ItemId { get; set; }
		public int ItemGroupId { get; set; }
		public string IconId { get; set; }
		public string IconId_ColorA { get; set; }
		public string IconId_ColorB { get; set; }
		/// <summary>
		/// Enum-typed values are filled by casting the stored integer. A NULL column leaves the
		/// enum at its zero value.
		/// </summary>
		public Type_AtlasType AtlasType;
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public string Desc_Kor { get; set; }
		public string Desc_Eng { get; set; }
		public string Desc_Jpn { get; set; }
		public Ref_PriceType BuyPriceType;
		public int BuyPriceValue { get; set; }
		public Ref_PriceType SellPriceType;
		public int SellPriceValue { get; set; }
		public bool UseSlot { get; set; }
		public int MaxStack { get; set; }
		public bool IsUnique { get; set; }
		public int Grade { get; set; }
		/// <summary>
		/// Array fields start as empty arrays rather than null. Create replaces one only when its
		/// column is non-NULL, so a NULL column leaves a zero-length array that callers can loop
		/// over without a null check.
		/// </summary>
		public Type_ItemGetType[] GetTypeArray = new Type_ItemGetType[0];
		public int[] GetIdArray = new int[0];
		/// <summary>
		/// Localized buff names exist only for Korean and English. BuffNameArray chooses between
		/// these two.
		/// </summary>
		public string[] BuffName_KorArray = new string[0];
		public string[] BuffName_EngArray = new string[0];
		public int BuffTime { get; set; }
		public int[] BuffTypeArray = new int[0];
		public int[] BuffIDArray = new int[0];
		public int[] BuffValueArray = new int[0];
		public Ref_BuffDesc[] BuffDescArray = new Ref_BuffDesc[0];
		public int[] BuffDescValueArray = new int[0];
		public string[] BuffNameValueArray = new string[0];
		public int BuffItemGroupId { get; set; }
		public Ref_CharData[] ReqBodyTypeArray = new Ref_CharData[0];
		public Ref_ItemType ItemType;
		public Type_MakeType MakeType;
		public Type_FarmType FarmType;
		public int FarmId { get; set; }
		public Type_ItemUseType UseType;
		public Type_ItemUseAloneType UseAloneType;
		public int UseAloneValue { get; set; }
		public string UseAloneDesc_Kor { get; set; }
		public string UseAloneDesc_Eng { get; set; }
		public string UseAloneDesc_Jpn { get; set; }
		public int GFTargetNpcId { get; set; }
		public Type_ItemPlaceType PlaceType;
		public Type_ItemPlaceLocateType PlaceLocate;
		public bool IsFloor { get; set; }
		public bool IsGround { get; set; }
		public bool IsBeach { get; set; }
		public bool IsFishery { get; set; }
		public Type_ItemPlaceSkinType PlaceSkinType;
		public bool IsDyeingHair { get; set; }
		public bool IsDyeingCloth { get; set; }
		public bool IsDyeingEye { get; set; }
		public int[] DyeColorIdListArray = new int[0];
		public int[] DyeColorRateArray = new int[0];
		public string ResId { get; set; }
		public string RevResId { get; set; }
		public Type_ItemFloorType FloorType;
		public Ref_CraftType CraftObjType;
		public bool Stackable { get; set; }
		public Type_ItemWallType WallType;
		public bool IsSkinMode { get; set; }
		public int PlaceWidth { get; set; }
		public int PlaceHeight { get; set; }
		public Ref_UiLinkType UiLinkType;
		public Type_ItemCharSkinType SkinType;
		public string SkinName { get; set; }
		public bool IsSkinColorA { get; set; }
		public Type_ColorKindType SkinColorAMeterialType;
		public int SkinColorAId { get; set; }
		public bool IsSkinColorB { get; set; }
		public Type_ColorKindType SkinColorBMeterialType;
		public int SkinColorBId { get; set; }
		public string AnimName { get; set; }
		public bool IsLimit { get; set; }
		public int[] LimitCntLevelArray = new int[0];
		public int[] LimitCntArray = new int[0];
		public int DecoPoint { get; set; }
		public int DecoPanaltyTileCnt { get; set; }
		public bool Upgradeable { get; set; }
		public int[] OpenDataIdArray = new int[0];
		public int[] OpenValueArray = new int[0];
		public int[] ReqItemIdArray = new int[0];
		public int[] ReqItemValueArray = new int[0];
		public bool IsPass { get; set; }
		public Ref_PriceType PassPriceType;
		public int PassPriceValue { get; set; }
		public int GrowthTime { get; set; }
		public int GetGoldValue { get; set; }
		public int GetHeartValue { get; set; }
		public int GetPayCashValue { get; set; }
		public int GetFreeCashValue { get; set; }
		public int[] GetItemIdArray = new int[0];
		public int[] GetItemValueArray = new int[0];
		public int GetPetId { get; set; }
		public bool IsRegular { get; set; }
		public int RegularType { get; set; }
		public int IconWidth { get; set; }
		public int IconHeight { get; set; }
		public bool BalloonShow { get; set; }
		public bool IsMove { get; set; }
		public bool IsSell { get; set; }
		public bool IsStore { get; set; }
		public bool IsTrade { get; set; }
		public Ref_IconTagType IconTag;
		public bool Eatable { get; set; }
		public int EatableCnt { get; set; }
		public Ref_PriceType[] EFBonusRewPriceTypeListArray = new Ref_PriceType[0];
		public int[] EFBonusRewPriceValueListArray = new int[0];
		public int[] EFBonusItemIdArray = new int[0];
		public int[] EFBounsCntArray = new int[0];
		public int EatFriendRewHeartCnt { get; set; }
		public int[] EatFriendRewIdArray = new int[0];
		public int[] EatFriendRewCntArray = new int[0];
		public bool CashFood { get; set; }
		public bool IsSummonNpc { get; set; }
		public int[] SummonNpcIdArray = new int[0];
		public Type_InvenTapType InvenTapType;
		public Ref_AccPartType AccPartType;
		public bool PublicCraftObj { get; set; }
		public int SaleRate { get; set; }
		public int LimitShareGroupId { get; set; }
		public int BoxId { get; set; }
		public int FarmSlotId { get; set; }
		public bool BookIsShow { get; set; }
		public bool IsTestData { get; set; }
		public bool IsShow { get; set; }
		public int SortIndex { get; set; }
		/// <summary>
		/// Filled from the last ordinal, 129. A NULL there becomes an empty string.
		/// </summary>
		public string UpdateVersion { get; set; }

		/// <summary>
		/// Chooses the name column that matches RsLanguage.CurrentLanguage. Korean, English and
		/// Japanese map to their own columns.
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
				// Any language outside the three cases gets the English name. For example, a
				// fourth language value would still return Name_Eng.
				return Name_Eng;
			}
		}

		/// <summary>
		/// Same selection and English fallback as Name, applied to the description columns.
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
		/// Has no Japanese case, so when the current language is Japanese it falls through to the
		/// default and returns the English array.
		/// </summary>
		public string[] BuffNameArray
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor: return BuffName_KorArray;
					case RsLanguage.eDefine._Eng: return BuffName_EngArray;

				}
				return BuffName_EngArray;
			}
		}

		/// <summary>
		/// Same three-language selection and English fallback as Name, applied to the use-alone
		/// description columns.
		/// </summary>
		public string UseAloneDesc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor: return UseAloneDesc_Kor;
					case RsLanguage.eDefine._Eng: return UseAloneDesc_Eng;
					case RsLanguage.eDefine._Jpn: return UseAloneDesc_Jpn;

				}
				return UseAloneDesc_Eng;
			}
		}

		/// <summary>
		/// Prints only ItemId, ItemGroupId and IconId. With ItemId 5, ItemGroupId 2 and IconId "a"
		/// the result is "DBC_ItemData[ItemId=5, ItemGroupId=2, IconId=a]". A null IconId is
		/// skipped, giving "IconId=]".
		/// </summary>
		public override string ToString()
		{
			string tostring = "DBC_ItemData[";
			tostring += "ItemId="; tostring += ItemId.ToString();
			tostring += ", ";
			tostring += "ItemGroupId="; tostring += ItemGroupId.ToString();
			tostring += ", ";
			tostring += "IconId="; if (IconId != null) { tostring += IconId; };
			tostring += "]";
			return tostring;
		}

		/// <summary>
		/// Records that a database open was attempted, not that it worked. Once this is true,
		/// InitDB makes no further attempt until Clear resets it.
		/// </summary>
		private static bool ms_InitDB = false;
		/// <summary>
		/// Database handle shared by both GetAll overloads. It stays null if the manager had no
		/// database under the table name.
		/// </summary>
		private static RsSqliteDB ms_DB;

		/// <summary>
		/// Opens the database at most once per Clear cycle. If GetDB returns null, the failure is
		/// logged and the flag is still set, so later lookups keep finding ms_DB null and return
		/// null without retrying.
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) RsSqliteDBMgr.Instance.Log("DBC_ItemData:InitDB Failed!!!");
			}
		}


		/// <summary>
		/// Returns the first cached or queried row for the key, or null. IsOutputLog silences only
		/// this method's message; when the database is unavailable, GetAll still logs its own
		/// failure.
		/// </summary>
		public static DBC_ItemData GetData(int key_ItemId, bool IsOutputLog = true)
		{
			List<DBC_ItemData> list = GetAll(key_ItemId);
			if (list != null && list.Count > 0)
			{
				return list[0];
			}

			if (IsOutputLog) RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemData::GetData(ItemId={0})  Failed!!!", key_ItemId));
			return null;
		}
		/// <summary>
		/// Serves one key from ms_CashedDic, querying only on a miss. The dictionary is created on
		/// first use, so this overload works whether or not the full-table GetAll has run.
		/// </summary>
		public static List<DBC_ItemData> GetAll(int key_ItemId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_ItemData>>();
			}
			// Cashed에 없으면 DB 검색
			if (!ms_CashedDic.ContainsKey(key_ItemId))
			{
				// Needed before touching ms_DB, because a per-key lookup may be the first database
				// access after startup or Clear.
				InitDB();
				if (ms_DB != null)
				{
					// Builds the WHERE clause from the key column and the integer. For key 1001
					// the condition is "ItemId=1001". The value is an int, so it needs no quoting.
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ItemId));
					// ConvertToList never returns null and disposes the reader. If Execute gives
					// null, the list is empty.
					List<DBC_ItemData> list = ConvertToList(ms_DB.Execute(query));
					// An empty result is cached as well, so a missing ItemId is not queried again.
					// GetData still reports it as not found because the list has no rows.
					ms_CashedDic.Add(key_ItemId, list);
					return list;
				}
			}
			else // Cashed에 있으면 해당 데이터 반환
			{
				// Returns the cached list object itself. Any change a caller makes to it is seen
				// by every later lookup of that key.
				return ms_CashedDic[key_ItemId];
			}

			// Reached only when the key was not cached and no database could be opened. Nothing is
			// cached here, so the next call tries again, but InitDB will not reopen the database.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemData::GetAll(ItemId={0})  Failed!!!", key_ItemId));
			return null;
		}
		/// <summary>
		/// Full table as loaded by GetAll(). It stays null until a load succeeds, and that null is
		/// how the method knows whether to query.
		/// </summary>
		private static List<DBC_ItemData> ms_CashedList = null;
		/// <summary>
		/// Shared by both GetAll overloads: the per-key overload adds single entries, and the
		/// full-table load replaces the whole dictionary.
		/// </summary>
		private static Dictionary<int, List<DBC_ItemData>> ms_CashedDic = null;
		/// <summary>
		/// Loads every row once and returns the same cached list on later calls. It also rebuilds
		/// the per-key dictionary, so any entries the per-key overload cached earlier, including
		/// empty lists for missing ids, are replaced.
		/// </summary>
		public static List<DBC_ItemData> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					// A null condition asks RsSqliteUtil for a SELECT without a WHERE clause,
					// covering the whole table.
					string query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(query));
					// A fresh dictionary is built so the grouped view matches this load exactly.
					// Rows with the same ItemId go into one list in the order the reader returned
					// them.
					ms_CashedDic = new Dictionary<int, List<DBC_ItemData>>();
					for(int i=0; i<ms_CashedList.Count; ++i)
					{
						DBC_ItemData data = ms_CashedList[i];
						// Null entries are skipped, so they appear in ms_CashedList but under no
						// key.
						if(data != null)
						{
							if (!ms_CashedDic.ContainsKey(data.ItemId))
							{
								ms_CashedDic.Add(data.ItemId, new List<DBC_ItemData>());
							}
							ms_CashedDic[data.ItemId].Add(data);
						}
					}
					return ms_CashedList;
				}
			} else {
				return ms_CashedList;
			}
			
			// Failure path when no database is available. ms_CashedList stays null, so later calls
			// come back here until Clear allows InitDB to try again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemData::GetAll()"));
			return null;
		}

		/// <summary>
		/// Builds an object from the first row only and disposes the reader either way. It logs and
		/// returns null when the reader has no rows.
		/// </summary>
		private static DBC_ItemData ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null) return null;

			using (dataReader)
			{
				if (dataReader.Read()) return Create(dataReader);
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemData::ConvertTo    Failed !!!"));
				return null;
			}
		}

		/// <summary>
		/// Builds one object per row until Read returns false. The using block disposes the reader
		/// even if Create throws partway through.
		/// </summary>
		private static List<DBC_ItemData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ItemData> list = new List<DBC_ItemData>();

			if (dataReader == null) return list;

			using (dataReader)
			{
				while (dataReader.Read())
				{
					list.Add(Create(dataReader));
				}
			}

			return list;
		}

		/// <summary>
		/// Reads the 130 ordinals 0 through 129 by position, which works only while the SELECT
		/// lists columns in the order of _ColumnNames. Reordering that string without matching
		/// these ordinals would put values into the wrong members or make the typed getters throw.
		/// </summary>
		private static DBC_ItemData Create(IDataReader dataReader)
		{
			DBC_ItemData instance = new DBC_ItemData();

			// A NULL integer or boolean column leaves the member at its default of 0 or false. No
			// placeholder value is written.
			if (!dataReader.IsDBNull(0)) instance.ItemId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) instance.ItemGroupId = dataReader.GetInt32(1);
			// A NULL text column becomes string.Empty rather than null, so the name and
			// description accessors never return null for a created row.
			if (!dataReader.IsDBNull(2)) instance.IconId = dataReader.GetString(2); else instance.IconId = string.Empty;
			if (!dataReader.IsDBNull(3)) instance.IconId_ColorA = dataReader.GetString(3); else instance.IconId_ColorA = string.Empty;
			if (!dataReader.IsDBNull(4)) instance.IconId_ColorB = dataReader.GetString(4); else instance.IconId_ColorB = string.Empty;
			if (!dataReader.IsDBNull(5)) instance.AtlasType = (Type_AtlasType)dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) instance.Name_Kor = dataReader.GetString(6); else instance.Name_Kor = string.Empty;
			if (!dataReader.IsDBNull(7)) instance.Name_Eng = dataReader.GetString(7); else instance.Name_Eng = string.Empty;
			if (!dataReader.IsDBNull(8)) instance.Name_Jpn = dataReader.GetString(8); else instance.Name_Jpn = string.Empty;
			if (!dataReader.IsDBNull(9)) instance.Desc_Kor = dataReader.GetString(9); else instance.Desc_Kor = string.Empty;
			if (!dataReader.IsDBNull(10)) instance.Desc_Eng = dataReader.GetString(10); else instance.Desc_Eng = string.Empty;
			if (!dataReader.IsDBNull(11)) instance.Desc_Jpn = dataReader.GetString(11); else instance.Desc_Jpn = string.Empty;
			if (!dataReader.IsDBNull(12)) instance.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(12);
			if (!dataReader.IsDBNull(13)) instance.BuyPriceValue = dataReader.GetInt32(13);
			if (!dataReader.IsDBNull(14)) instance.SellPriceType = (Ref_PriceType)dataReader.GetInt32(14);
			if (!dataReader.IsDBNull(15)) instance.SellPriceValue = dataReader.GetInt32(15);
			if (!dataReader.IsDBNull(16)) instance.UseSlot = dataReader.GetBoolean(16);
			if (!dataReader.IsDBNull(17)) instance.MaxStack = dataReader.GetInt32(17);
			if (!dataReader.IsDBNull(18)) instance.IsUnique = dataReader.GetBoolean(18);
			if (!dataReader.IsDBNull(19)) instance.Grade = dataReader.GetInt32(19);
			// Pattern shared by every list column: a NULL keeps the empty array, and otherwise the
			// text is split on '|' with each piece parsed in order. For example, "3|7|12" becomes
			// three elements 3, 7 and 12.
			string szGetType = string.Empty;
			if (dataReader.IsDBNull(20)) szGetType = string.Empty;
			else
			{
				szGetType = dataReader.GetString(20);
				// A non-NULL empty string splits into one empty element, and int.Parse rejects it
				// with a FormatException. That exception leaves Create and stops the whole list
				// load, so nothing is cached for that query.
				string[] saGetType = szGetType.Split('|');
				int iCountGetType = saGetType.Length;
				instance.GetTypeArray = new Type_ItemGetType[iCountGetType];
				for (int i = 0; i < iCountGetType; ++i)
				{
					// The parsed integer is cast to the enum without a range check, so any number
					// is accepted even if no enum member has that value.
					instance.GetTypeArray[i] = (Type_ItemGetType)int.Parse(saGetType[i]);
				}
			}
			string szGetId = string.Empty;
			if (dataReader.IsDBNull(21)) szGetId = string.Empty;
			else
			{
				szGetId = dataReader.GetString(21);
				string[] saGetId = szGetId.Split('|');
				int iCountGetId = saGetId.Length;
				instance.GetIdArray = new int[iCountGetId];
				for (int i = 0; i < iCountGetId; ++i)
				{
					instance.GetIdArray[i] = int.Parse(saGetId[i]);
				}
			}
			string szBuffName_Kor = string.Empty;
			if (dataReader.IsDBNull(22)) szBuffName_Kor = string.Empty;
			else
			{
				// String lists keep their pieces unparsed, including empty ones. For example,
				// "a||b" yields three elements with an empty middle one.
				szBuffName_Kor = dataReader.GetString(22);
				string[] saBuffName_Kor = szBuffName_Kor.Split('|');
				int iCountBuffName_Kor = saBuffName_Kor.Length;
				instance.BuffName_KorArray = new string[iCountBuffName_Kor];
				for (int i = 0; i < iCountBuffName_Kor; ++i)
				{
					instance.BuffName_KorArray[i] = saBuffName_Kor[i];
				}
			}
			string szBuffName_Eng = string.Empty;
			if (dataReader.IsDBNull(23)) szBuffName_Eng = string.Empty;
			else
			{
				szBuffName_Eng = dataReader.GetString(23);
				string[] saBuffName_Eng = szBuffName_Eng.Split('|');
				int iCountBuffName_Eng = saBuffName_Eng.Length;
				instance.BuffName_EngArray = new string[iCountBuffName_Eng];
				for (int i = 0; i < iCountBuffName_Eng; ++i)
				{
					instance.BuffName_EngArray[i] = saBuffName_Eng[i];
				}
			}
			if (!dataReader.IsDBNull(24)) instance.BuffTime = dataReader.GetInt32(24);
			string szBuffType = string.Empty;
			if (dataReader.IsDBNull(25)) szBuffType = string.Empty;
			else
			{
				szBuffType = dataReader.GetString(25);
				string[] saBuffType = szBuffType.Split('|');
				int iCountBuffType = saBuffType.Length;
				instance.BuffTypeArray = new int[iCountBuffType];
				for (int i = 0; i < iCountBuffType; ++i)
				{
					instance.BuffTypeArray[i] = int.Parse(saBuffType[i]);
				}
			}
			// The buff type, ID, value, description and description-value lists are each split
			// independently. Nothing here checks that they have the same length.
			string szBuffID = string.Empty;
			if (dataReader.IsDBNull(26)) szBuffID = string.Empty;
			else
			{
				szBuffID = dataReader.GetString(26);
				string[] saBuffID = szBuffID.Split('|');
				int iCountBuffID = saBuffID.Length;
				instance.BuffIDArray = new int[iCountBuffID];
				for (int i = 0; i < iCountBuffID; ++i)
				{
					instance.BuffIDArray[i] = int.Parse(saBuffID[i]);
				}
			}
			string szBuffValue = string.Empty;
			if (dataReader.IsDBNull(27)) szBuffValue = string.Empty;
			else
			{
				szBuffValue = dataReader.GetString(27);
				string[] saBuffValue = szBuffValue.Split('|');
				int iCountBuffValue = saBuffValue.Length;
				instance.BuffValueArray = new int[iCountBuffValue];
				for (int i = 0; i < iCountBuffValue; ++i)
				{
					instance.BuffValueArray[i] = int.Parse(saBuffValue[i]);
				}
			}
			string szBuffDesc = string.Empty;
			if (dataReader.IsDBNull(28)) szBuffDesc = string.Empty;
			else
			{
				szBuffDesc = dataReader.GetString(28);
				string[] saBuffDesc = szBuffDesc.Split('|');
				int iCountBuffDesc = saBuffDesc.Length;
				instance.BuffDescArray = new Ref_BuffDesc[iCountBuffDesc];
				for (int i = 0; i < iCountBuffDesc; ++i)
				{
					// Each piece is parsed as an integer and cast to Ref_BuffDesc, with the same
					// lack of range checking as the other enum lists.
					instance.BuffDescArray[i] = (Ref_BuffDesc)int.Parse(saBuffDesc[i]);
				}
			}
			string szBuffDescValue = string.Empty;
			if (dataReader.IsDBNull(29)) szBuffDescValue = string.Empty;
			else
			{
				szBuffDescValue = dataReader.GetString(29);
				string[] saBuffDescValue = szBuffDescValue.Split('|');
				int iCountBuffDescValue = saBuffDescValue.Length;
				instance.BuffDescValueArray = new int[iCountBuffDescValue];
				for (int i = 0; i < iCountBuffDescValue; ++i)
				{
					instance.BuffDescValueArray[i] = int.Parse(saBuffDescValue[i]);
				}
			}
			// Kept as strings, unlike the numeric buff lists around it, so no parsing failure can
			// come from this column.
			string szBuffNameValue = string.Empty;
			if (dataReader.IsDBNull(30)) szBuffNameValue = string.Empty;
			else
			{
				szBuffNameValue = dataReader.GetString(30);
				string[] saBuffNameValue = szBuffNameValue.Split('|');
				int iCountBuffNameValue = saBuffNameValue.Length;
				instance.BuffNameValueArray = new string[iCountBuffNameValue];
				for (int i = 0; i < iCountBuffNameValue; ++i)
				{
					instance.BuffNameValueArray[i] = saBuffNameValue[i];
				}
			}
			if (!dataReader.IsDBNull(31)) instance.BuffItemGroupId = dataReader.GetInt32(31);
			string szReqBodyType = string.Empty;
			if (dataReader.IsDBNull(32)) szReqBodyType = string.Empty;
			else
			{
				szReqBodyType = dataReader.GetString(32);
				string[] saReqBodyType = szReqBodyType.Split('|');
				int iCountReqBodyType = saReqBodyType.Length;
				instance.ReqBodyTypeArray = new Ref_CharData[iCountReqBodyType];
				for (int i = 0; i < iCountReqBodyType; ++i)
				{
					// Body-type entries are stored as Ref_CharData values cast from integers.
					instance.ReqBodyTypeArray[i] = (Ref_CharData)int.Parse(saReqBodyType[i]);
				}
			}
			if (!dataReader.IsDBNull(33)) instance.ItemType = (Ref_ItemType)dataReader.GetInt32(33);
			if (!dataReader.IsDBNull(34)) instance.MakeType = (Type_MakeType)dataReader.GetInt32(34);
			if (!dataReader.IsDBNull(35)) instance.FarmType = (Type_FarmType)dataReader.GetInt32(35);
			if (!dataReader.IsDBNull(36)) instance.FarmId = dataReader.GetInt32(36);
			if (!dataReader.IsDBNull(37)) instance.UseType = (Type_ItemUseType)dataReader.GetInt32(37);
			if (!dataReader.IsDBNull(38)) instance.UseAloneType = (Type_ItemUseAloneType)dataReader.GetInt32(38);
			if (!dataReader.IsDBNull(39)) instance.UseAloneValue = dataReader.GetInt32(39);
			if (!dataReader.IsDBNull(40)) instance.UseAloneDesc_Kor = dataReader.GetString(40); else instance.UseAloneDesc_Kor = string.Empty;
			if (!dataReader.IsDBNull(41)) instance.UseAloneDesc_Eng = dataReader.GetString(41); else instance.UseAloneDesc_Eng = string.Empty;
			if (!dataReader.IsDBNull(42)) instance.UseAloneDesc_Jpn = dataReader.GetString(42); else instance.UseAloneDesc_Jpn = string.Empty;
			if (!dataReader.IsDBNull(43)) instance.GFTargetNpcId = dataReader.GetInt32(43);
			if (!dataReader.IsDBNull(44)) instance.PlaceType = (Type_ItemPlaceType)dataReader.GetInt32(44);
			if (!dataReader.IsDBNull(45)) instance.PlaceLocate = (Type_ItemPlaceLocateType)dataReader.GetInt32(45);
			if (!dataReader.IsDBNull(46)) instance.IsFloor = dataReader.GetBoolean(46);
			if (!dataReader.IsDBNull(47)) instance.IsGround = dataReader.GetBoolean(47);
			if (!dataReader.IsDBNull(48)) instance.IsBeach = dataReader.GetBoolean(48);
			if (!dataReader.IsDBNull(49)) instance.IsFishery = dataReader.GetBoolean(49);
			if (!dataReader.IsDBNull(50)) instance.PlaceSkinType = (Type_ItemPlaceSkinType)dataReader.GetInt32(50);
			if (!dataReader.IsDBNull(51)) instance.IsDyeingHair = dataReader.GetBoolean(51);
			if (!dataReader.IsDBNull(52)) instance.IsDyeingCloth = dataReader.GetBoolean(52);
			if (!dataReader.IsDBNull(53)) instance.IsDyeingEye = dataReader.GetBoolean(53);
			// Dye color ids and dye rates come from separate columns parsed on their own, so their
			// lengths are not checked against each other.
			string szDyeColorIdList = string.Empty;
			if (dataReader.IsDBNull(54)) szDyeColorIdList = string.Empty;
			else
			{
				szDyeColorIdList = dataReader.GetString(54);
				string[] saDyeColorIdList = szDyeColorIdList.Split('|');
				int iCountDyeColorIdList = saDyeColorIdList.Length;
				instance.DyeColorIdListArray = new int[iCountDyeColorIdList];
				for (int i = 0; i < iCountDyeColorIdList; ++i)
				{
					instance.DyeColorIdListArray[i] = int.Parse(saDyeColorIdList[i]);
				}
			}
			string szDyeColorRate = string.Empty;
			if (dataReader.IsDBNull(55)) szDyeColorRate = string.Empty;
			else
			{
				szDyeColorRate = dataReader.GetString(55);
				string[] saDyeColorRate = szDyeColorRate.Split('|');
				int iCountDyeColorRate = saDyeColorRate.Length;
				instance.DyeColorRateArray = new int[iCountDyeColorRate];
				for (int i = 0; i < iCountDyeColorRate; ++i)
				{
					instance.DyeColorRateArray[i] = int.Parse(saDyeColorRate[i]);
				}
			}
			if (!dataReader.IsDBNull(56)) instance.ResId = dataReader.GetString(56); else instance.ResId = string.Empty;
			if (!dataReader.IsDBNull(57)) instance.RevResId = dataReader.GetString(57); else instance.RevResId = string.Empty;
			if (!dataReader.IsDBNull(58)) instance.FloorType = (Type_ItemFloorType)dataReader.GetInt32(58);
			if (!dataReader.IsDBNull(59)) instance.CraftObjType = (Ref_CraftType)dataReader.GetInt32(59);
			if (!dataReader.IsDBNull(60)) instance.Stackable = dataReader.GetBoolean(60);
			if (!dataReader.IsDBNull(61)) instance.WallType = (Type_ItemWallType)dataReader.GetInt32(61);
			if (!dataReader.IsDBNull(62)) instance.IsSkinMode = dataReader.GetBoolean(62);
			if (!dataReader.IsDBNull(63)) instance.PlaceWidth = dataReader.GetInt32(63);
			if (!dataReader.IsDBNull(64)) instance.PlaceHeight = dataReader.GetInt32(64);
			if (!dataReader.IsDBNull(65)) instance.UiLinkType = (Ref_UiLinkType)dataReader.GetInt32(65);
			if (!dataReader.IsDBNull(66)) instance.SkinType = (Type_ItemCharSkinType)dataReader.GetInt32(66);
			if (!dataReader.IsDBNull(67)) instance.SkinName = dataReader.GetString(67); else instance.SkinName = string.Empty;
			if (!dataReader.IsDBNull(68)) instance.IsSkinColorA = dataReader.GetBoolean(68);
			if (!dataReader.IsDBNull(69)) instance.SkinColorAMeterialType = (Type_ColorKindType)dataReader.GetInt32(69);
			if (!dataReader.IsDBNull(70)) instance.SkinColorAId = dataReader.GetInt32(70);
			if (!dataReader.IsDBNull(71)) instance.IsSkinColorB = dataReader.GetBoolean(71);
			if (!dataReader.IsDBNull(72)) instance.SkinColorBMeterialType = (Type_ColorKindType)dataReader.GetInt32(72);
			if (!dataReader.IsDBNull(73)) instance.SkinColorBId = dataReader.GetInt32(73);
			if (!dataReader.IsDBNull(74)) instance.AnimName = dataReader.GetString(74); else instance.AnimName = string.Empty;
			if (!dataReader.IsDBNull(75)) instance.IsLimit = dataReader.GetBoolean(75);
			// LimitCntLevel and LimitCnt are separate lists. Code that pairs them by index must
			// not assume they have equal length.
			string szLimitCntLevel = string.Empty;
			if (dataReader.IsDBNull(76)) szLimitCntLevel = string.Empty;
			else
			{
				szLimitCntLevel = dataReader.GetString(76);
				string[] saLimitCntLevel = szLimitCntLevel.Split('|');
				int iCountLimitCntLevel = saLimitCntLevel.Length;
				instance.LimitCntLevelArray = new int[iCountLimitCntLevel];
				for (int i = 0; i < iCountLimitCntLevel; ++i)
				{
					instance.LimitCntLevelArray[i] = int.Parse(saLimitCntLevel[i]);
				}
			}
			string szLimitCnt = string.Empty;
			if (dataReader.IsDBNull(77)) szLimitCnt = string.Empty;
			else
			{
				szLimitCnt = dataReader.GetString(77);
				string[] saLimitCnt = szLimitCnt.Split('|');
				int iCountLimitCnt = saLimitCnt.Length;
				instance.LimitCntArray = new int[iCountLimitCnt];
				for (int i = 0; i < iCountLimitCnt; ++i)
				{
					instance.LimitCntArray[i] = int.Parse(saLimitCnt[i]);
				}
			}
			if (!dataReader.IsDBNull(78)) instance.DecoPoint = dataReader.GetInt32(78);
			if (!dataReader.IsDBNull(79)) instance.DecoPanaltyTileCnt = dataReader.GetInt32(79);
			if (!dataReader.IsDBNull(80)) instance.Upgradeable = dataReader.GetBoolean(80);
			// Open data ids and values, and the required item ids and values below, are also
			// parsed as independent pairs of lists.
			string szOpenDataId = string.Empty;
			if (dataReader.IsDBNull(81)) szOpenDataId = string.Empty;
			else
			{
				szOpenDataId = dataReader.GetString(81);
				string[] saOpenDataId = szOpenDataId.Split('|');
				int iCountOpenDataId = saOpenDataId.Length;
				instance.OpenDataIdArray = new int[iCountOpenDataId];
				for (int i = 0; i < iCountOpenDataId; ++i)
				{
					instance.OpenDataIdArray[i] = int.Parse(saOpenDataId[i]);
				}
			}
			string szOpenValue = string.Empty;
			if (dataReader.IsDBNull(82)) szOpenValue = string.Empty;
			else
			{
				szOpenValue = dataReader.GetString(82);
				string[] saOpenValue = szOpenValue.Split('|');
				int iCountOpenValue = saOpenValue.Length;
				instance.OpenValueArray = new int[iCountOpenValue];
				for (int i = 0; i < iCountOpenValue; ++i)
				{
					instance.OpenValueArray[i] = int.Parse(saOpenValue[i]);
				}
			}
			string szReqItemId = string.Empty;
			if (dataReader.IsDBNull(83)) szReqItemId = string.Empty;
			else
			{
				szReqItemId = dataReader.GetString(83);
				string[] saReqItemId = szReqItemId.Split('|');
				int iCountReqItemId = saReqItemId.Length;
				instance.ReqItemIdArray = new int[iCountReqItemId];
				for (int i = 0; i < iCountReqItemId; ++i)
				{
					instance.ReqItemIdArray[i] = int.Parse(saReqItemId[i]);
				}
			}
			string szReqItemValue = string.Empty;
			if (dataReader.IsDBNull(84)) szReqItemValue = string.Empty;
			else
			{
				szReqItemValue = dataReader.GetString(84);
				string[] saReqItemValue = szReqItemValue.Split('|');
				int iCountReqItemValue = saReqItemValue.Length;
				instance.ReqItemValueArray = new int[iCountReqItemValue];
				for (int i = 0; i < iCountReqItemValue; ++i)
				{
					instance.ReqItemValueArray[i] = int.Parse(saReqItemValue[i]);
				}
			}
			if (!dataReader.IsDBNull(85)) instance.IsPass = dataReader.GetBoolean(85);
			if (!dataReader.IsDBNull(86)) instance.PassPriceType = (Ref_PriceType)dataReader.GetInt32(86);
			if (!dataReader.IsDBNull(87)) instance.PassPriceValue = dataReader.GetInt32(87);
			if (!dataReader.IsDBNull(88)) instance.GrowthTime = dataReader.GetInt32(88);
			if (!dataReader.IsDBNull(89)) instance.GetGoldValue = dataReader.GetInt32(89);
			if (!dataReader.IsDBNull(90)) instance.GetHeartValue = dataReader.GetInt32(90);
			if (!dataReader.IsDBNull(91)) instance.GetPayCashValue = dataReader.GetInt32(91);
			if (!dataReader.IsDBNull(92)) instance.GetFreeCashValue = dataReader.GetInt32(92);
			// Reward item ids and their amounts come from two columns, each split on '|' without
			// any length check between them.
			string szGetItemId = string.Empty;
			if (dataReader.IsDBNull(93)) szGetItemId = string.Empty;
			else
			{
				szGetItemId = dataReader.GetString(93);
				string[] saGetItemId = szGetItemId.Split('|');
				int iCountGetItemId = saGetItemId.Length;
				instance.GetItemIdArray = new int[iCountGetItemId];
				for (int i = 0; i < iCountGetItemId; ++i)
				{
					instance.GetItemIdArray[i] = int.Parse(saGetItemId[i]);
				}
			}
			string szGetItemValue = string.Empty;
			if (dataReader.IsDBNull(94)) szGetItemValue = string.Empty;
			else
			{
				szGetItemValue = dataReader.GetString(94);
				string[] saGetItemValue = szGetItemValue.Split('|');
				int iCountGetItemValue = saGetItemValue.Length;
				instance.GetItemValueArray = new int[iCountGetItemValue];
				for (int i = 0; i < iCountGetItemValue; ++i)
				{
					instance.GetItemValueArray[i] = int.Parse(saGetItemValue[i]);
				}
			}
			if (!dataReader.IsDBNull(95)) instance.GetPetId = dataReader.GetInt32(95);
			if (!dataReader.IsDBNull(96)) instance.IsRegular = dataReader.GetBoolean(96);
			if (!dataReader.IsDBNull(97)) instance.RegularType = dataReader.GetInt32(97);
			if (!dataReader.IsDBNull(98)) instance.IconWidth = dataReader.GetInt32(98);
			if (!dataReader.IsDBNull(99)) instance.IconHeight = dataReader.GetInt32(99);
			if (!dataReader.IsDBNull(100)) instance.BalloonShow = dataReader.GetBoolean(100);
			if (!dataReader.IsDBNull(101)) instance.IsMove = dataReader.GetBoolean(101);
			if (!dataReader.IsDBNull(102)) instance.IsSell = dataReader.GetBoolean(102);
			if (!dataReader.IsDBNull(103)) instance.IsStore = dataReader.GetBoolean(103);
			if (!dataReader.IsDBNull(104)) instance.IsTrade = dataReader.GetBoolean(104);
			if (!dataReader.IsDBNull(105)) instance.IconTag = (Ref_IconTagType)dataReader.GetInt32(105);
			if (!dataReader.IsDBNull(106)) instance.Eatable = dataReader.GetBoolean(106);
			if (!dataReader.IsDBNull(107)) instance.EatableCnt = dataReader.GetInt32(107);
			// The four EF bonus lists are each parsed on their own. The first list casts its
			// entries to Ref_PriceType; the other three stay as integers.
			string szEFBonusRewPriceTypeList = string.Empty;
			if (dataReader.IsDBNull(108)) szEFBonusRewPriceTypeList = string.Empty;
			else
			{
				szEFBonusRewPriceTypeList = dataReader.GetString(108);
				string[] saEFBonusRewPriceTypeList = szEFBonusRewPriceTypeList.Split('|');
				int iCountEFBonusRewPriceTypeList = saEFBonusRewPriceTypeList.Length;
				instance.EFBonusRewPriceTypeListArray = new Ref_PriceType[iCountEFBonusRewPriceTypeList];
				for (int i = 0; i < iCountEFBonusRewPriceTypeList; ++i)
				{
					instance.EFBonusRewPriceTypeListArray[i] = (Ref_PriceType)int.Parse(saEFBonusRewPriceTypeList[i]);
				}
			}
			string szEFBonusRewPriceValueList = string.Empty;
			if (dataReader.IsDBNull(109)) szEFBonusRewPriceValueList = string.Empty;
			else
			{
				szEFBonusRewPriceValueList = dataReader.GetString(109);
				string[] saEFBonusRewPriceValueList = szEFBonusRewPriceValueList.Split('|');
				int iCountEFBonusRewPriceValueList = saEFBonusRewPriceValueList.Length;
				instance.EFBonusRewPriceValueListArray = new int[iCountEFBonusRewPriceValueList];
				for (int i = 0; i < iCountEFBonusRewPriceValueList; ++i)
				{
					instance.EFBonusRewPriceValueListArray[i] = int.Parse(saEFBonusRewPriceValueList[i]);
				}
			}
			string szEFBonusItemId = string.Empty;
			if (dataReader.IsDBNull(110)) szEFBonusItemId = string.Empty;
			else
			{
				szEFBonusItemId = dataReader.GetString(110);
				string[] saEFBonusItemId = szEFBonusItemId.Split('|');
				int iCountEFBonusItemId = saEFBonusItemId.Length;
				instance.EFBonusItemIdArray = new int[iCountEFBonusItemId];
				for (int i = 0; i < iCountEFBonusItemId; ++i)
				{
					instance.EFBonusItemIdArray[i] = int.Parse(saEFBonusItemId[i]);
				}
			}
			string szEFBounsCnt = string.Empty;
			if (dataReader.IsDBNull(111)) szEFBounsCnt = string.Empty;
			else
			{
				szEFBounsCnt = dataReader.GetString(111);
				string[] saEFBounsCnt = szEFBounsCnt.Split('|');
				int iCountEFBounsCnt = saEFBounsCnt.Length;
				instance.EFBounsCntArray = new int[iCountEFBounsCnt];
				for (int i = 0; i < iCountEFBounsCnt; ++i)
				{
					instance.EFBounsCntArray[i] = int.Parse(saEFBounsCnt[i]);
				}
			}
			if (!dataReader.IsDBNull(112)) instance.EatFriendRewHeartCnt = dataReader.GetInt32(112);
			// The eat-friend reward ids and counts are split independently, following the same
			// pipe-delimited rules as the other list columns.
			string szEatFriendRewId = string.Empty;
			if (dataReader.IsDBNull(113)) szEatFriendRewId = string.Empty;
			else
			{
				szEatFriendRewId = dataReader.GetString(113);
				string[] saEatFriendRewId = szEatFriendRewId.Split('|');
				int iCountEatFriendRewId = saEatFriendRewId.Length;
				instance.EatFriendRewIdArray = new int[iCountEatFriendRewId];
				for (int i = 0; i < iCountEatFriendRewId; ++i)
				{
					instance.EatFriendRewIdArray[i] = int.Parse(saEatFriendRewId[i]);
				}
			}
			string szEatFriendRewCnt = string.Empty;
			if (dataReader.IsDBNull(114)) szEatFriendRewCnt = string.Empty;
			else
			{
				szEatFriendRewCnt = dataReader.GetString(114);
				string[] saEatFriendRewCnt = szEatFriendRewCnt.Split('|');
				int iCountEatFriendRewCnt = saEatFriendRewCnt.Length;
				instance.EatFriendRewCntArray = new int[iCountEatFriendRewCnt];
				for (int i = 0; i < iCountEatFriendRewCnt; ++i)
				{
					instance.EatFriendRewCntArray[i] = int.Parse(saEatFriendRewCnt[i]);
				}
			}
			if (!dataReader.IsDBNull(115)) instance.CashFood = dataReader.GetBoolean(115);
			if (!dataReader.IsDBNull(116)) instance.IsSummonNpc = dataReader.GetBoolean(116);
			string szSummonNpcId = string.Empty;
			if (dataReader.IsDBNull(117)) szSummonNpcId = string.Empty;
			else
			{
				// Parsed into NPC ids regardless of the IsSummonNpc flag read just before it. Both
				// are stored as found.
				szSummonNpcId = dataReader.GetString(117);
				string[] saSummonNpcId = szSummonNpcId.Split('|');
				int iCountSummonNpcId = saSummonNpcId.Length;
				instance.SummonNpcIdArray = new int[iCountSummonNpcId];
				for (int i = 0; i < iCountSummonNpcId; ++i)
				{
					instance.SummonNpcIdArray[i] = int.Parse(saSummonNpcId[i]);
				}
			}
			if (!dataReader.IsDBNull(118)) instance.InvenTapType = (Type_InvenTapType)dataReader.GetInt32(118);
			if (!dataReader.IsDBNull(119)) instance.AccPartType = (Ref_AccPartType)dataReader.GetInt32(119);
			if (!dataReader.IsDBNull(120)) instance.PublicCraftObj = dataReader.GetBoolean(120);
			if (!dataReader.IsDBNull(121)) instance.SaleRate = dataReader.GetInt32(121);
			if (!dataReader.IsDBNull(122)) instance.LimitShareGroupId = dataReader.GetInt32(122);
			if (!dataReader.IsDBNull(123)) instance.BoxId = dataReader.GetInt32(123);
			if (!dataReader.IsDBNull(124)) instance.FarmSlotId = dataReader.GetInt32(124);
			if (!dataReader.IsDBNull(125)) instance.BookIsShow = dataReader.GetBoolean(125);
			if (!dataReader.IsDBNull(126)) instance.IsTestData = dataReader.GetBoolean(126);
			if (!dataReader.IsDBNull(127)) instance.IsShow = dataReader.GetBoolean(127);
			if (!dataReader.IsDBNull(128)) instance.SortIndex = dataReader.GetInt32(128);
			if (!dataReader.IsDBNull(129)) instance.UpdateVersion = dataReader.GetString(129); else instance.UpdateVersion = string.Empty;

			// Every member has now been assigned from its ordinal or left at its default. Only the
			// first line of this method creates the instance, so the returned reference is never
			// null.
			return instance;
		}

		/// <summary>
		/// Drops both caches and the database handle, and lets InitDB try again. The next lookup of
		/// either kind reopens the database and re-queries. This method does not dispose the
		/// database.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Loads the table from an in-memory database image and fills the caches. With force false
		/// it does nothing if ms_CashedDic already exists, even if that dictionary holds only a few
		/// per-key entries.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force)
			{
				if (ms_CashedDic != null) return;
			}
			// Clear must run first so that GetAll below reloads instead of returning an old cached
			// list, and so that InitDB fetches the newly registered database.
			Clear();
			// Releases any database already registered under this table name, so that
			// ResisterDBFile works with the new bytes.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Fills ms_CashedList and ms_CashedDic from the new database. Cached keys are then
				// answered from memory.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_ItemData ResisterDB Failed!!!");
			}
			// Disposes the registration whether or not it succeeded. Rows loaded by GetAll stay in
			// the static caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}

		/// <summary>
		/// Column list for every SELECT. Its order defines the ordinals that Create reads, so any
		/// added, removed or reordered column needs a matching change there.
		/// </summary>
		public static string _ColumnNames = "ItemId,ItemGroupId,IconId,IconId_ColorA,IconId_ColorB,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,UseSlot,MaxStack,IsUnique,Grade,GetType,GetId,BuffName_Kor,BuffName_Eng,BuffTime,BuffType,BuffID,BuffValue,BuffDesc,BuffDescValue,BuffNameValue,BuffItemGroupId,ReqBodyType,ItemType,MakeType,FarmType,FarmId,UseType,UseAloneType,UseAloneValue,UseAloneDesc_Kor,UseAloneDesc_Eng,UseAloneDesc_Jpn,GFTargetNpcId,PlaceType,PlaceLocate,IsFloor,IsGround,IsBeach,IsFishery,PlaceSkinType,IsDyeingHair,IsDyeingCloth,IsDyeingEye,DyeColorIdList,DyeColorRate,ResId,RevResId,FloorType,CraftObjType,Stackable,WallType,IsSkinMode,PlaceWidth,PlaceHeight,UiLinkType,SkinType,SkinName,IsSkinColorA,SkinColorAMeterialType,SkinColorAId,IsSkinColorB,SkinColorBMeterialType,SkinColorBId,AnimName,IsLimit,LimitCntLevel,LimitCnt,DecoPoint,DecoPanaltyTileCnt,Upgradeable,OpenDataId,OpenValue,ReqItemId,ReqItemValue,IsPass,PassPriceType,PassPriceValue,GrowthTime,GetGoldValue,GetHeartValue,GetPayCashValue,GetFreeCashValue,GetItemId,GetItemValue,GetPetId,IsRegular,RegularType,IconWidth,IconHeight,BalloonShow,IsMove,IsSell,IsStore,IsTrade,IconTag,Eatable,EatableCnt,EFBonusRewPriceTypeList,EFBonusRewPriceValueList,EFBonusItemId,EFBounsCnt,EatFriendRewHeartCnt,EatFriendRewId,EatFriendRewCnt,CashFood,IsSummonNpc,SummonNpcId,InvenTapType,AccPartType,PublicCraftObj,SaleRate,LimitShareGroupId,BoxId,FarmSlotId,BookIsShow,IsTestData,IsShow,SortIndex,UpdateVersion";

		/// <summary>
		/// Used both as the SQL table name and as the name under which RsSqliteDBMgr registers,
		/// fetches and disposes this table's database.
		/// </summary>
		public static string _QuotedTableName = "ItemData";

		/// <summary>
		/// Column used in the per-key WHERE clause. It is the column Create reads at ordinal 0 into
		/// ItemId.
		/// </summary>
		public static string _KeyName = "ItemId";
	}
}
