/*
 * Holds the shop state as a single shared instance: the normal-shop tabs, the goods under each tab
 * keyed by tab ID, per-item discount percentages, and a bindable "new" flag for each tab type.
 * SetShopItemInfo rebuilds tabs and goods from DB rows, limited by the user's level, and sorts
 * each tab. It then hands each list to a tag-check store and updates the main menu's new-shop
 * flag. On Valrinor the tag calls here use this object's ShopTagCheck, and on other kinds they use
 * the local DB manager's. The goods collections stay empty until a user with a nonzero level
 * exists; CheckShopItemInfo and IsContainItem rebuild them on demand.
 */
namespace ZenteDex.GameContext
{
	using EZData;
	using ZenteDex.GameData;
	using ZenteDex.Network;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	public partial class CDShop : Context
	{
		public CDShop()
		{
		}

		/// <summary>
		/// Created on first access; every later call returns the same instance, so all shop state
		/// lives in this one object.
		/// </summary>
		public static CDShop Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDShop();
				}
				return m_instance;
			}
		}

        /// <summary>
        /// 할인 정보 셋팅
        /// </summary>
        /// <param name="infos"></param>
        public void SetDisCountInfos(Dictionary<int, int> infos)
        {
            // Clearing first makes the dictionary hold only the latest set passed in. Keys from a
            // Dictionary source are already unique, so every entry is copied.
            m_DisCountInfos.Clear();
            foreach (var item in infos)
            {
                if (!m_DisCountInfos.ContainsKey(item.Key))
                {
                    m_DisCountInfos.Add(item.Key, item.Value);
                }
            }

            // On Valrinor the discount badge check is skipped; only the other network kinds refresh
            // it through the local DB tag check.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {

            }
            else
            {
                // Refreshes the discount badge state in the local DB tag store.
                RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewCheckDisCountInfo(0);
            }
        }

        /// <summary>
        /// 할인 정보 가져오기
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> GetDisCountInfos()
        {
            return m_DisCountInfos;
        }

        /// <summary>
        /// 아이템 할인 정보 가져오기....
        /// %값 1 ~ 99  99%
        /// Item 을 사면 최대 99% 까지 설정할 수 있음.
        /// </summary>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public int GetDisCountByItemId(int ItemId)
        {
            // Returns the stored percent, or 0 when the item has no entry. For example, with
            // {1001: 30}, item 1001 gives 30 and item 1002 gives 0.
            if (m_DisCountInfos.ContainsKey(ItemId))
            {
                return m_DisCountInfos[ItemId];
            }
            return 0;
        }

        /// <summary>
        /// DB 정보 가져오기,... 탭요기!, 탭!
        /// 상점에서 탭을 보여줌
        /// </summary>
        public List<DBC_ShopInfo> ShopTabList
        {
            // Returns the live list, so a caller holding it sees it cleared and refilled on each
            // SetShopItemInfo.
            get { return m_ShopTabList; }
        }

        /// <summary>
        /// 탭에 따른 아이템 리스트를 가져옴
        /// 탭을 누르면 아이템이 있어
        /// 아이템 정보를 보여줄때 쓰인다.
        /// </summary>
        /// <param name="TabID"></param>
        /// <returns></returns>
        public List<DBC_ShopGoods> GetShopItemDictByTab(int TabID)
        {
            // A key is created only when a goods row is added under that tab, so a tab in
            // ShopTabList whose goods were all filtered out returns null here.
            if (m_ShopItemDict.ContainsKey(TabID))
            {
                return m_ShopItemDict[TabID];
            }

            return null;
        }

        /// <summary>
        /// Rebuilds only when either collection is empty. On the Client kind it then also pushes
        /// the season-off list into the tag store for tab 107, even if the rebuild returned early.
        /// </summary>
        public void CheckShopItemInfo()
        {
            // 셋팅 정보가 혹시나...
            if (m_ShopTabList == null || m_ShopTabList.Count == 0 || m_ShopItemDict == null || m_ShopItemDict.Count == 0)
            {
                SetShopItemInfo();

                if(RsNetwork.Kind == eRsNetworkKind.Client)
                    RsGlobalLocalDBMgr.Get.ShopTagCheck.SeasonOffItemListByTab(107, GetSeasonShopSetInfoData());
            }
        }

		#region 상점 아이템 정보
		/// <summary>
		/// 최초 게임 시작시 아이템 목록 가져오기!!!!!
		/// </summary>
		public void SetShopItemInfo()
        {
            // Returns before clearing anything, so existing tabs and goods are kept while the user
            // or level data is missing or the level is 0.
            if(RsGlobalUserMgr.Get.MyData == null 
                || RsGlobalUserMgr.Get.MyData.LevelInfo == null 
                || RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel == 0)
            {
                return;
            }

            if (m_ShopTabList == null || m_ShopItemDict == null)
            {
                return;
            }

            // Both collections are emptied before the DB read; if GetAll returns null they stay
            // empty.
            m_ShopTabList.Clear();
            m_ShopItemDict.Clear();

            // DB 에서 전체 데이터를 가져온다.
            List<DBC_ShopInfo> result = DBC_ShopInfo.GetAll();
            if (result == null)
            {
                return;
            }

            for (int i = 0; i < result.Count; i++)
            {
                DBC_ShopInfo rowData = result[i];
                // Only NORMALSHOP rows become tabs, and the Contains check keeps a row from being
                // listed twice.
                if (rowData.ShopType == Type_ShopType.NORMALSHOP)
                {
                    if (!m_ShopTabList.Contains(rowData))
                    {
                        m_ShopTabList.Add(rowData);
                    }

                    // Counts, per tab, how many goods brackets above the user's level have been
                    // taken.
                    int nLimitTabCount = 0;
                    int myLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
                    var goodsDataByTab = RsNetGameData.Get.GetShopGoodsDataByTabID(rowData.TabID);
                    if (goodsDataByTab == null)
                        continue;

                    // Each entry's Key is compared with the user's level. Brackets at or below the
                    // level are always taken, and brackets above it are taken until two have been
                    // counted. The check sits at the top of the loop, so the cut depends on
                    // enumeration order. Example: level 10 with keys 5, 10, 15, 20, 25 in that
                    // order gives 5 and 10, then 15 (count 1) and 20 (count 2), and stops before
                    // 25.
                    foreach (var goodsInfos in goodsDataByTab)
                    {
                        // 레벨 제한: 현재 레벨보다 높은 구간은 2개까지만 노출
						if (nLimitTabCount >= 2)
							break;

	                    // A null bracket is skipped before the level check, so it does not count
	                    // toward the two.
	                    if (goodsInfos.Value == null)
	                    {
	                        continue;
	                    }
						if( goodsInfos.Key > myLevel)
						{
							nLimitTabCount++;
						}
						
						
                        for (int r = 0; r < goodsInfos.Value.Count; r++)
						{
                            DBC_ShopGoods rowGoodsData = goodsInfos.Value[r];

	                            // The tab's list is created on its first goods row, which is why
	                            // empty tabs have no key.
	                            if (!m_ShopItemDict.ContainsKey(rowData.TabID))
	                            {
	                                m_ShopItemDict.Add(rowData.TabID, new List<DBC_ShopGoods>());
	                            }

	                            m_ShopItemDict[rowData.TabID].Add(rowGoodsData);
						}
                    }
                }
            }

            // 아이템을 정렬!!!! 해주어야함.
            foreach (var item in m_ShopItemDict)
            {
                if (item.Value != null)
                {
                    // Orders by ShopSortIndex first and breaks ties with the item's own SortIndex.
                    // If either item's data is missing, the pair compares equal, and List.Sort
                    // does not keep the original order of equal elements.
                    item.Value.Sort(delegate (DBC_ShopGoods left, DBC_ShopGoods right)
                    {
                        // 추가된 기능 (2017.05.23)
                        // ShopGoods 를 SortIndex 를 사용해서 먼저 비교하고
                        // 값이 같을경우 아이템으로 소트 인덱스를 비교함
                        if (left.ShopSortIndex != right.ShopSortIndex)
                            return left.ShopSortIndex.CompareTo(right.ShopSortIndex);

                        DBC_ItemData leftData = DBC_ItemData.GetData(left.ItemId);
                        DBC_ItemData rightData = DBC_ItemData.GetData(right.ItemId);

                        if (leftData == null || rightData == null)
                            return 0;

                        return leftData.SortIndex.CompareTo(rightData.SortIndex);
                    });

                    // Hands each sorted tab list to the tag store that matches the network kind,
                    // so new-item tags are judged against the current goods.
                    if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
                    {
                        Get.ShopTagCheck.SetItemListByTab(item.Key, item.Value);
                    }
                    else
                    {
                        RsGlobalLocalDBMgr.Get.ShopTagCheck.SetItemListByTab(item.Key, item.Value);
                    }
                }
			}

            // Sets the main menu badge from whether any shop tab now carries a new tag.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                CDMainMenu.Get.IsNewShopTab = Get.ShopTagCheck.IsNewTagByShopTab();
            }
            else
            {
                CDMainMenu.Get.IsNewShopTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByShopTab();
            }
        }

        /// <summary>
        /// 레벨업 이벤트 발생시!!!! 탭 갱신
        /// </summary>
        public void SetShopItemInfoByLevelUp()
        {
            // After a rebuild, and only if the main menu shows no new-shop badge yet, tags each
            // tab that holds a limited item unlocking at exactly the current level. Example: at
            // level 5, an item whose LimitCntLevelArray is {1, 5, 10} matches on 5, so its tab is
            // tagged new.
            SetShopItemInfo();

            if (CDMainMenu.Get.IsNewShopTab == false)
            {
                bool IsCheckTab = false;
                int nLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
                foreach (var goodsInfos in m_ShopItemDict)
                {
                    bool IsNewTag = false;
                    // Lists here are never null, because SetShopItemInfo only stores lists it
                    // creates.
                    for (int i = 0; i < goodsInfos.Value.Count; i++)
                    {
                        // The inner foreach's break leaves only that loop; this check then stops
                        // scanning the tab's remaining goods.
                        if (IsNewTag)
                            break;

                        DBC_ShopGoods goodsData = goodsInfos.Value[i];
                        DBC_ItemData itemData = DBC_ItemData.GetData(goodsData.ItemId);
                        if(itemData != null && itemData.IsLimit)
                        {
                            foreach (var limitItemID in itemData.LimitCntLevelArray)
                            {
                                // Entries of 1 are skipped, so reaching level 1 never tags a tab.
                                if (limitItemID == 1) continue;

                                if (nLevel == limitItemID)
                                {
                                    IsNewTag = true;
                                    IsCheckTab = true;
                                    break;
                                }

                            }
                        }
                    }
                    //아이템 해금 시작
                    if(IsNewTag)
                    {
                        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                        {
                            Get.ShopTagCheck.SetTagValue(goodsInfos.Key, true);
                        }
                        else
                        {
                            RsGlobalLocalDBMgr.Get.ShopTagCheck.SetTagValue(goodsInfos.Key, true);
                        }
                    }
                }

                // The main menu badge is recomputed only when at least one tab was tagged in this
                // pass.
                if(IsCheckTab)
                {
                    if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                    {
                        CDMainMenu.Get.IsNewShopTab = Get.ShopTagCheck.IsNewTagByShopTab();
                    }
                    else
                    {
                        CDMainMenu.Get.IsNewShopTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByShopTab();
                    }
                        

                }
            }
        }

        /// <summary>
        /// 첫번째 탭 index 를 반환함
        /// </summary>
        /// <returns></returns>
        public int GetFirstTabID()
        {
            // Returns the first tab in DB order as added by SetShopItemInfo, or 0 when no tabs are
            // loaded.
            if (m_ShopTabList.Count > 0)
            {
                return m_ShopTabList[0].TabID;
            }

            return 0;
        }

        public void GetTagMark()
        {
        }

        /// <summary>
        /// Finds a shop goods row that sells or produces ItemId, looking only at goods whose limit
        /// count allows purchase and whose tab is active in the shop window. An ungrouped item
        /// returns its direct match. Place items in tabs 101/102 match through their farm's items,
        /// and tab 103 matches through crafting rewards. A grouped item otherwise falls back to the
        /// highest-grade goods in its group. A goods row whose item data is missing ends the whole
        /// search with null.
        /// </summary>
        public DBC_ShopGoods IsContainItem(int ItemId)
        {
            // Builds the goods lists on demand when nothing is loaded yet.
            if (m_ShopItemDict.Count <= 0)
            {
                SetShopItemInfo();
            }

            // 아이템을 구매하고 상점 갯수 제한으로 안보일 경우
            // TabID 에 들어가 있지 않을 수도 있음
            // 준비 상점 내에 해당 제품이 있는지 여부 확인!!!

            DBC_ItemData result = DBC_ItemData.GetData(ItemId);

            if (result == null)
                return null;

            // 등급별 지역 보상에 해당하는것을 우선으로 보기 위해
            // 임시...: 정렬
            List<KeyValuePair<int, DBC_ShopGoods>> sortTempGoods = new List<KeyValuePair<int, DBC_ShopGoods>>();

            foreach (var goodsInfos in m_ShopItemDict)
            {
                for (int i = 0; i < goodsInfos.Value.Count; i++)
                {
                    DBC_ShopGoods goodsData = goodsInfos.Value[i];

                    if (!RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(goodsData.ItemId))
                        continue;

                    // 현재 선택된 Tab 만 체크해야됨 2019.01.23
                    // 너무 복잡하게 체크해서 느림.
                    if (!RsUIMode.WindowShop.IsActiveTab(goodsData.TabID))
                        continue;
                    // 지역 아이템인 경우 등급별로
                    // 현재 등급을 가지고 맞는곳에
                    // 아이템을 집어 넣어 줌
                    if (result.ItemGroupId != 0)
                    {
                        // 아이템 데이타는 각 등급별로 존재함
                        // 아이템 그룹이 같은지 체크해서
                        // 그룹별로 비교해서 적합한놈찾기
                        DBC_ItemData item = DBC_ItemData.GetData(goodsData.ItemId);
                        if (item == null)
                            return null;

                        if (result.ItemGroupId == item.ItemGroupId)
                        {
                            // 아이템 정렬...
                            sortTempGoods.Add(new KeyValuePair<int, DBC_ShopGoods>(item.Grade, goodsData));
                        }
                    }

                    // Direct ID matches return only for ungrouped items; a grouped item is
                    // resolved through sortTempGoods unless a place or craft branch returns first.
                    if (ItemId == goodsData.ItemId && result.ItemGroupId == 0)
                    {
                         return goodsData;
                    }

                    if (goodsData.TabID == 101 || goodsData.TabID == 102)
                    {
                        // 땅이름 + 제품 아이디가 아닌
                        // 해당 땅에 해당하는것을 모두 찾아줌

                        DBC_ItemData placeItemData = DBC_ItemData.GetData(goodsData.ItemId);
                        if (placeItemData == null)
                            return null;

                        if (placeItemData.ItemType == Ref_ItemType.PLACEITEM && placeItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                        {
                            // FarmId = 0 인경우..일반땅
                            if (placeItemData.FarmId == 0)
                            {
                                List<DBC_FarmData> farmData = DBC_FarmData.GetAll();

                                for (int r = 0; r < farmData.Count; r++)
                                {
                                    DBC_FarmData farmRowData = farmData[r];

                                    if (goodsData.ItemId == farmRowData.ItemId)
                                    {
                                        foreach (var itemId in farmRowData.GetItemIdArray)
                                        {
                                            if (ItemId == itemId)
                                            {
                                                return goodsData;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // 일반 땅이 아닌 해금 땅을 사용하기 위해서
                                DBC_FarmData Farmresult = DBC_FarmData.GetData(placeItemData.FarmId);

                                if (Farmresult != null)
                                {
                                    foreach (var itemId in Farmresult.GetItemIdArray)
                                    {

                                        if (ItemId == itemId)
                                        {
                                            return goodsData;
                                        }
                                    }

                                    if (ItemId == Farmresult.ItemId)
                                    {
                                        return goodsData;
                                    }

                                    foreach (var RareItemId in Farmresult.RareItemIdArray)
                                    {
                                        if (ItemId == RareItemId)
                                        {
                                            return goodsData;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // 2019.01.24 공예품 아이템 추가
                    else if(goodsData.TabID == 103)
                    {
                        DBC_ItemData CraftItemData = DBC_ItemData.GetData(goodsData.ItemId);
                        if (CraftItemData == null)
                        {
                            return null;
                        }
                        // Any non-null reward lookup for ItemId in this item's group counts as a
                        // match.
                        if (RsNetGameData.Get.InContainItemInCraftingReward(ItemId, CraftItemData.ItemGroupId) != null)
                        {
                            return goodsData;
                        }
                    }
                }
            }

            if (sortTempGoods.Count > 0)
            {
                // Sorting by grade ascending and taking the last entry picks the highest grade.
                // Example: grades 1, 3 and 2 sort to 1, 2, 3, so the grade 3 goods is returned.
                // Among equal grades the choice is not fixed, because the sort is unstable.
                sortTempGoods.Sort(delegate (KeyValuePair<int, DBC_ShopGoods> left, KeyValuePair<int, DBC_ShopGoods> right)
                {
                    return left.Key.CompareTo(right.Key);
                });

                return sortTempGoods[sortTempGoods.Count - 1].Value;
            }

            return null;
        }

        /// <summary>
        /// 상점 Open 조건을 체크 합니다.
        /// </summary>
        /// <param name="openDataIDs">Open condition ids.</param>
        /// <param name="openValues">Open condition values.</param>
        private bool IsCheckOpenConditionByShop(int[] openDataIDs, int[] openValues)
        {
            // Pairs condition IDs with values by index and stops at the shorter array; all pairs
            // must pass. Only USERLEVEL is checked, and it fails when level + 1 < value. Example:
            // at level 9 a value of 10 passes and 11 fails. Unknown IDs and other open types pass.
            bool isRet = true;

            int value = 0;
            for (int i = 0; i < openDataIDs.Length; ++i)
            {
                if (i >= openValues.Length)
                    break;

                bool checkCondition = true;
                value = openValues[i];

                DBC_OpenData shopOpenData = DBC_OpenData.GetData(openDataIDs[i]);
                if (shopOpenData != null)
                {
                    switch (shopOpenData.OpenType)
                    {
                        // 유저 Level 
                        case Ref_OpenType.USERLEVEL:
                            if (RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel + 1 < value)
                                checkCondition = false;

                            break;
                        default:
                            break;
                    }
                }

                if (!checkCondition)
                    isRet = false;
            }

            return isRet;
        }

		#endregion

		#region 상점 탭 설정

		// 상점 탭 정보.
        // ※ 탭 정보를 바꾸면 안됨
		private List<DBC_ShopInfo> m_ShopTabList = new List<DBC_ShopInfo>();

        // 할인 정보 Dictionary - Key : ItemId
        private Dictionary<int, int> m_DisCountInfos = new Dictionary<int, int>();

		// 소팅되어 있는 상점 정보.
		// key = TabID
		private SortedDictionary<int, List<DBC_ShopGoods>> m_ShopItemDict = new SortedDictionary<int, List<DBC_ShopGoods>>();

		/// <summary>
		/// Each flag is exposed twice below: as the PropertyBool object itself and as a bool
		/// wrapper that reads and writes it. Being readonly keeps the object the same for anything
		/// holding it.
		/// </summary>
		private readonly PropertyBool _privateIsNewGoldTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewHeartTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewCashTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewTreeTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewLiveStockTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewCraftTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewSetTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewDyeTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewPotionTabProperty = new PropertyBool();
		private readonly PropertyBool _privateIsNewSeasonOffTabProperty = new PropertyBool();

		public PropertyBool IsNewGoldTabProperty
		{
			get { return _privateIsNewGoldTabProperty; }
		}

		public bool IsNewGoldTab
		{
			get { return IsNewGoldTabProperty.GetValue(); }
			set { IsNewGoldTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewHeartTabProperty
		{
			get { return _privateIsNewHeartTabProperty; }
		}

		public bool IsNewHeartTab
		{
			get { return IsNewHeartTabProperty.GetValue(); }
			set { IsNewHeartTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewCashTabProperty
		{
			get { return _privateIsNewCashTabProperty; }
		}

		public bool IsNewCashTab
		{
			get { return IsNewCashTabProperty.GetValue(); }
			set { IsNewCashTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewTreeTabProperty
		{
			get { return _privateIsNewTreeTabProperty; }
		}

		public bool IsNewTreeTab
		{
			get { return IsNewTreeTabProperty.GetValue(); }
			set { IsNewTreeTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewLiveStockTabProperty
		{
			get { return _privateIsNewLiveStockTabProperty; }
		}

		public bool IsNewLiveStockTab
		{
			get { return IsNewLiveStockTabProperty.GetValue(); }
			set { IsNewLiveStockTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewCraftTabProperty
		{
			get { return _privateIsNewCraftTabProperty; }
		}

		public bool IsNewCraftTab
		{
			get { return IsNewCraftTabProperty.GetValue(); }
			set { IsNewCraftTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewSetTabProperty
		{
			get { return _privateIsNewSetTabProperty; }
		}

		public bool IsNewSetTab
		{
			get { return IsNewSetTabProperty.GetValue(); }
			set { IsNewSetTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewDyeTabProperty
		{
			get { return _privateIsNewDyeTabProperty; }
		}

		public bool IsNewDyeTab
		{
			get { return IsNewDyeTabProperty.GetValue(); }
			set { IsNewDyeTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewPotionTabProperty
		{
			get { return _privateIsNewPotionTabProperty; }
		}

		public bool IsNewPotionTab
		{
			get { return IsNewPotionTabProperty.GetValue(); }
			set { IsNewPotionTabProperty.SetValue(value); }
		}

		public PropertyBool IsNewSeasonOffTabProperty
		{
			get { return _privateIsNewSeasonOffTabProperty; }
		}

		public bool IsNewSeasonOffTab
		{
			get { return IsNewSeasonOffTabProperty.GetValue(); }
			set { IsNewSeasonOffTabProperty.SetValue(value); }
		}

		/// <summary>
		/// 상점 탭 세팅
		/// </summary>
		public void SetShopTagTab()
		{
            // On Valrinor the tag state lives in this object's ShopTagCheck; on other kinds it
            // lives in the local DB manager.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                // Reloads all ten tab flags from the stored tag state; each tab type cast to int
                // is the key that the tag store uses.
                IsNewGoldTab            = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.GOLD);
                IsNewHeartTab           = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.HEART);
                IsNewCashTab            = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.CASH);
                IsNewTreeTab            = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.TREE);
                IsNewLiveStockTab       = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.LIVESTOCK);
                IsNewCraftTab           = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.CRAFT);
                IsNewSetTab             = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.SET);
                IsNewDyeTab             = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.DYE);
                IsNewPotionTab          = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.POTION);
                IsNewSeasonOffTab       = Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.SEASONOFF);
            }
            else
            {
                IsNewGoldTab            = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.GOLD);
                IsNewHeartTab           = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.HEART);
                IsNewCashTab            = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.CASH);
                IsNewTreeTab            = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.TREE);
                IsNewLiveStockTab       = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.LIVESTOCK);
                IsNewCraftTab           = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.CRAFT);
                IsNewSetTab             = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.SET);
                IsNewDyeTab             = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.DYE);
                IsNewPotionTab          = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.POTION);
                IsNewSeasonOffTab       = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)Type_ShopTapType.SEASONOFF);
            }
		}

		/// <summary>
		/// 상점 NEW 태그 on/off 관리
		/// </summary>
		/// <param name="ShopTagType">Shop tag type.</param>
		public void ChangeShopNewTagTab(Type_ShopTapType ShopTagType, bool IsNew = false)
		{
            // The stored tag is written before the matching flag. A tab type with no case below
            // still updates the store but changes no flag. Because IsNew defaults to false,
            // passing only the tab type clears its tag.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                Get.ShopTagCheck.SetTagValue((int)ShopTagType, IsNew);
            }
            else
            {
                RsGlobalLocalDBMgr.Get.ShopTagCheck.SetTagValue((int)ShopTagType, IsNew);
            }
			switch (ShopTagType)
			{
				case Type_ShopTapType.GOLD:
					this.IsNewGoldTab = IsNew;
					break;
				case Type_ShopTapType.HEART:
					this.IsNewHeartTab = IsNew;
					break;
				case Type_ShopTapType.CASH:
					this.IsNewCashTab = IsNew;
					break;
				case Type_ShopTapType.TREE:
					this.IsNewTreeTab = IsNew;
					break;
				case Type_ShopTapType.LIVESTOCK:
					this.IsNewLiveStockTab = IsNew;
					break;
				case Type_ShopTapType.CRAFT:
					this.IsNewCraftTab = IsNew;
					break;
				case Type_ShopTapType.SET:
					this.IsNewSetTab = IsNew;
					break;
				case Type_ShopTapType.DYE:
					this.IsNewDyeTab = IsNew;
					break;
				case Type_ShopTapType.POTION:
					this.IsNewPotionTab = IsNew;
					break;
				case Type_ShopTapType.SEASONOFF:
					this.IsNewSeasonOffTab = IsNew;
					break;
			}
		}

        /// <summary>
        /// Created lazily on first read. Assigning null makes the next read create a fresh, empty
        /// instance.
        /// </summary>
        public ShopTagCheckEtcInfo ShopTagCheck
        {
            get
            {
                if (m_ShopTagCheckInfo == null)
                    m_ShopTagCheckInfo = new ShopTagCheckEtcInfo();
                return m_ShopTagCheckInfo;
            }
            set
            {
                m_ShopTagCheckInfo = value;
            }
        }
		
        private ShopTagCheckEtcInfo m_ShopTagCheckInfo;
        #endregion

        /// <summary>
        /// Backing field for Get; stays null until the first access.
        /// </summary>
        private static CDShop m_instance = null;
	}
}
