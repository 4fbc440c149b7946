/*
 * Tracks which shop tabs should show a new tag. It remembers the shop ids already seen per tab and
 * flags a tab when its goods list contains an id not seen before. ShopTagCheckEtcInfo loads that
 * state from server etc-data strings and sends changes back through RsNetworkEtcData.
 * ShopTagCheckInfo keeps the same state only in memory, split by the current RsNetwork user id,
 * and also flags tabs whose discounts changed. Both classes have overloads that turn user set info
 * or season-off entries into shop goods carrying only ShopID before running the same comparison.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Wraps a season shop set row and an optional server set. Name, description and banner always
	/// come from the row, while id, type, tag, sale rate and sort index come from the server set
	/// when there is one.
	/// </summary>
	public class SeasonOffShopInfo
	{
		public SeasonShopSet seasonShopSet;
		public DBC_SeasonShopSetInfo dbcSeasonShopSetInfo;

		public SeasonOffShopInfo(DBC_SeasonShopSetInfo dbcSeasonShopSetInfo, SeasonShopSet seasonShopSet = null)
		{
			this.dbcSeasonShopSetInfo = dbcSeasonShopSetInfo;
			this.seasonShopSet = seasonShopSet;
		}

		public string Name
		{
			get { return dbcSeasonShopSetInfo != null ? dbcSeasonShopSetInfo.Name : string.Empty; }
		}

		public string Desc
		{
			get { return dbcSeasonShopSetInfo != null ? dbcSeasonShopSetInfo.Desc : string.Empty; }
		}

		public string BannerResName
		{
			get { return dbcSeasonShopSetInfo != null ? dbcSeasonShopSetInfo.BannerResName : string.Empty; }
		}

		public int SeasonSetId
		{
			// When seasonShopSet is null this reads the row, which must then be non-null; the same
			// holds for the properties below.
			get { return seasonShopSet != null ? seasonShopSet.seasonSetId : dbcSeasonShopSetInfo.SeasonSetId; }
		}

		public Type_SetItemType SetItemType
		{
			get { return (Type_SetItemType)(seasonShopSet != null ? seasonShopSet.setItemType : (int)dbcSeasonShopSetInfo.SetItemType); }
		}

		public Ref_IconTagType IconTag
		{
			get { return (Ref_IconTagType)(seasonShopSet != null ? seasonShopSet.iconTag : (int)dbcSeasonShopSetInfo.IconTag); }
		}

		public int SaleRate
		{
			get { return seasonShopSet != null ? seasonShopSet.saleRate : dbcSeasonShopSetInfo.SaleRate; }
		}

		public int SortIndex
		{
			get { return seasonShopSet != null ? seasonShopSet.sortIndex : dbcSeasonShopSetInfo.SortIndex; }
		}

		public bool IsShow
		{
			// A server set is always shown; without one, the row's IsShow decides.
			get { return seasonShopSet != null ? true : dbcSeasonShopSetInfo.IsShow; }
		}
	}

	/// <summary>
	/// Variant whose state is loaded from and saved to server etc data, with no split per user.
	/// </summary>
	public class ShopTagCheckEtcInfo
	{
		/// <summary>
		/// Filled with the tab ids checked by IsNewTagByShopTab on its first call.
		/// </summary>
		private List<int> ShopTabList;

		/// <summary>
		/// Tab id mapped to whether that tab currently shows the new tag.
		/// </summary>
		public Dictionary<int,bool> NewTagInfos = new Dictionary<int, bool>();
		/// <summary>
		/// Tab id mapped to the set of seen shop ids; each id is stored as both key and value.
		/// </summary>
		public Dictionary<int,Dictionary< int,int>> ShopItemByTabInfos = new	Dictionary<int, Dictionary<int,int>>();

		public ShopTagCheckEtcInfo()
		{

		}

		/// <summary>
		/// Rebuilds tags for every tab type except Max and LIVESTOCK. A tab missing from the saved
		/// data counts as new, and only the exact string "1" counts as true, so a saved "0" makes
		/// that tab false while absent tabs become true.
		/// </summary>
		public void SetNewTagInfosByEtcData(Dictionary<string,string> ShopNewTagDic)
		{
			NewTagInfos.Clear();
			foreach (Type_ShopTapType CheckTabType in System.Enum.GetValues(typeof(Type_ShopTapType)))
			{
				if(CheckTabType == Type_ShopTapType.Max || CheckTabType == Type_ShopTapType.LIVESTOCK)
				{
					continue;
				}
				int tabID = (int)CheckTabType;
				bool IsNewTagValue = true;

				if(ShopNewTagDic != null && ShopNewTagDic.ContainsKey(tabID.ToString()))
				{
					IsNewTagValue = ShopNewTagDic[tabID.ToString()] == "1"?true:false;
				}

				if(!NewTagInfos.ContainsKey(tabID))
				{
					NewTagInfos.Add(tabID,IsNewTagValue);
				}
				else
				{
					NewTagInfos[tabID] = IsNewTagValue;
				}
			}
		}

		/// <summary>
		/// Reads keys as tab ids and values as '|'-separated shop ids; e.g. key "103" with "5|7"
		/// marks ids 5 and 7 as seen for tab 103. Non-numeric keys or ids are skipped, and existing
		/// entries are kept.
		/// </summary>
		public void SetShopItemsByEtcData(Dictionary<string,string> ShopItemsDic)
		{
			int ShopTabID = 0;
			int ShopSetID = 0;
			if(ShopItemsDic != null)
			{
				foreach (var CheckitemInfo in ShopItemsDic)
				{
					if(int.TryParse(CheckitemInfo.Key,out ShopTabID))
					{
						if(!ShopItemByTabInfos.ContainsKey(ShopTabID))
						{
							ShopItemByTabInfos.Add(ShopTabID,new Dictionary< int,int>());
						}

						//Shop Items
						List<string> CheckItems = RsUtil.GetSplitListByString(CheckitemInfo.Value,'|');
						for (int i = 0; i < CheckItems.Count; i++) {
							string CheckItemSetID = CheckItems [i];
							if (int.TryParse (CheckItemSetID, out ShopSetID)) {
								// A repeated ID in one saved list, or a second run without clearing
								// ShopItemByTabInfos, just overwrites the existing entry.
								ShopItemByTabInfos [ShopTabID] [ShopSetID] = ShopSetID;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the tab's full current shop id list as one '|'-joined string, under an etc-data
		/// type chosen by tab group; tabs outside the switch are not saved.
		/// </summary>
		public void SetEtcItemsByTabId(int ShopTabID,List<DBC_ShopGoods> GoodsList)
		{
			List<int> ShopSetIDs = new List<int> ();
			for (int i = 0; i < GoodsList.Count; i++) {
				DBC_ShopGoods Goods = GoodsList [i];
				ShopSetIDs.Add (Goods.ShopID);
			}
			string ValueString = RsUtil.GetSplitStringByList<int> (ShopSetIDs, '|');

			eEtcDataType valueType = eEtcDataType.None;
			Type_ShopTapType checkType = (Type_ShopTapType)ShopTabID;
			switch(checkType)
			{
			case Type_ShopTapType.GOLD:
			case Type_ShopTapType.HEART:
			case Type_ShopTapType.CASH:
				valueType = eEtcDataType.ShopCashNewTagItems;
				break;
			case Type_ShopTapType.TREE:
			case Type_ShopTapType.LIVESTOCK:
			case Type_ShopTapType.CRAFT:
			case Type_ShopTapType.DYE:
			case Type_ShopTapType.POTION:
			case Type_ShopTapType.SEASONOFF:
				valueType = eEtcDataType.ShopNormalNewTagItems;
				break;
			case Type_ShopTapType.SET:
				valueType = eEtcDataType.ShopSetNewTagItems;
				break;
			}

			if(valueType != eEtcDataType.None)
			{
				RsNetworkEtcData.Get.RequestSetEtcData (valueType, ShopTabID.ToString(), ValueString, null);
			}
		}

		public void SetEtcIsNewTagByTabId(int ShopTabID,bool IsNew)
		{
			// Stored as "1" or "0", the same form SetNewTagInfosByEtcData reads back.
			RsNetworkEtcData.Get.RequestSetEtcData (eEtcDataType.ShopNewTag, ShopTabID.ToString(), IsNew ? "1" : "0", null);
		}

		/// <summary>
		/// A tab never seen before has all its goods recorded and counts as new. Otherwise only ids
		/// not yet recorded are added, and they make the tab new. Ids that drop out of the list
		/// stay recorded.
		/// </summary>
		public void SetItemListByTab(int ShopTabID,List<DBC_ShopGoods> GoodsList)
		{
			if( ShopItemByTabInfos != null)
			{
				bool IsNewValue = false;
				if( !ShopItemByTabInfos.ContainsKey(ShopTabID))
				{
					IsNewValue = true;
					ShopItemByTabInfos.Add(ShopTabID,new Dictionary< int,int>());

					for (int i = 0; i < GoodsList.Count; i++)
					{
						DBC_ShopGoods GoodsInfo = GoodsList[i];
						if(!ShopItemByTabInfos[ShopTabID].ContainsKey(GoodsInfo.ShopID))
						{
							ShopItemByTabInfos[ShopTabID].Add(GoodsInfo.ShopID , GoodsInfo.ShopID);
						}
					}
				}
				else
				{
					List<int> CheckNewItems = new List<int>();
					for (int i = 0; i < GoodsList.Count; i++)
					{
						DBC_ShopGoods GoodsInfo = GoodsList[i];
						if(!ShopItemByTabInfos[ShopTabID].ContainsKey(GoodsInfo.ShopID))
						{
							CheckNewItems.Add(GoodsInfo.ShopID);
						}
					}

					if(CheckNewItems.Count > 0)
					{
						IsNewValue = true;
						for(int i = 0; i < CheckNewItems.Count; i++)
						{
							int CheckshopID = CheckNewItems[i];
							if(!ShopItemByTabInfos[ShopTabID].ContainsKey(CheckshopID))
							{
								ShopItemByTabInfos[ShopTabID].Add(CheckshopID , CheckshopID);
							}
						}
					}
				}

				// With nothing new the existing tag is left as it is; the early return and falling
				// through both end the method.
				if( IsNewValue == false)
				{
					if(IsNewTagByTab(ShopTabID))
					{
						return;
					}
				}
				else
				{
					// 리스트에 아이템이 추가됐거나 네트워크에서 내려오지 않아서 셋팅해줘야되는 경우
					SetEtcItemsByTabId(ShopTabID, GoodsList);
					// The id list is saved first; the tag itself is sent to the server only when
					// its value changes.
					SetTagValue(ShopTabID,IsNewValue);
				}
			}
		}

		/// <summary>
		/// Only ShopID is filled in the converted goods, which is the only field SetItemListByTab
		/// reads.
		/// </summary>
		public void SetItemListByTab(int ShopTabID,List<UserShopSetInfo> GoodsList)
		{
			List<DBC_ShopGoods> NewGoodsList = new List<DBC_ShopGoods>();
			for (int i = 0; i < GoodsList.Count; i++) {
				UserShopSetInfo GoodsInfo = GoodsList [i];
				DBC_ShopGoods NewGoods = new DBC_ShopGoods ();
				NewGoods.ShopID = GoodsInfo.shopSetId;
				NewGoodsList.Add (NewGoods);
			}
			SetItemListByTab (ShopTabID, NewGoodsList);
		}

		/// <summary>
		/// Season-off entries are identified by SeasonSetId, which is used as the ShopID.
		/// </summary>
		public void SeasonOffItemListByTab(int ShopTabID, List<SeasonOffShopInfo> GoodsList)
		{
			if (GoodsList == null)
			{
				return;
			}
			List<DBC_ShopGoods> newGoodsList = new List<DBC_ShopGoods>();
			for (int i = 0; i < GoodsList.Count; i++)
			{
				SeasonOffShopInfo goodsInfo = GoodsList[i];
				DBC_ShopGoods newGoods = new DBC_ShopGoods();
				newGoods.ShopID = goodsInfo.SeasonSetId;
				newGoodsList.Add(newGoods);
			}

			SetItemListByTab(ShopTabID, newGoodsList);
		}

		/// <summary>
		/// A tab with no entry is added and sent, while an existing one is sent only when its value
		/// changes. E.g. stored true with IsNew true sends nothing.
		/// </summary>
		public void SetTagValue(int ShopTabID, bool IsNew)
		{
			bool IsNewValue = false;
			if (NewTagInfos != null) {
				if (!NewTagInfos.ContainsKey (ShopTabID)) {
					IsNewValue = true;
					NewTagInfos.Add (ShopTabID, IsNew);  
				} else {
					IsNewValue = (NewTagInfos[ShopTabID] == IsNew) ? false : true;
					NewTagInfos [ShopTabID] = IsNew;
				}

				if (IsNewValue) {
					SetEtcIsNewTagByTabId(ShopTabID,IsNew);
				}
			}
		}

		/// <summary>
		/// Unknown tabs count as not new.
		/// </summary>
		public bool IsNewTagByTab(int ShopTabID)
		{
			if (NewTagInfos != null)
			{
				if(NewTagInfos.ContainsKey(ShopTabID))
				{
					return NewTagInfos [ShopTabID];
				}
			}
			return false;
		}

		/// <summary>
		/// True if any of tabs 101, 103 or 104 is tagged new; the list is built once, on the first
		/// call.
		/// </summary>
		public bool IsNewTagByShopTab()
		{
			if(ShopTabList == null)
			{
				ShopTabList = new List<int>();
				ShopTabList.Add(101);
				ShopTabList.Add(103);
				ShopTabList.Add(104);
			}

			if (NewTagInfos != null)
			{
				for (int i = 0; i < ShopTabList.Count; i++) 
				{
					int CheckTabid = ShopTabList [i];
					if(NewTagInfos.ContainsKey(CheckTabid) && NewTagInfos [CheckTabid])
					{
						return true;
					}
				}
			}

			return false;
		}
	}

	/// <summary>
	/// In-memory variant. Every map is keyed first by RsNetwork.Get.UserID, so different accounts
	/// in one session keep separate state, and nothing is sent to the server.
	/// </summary>
	public class ShopTagCheckInfo
	{
		private List<int> ShopTabList;

		public Dictionary<string,Dictionary<int,bool>> NewTagInfos = new Dictionary<string, Dictionary<int,bool>>();
		public Dictionary<string,Dictionary<int, Dictionary< int,int>>> ShopItemByTabInfos = new	Dictionary<string, Dictionary<int, Dictionary<int,int>>>();

		/// <summary>
		/// For each user, the discount map seen at the last IsNewCheckDisCountInfo call.
		/// </summary>
		public Dictionary<string,Dictionary<int, int>> PrevDisCountInfos = new Dictionary<string, Dictionary<int, int>>();

		public ShopTagCheckInfo()
		{

		}

		/// <summary>
		/// Same seen-id comparison as the etc-data variant, under the current user's entry, but a
		/// new tab only sets the tag in memory.
		/// </summary>
		public void SetItemListByTab(int ShopTabID,List<DBC_ShopGoods> GoodsList)
		{
			string UserID = RsNetwork.Get.UserID;
			if( ShopItemByTabInfos != null)
			{
				if(!ShopItemByTabInfos.ContainsKey(UserID))
				{
					ShopItemByTabInfos.Add(UserID,new Dictionary<int, Dictionary< int,int>>());
				}
				bool IsNewValue = false;
				if( !ShopItemByTabInfos[UserID].ContainsKey(ShopTabID))
				{
					IsNewValue = true;
					ShopItemByTabInfos[UserID].Add(ShopTabID,new Dictionary< int,int>());

					for (int i = 0; i < GoodsList.Count; i++)
					{
						DBC_ShopGoods GoodsInfo = GoodsList[i];
						if(!ShopItemByTabInfos[UserID][ShopTabID].ContainsKey(GoodsInfo.ShopID))
						{
							ShopItemByTabInfos[UserID][ShopTabID].Add(GoodsInfo.ShopID , GoodsInfo.ShopID);
						}
					}
				}
				else
				{
					List<int> CheckNewItems = new List<int>();
					for (int i = 0; i < GoodsList.Count; i++)
					{
						DBC_ShopGoods GoodsInfo = GoodsList[i];
						if(!ShopItemByTabInfos[UserID][ShopTabID].ContainsKey(GoodsInfo.ShopID))
						{
							CheckNewItems.Add(GoodsInfo.ShopID);
						}
					}

					if(CheckNewItems.Count > 0)
					{
						IsNewValue = true;
						for(int i = 0; i < CheckNewItems.Count; i++)
						{
							int CheckshopID = CheckNewItems[i];
							if(!ShopItemByTabInfos[UserID][ShopTabID].ContainsKey(CheckshopID))
							{
								ShopItemByTabInfos[UserID][ShopTabID].Add(CheckshopID , CheckshopID);
							}
						}
					}
				}


				if( IsNewValue == false)
				{
					if(IsNewTagByTab(ShopTabID))
					{
						return;
					}
				}
				else
				{
					// 리스트 업데이트 시 그 탭 신규아이템 설정으로 바로 바꿔준다
					SetTagValue(ShopTabID,IsNewValue);
				}
			}
		}

		public void SetItemListByTab(int ShopTabID,List<UserShopSetInfo> GoodsList)
		{
			List<DBC_ShopGoods> NewGoodsList = new List<DBC_ShopGoods>();
			for (int i = 0; i < GoodsList.Count; i++) {
				UserShopSetInfo GoodsInfo = GoodsList [i];
				DBC_ShopGoods NewGoods = new DBC_ShopGoods ();
				NewGoods.ShopID = GoodsInfo.shopSetId;
				NewGoodsList.Add (NewGoods);
			}
			SetItemListByTab (ShopTabID, NewGoodsList);
		}

		public void SeasonOffItemListByTab(int ShopTabID, List<SeasonOffShopInfo> GoodsList)
		{
			List<DBC_ShopGoods> newGoodsList = new List<DBC_ShopGoods>();
			for (int i = 0; i < GoodsList.Count; i++)
			{
				SeasonOffShopInfo goodsInfo = GoodsList[i];
				DBC_ShopGoods newGoods = new DBC_ShopGoods();
				newGoods.ShopID = goodsInfo.SeasonSetId;
				newGoodsList.Add(newGoods);
			}

			SetItemListByTab(ShopTabID, newGoodsList);
		}

		/// <summary>
		/// Creates the user's map on first use, then overwrites the tab's flag without checking for
		/// a change.
		/// </summary>
		public void SetTagValue(int ShopTabID, bool IsNew)
		{
			string UserID = RsNetwork.Get.UserID;

			if(!NewTagInfos.ContainsKey(UserID))
			{
				NewTagInfos.Add(UserID,new Dictionary<int, bool>());
			}

			if (NewTagInfos != null) {
				if (!NewTagInfos [UserID].ContainsKey (ShopTabID)) {
					NewTagInfos [UserID].Add (ShopTabID, IsNew);  
				} else {
					NewTagInfos [UserID] [ShopTabID] = IsNew;
				}
			}
		}

		public bool IsNewTagByTab(int ShopTabID)
		{
			string UserID = RsNetwork.Get.UserID;
			if ( NewTagInfos != null && NewTagInfos.ContainsKey(UserID))
			{
				if(NewTagInfos [UserID].ContainsKey(ShopTabID))
				{
					return NewTagInfos [UserID] [ShopTabID];
				}
			}
			return false;
		}

		/// <summary>
		/// Checks tabs 101 through 104 for the current user.
		/// </summary>
		public bool IsNewTagByShopTab()
		{
			if(ShopTabList == null)
			{
				ShopTabList = new List<int>();
				ShopTabList.Add(101);
				ShopTabList.Add(102);
				ShopTabList.Add(103);
				ShopTabList.Add(104);
			}

			string UserID = RsNetwork.Get.UserID;
			if ( NewTagInfos != null && NewTagInfos.ContainsKey(UserID))
			{
				for (int i = 0; i < ShopTabList.Count; i++) 
				{
					int CheckTabid = ShopTabList [i];
					if(NewTagInfos [UserID].ContainsKey(CheckTabid) && NewTagInfos [UserID] [CheckTabid])
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Compares the discount map from CDShop with the one stored for this user. Keys that are
		/// new or whose value changed count as new discounts, and the current map is stored for the
		/// next call. Returns false when nothing changed.
		/// </summary>
		public bool IsNewCheckDisCountInfo(int ShopTabID = 0, bool IsAll = false)
		{
			string UserID = RsNetwork.Get.UserID;
			if(!PrevDisCountInfos.ContainsKey(UserID))
			{
				PrevDisCountInfos.Add(UserID,new Dictionary<int, int>());
			}

			Dictionary<int, int> CheckInfo = PrevDisCountInfos[UserID];
			Dictionary<int, int> CurrentInfo = CDShop.Get.GetDisCountInfos();
			Dictionary<int, int> NewItemInfo = new Dictionary<int, int>();

			foreach(KeyValuePair<int,int> CheckValue in CurrentInfo)
			{
				if(CheckInfo.ContainsKey(CheckValue.Key))
				{
					if(CheckInfo[CheckValue.Key] != CheckValue.Value)
					{
						NewItemInfo.Add(CheckValue.Key, CheckValue.Value);
					}
				}
				else
				{
					NewItemInfo.Add(CheckValue.Key, CheckValue.Value);
				}
			}

			// Stored before any return, so a change is reported once; a second call with the same
			// discounts finds nothing new.
			PrevDisCountInfos[UserID] = CurrentInfo;

			if (NewItemInfo.Count <= 0)
			{
				return false;
			}

			// 탭ID가 없거나 모두 체크할 때는 전체를 확인한다
			if (ShopTabID == 0 || IsAll)
			{
				// Discount keys are matched against each seen shop id's ItemId, and each tab with
				// a match is tagged new. The method then returns true even if no tab matched.
				if (ShopItemByTabInfos.ContainsKey(UserID))
				{
					foreach (KeyValuePair<int, Dictionary<int, int>> ShopItemList in ShopItemByTabInfos[UserID])
					{
						foreach(KeyValuePair<int, int> ShopItem in ShopItemList.Value)
						{
							DBC_ShopGoods shopData = DBC_ShopGoods.GetData(ShopItem.Key, true);
							if(shopData != null && NewItemInfo.ContainsKey(shopData.ItemId) == true)
							{
								SetTagValue(ShopItemList.Key,true);
								// One match is enough for a tab; the break moves on to the next
								// tab.
								break;
							}
						}
					}
				}
			}
			else // 탭이 정해졌을 땐 해당 탭에 할인 정보가 있는지 확인한다
			{
				// For a single tab, returns true only if one of its seen goods has a changed
				// discount; no tags are changed on this path.
				if(ShopItemByTabInfos.ContainsKey(UserID))
				{
					if(ShopItemByTabInfos[UserID].ContainsKey(ShopTabID))
					{
						foreach (KeyValuePair<int, int> ShopItem in ShopItemByTabInfos[UserID][ShopTabID])
						{
							DBC_ShopGoods shopData = DBC_ShopGoods.GetData(ShopItem.Key, true);
							if (shopData != null && NewItemInfo.ContainsKey(shopData.ItemId) == true)
							{
								return true;
							}
						}
					}
				}
				return false;
			}

			return true;
		}
	}
}
