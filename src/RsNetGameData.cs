/*
 * Turns the static game tables read through the DBC_* GetAll and GetData calls into cached
 * lookups. The caches cover shops, crafting recipes, fields and zones, farms, decoration scoring,
 * user levels, friend and NPC scripts, achievement steps and animation transitions. The Get
 * property creates one shared instance on first use and runs InitGameData once to fill every
 * cache; Clear drops that instance so the next Get rebuilds it from the tables. Several caches
 * keep only rows that pass RsUtil.IsDBCShow, and crafting entries are also filtered by their date
 * window, both at load and again when GetCraftList calls CheckCraftingPeriod. Many getters hand
 * out the cached collections themselves, so callers share them with this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsNetGameData
{
	/// <summary>
	/// Filled on first read of UserPreset with preset row 1 and kept for the life of the instance.
	/// </summary>
	protected DBC_UserPreset mUserPreset;
	
    //---------------------------------------------------------
    private Dictionary<Ref_ItemType, List<DBC_ItemData>> RequestSelectItemDict = null;

    /// <summary>
    /// MarketId of the last row of the market expand table, in the order GetAll returns the rows.
    /// </summary>
    public int MarketExpandMaxId; //declare(2016.09.05)

    /// <summary>
    /// MaxCnt of the last inventory expand row; DressRoomSlotMaxCount below is taken the same way
    /// from the dressroom table.
    /// </summary>
    public int InventorySlotMaxCount         = 0;
    public int DressRoomSlotMaxCount         = 0;
    /// <summary>
    /// Row counts of the expand tables, used as an exclusive bound on 0-based expand ids; the two
    /// LastID fields hold the id of the last row instead and are used as an inclusive bound.
    /// </summary>
    private int InventoryExpandData_MaxCount    = 0;
    private int DressRoomExpandData_MaxCount    = 0;
    private int PetHouseExpandData_LastID    = 0;
    private int AvatarExpandData_LastID      = 0;

    /// <summary>
    /// Item group id -&gt; grade -&gt; item id; only the first table row for each group and grade
    /// pair is kept.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> m_GroupItemDataDict = new Dictionary<int, Dictionary<int, int>>();
    /// <summary>
    /// LsgId -&gt; visible limit-share rows of that group, in table order.
    /// </summary>
    private Dictionary<int, List<DBC_LimitShareGroup>> m_LimitShareGroupData = new Dictionary<int, List<DBC_LimitShareGroup>>();
    private List<DBC_InviteReward> dbcAllInviteReward = new List<DBC_InviteReward>();

    /// <summary>
    /// Normal-shop tab id -&gt; cash-goods open key -&gt; goods. SortedDictionary keeps the open
    /// keys ascending, and key 0 collects goods whose item has no CashGoods open data.
    /// </summary>
    private Dictionary<int, SortedDictionary<int, List<DBC_ShopGoods>>> m_ShopItemDataDict = new Dictionary<int, SortedDictionary<int, List<DBC_ShopGoods>>>();
    /// <summary>
    /// Money-shop tab id -&gt; visible goods, in table order.
    /// </summary>
    private Dictionary<int, List<DBC_ShopGoods>> m_CashShopGoodsDataDict = new Dictionary<int, List<DBC_ShopGoods>>();
    /// <summary>
    /// Visible NPC-shop goods; m_RoomShopGoodsDataList below holds room-shop goods whose field row
    /// is visible.
    /// </summary>
    private List<DBC_ShopGoods> m_DayShopGoodsDataList = new List<DBC_ShopGoods>();
    private List<DBC_ShopGoods> m_RoomShopGoodsDataList = new List<DBC_ShopGoods>();

    /// <summary>
    /// Visible shop set infos; m_ShopSetItemDict maps the id of each visible set to its items,
    /// ordered by ShopSetItemIndex.
    /// </summary>
    private List<DBC_ShopSetInfo> m_ShopSetInfoList = new List<DBC_ShopSetInfo>();
    private Dictionary<int, SortedDictionary<int, DBC_ShopSetItem>> m_ShopSetItemDict = new Dictionary<int, SortedDictionary<int, DBC_ShopSetItem>>();

    /// <summary>
    /// Visible season set infos grouped by set item type, each list sorted by SortIndex;
    /// m_SeasonOffItemDict maps each season set id to its visible items, ordered by SortIndex.
    /// </summary>
    private Dictionary<Type_SetItemType, List<DBC_SeasonShopSetInfo>> m_SeasonOffInfoDict = new Dictionary<Type_SetItemType, List<DBC_SeasonShopSetInfo>>();
    private Dictionary<int, SortedDictionary<int, DBC_SeasonShopSetItem>> m_SeasonOffItemDict = new Dictionary<int, SortedDictionary<int, DBC_SeasonShopSetItem>>();

    /// <summary>
    /// Minigame rows with IsShow set, keyed and ordered by SortIndex.
    /// </summary>
    private SortedDictionary<int, DBC_MinigameData> m_MinigameDataDict = new SortedDictionary<int, DBC_MinigameData>();
    /// <summary>
    /// Ingredient item id -&gt; ids of the shortcut crafts that require it. Key and value are both
    /// the craft id, so the inner dictionary works as a set.
    /// </summary>
    private SortedDictionary<int, Dictionary<int, int>> m_CraftMakeDict = new SortedDictionary<int, Dictionary<int, int>>();
    /// <summary>
    /// Craft type -&gt; craft id -&gt; visible, in-date crafts, split by ShowItemInfoShotcut:
    /// shortcut crafts go here and the others go into m_NotShotcutCraftListDict.
    /// </summary>
    private SortedDictionary<Ref_CraftType, Dictionary<int, DBC_CraftingData>> m_CraftListDict = new SortedDictionary<Ref_CraftType, Dictionary<int, DBC_CraftingData>>();
    private SortedDictionary<Ref_CraftType, Dictionary<int, DBC_CraftingData>> m_NotShotcutCraftListDict = new SortedDictionary<Ref_CraftType, Dictionary<int, DBC_CraftingData>>();

    /// <summary>
    /// Visible items with IsTrade set, in table order.
    /// </summary>
    private List<DBC_ItemData> ProductItemDataList = new List<DBC_ItemData>();
        
    //---------- Field info
    private List<DBC_FieldList> m_DefaultFieldList = new List<DBC_FieldList>();
    private Dictionary<int, Dictionary<int, DBC_ZoneList>> mFieldIDToZones = new Dictionary<int, Dictionary<int, DBC_ZoneList>>();      // field id -> zones
    /// <summary>
    /// Field id -&gt; zones whose BuyPriceTypeArray contains DEFAULT; GetDefaultZoneList reads it
    /// back as a list per field.
    /// </summary>
    private RsMDictionary<int, DBC_ZoneList> m_DefaultZoneList = new RsMDictionary<int, DBC_ZoneList>();

    /// <summary>
    /// The inner key is ZoneGroupId; when two zones of a field share a group, the later row
    /// overwrites the earlier one.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> mFieldOfZoneIDs = new Dictionary<int, Dictionary<int, int>>();      // field id -> zone id of field by zone group id, before this, we had neighborFieldList

    /// <summary>
    /// Field rows whose FieldType is Room, in table order.
    /// </summary>
    private List<DBC_FieldList> m_RoomList = new List<DBC_FieldList>();
    //---------- Field info

    //---------- Farm && Deco Info -----------------
    private Dictionary<int, List<DBC_FarmData>> ItemID_To_FarmData = new Dictionary<int, List<DBC_FarmData>>();
    /// <summary>
    /// Holds only COLLECTTYPE farm rows, grouped by GatherFarmType in table order and not sorted
    /// afterwards.
    /// </summary>
    private Dictionary<Type_GatherFarmType, List<DBC_FarmData>> GatherFarmType_To_FarmData = new Dictionary<Type_GatherFarmType, List<DBC_FarmData>>();

    /// <summary>
    /// Penalty rows sorted by EmptyTileRate; bonus rows sorted by MinDeco. Both are rebuilt as new
    /// lists by InitDecoData.
    /// </summary>
    private List<DBC_DecoPenalty> SortedDecoPenalty = new List<DBC_DecoPenalty>();
    private List<DBC_DecoBonus> SortedDecoBonus = new List<DBC_DecoBonus>();
    //---------- Farm && Deco Info -----------------

    //----------- GrowthFactory Info ----------->
    private SortedDictionary<int, int> GFTable = new SortedDictionary<int, int>();  // Level , SumExp
    /// <summary>
    /// Largest GFExp seen in the GF table.
    /// </summary>
    public int GF_MAX_EXP;
    //<----------- GrowthFactory Info -----------
    
    //----------- LevelTable Info ----------->
    private List<DBC_LevelTable> mSortedLevelTable = null;
    //<----------- LevelTable Info -----------
    	
	//-----------------------------------------
	private Dictionary<Type_FriendScriptType, List<DBC_FriendScript>> FriendScriptDic = new Dictionary<Type_FriendScriptType, List<DBC_FriendScript>> ();

	/// <summary>
	/// Empty; the tables are loaded by InitGameData, which the Get property calls right after
	/// construction.
	/// </summary>
	public RsNetGameData ()
	{

	}

    /// <summary>
    /// True from the moment Get stores the new instance, which is before InitGameData runs, until
    /// Clear is called.
    /// </summary>
    public static bool IsInstancing
    {
        get { return _instance == null ? false : true; }
    }


	private static RsNetGameData _instance = null;

	/// <summary>
	/// Stores the instance before calling InitGameData, so any code reached during initialisation
	/// that reads Get gets this same instance back instead of starting a second build.
	/// </summary>
	public static RsNetGameData Get 
	{
		get { 

			if( _instance == null )
			{
				_instance = new RsNetGameData();
                _instance.InitGameData();
			}
			return _instance;
		}
	}

    /// <summary>
    /// Only drops the shared reference. Collections already handed out keep their data, and the
    /// next Get builds a fresh instance from the tables.
    /// </summary>
    public static void Clear()
    {
        _instance = null;
    }

    public void Init()
    {
    }

    /// <summary>
    /// Runs once per instance from Get. Some fill methods append without clearing first (the room
    /// shop list, friend scripts, achievement steps), so calling it again on the same instance
    /// would add those rows twice. InitLevelTable only loads while its list is still null.
    /// </summary>
    public void InitGameData()
    {
        SetMiniGameData();
        SetCraftingData();

        SetInventoryExtendData();
        SetMarketExpandData();     //declare(2016.09.05)
        
        SetProductItemDataList();
        SetShopItemData();
        SetRequestSelectItemList();      

        SetGroupItemData();
        SetLimitShareGroupData();
        SetInviteRewardData();


        InitFieldData();
        InitFarmData();
        InitDecoData();
        InitGFTable();

        InitLevelTable();

		InitFriendScriptData();

        InitGoogleAchievement();
        InitAnimChangeList();

    }

	/// <summary>
	/// GetData(1, true) runs only on the first read; later reads return the stored row.
	/// </summary>
	public DBC_UserPreset UserPreset
	{
	    get
	    {
	        if (mUserPreset == null)
	        {
	            mUserPreset = DBC_UserPreset.GetData(1, true);
	        }
	        return mUserPreset;
	    }    
	}

    /// <summary>
    /// Rows are not filtered by visibility here; that filter is applied at lookup time in
    /// GetNextGradeItemID. A second row with the same group and grade is ignored, so the first row
    /// wins.
    /// </summary>
    private void SetGroupItemData()
    {
        List<DBC_GroupItemData> ItemDatas = DBC_GroupItemData.GetAll();
        for (int i = 0; i < ItemDatas.Count; i++)
        {
            DBC_GroupItemData ItemData = ItemDatas[i];
            if (!m_GroupItemDataDict.ContainsKey(ItemData.ItemGroupId))
            {
                m_GroupItemDataDict.Add(ItemData.ItemGroupId, new Dictionary<int, int>());
            }
            if (!m_GroupItemDataDict[ItemData.ItemGroupId].ContainsKey(ItemData.Grade))
            {
                m_GroupItemDataDict[ItemData.ItemGroupId].Add(ItemData.Grade, ItemData.ItemId);
            }
        }
    }

	/// <summary>
	/// Looks up the given grade directly, with three results. It returns -1 for an unknown group
	/// and 0 when the group has no row for that grade or the item exists but fails
	/// RsUtil.IsDBCShow. Otherwise it returns the item id, which also happens when the item row is
	/// missing. For example, with group 5 mapping grade 1 to 100 and grade 2 to 101, the call (5,
	/// 2) gives 101 if that item is visible, (5, 3) gives 0 and (6, 1) gives -1.
	/// </summary>
	public int GetNextGradeItemID(int ItemGroupID, int ItemGrade)
	{
		if (!m_GroupItemDataDict.ContainsKey(ItemGroupID))
		{
			return -1;
		}
		if (!m_GroupItemDataDict[ItemGroupID].ContainsKey(ItemGrade))
		{
			return 0;
		}

		DBC_ItemData data = DBC_ItemData.GetData(m_GroupItemDataDict[ItemGroupID][ItemGrade], false);
        if (data != null)
            return RsUtil.IsDBCShow(data.IsShow, data.IsTestData) ? m_GroupItemDataDict[ItemGroupID][ItemGrade] : 0;
        return m_GroupItemDataDict[ItemGroupID][ItemGrade];
    }

    /// <summary>
    /// Hidden rows are dropped before grouping, so a group whose rows are all hidden has no key and
    /// GetLimitShareDatas returns null for it.
    /// </summary>
    private void SetLimitShareGroupData()
    {

        m_LimitShareGroupData.Clear();
        var arrGroup = DBC_LimitShareGroup.GetAll();
        if (arrGroup != null)
        {
            for (int n = 0; n < arrGroup.Count; n++)
            {
                var Data = arrGroup[n];
                if (RsUtil.IsDBCShow(Data.IsShow, Data.IsTestData) == false)
                    continue;

                if (!m_LimitShareGroupData.ContainsKey(Data.LsgId))
                {
                    m_LimitShareGroupData.Add(Data.LsgId, new List<DBC_LimitShareGroup>());
                }
                m_LimitShareGroupData[Data.LsgId].Add(Data);
            }
        }
    }

    /// <summary>
    /// Returns the cached list itself, so callers must not change it.
    /// </summary>
    public List<DBC_LimitShareGroup> GetLimitShareDatas(int LsgId)
    {
        if (m_LimitShareGroupData != null && m_LimitShareGroupData.ContainsKey(LsgId))
            return m_LimitShareGroupData[LsgId];

        return null;
    }

    /// <summary>
    /// Linear scan of the group; the first row whose LsgItemId matches wins.
    /// </summary>
    public DBC_LimitShareGroup GetLimitShareGroupData(int LsgId, int ItemId)
    {
        if (m_LimitShareGroupData != null && m_LimitShareGroupData.ContainsKey(LsgId) == true)
        {
            List<DBC_LimitShareGroup> ItemDatas = m_LimitShareGroupData[LsgId];
            for (int i = 0; i < ItemDatas.Count; i++)
            {
                DBC_LimitShareGroup ItemData = ItemDatas[i];
                if (ItemData.LsgItemId == ItemId)
                {
                    return ItemData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Falls back to a limit of 1 when the group or the item within it has no visible row.
    /// </summary>
    public int GetLimitShareGroupCount(int LsgId, int ItemId)
    {
        var lsgData = GetLimitShareGroupData(LsgId, ItemId);
        if (lsgData != null)
        {
            return lsgData.LsgLimitCnt;
        }
        return 1;
    }
    //NetKit Client추가 2014.07.16
	public void SetInviteRewardData()
	{
        dbcAllInviteReward = DBC_InviteReward.GetAll();
	}
    public List<DBC_InviteReward> GetInviteRewardData()
    {
        return dbcAllInviteReward;
    }

    /// <summary>
    /// Returns the first tier whose InviteCnt is above the current count, so the table order must
    /// be ascending by InviteCnt. With tiers at 5, 10 and 20, a count of 7 gives the 10 tier and 25
    /// gives the 20 tier through the fallback below. The table must have at least one row.
    /// </summary>
    public DBC_InviteReward GetNextInviteData(int CurrentCount)
    {
        for (int i = 0; i < dbcAllInviteReward.Count; ++i)
        {
            var invite = dbcAllInviteReward[i];
            if (CurrentCount < invite.InviteCnt)
            {
                return invite;
            }
        }
        // Past every threshold, the last tier is returned.
        return dbcAllInviteReward[dbcAllInviteReward.Count - 1];
    }

    //NetKit Client 추가 2014.07.16
    private void SetShopItemData()
    {
        // m_RoomShopGoodsDataList is not cleared here, unlike the other shop caches.
        m_ShopItemDataDict.Clear();
        m_DayShopGoodsDataList.Clear();
        m_CashShopGoodsDataDict.Clear();

        m_ShopSetItemDict.Clear();
        m_SeasonOffItemDict.Clear();
        
        List<DBC_ShopGoods> ShopGoodDatas = DBC_ShopGoods.GetAll();
         for (int i = 0; i < ShopGoodDatas.Count; i++)
         {
             DBC_ShopGoods ShopGoodData = ShopGoodDatas[i];
             // Each goods row is routed by ShopType; types other than the four handled here are
             // ignored.
             if( ShopGoodData.ShopType == Type_ShopType.NORMALSHOP )
             {
                 // The tab entry is created before the item is checked, so a tab whose items are
                 // all hidden still appears as an empty dictionary.
                 if (!m_ShopItemDataDict.ContainsKey(ShopGoodData.TabID))
                 {
                     m_ShopItemDataDict.Add(ShopGoodData.TabID, new SortedDictionary<int, List<DBC_ShopGoods>>());
                 }
                 DBC_ItemData dbcItemData = DBC_ItemData.GetData(ShopGoodData.ItemId);
                 if (dbcItemData != null && RsUtil.IsDBCShow(dbcItemData.IsShow, dbcItemData.IsTestData))
                 {
                     // The open key is the OpenValueArray entry at the same index as the first
                     // CashGoods entry in OpenDataIdArray. For example, if the CashGoods id sits
                     // at index 1, the key is OpenValueArray[1]; the two arrays are read in
                     // parallel.
                     var openkey = 0;
                     for (int n = 0; n < dbcItemData.OpenDataIdArray.Length; n++)
                     {
                         var openData = dbcItemData.OpenDataIdArray[n];
                         if (openData == (int)Ref_OpenData.CashGoods)
                         {
                             openkey = dbcItemData.OpenValueArray[n];
                             break;
                         }
                     }
                     //keyValue가 다른것들은 보완 데이터 FarmID로 보완해주자
                     if (openkey == 0)
                     {
                         //아이템 자체의 keyValue보완
                         var dbcFarmData = DBC_FarmData.GetData(dbcItemData.FarmId);
                         // Fallback used only when the item itself gives no key: the same parallel
                         // search runs on the farm row named by the item's FarmId, and the key
                         // stays 0 if that also finds nothing.
                         if (dbcFarmData != null)
                         {

                             for (int n = 0; n < dbcFarmData.OpenDataIdArray.Length; n++)
                             {
                                 var openData = dbcFarmData.OpenDataIdArray[n];
                                 if (openData == (int)Ref_OpenData.CashGoods)
                                 {
                                     openkey = dbcFarmData.OpenValueArray[n];
                                     break;
                                 }
                             }
                         }
                     }

                     if (!m_ShopItemDataDict[ShopGoodData.TabID].ContainsKey(openkey))
                     {
                         m_ShopItemDataDict[ShopGoodData.TabID].Add(openkey, new List<DBC_ShopGoods>());
                     }
                     m_ShopItemDataDict[ShopGoodData.TabID][openkey].Add(ShopGoodData);
                 }
             }
             else if (ShopGoodData.ShopType == Type_ShopType.NPCSHOP)
             {
                 DBC_ItemData dbcItemData = DBC_ItemData.GetData(ShopGoodData.ItemId);
                 
                 if (dbcItemData != null && RsUtil.IsDBCShow(dbcItemData.IsShow, dbcItemData.IsTestData))
                 {
                     m_DayShopGoodsDataList.Add(ShopGoodData);
                 }
             }
             else if (ShopGoodData.ShopType == Type_ShopType.ROOMSHOP)
             {
                 // For room-shop goods, ItemId is looked up as a field id in DBC_FieldList, and
                 // visibility is checked on that field row.
                 DBC_FieldList dbcFeild = DBC_FieldList.GetData(ShopGoodData.ItemId);
                 if (dbcFeild != null && RsUtil.IsDBCShow(dbcFeild.isShow, dbcFeild.IsTestData))
                 {
                     m_RoomShopGoodsDataList.Add(ShopGoodData);
                 }
             }
             else if (ShopGoodData.ShopType == Type_ShopType.MONEYSHOP)
             {
                 DBC_ItemData dbcItemData = DBC_ItemData.GetData(ShopGoodData.ItemId);
                 if (dbcItemData != null && RsUtil.IsDBCShow(dbcItemData.IsShow, dbcItemData.IsTestData))
                 {
                     if (!m_CashShopGoodsDataDict.ContainsKey(ShopGoodData.TabID))
                     {
                         m_CashShopGoodsDataDict.Add(ShopGoodData.TabID, new List<DBC_ShopGoods>());
                     }
                     m_CashShopGoodsDataDict[ShopGoodData.TabID].Add(ShopGoodData);

                 }
             }
         }
         
         // The per-tab tag lists are pushed to the local DB only for network kinds other than
         // Valrinor.
         if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
         {
         }
         else
         {
             // Each money-shop tab's list is passed to the local DB tag check.
             foreach (var pair in m_CashShopGoodsDataDict)
             {
                 RsGlobalLocalDBMgr.Get.ShopTagCheck.SetItemListByTab(pair.Key, pair.Value);
             }
         }
         
        var listShopSetInfo = DBC_ShopSetInfo.GetAll();
        var listShopSetItem = DBC_ShopSetItem.GetAll();
        for(int n = 0; n < listShopSetInfo.Count; ++n)
        {
            var serverShopSetInfo = listShopSetInfo[n];
            if (RsUtil.IsDBCShow(serverShopSetInfo.IsShow, serverShopSetInfo.IsTestData))
            {
                // The Contains check keeps a set info from being listed twice, since this list is
                // not cleared at the start of the method.
                if (!m_ShopSetInfoList.Contains(serverShopSetInfo))
                {
                    m_ShopSetInfoList.Add(serverShopSetInfo);
                }
                if (!m_ShopSetItemDict.ContainsKey(serverShopSetInfo.ShopSetId))
                {
                    m_ShopSetItemDict.Add(serverShopSetInfo.ShopSetId, new SortedDictionary<int, DBC_ShopSetItem>());
                }
            }
        }

        for(int n = 0; n < listShopSetItem.Count; ++n)
        {
            DBC_ShopSetItem serverShopSetItem = listShopSetItem[n];
            // Items of hidden or unknown sets are dropped because no entry exists for their set
            // id.
            if (m_ShopSetItemDict.ContainsKey(serverShopSetItem.ShopSetId))
            {
                // SortedDictionary.Add throws ArgumentException if two items of one set share a
                // ShopSetItemIndex.
                m_ShopSetItemDict[serverShopSetItem.ShopSetId].Add(serverShopSetItem.ShopSetItemIndex, serverShopSetItem);
            }
        }



        var listSeasonInfo = DBC_SeasonShopSetInfo.GetAll();
		var listSeasonItem = DBC_SeasonShopSetItem.GetAll();
		for(int n = 0; n < listSeasonInfo.Count; ++n)
        {
            var serverSeasonShopSetInfo = listSeasonInfo[n];
            // An item dictionary is created for every season set id, hidden ones included, so
            // GetSeasonShopItemById returns an empty list rather than null for a hidden set.
            if (!m_SeasonOffItemDict.ContainsKey(serverSeasonShopSetInfo.SeasonSetId))
            {
                m_SeasonOffItemDict.Add(serverSeasonShopSetInfo.SeasonSetId, new SortedDictionary<int, DBC_SeasonShopSetItem>());
            }
            if (RsUtil.IsDBCShow(serverSeasonShopSetInfo.IsShow, serverSeasonShopSetInfo.IsTestData))
            {
                if (!m_SeasonOffInfoDict.ContainsKey(serverSeasonShopSetInfo.SetItemType))
                {
                    m_SeasonOffInfoDict.Add(serverSeasonShopSetInfo.SetItemType, new List<DBC_SeasonShopSetInfo>());
                }
                if (!m_SeasonOffInfoDict[serverSeasonShopSetInfo.SetItemType].Contains(serverSeasonShopSetInfo))
                {
                    m_SeasonOffInfoDict[serverSeasonShopSetInfo.SetItemType].Add(serverSeasonShopSetInfo);
                }
            }
        }

        // Each type's list is ordered by SortIndex once here, so readers get it already sorted.
        foreach (var pair in m_SeasonOffInfoDict)
        {
            pair.Value.Sort(delegate (DBC_SeasonShopSetInfo left, DBC_SeasonShopSetInfo right)
            {
                return left.SortIndex.CompareTo(right.SortIndex);
            });
        }

        for (int n = 0; n < listSeasonItem.Count; ++n)
        {
            DBC_SeasonShopSetItem serverSeasonShopSetItem = listSeasonItem[n];
            // Season items need both a known set id and their own visibility; the key is
            // SortIndex, so a duplicate SortIndex within one set throws ArgumentException.
            if (m_SeasonOffItemDict.ContainsKey(serverSeasonShopSetItem.SeasonSetId) && RsUtil.IsDBCShow(serverSeasonShopSetItem.IsShow, serverSeasonShopSetItem.IsTestData))
            {
                m_SeasonOffItemDict[serverSeasonShopSetItem.SeasonSetId].Add(serverSeasonShopSetItem.SortIndex, serverSeasonShopSetItem);
            }
        }
    }

    public List<DBC_ShopSetInfo> GetShopSetInfoList()
    {
        return m_ShopSetInfoList;
    }

    /// <summary>
    /// Searches the full table rather than m_ShopSetInfoList, so hidden sets also resolve; the null
    /// check on the cached list only gates the search. It returns 0 when no set has that id.
    /// </summary>
    public int GetBonusItemIdByShopSetId(int ShopSetId)
    {
        if (m_ShopSetInfoList != null)
        {
            DBC_ShopSetInfo dbcShopSetInfo = DBC_ShopSetInfo.GetAll().Find(d => d.ShopSetId == ShopSetId);
            if (dbcShopSetInfo != null)
            {
                return dbcShopSetInfo.ShowBonusItem;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the cached dictionary ordered by ShopSetItemIndex, or null for a hidden or unknown
    /// set.
    /// </summary>
    public SortedDictionary<int, DBC_ShopSetItem> GetShopSetItemBySetId(int ShopSetId)
    {
        if (m_ShopSetItemDict.ContainsKey(ShopSetId))
            return m_ShopSetItemDict[ShopSetId];
        return null;
    }

    //상점 문서상에서 요구하는 대로 SetShopGoodsData가 Client으로 넘어오는 Data을 목적물별로 바꿔서 Dictionary에 넣는다.
    public SortedDictionary<int, List<DBC_ShopGoods>> GetShopGoodsDataByTabID(int TabId)
    {
        if(!m_ShopItemDataDict.ContainsKey(TabId))
        {
            return null;
        }
        return m_ShopItemDataDict[TabId];
    }


    /// <summary>
    /// Returns the tab's cached list, or null when the tab has no visible money-shop goods.
    /// </summary>
    public List<DBC_ShopGoods> GetCashShopGoodsDataByTabID(int TabId)
    {
        if(!m_CashShopGoodsDataDict.ContainsKey(TabId))
        {
            return null;
        }
        return m_CashShopGoodsDataDict[TabId];
    }

    public List<DBC_ShopGoods> GetDayShopGoodsData()
    {
        return m_DayShopGoodsDataList;
    }



    public List<DBC_ShopGoods> GetRoomShopGoodsData()
    {
        return m_RoomShopGoodsDataList;
    }

    /// <summary>
    /// With NONE and more than one type present, all lists are merged into a new list sorted by
    /// SortIndex. With exactly one type present, that type's cached list is returned itself, and
    /// with none it returns null. Any other argument returns that type's cached list, or null.
    /// </summary>
    public List<DBC_SeasonShopSetInfo> GetSeasonShopSetInfoData(Type_SetItemType setItemType = Type_SetItemType.NONE) // SetInfoData
    {
        if (setItemType == Type_SetItemType.NONE)
        {
            if (m_SeasonOffInfoDict.Count > 1)
            {
                var setInfos = new List<DBC_SeasonShopSetInfo>();

                var iter = m_SeasonOffInfoDict.GetEnumerator();
                while (iter.MoveNext())
                {
                    KeyValuePair<Type_SetItemType, List<DBC_SeasonShopSetInfo>> pair = iter.Current;
                    setInfos.AddRange(pair.Value);
                }

                setInfos.Sort(delegate (DBC_SeasonShopSetInfo left, DBC_SeasonShopSetInfo right)
                {
                    return left.SortIndex.CompareTo(right.SortIndex);
                });

                return setInfos;
            }
            else if (m_SeasonOffInfoDict.Keys.Count > 0) { return m_SeasonOffInfoDict[m_SeasonOffInfoDict.Keys.ElementAt(0)]; }
            return null;
        }
        return (m_SeasonOffInfoDict.ContainsKey(setItemType) ? m_SeasonOffInfoDict[setItemType] : null);
    }

    /// <summary>
    /// Builds a new list on each call from the set's values, in ascending SortIndex; returns null
    /// for an unknown set id.
    /// </summary>
    public List<DBC_SeasonShopSetItem> GetSeasonShopItemById(int SeasonSetId)
    {
        if (m_SeasonOffItemDict != null && m_SeasonOffItemDict.ContainsKey(SeasonSetId))
        {
            return m_SeasonOffItemDict[SeasonSetId].Values.ToList();
        }
        return null;
    }

    /// <summary>
    /// True only when visible season sets of more than one type exist, the same case in which
    /// GetSeasonShopSetInfoData(NONE) merges lists.
    /// </summary>
    public bool IsShowSeasonOffToggleTab()
    {
        return m_SeasonOffInfoDict.Count > 1;
    }

    //미니게임 구 TOY 리스트 세팅
    private void SetMiniGameData()
    {
        m_MinigameDataDict.Clear();

        List<DBC_MinigameData> datas = DBC_MinigameData.GetAll();
        if(datas == null)
        {
            return;
        }
        for(int i = 0; i < datas.Count; i++)
        {
            DBC_MinigameData data = datas[i];
            if(data.IsShow)
            {
                m_MinigameDataDict.Add(data.SortIndex, data);
            }
        }
    }

    public SortedDictionary<int, DBC_MinigameData> GetMiniGameDataList()
    {
        return m_MinigameDataDict;
    }

    //제작,합성,에너지 리스트 세팅
    private void SetCraftingData()
    {
        // craftDatas is used unchecked in both passes, while itemDatas is null-checked.
        List<DBC_CraftingData> craftDatas = DBC_CraftingData.GetAll();
        List<DBC_ItemData> itemDatas = DBC_ItemData.GetAll();

        m_CraftMakeDict.Clear();

        if (itemDatas != null)
        {
            ////========= ItemID -> CraftingID
            for (int i = 0; i < itemDatas.Count; i++)
            {
                DBC_ItemData itemData = itemDatas[i];

                int ItemID = itemData.ItemId;
                List<DBC_CraftingData> TempList = new List<DBC_CraftingData>();
                Dictionary<int, int> craftDict = new Dictionary<int, int>();//DBC Table에 정리된 결과가 들어가는곳

                for (int DataIndex = 0; DataIndex < craftDatas.Count; DataIndex++)
                {
                    DBC_CraftingData craftData = craftDatas[DataIndex];

                    // Only crafts that pass the show filter, have ShowItemInfoShotcut set and are
                    // inside their date window count as uses of an ingredient.
                    if (RsUtil.IsDBCShow(craftData.IsShow, craftData.IsTestData) && craftData.ShowItemInfoShotcut)
                    {
                        if (!RsUtil.IsAvailableByDateTime(craftData.StartDate, craftData.EndDate))
                            continue;

                        int[] craftFoodArray = craftData.ReqItemIdArray;
                        for (int food = 0; food < craftFoodArray.Length; food++)//재료: RecipeItemID
                        {
                            int foodItemId = craftFoodArray[food];

                            if (ItemID == foodItemId)
                            {//제작에 필요한 Material(식재료:ItemID) -> 제작가능 생산방법들(구:CraftID)
                                TempList.Add(craftData);
                                break;//2중루프 나가자(DBC_CraftingData > ReqItemIdArray)//CraftID안에 ItemID가 여러개 들어있을수 있으니까
                            }
                        }
                    }
                }
                //정렬
                TempList.Sort(
                    (DBC_CraftingData left, DBC_CraftingData right) =>
                    {
                        // Orders by SortIndex and breaks ties by CraftId; this same ordering is
                        // used for the per-type lists below.
                        int CompareIndex = left.SortIndex.CompareTo(right.SortIndex);
                        if (CompareIndex == 0)
                            CompareIndex = left.CraftId.CompareTo(right.CraftId);
                        return CompareIndex;
                    }
                );

                // Copies the sorted crafts into craftDict, skipping repeated craft ids.
                for (int idx = 0; idx < TempList.Count; idx++)
                {//임시 리스트의 내용을 CraftID만 남겨서 Dictionary에 정리한다. 
                    DBC_CraftingData data = TempList[idx];

                    if (craftDict.ContainsKey(data.CraftId))
                        continue;

                    craftDict.Add(data.CraftId, data.CraftId);
                }

                // Items that no craft uses get no entry, so GetCraftItemIDList returns null for
                // them.
                if (craftDict.Count > 0)
                {
                    if (!m_CraftMakeDict.ContainsKey(ItemID))
                        m_CraftMakeDict.Add(ItemID, craftDict);
                }
            }
        }
        // ------------------------------


        m_CraftListDict.Clear();
        m_NotShotcutCraftListDict.Clear();

        // Second pass: every value of Ref_CraftType gets a dictionary in both type maps, even an
        // empty one, so later TryGetValue calls find an entry for any defined type.
        var list_Type = System.Enum.GetValues(typeof(Ref_CraftType));
        foreach (Ref_CraftType ItemType in list_Type)
        {
            List<DBC_CraftingData> TempList = new List<DBC_CraftingData>();
            List<DBC_CraftingData> TempList_NotagItems = new List<DBC_CraftingData>();
                
            for (int i = 0; i < craftDatas.Count; i++)
            {
                DBC_CraftingData data = craftDatas[i];

                // Hidden or out-of-date crafts are dropped here. Crafts that expire after load are
                // removed later by CheckCraftingPeriod.
                if (RsUtil.IsDBCShow(data.IsShow, data.IsTestData) && RsUtil.IsAvailableByDateTime(data.StartDate, data.EndDate))
                {
                    if(data.ShowItemInfoShotcut)
                    {
                        if (ItemType == data.CraftType)
                        {
                            TempList.Add(data);
                        }
                    }
                    else
                    {
                        if (ItemType == data.CraftType)
                        {
                            TempList_NotagItems.Add(data);
                        }
                    }
                }
              }

            // Crafts go in sorted order and repeated CraftIds are skipped, so the first row after
            // sorting wins.
            Dictionary<int, DBC_CraftingData> Dict = new Dictionary<int, DBC_CraftingData>();

            //2015.09.08 (2015.08.25클라이언트 중복되는 Data들이 계속 나온다. 
            TempList.Sort(
                (DBC_CraftingData left, DBC_CraftingData right) =>
                {
                    int CompareIndex = left.SortIndex.CompareTo(right.SortIndex);
                    if (CompareIndex == 0)
                        CompareIndex = left.CraftId.CompareTo(right.CraftId);
                    return CompareIndex;
                }
            );

            for (int idx = 0; idx < TempList.Count; idx++)
            {
                DBC_CraftingData data = TempList[idx];

                if (Dict.ContainsKey(data.CraftId))
                    continue;

                Dict.Add(data.CraftId, data);
            }
            
            m_CraftListDict.Add(ItemType, Dict);


            Dictionary<int, DBC_CraftingData> DictNotagItems = new Dictionary<int, DBC_CraftingData>();

            // Same sort and de-duplication for the crafts without the shortcut flag.
            TempList_NotagItems.Sort(
                (DBC_CraftingData left, DBC_CraftingData right) =>
                {
                    int CompareIndex = left.SortIndex.CompareTo(right.SortIndex);
                    if (CompareIndex == 0)
                        CompareIndex = left.CraftId.CompareTo(right.CraftId);
                    return CompareIndex;
                }
            );


            DictNotagItems.Clear();

            for (int idx = 0; idx < TempList_NotagItems.Count; idx++)
            {
                DBC_CraftingData data = TempList_NotagItems[idx];

                if (DictNotagItems.ContainsKey(data.CraftId))
                    continue;

                DictNotagItems.Add(data.CraftId, data);
            }

            m_NotShotcutCraftListDict.Add(ItemType, DictNotagItems);
        }

    }

    /// <summary>
    /// Finds the craft that yields ItemId. Shortcut crafts are searched first, then the others; a
    /// non-zero ItemGroupId limits the search to crafts with that CraftObjGroupId. For each craft,
    /// normal rewards come before rare ones. A reward equal to ItemId returns that craft.
    /// Otherwise, if the reward is a recipe, the craft the recipe teaches is searched recursively
    /// and the nested craft that yields the item is returned. It returns null if nothing matches.
    /// </summary>
    public DBC_CraftingData InContainItemInCraftingReward(int ItemId , int ItemGroupId = 0)
    {
        var ItemResultNodeId = 0;
        // CraftReward 데이터를 체크한다. 
        foreach (var CraftData in m_CraftListDict)
        {
            var SubCraftDict = CraftData.Value;

            var iter = SubCraftDict.GetEnumerator();
            while (iter.MoveNext() == true)
            {
                var CraftPair = iter.Current;
                if (ItemGroupId != 0)
                {
                    if(CraftPair.Value.CraftObjGroupId != ItemGroupId)
                        continue;
                }

                foreach (int GetItemData in CraftPair.Value.GetItemIdArray)
                {
                    if (ItemId == GetItemData)
                    {
                        return CraftPair.Value;
                    }

                    // A true last argument lets the search follow recipe rewards through any
                    // number of levels.
                    var ResultCraftData = GetRecipeCraftingDataByItem(GetItemData, ItemId , ref ItemResultNodeId, true);
                    if (ResultCraftData != null)
                        return ResultCraftData;
                }

                foreach (int GetItemData in CraftPair.Value.RareItemIdArray)
                {
                    if (ItemId == GetItemData)
                    {
                        return CraftPair.Value;
                    }

                    var ResultCraftData = GetRecipeCraftingDataByItem(GetItemData, ItemId, ref ItemResultNodeId, true);
                    if (ResultCraftData != null)
                        return ResultCraftData;
                }


            }
        }

        // m_CraftListDict 에서 누락된 제작 그룹을 m_NotShotcutCraftListDict 에서 체크한다. 
        foreach (var CraftData in m_NotShotcutCraftListDict)
        {
            var SubCraftDict = CraftData.Value;

            var iter = SubCraftDict.GetEnumerator();
            while (iter.MoveNext() == true)
            {
                var CraftPair = iter.Current;
                if (ItemGroupId != 0)
                {
                    if(CraftPair.Value.CraftObjGroupId != ItemGroupId)
                        continue;
                }

                foreach (int GetItemData in CraftPair.Value.GetItemIdArray)
                {
                    if (ItemId == GetItemData)
                    {
                        return CraftPair.Value;
                    }
                        

                    var ResultCraftData = GetRecipeCraftingDataByItem(GetItemData, ItemId, ref ItemResultNodeId, true);
                    if (ResultCraftData != null)
                        return ResultCraftData;
                }

                foreach (int GetItemData in CraftPair.Value.RareItemIdArray)
                {
                    if (ItemId == GetItemData)
                    {
                        return CraftPair.Value;
                    }
                        

                    var ResultCraftData = GetRecipeCraftingDataByItem(GetItemData, ItemId, ref ItemResultNodeId, true);
                    if (ResultCraftData != null)
                        return ResultCraftData;
                }

            }
        }
    
        return null;
    }

    /// <summary>
    /// Returns the reward id of the given craft whose taught craft directly yields ItemId, or 0.
    /// Only one recipe level is followed, and a reward equal to ItemId itself does not count. For
    /// example, if craft A gives recipe item R, R teaches craft B and B gives item X, then
    /// IsCraftingResultItem(A, X) returns R.
    /// </summary>
    public int IsCraftingResultItem(DBC_CraftingData dbcCraftingData, int ItemId)
    {
        if (dbcCraftingData != null)
        {
            var ResultItemId = 0;
            if (dbcCraftingData.GetItemIdArray != null)
            {
                for (int i = 0; i < dbcCraftingData.GetItemIdArray.Length; i++)
                {
                    int GetItemData = dbcCraftingData.GetItemIdArray[i];
                    DBC_CraftingData ReceiveCraftingData = GetRecipeCraftingDataByItem(GetItemData, ItemId, ref ResultItemId, false);
                    if (ReceiveCraftingData != null)
                        return GetItemData;
                }
            }
            if (dbcCraftingData.RareItemIdArray != null)
            {
                for (int i = 0; i < dbcCraftingData.RareItemIdArray.Length; i++)
                {
                    int GetItemData = dbcCraftingData.RareItemIdArray[i];
                    DBC_CraftingData ReceiveCraftingData = GetRecipeCraftingDataByItem(GetItemData, ItemId, ref ResultItemId, false);
                    if (ReceiveCraftingData != null)
                        return GetItemData;
                }
            }
        }
        return 0;
    }
    // Recipe > 제작 보상을 검사한다. 
    public DBC_CraftingData GetRecipeCraftingDataByItem(int RecipeItemId, int ItemId, ref int ResultItemId, bool IsContinueous = false)
    {
        DBC_CraftingData data = null;

        var ItemData = DBC_ItemData.GetData(RecipeItemId);
        if (ItemData != null && RsUtil.IsRecipeItem(ItemData))
        {
            DBC_CraftingData dbcCrafting = DBC_CraftingData.GetData(ItemData.UseAloneValue);
            data = GetCraftingDataByItem(dbcCrafting, ItemId, ref ResultItemId, IsContinueous);
            return data;
        }

        return null;
    }

    /// <summary>
    /// Checks every reward of the craft, normal before rare, against ItemId. When IsContinueous is
    /// set, each reward that is a recipe is also followed into the craft it teaches before the
    /// search moves to the next reward. A null craft gives null.
    /// </summary>
    public DBC_CraftingData GetCraftingDataByItem(DBC_CraftingData dbcCraftingData, int ItemId, ref int ResultItemId, bool IsContinueous = false)
    {
        DBC_CraftingData data = null;

        if (dbcCraftingData != null)
        {
            if (dbcCraftingData.GetItemIdArray != null)
            {
                for (int i = 0; i < dbcCraftingData.GetItemIdArray.Length; i++)
                {
                    int GetItemData = dbcCraftingData.GetItemIdArray[i];

                    if (ItemId == GetItemData)
                    {
                        return dbcCraftingData;
                    }   

                    if (IsContinueous)
                    {
                        data = GetRecipeCraftingDataByItem(GetItemData, ItemId, ref ResultItemId, IsContinueous);
                        if (data != null)
                            return data;
                    }
                }
            }

            if (dbcCraftingData.RareItemIdArray != null)
            {
                for (int i = 0; i < dbcCraftingData.RareItemIdArray.Length; i++)
                {
                    int GetItemData = dbcCraftingData.RareItemIdArray[i];
                    if (ItemId == GetItemData)
                    {
                        return dbcCraftingData;
                    }

                    if (IsContinueous)
                    {
                        data = GetRecipeCraftingDataByItem(GetItemData, ItemId, ref ResultItemId, IsContinueous);
                        if (data != null)
                            return data;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Prunes expired crafts of this type first. For an item marked PublicCraftObj, it builds a new
    /// dictionary from the non-shortcut crafts whose CraftObjItemId equals the item. Otherwise,
    /// including when the item row is missing, it returns the cached shortcut dictionary itself,
    /// which shares later prunes.
    /// </summary>
    public Dictionary<int, DBC_CraftingData> GetCraftList(Ref_CraftType CraftType, int CraftObjItemId)
    {
        CheckCraftingPeriod(CraftType);

        Dictionary<int, DBC_CraftingData> CraftList = null;

        DBC_ItemData ItemData = DBC_ItemData.GetData(CraftObjItemId);
        if (ItemData != null && ItemData.PublicCraftObj == true )
        {
            m_NotShotcutCraftListDict.TryGetValue(CraftType, out CraftList);

            if (CraftList != null)
            {
                Dictionary<int, DBC_CraftingData> resultList = new Dictionary<int, DBC_CraftingData>();

                var iter = CraftList.GetEnumerator();
                while (iter.MoveNext() == true)
                {
                    KeyValuePair<int, DBC_CraftingData> Pair = iter.Current;
                    if (Pair.Value.CraftObjItemId == CraftObjItemId)
                    {
                        resultList.Add(Pair.Key, Pair.Value);
                    }
                }

                return resultList;
            }

        }
        else
        {

            m_CraftListDict.TryGetValue(CraftType, out CraftList);

            return CraftList;
        }

        return CraftList;
    }

    /// <summary>
    /// Expired keys are collected first and removed after enumeration, since removing from a
    /// Dictionary while enumerating it throws InvalidOperationException. Removal lasts until the
    /// instance is rebuilt. m_CraftMakeDict is not pruned here.
    /// </summary>
    private void CheckCraftingPeriod(Ref_CraftType CraftType)
    {
        List<int> removeKeyList = new List<int>();
		if (m_CraftListDict != null && m_CraftListDict.ContainsKey(CraftType))
		{
			removeKeyList.Clear();

	        var iter = m_CraftListDict[CraftType].GetEnumerator();
	        while(iter.MoveNext())
	        {
	            KeyValuePair<int, DBC_CraftingData> pair = iter.Current;
	            if (!RsUtil.IsAvailableByDateTime(pair.Value.StartDate, pair.Value.EndDate))
	            {
	                removeKeyList.Add(pair.Key);
	            }
	        }
	        for (int i = 0; i < removeKeyList.Count; i++)
	        {
	            int key = removeKeyList[i];
	            m_CraftListDict[CraftType].Remove(key);
	        }
		 }

        removeKeyList.Clear();
		if (m_NotShotcutCraftListDict != null && m_NotShotcutCraftListDict.ContainsKey(CraftType))
		{
			removeKeyList.Clear();

	        var iter = m_NotShotcutCraftListDict[CraftType].GetEnumerator();
	        while(iter.MoveNext())
	        {
	            KeyValuePair<int, DBC_CraftingData> pair = iter.Current;
	            if (!RsUtil.IsAvailableByDateTime(pair.Value.StartDate, pair.Value.EndDate))
	            {
	                removeKeyList.Add(pair.Key);
	            }
	        }
	        for (int i = 0; i < removeKeyList.Count; i++)
	        {
	            int key = removeKeyList[i];
	            m_NotShotcutCraftListDict[CraftType].Remove(key);
	        }
		}
    }

    /// <summary>
    /// Returns the set of shortcut craft ids that use the item as an ingredient, or null when none
    /// do.
    /// </summary>
    public Dictionary<int,int> GetCraftItemIDList(int Item_ID)
    {
        Dictionary<int, int> CraftItemID = null;
        m_CraftMakeDict.TryGetValue(Item_ID, out CraftItemID);
        return CraftItemID;
    }

    //서버데이터를 관리하기 쉽게 타입별로 정리합니다.
    private Dictionary<Ref_ItemType, List<DBC_ItemData>> SetRequestSelectItemList()
    {
        RequestSelectItemDict = new Dictionary<Ref_ItemType, List<DBC_ItemData>>();
        List<DBC_ItemData>ADCItemDataList = DBC_ItemData.GetAll();
        for (int insertindex = 0; insertindex < ADCItemDataList.Count; insertindex++)
        {
            DBC_ItemData itemData = ADCItemDataList[insertindex];

            if (itemData.ItemType == Ref_ItemType.NONE || itemData.ItemType == Ref_ItemType.USEITEM || itemData.ItemType == Ref_ItemType.PLACEITEM || itemData.ItemType == Ref_ItemType.CLOTHITEM)
            {
                if (IsAddItemByTap(itemData.ItemType, itemData))
                {
                    if (!RequestSelectItemDict.ContainsKey(itemData.ItemType))
                    {
                        RequestSelectItemDict.Add(itemData.ItemType, new List<DBC_ItemData>());
                    }
                    RequestSelectItemDict[itemData.ItemType].Add(itemData);
                }
                else
                {
                    if (itemData != null && itemData.IsTrade == true && RsUtil.IsDBCShow(itemData.IsShow, itemData.IsTestData))
                    {
                        if (itemData.ItemType == Ref_ItemType.PLACEITEM && itemData.InvenTapType == Type_InvenTapType.USETAP)
                        {
                            if (!RequestSelectItemDict.ContainsKey(Ref_ItemType.USEITEM))
                            {
                                RequestSelectItemDict.Add(Ref_ItemType.USEITEM, new List<DBC_ItemData>());
                            }
                            RequestSelectItemDict[Ref_ItemType.USEITEM].Add(itemData);
                        }
                    }
                }
            }
        }

        // Every tab list is sorted by SortIndex before the dictionary is returned and kept.
        var iter= RequestSelectItemDict.GetEnumerator();
        while(iter.MoveNext() == true)
        {
            iter.Current.Value.Sort(
                    delegate(DBC_ItemData leftData, DBC_ItemData rigthData)
                    {
                        return leftData.SortIndex.CompareTo(rigthData.SortIndex);
                    }
                );
        }
        return RequestSelectItemDict;
    }

    /// <summary>
    /// Items must be tradeable and visible. PLACEITEM and MATERIALITEM need both the matching
    /// ItemType and the matching InvenTapType, USEITEM needs only the USETAP tab, and CLOTHITEM
    /// needs only the CLOTHITEM type. Any other tab returns false.
    /// </summary>
    public bool IsAddItemByTap(Ref_ItemType Tap_ItemType, DBC_ItemData ItemData)
    {
        if (ItemData == null)
            return false;

        if (ItemData.IsTrade == false || RsUtil.IsDBCShow(ItemData.IsShow , ItemData.IsTestData) == false)
            return false;

        switch (Tap_ItemType)
        {
            case Ref_ItemType.PLACEITEM:
                if (ItemData.InvenTapType == Type_InvenTapType.PLACETAP && Ref_ItemType.PLACEITEM == ItemData.ItemType)
                    return true;
                break;
            case Ref_ItemType.MATERIALITEM:
                if (ItemData.InvenTapType == Type_InvenTapType.MATERIALTAP && Ref_ItemType.MATERIALITEM == ItemData.ItemType)
                    return true;
                break;
            case Ref_ItemType.USEITEM:
                if (Type_InvenTapType.USETAP == ItemData.InvenTapType)
                    return true;
                break;
            case Ref_ItemType.CLOTHITEM:
                if (Ref_ItemType.CLOTHITEM == ItemData.ItemType)
                    return true;
                break;
            default:
                return false;
        }
        return false;
    }

    /// <summary>
    /// Normally already filled by InitGameData; the rebuild path covers the case where the
    /// dictionary is still null.
    /// </summary>
    public Dictionary<Ref_ItemType, List<DBC_ItemData>> GetRequestSelectItemList()
    {
        if (RequestSelectItemDict != null)
            return RequestSelectItemDict;
        else
            return SetRequestSelectItemList();
    }


    /// <summary>
    /// Clears the list first, then keeps the items that pass the show filter and have IsTrade set,
    /// in table order.
    /// </summary>
    private void SetProductItemDataList()
    {
        ProductItemDataList.Clear();
        var ADCItemDataList = DBC_ItemData.GetAll();
        if (ADCItemDataList != null && ADCItemDataList.Count > 0)
        {
            for (int ListIndex = 0; ListIndex < ADCItemDataList.Count; ListIndex++)
            {
                if (RsUtil.IsDBCShow(ADCItemDataList[ListIndex].IsShow, ADCItemDataList[ListIndex].IsTestData) && ADCItemDataList[ListIndex].IsTrade == true)
                {
                    ProductItemDataList.Add(ADCItemDataList[ListIndex]);
                }
            }
        }
    }

    public List<DBC_ItemData> GetProductItemDataList()
    {
        return ProductItemDataList;
    }


    //declare(2016.09.05)
    private void SetMarketExpandData()
    {
        List<DBC_MarketExpandData> marketExpandDataList = DBC_MarketExpandData.GetAll();
        MarketExpandMaxId = marketExpandDataList[marketExpandDataList.Count - 1].MarketId;
    }

    //declare(2016.09.05)
    public bool IsNextInventoryExpandData(int CurrentExpandID)
    {
        if (CurrentExpandID + 1 > InventoryExpandData_MaxCount - 1)
            return false;
        return true;
    }

    //declare(2016.09.05)
    public bool IsNextDressRoomExpandData(int CurrentExpandID)
    {
        if (CurrentExpandID + 1 > DressRoomExpandData_MaxCount - 1)
            return false;
        return true;
    }

    //declare(2016.09.05)
    public bool IsNextPetHouseExpandData(int CurrentExpandID)
    {
        if (CurrentExpandID + 1 > PetHouseExpandData_LastID)
            return false;
        return true;
    }

    //declare(2016.09.05)
    public bool IsNextAvatarExpandData(int CurrentExpandID)
    {
        if (CurrentExpandID + 1 > AvatarExpandData_LastID)
            return false;
        return true;
    }

    //declare(2016.09.05)
    private void SetInventoryExtendData()
    {
        List<DBC_InventoryExpandData> invenExpandDataList = DBC_InventoryExpandData.GetAll();
        InventoryExpandData_MaxCount = invenExpandDataList.Count;
        InventorySlotMaxCount = invenExpandDataList[invenExpandDataList.Count - 1].MaxCnt;

        List<DBC_DressroomExpandData> DrsExpandDataList = DBC_DressroomExpandData.GetAll();
        DressRoomExpandData_MaxCount = DrsExpandDataList.Count;
        DressRoomSlotMaxCount = DrsExpandDataList[DrsExpandDataList.Count - 1].MaxCnt;

        List<DBC_PetHouseExpend> PetExpandDataList = DBC_PetHouseExpend.GetAll();
        PetHouseExpandData_LastID = PetExpandDataList[PetExpandDataList.Count - 1].PetHouseId;

        List<DBC_AvatarInventoryExpandData> AvatarExpandDataList = DBC_AvatarInventoryExpandData.GetAll();
        AvatarExpandData_LastID = AvatarExpandDataList[AvatarExpandDataList.Count - 1].AvatarId;
    }

    #region  FIELD , {FarmData, DecoData}, {GrowthFactoryData}
    /***********************************FIELD Start*************************************/
    /// <summary>
    /// field id of defaults 
    /// </summary>
    public List<DBC_FieldList> DefaultFields
    {
        get { return m_DefaultFieldList; }
    }

    /// <summary>
    /// Fields priced DEFAULT become default fields, and fields of type Room go into the room list.
    /// Zones are then grouped by field id with the zone id as key. A duplicate zone id is logged
    /// and the first zone is kept, but the duplicate still reaches the default-zone and zone-group
    /// maps. mFieldOfZoneIDs is not cleared before refilling.
    /// </summary>
    void InitFieldData()
    {
        DefaultFields.Clear();
        mFieldIDToZones.Clear();
        m_DefaultZoneList.Clear();
        m_RoomList.Clear();

        List<DBC_FieldList> list = DBC_FieldList.GetAll();
        for (int i = 0; i < list.Count; ++i)
        {
            var info = list[i];
            if (info.BuyPriceType == Ref_PriceType.DEFAULT)     // 기본 사용 필드
            {
                DefaultFields.Add(info);
            }

            if(info.FieldType == Type_FieldType.Room)
            {
                m_RoomList.Add(info);
            }
        }

        List<DBC_ZoneList> zones = DBC_ZoneList.GetAll();
        for (int i = 0; i < zones.Count; ++i)
        {
            DBC_ZoneList zone = zones[i];

            Dictionary<int, DBC_ZoneList> listZones = null;
            if (!mFieldIDToZones.TryGetValue(zone.FieldId, out listZones))
            {
                listZones = new Dictionary<int, DBC_ZoneList>();
                mFieldIDToZones.Add(zone.FieldId, listZones);
            }

            if (!listZones.ContainsKey(zone.ZoneId))
            {
                listZones[zone.ZoneId] = zone;
            }
            else
            {
                RsNetFunction.LogError(string.Format("RsNetGameData.InitFieldData error! duplication zoneID! zoneID = {0}, fieldID = {1}", zone.ZoneId, zone.FieldId));
            }

            // 기본 사용 구역 
            bool IsDefaultZone = false;
            // A zone is a default zone if any entry of its BuyPriceTypeArray is DEFAULT.
            for (int j = 0; j < zone.BuyPriceTypeArray.Length; j++)
            {
                if (zone.BuyPriceTypeArray[j] == Ref_PriceType.DEFAULT)
                {
                    IsDefaultZone = true;
                    break;
                }
            }
            if (IsDefaultZone)
            {
                m_DefaultZoneList.Add(zone.FieldId, zone);
            }

            Dictionary<int, int> listFieldMap = null;
            if (!mFieldOfZoneIDs.TryGetValue(zone.FieldId, out listFieldMap))
            {
                listFieldMap = new Dictionary<int, int>();
                mFieldOfZoneIDs.Add(zone.FieldId, listFieldMap);
            }

            listFieldMap[zone.ZoneGroupId] = zone.ZoneId;
        }
    }
    

    /// <summary>
    /// Returns the cached zone map of the field, or null for a field with no zones.
    /// </summary>
    public Dictionary<int, DBC_ZoneList> GetZoneList(int fieldID)
    {
        Dictionary<int, DBC_ZoneList> zones = null;
        mFieldIDToZones.TryGetValue(fieldID, out zones);
        return zones;
    }

    public List<DBC_ZoneList> GetDefaultZoneList(int fieldID)
    {
        List<DBC_ZoneList> zones = null;
        return m_DefaultZoneList.TryGetValue(fieldID, out zones) ? zones : null;
    }

    /// <summary>
    /// Returns -1 both for an unknown field and for a group the field does not have.
    /// </summary>
    public int GetZoneID(int fieldid, int groupid)
    {
        Dictionary<int, int> listFieldMap = null;
        if (!mFieldOfZoneIDs.TryGetValue(fieldid, out listFieldMap))
        {
            return -1;
        }

        int zoneid = -1;
        return listFieldMap.TryGetValue(groupid, out zoneid) ? zoneid : -1;
    }

    public List<DBC_FieldList> GetRoomList()
    {
        return m_RoomList;
    }
    /***********************************FIELD END*************************************/

    /***********************************FARM Start*************************************/
    private void InitFarmData()
    {
        ItemID_To_FarmData.Clear();
        GatherFarmType_To_FarmData.Clear();
        List<DBC_FarmData> farmList = DBC_FarmData.GetAll();
        for (int i = 0; i < farmList.Count; i++)
        {
            DBC_FarmData farmData = farmList[i];
            if (!RsUtil.IsDBCShow(farmData.IsShow, farmData.IsTestData))
                continue;

            //ItemId 를 키값으로 FarmData를 분류 
            List<DBC_FarmData> DataBuffer = null;
            if (!ItemID_To_FarmData.TryGetValue(farmData.ItemId, out DataBuffer))
            {
                DataBuffer = new List<DBC_FarmData>();
                ItemID_To_FarmData.Add(farmData.ItemId, DataBuffer);
            }
            DataBuffer.Add(farmData);

            //aggregate collect data
            if (farmData.FarmType == Type_FarmType.COLLECTTYPE)
            {
                DataBuffer = null;
                if (!GatherFarmType_To_FarmData.TryGetValue(farmData.GatherFarmType, out DataBuffer))
                {
                    DataBuffer = new List<DBC_FarmData>();
                    GatherFarmType_To_FarmData.Add(farmData.GatherFarmType, DataBuffer);
                }
                DataBuffer.Add(farmData);
            }
        }
        
        var iter = ItemID_To_FarmData.GetEnumerator();
        while(iter.MoveNext() == true)
        {
            List<DBC_FarmData> Farms = iter.Current.Value;
            Farms.Sort(
                delegate(DBC_FarmData left, DBC_FarmData right)
                {
                    if (left.SortIndex != right.SortIndex)
                    {
                        return left.SortIndex.CompareTo(right.SortIndex);
                    }
                    return left.FarmId.CompareTo(right.FarmId);
                }
            );
        }

        List<DBC_ItemData> itemDatas = DBC_ItemData.GetAll();
        for (int i = 0; i < itemDatas.Count; i++)
        {
            DBC_ItemData itemData = itemDatas[i];
            if (!RsUtil.IsDBCShow(itemData.IsShow, itemData.IsTestData))
                continue;

            //check Bulding data
            if (itemData.ItemType == Ref_ItemType.PLACEITEM && itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                List<DBC_FarmData> datas = GetFarmDatasByItemID(itemData.ItemId);
                if (datas == null || datas.Count <= 0)
                {
                    RsNetFunction.LogError("RsNetGameData.InitFarmData Error !! [ ItemID = {0}, FarmData is zero ]", itemData.ItemId);
                    continue;
                }
                if (itemData.FarmType != Type_FarmType.ONETOMULTITYPE && itemData.FarmType != Type_FarmType.COLLECTTYPE 
                    && itemData.FarmType != Type_FarmType.USEITEMTYPE  && itemData.FarmType != Type_FarmType.RESERVETYPE
                    && itemData.FarmType != Type_FarmType.RESERVEUSEITEMTYPE
                    && datas.Count != 1)
                {
                    RsNetFunction.LogError("RsNetGameData.InitFarmData Error !! [ ItemID = {0}, FarmType = {1}, FarmData  count is {2}. ]", itemData.ItemId, itemData.FarmType, datas.Count);
                }

                for (int j = 0; j < datas.Count; ++j )
                {
                    DBC_FarmData FarmData = datas[j];
                    if (itemData.FarmType != FarmData.FarmType)
                    {
                        RsNetFunction.LogError("RsNetGameData.InitFarmData Error !! [ FarmType miss Match !! [ ItemID = {0}, ItemData.FarmType = {1}, FarmData.FarmType = {2}. ]", 
                                            itemData.ItemId, itemData.FarmType , FarmData.FarmType);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the sorted cached list, or null when the item has no visible farm rows.
    /// </summary>
    public List<DBC_FarmData> GetFarmDatasByItemID(int itemID)
    {
        List<DBC_FarmData> datas = null;
        ItemID_To_FarmData.TryGetValue(itemID, out datas);
        return datas;
    }

    public List<DBC_FarmData> GetFarmDatasByGatherFarmType(Type_GatherFarmType gatherFarmType)
    {
        List<DBC_FarmData> datas = null;
        GatherFarmType_To_FarmData.TryGetValue(gatherFarmType, out datas);
        return datas;
    }

    /***********************************FARM END*************************************/
    /***********************************DECO Start*************************************/
    public int MinDecoPoint { get; protected set; }
    /// <summary>
    /// All four are set by InitDecoData from the bonus bands and read by GetDecoBonusRate.
    /// </summary>
    public int MaxDecoPoint { get; protected set; }
    public int MinDecoPoint_BonusRate { get; protected set; }
    public int MaxDecoPoint_BonusRate { get; protected set; }

    /// <summary>
    /// The tables are copied into new lists before sorting. With no bonus rows, MinDecoPoint stays
    /// int.MaxValue, MaxDecoPoint stays int.MinValue and both edge rates are 0.
    /// </summary>
    private void InitDecoData()
    {
        SortedDecoPenalty = new List<DBC_DecoPenalty>(DBC_DecoPenalty.GetAll());
        SortedDecoBonus = new List<DBC_DecoBonus>(DBC_DecoBonus.GetAll());

        SortedDecoPenalty.Sort((DBC_DecoPenalty left, DBC_DecoPenalty right) => { return left.EmptyTileRate.CompareTo(right.EmptyTileRate); });
        SortedDecoBonus.Sort((DBC_DecoBonus left, DBC_DecoBonus right) => { return left.MinDeco.CompareTo(right.MinDeco); });

        MinDecoPoint = int.MaxValue;
        MaxDecoPoint = int.MinValue;
        for (int i = 0; i < SortedDecoBonus.Count; ++i)
        {
            DBC_DecoBonus deco = SortedDecoBonus[i];
            // Both ends of every band are compared, so the range holds even for a band whose
            // MinDeco is above its MaxDeco.
            MinDecoPoint = UnityEngine.Mathf.Min(MinDecoPoint, deco.MinDeco, deco.MaxDeco);
            MaxDecoPoint = UnityEngine.Mathf.Max(MaxDecoPoint, deco.MinDeco, deco.MaxDeco);
        }
        // The edge rates are read straight from the bands, since GetDecoBonusRate returns these
        // cached values at the edges.
        MinDecoPoint_BonusRate = FindDecoBandRate(MinDecoPoint);
        MaxDecoPoint_BonusRate = FindDecoBandRate(MaxDecoPoint);
    }

    /// <summary>
    /// Returns the rate of the first band, in MinDeco order, whose closed range contains the value,
    /// or 0 when the value falls in a gap between bands.
    /// </summary>
    private int FindDecoBandRate(int currentDeco)
    {
        for (int i = 0; i < SortedDecoBonus.Count; ++i)
        {
            DBC_DecoBonus deco = SortedDecoBonus[i];
            if (deco.MinDeco <= currentDeco && currentDeco <= deco.MaxDeco)
                return deco.DecoRate;
        }
        return 0;
    }
    /// <summary>
    /// Turns the share of empty tiles into a whole percent and looks the penalty row up by that
    /// percent. For example, 30 of 40 tiles gives 100 * 10 / 40 = 25, which reads DBC_DecoPenalty
    /// row 25. Integer division rounds down, a negative count is clamped to 100, and a missing row
    /// gives 0. totalTileCount must be above 0.
    /// </summary>
    public int GetDecoPenaltyByTileCount(int currentTileCount, int totalTileCount , DecoInfo decoInfo)
    {
        currentTileCount = Math.Min(currentTileCount, totalTileCount);
        int penresult = (100 * (totalTileCount - currentTileCount)) / totalTileCount;
        if (penresult < 0)
            penresult = 0;

        if (penresult > 100)
            penresult = 100;

        DBC_DecoPenalty deco = DBC_DecoPenalty.GetData(penresult);
        return (deco != null) ? deco.DecoPenaltyVaule : 0;
    }

    /// <summary>
    /// Values at or beyond either edge get the cached edge rate. Between the edges, the band lookup
    /// runs. For example, with bands 0-99 at rate 0, 100-199 at 5 and 200-300 at 10: 150 gives 5,
    /// 350 gives 10 and -5 gives 0.
    /// </summary>
    public int GetDecoBonusRate(int currentDeco)
    {
        if (currentDeco <= MinDecoPoint)
            return MinDecoPoint_BonusRate;
        if (currentDeco >= MaxDecoPoint)
            return MaxDecoPoint_BonusRate;

        for (int i = 0; i < SortedDecoBonus.Count; ++i)
        {
            DBC_DecoBonus deco = SortedDecoBonus[i];
            if (deco.MinDeco <= currentDeco && currentDeco <= deco.MaxDeco)
                return deco.DecoRate;
        }
        return 0;
    }
    /***********************************DECO End*************************************/

    #region GrowthFactory
    private void InitGFTable()
    {
        GFTable.Clear();

        List<DBC_GFTable> gfDataList = DBC_GFTable.GetAll();
        for (int i = 0; i < gfDataList.Count; i++)
        {
            GFTable.Add(gfDataList[i].GFLv, gfDataList[i].GFExp);
            if (GF_MAX_EXP < gfDataList[i].GFExp)
                GF_MAX_EXP = gfDataList[i].GFExp;
        }
    }

    /// <summary>
    /// Returns the cached table, ordered by level.
    /// </summary>
    public SortedDictionary<int, int> GetGFTableDic()
    {
        return GFTable;
    }

    /// <summary>
    /// Builds a new list of the levels in ascending order on each call.
    /// </summary>
    public List<int> GetGFTableLevelList()
    {
        return new List<int>(GFTable.Keys);
    }

    #endregion GrowthFactory
    #endregion

    #region LevelTable
    /// <summary>
    /// Each read calls InitLevelTable, which loads and sorts the table only the first time.
    /// </summary>
    public List<DBC_LevelTable> SortedLevelTable
    {
        get
        {
            InitLevelTable();
            return mSortedLevelTable;
        }
    }

    public int MaxUserLevel { get; set; }
    public long MaxUserExp { get; set; }

    /// <summary>
    /// Sorts by UserLevel, then takes the highest level and its UserExp from the last row. The
    /// table must be non-empty, and experience must rise with level for GetUserLevelInfoByExp to
    /// work.
    /// </summary>
    void InitLevelTable()
    {
        if (mSortedLevelTable == null)
        {
            mSortedLevelTable = DBC_LevelTable.GetAll();
            mSortedLevelTable.Sort(delegate(DBC_LevelTable left, DBC_LevelTable right)
            {
                return left.UserLevel.CompareTo(right.UserLevel);
            });

            MaxUserLevel = mSortedLevelTable[mSortedLevelTable.Count - 1].UserLevel;
            MaxUserExp = mSortedLevelTable[mSortedLevelTable.Count - 1].UserExp;
        }
    }

    /// <summary>
    /// resultExp is the sum clamped to 0 through MaxUserExp, while the level uses the unclamped
    /// sum. For example, with levels 1, 2, 3 and 4 at 0, 100, 250 and 500 exp, prevExp 90 and
    /// addExp 200 give a sum of 290. The previous level is 1 and the result level is 3. The reward
    /// cash of levels 2 and 3 is added, and levelUpInfo is marked. A previous experience below the
    /// first row gives a previous level of 0, so no reward is added.
    /// </summary>
    public void GetUserLevelInfoByExp(long prevExp, int addExp, ref int resultLevel, ref long resultExp, ResLevelUpInfo levelUpInfo = null)
    {
        //현재 레벨 계산
        int prevLevel = 0;
        long sumExp = prevExp + addExp;
        resultExp = Math.Min(MaxUserExp, Math.Max(0, sumExp));
        resultLevel = 0;

        // Reads the table through the shared Get instance, even when called on another instance.
        for (int i = 0; i < Get.SortedLevelTable.Count; ++i)
        {
            DBC_LevelTable info = Get.SortedLevelTable[i];
            if (prevExp >= info.UserExp)
                prevLevel = info.UserLevel;
            if (sumExp >= info.UserExp)
            {
                resultLevel = info.UserLevel;
                if (prevLevel != 0 && prevLevel < resultLevel && levelUpInfo != null)
                {
                    levelUpInfo.LevelUpRewardValue += info.RewCashValue;
                }
            }
        }

        if (prevLevel != 0 && prevLevel < resultLevel && levelUpInfo != null)
        {
            levelUpInfo.Level = resultLevel;
            levelUpInfo.IsLevelUp = true;
        }
    }

    /// <summary>
    /// Clamps the level to the range 0 through MaxUserLevel and reads that level's row with
    /// GetData; the clamped level must have a row.
    /// </summary>
    public void GetUserLevelInfoByLevel(int level, ref int resultLevel, ref long resultExp)
    {
        resultLevel = UnityEngine.Mathf.Min(MaxUserLevel, UnityEngine.Mathf.Max(0, level));

        DBC_LevelTable data = DBC_LevelTable.GetData(resultLevel);
        resultExp = data.UserExp;
    }
    #endregion LevelTable

	/// <summary>
	/// Groups scripts by FsType in table order, with no filtering; the dictionary is not cleared
	/// first.
	/// </summary>
	public void InitFriendScriptData() 
	{
		List<DBC_FriendScript> scripts = DBC_FriendScript.GetAll();
		for(int i=0; i<scripts.Count; ++i)
		{
			DBC_FriendScript fs = scripts[i];
			List<DBC_FriendScript> list = null;
			if(!FriendScriptDic.TryGetValue(fs.FsType, out list))
			{
				list = new List<DBC_FriendScript>();
				FriendScriptDic[fs.FsType] = list;
			}
			list.Add(fs);
		}
	}

	/// <summary>
	/// Each stored list has at least one script, since a list is created only when its first script
	/// is added; an unknown type gives null.
	/// </summary>
	public DBC_FriendScript GetRandomFriendScript(Type_FriendScriptType scriptType)
	{
		List<DBC_FriendScript> scripts = null;
		if (FriendScriptDic.TryGetValue(scriptType, out scripts))
		{
			return scripts[RsNetRandom.CreateRandomNumber(0, scripts.Count)];
		}
		return null;
	}

    /// <summary>
    /// Scans the full table on every call and returns the first row that matches both the NPC and
    /// the action type, or null.
    /// </summary>
    public DBC_SummonNpcScript GetSummonNPCScript(int npcId ,Type_SummonNpcActionType key)
    {
        DBC_SummonNpcScript data = null;
        List<DBC_SummonNpcScript> scripts = DBC_SummonNpcScript.GetAll();
        for (int i = 0; i < scripts.Count; ++i)
        {
            if (scripts[i].NpcId == npcId && scripts[i].ActionType == key)
            {
                data = scripts[i];
                break;
            }
        }
        return data;
    }
    private Dictionary<Type_GoogleAchieveSteptype, List<DBC_GoogleAchieveTable>> GoogleAchievementDic = new Dictionary<Type_GoogleAchieveSteptype, List<DBC_GoogleAchieveTable>>();
    
    /// <summary>
    /// Groups the achievement rows by step type in table order; a null table leaves the dictionary
    /// unchanged.
    /// </summary>
    private void InitGoogleAchievement()
    {
        List<DBC_GoogleAchieveTable> datas = DBC_GoogleAchieveTable.GetAll();
        if(datas != null)
        {
            for(int i = 0; i < datas.Count ; ++i)
            {
                DBC_GoogleAchieveTable fs = datas[i];
                List<DBC_GoogleAchieveTable> list = null;
                if (!GoogleAchievementDic.TryGetValue(fs.steptype,out list))
                {
                    list = new List<DBC_GoogleAchieveTable>();
                    GoogleAchievementDic[fs.steptype] = list;
                }

                list.Add(fs);
            }
        }
    }

    /// <summary>
    /// Returns the cached list for the step type, or null.
    /// </summary>
    public List<DBC_GoogleAchieveTable> GetGoogleAchieveTable(Type_GoogleAchieveSteptype stepType)
    {
        List<DBC_GoogleAchieveTable> datas = null;
        if (GoogleAchievementDic.TryGetValue(stepType, out datas))
        {
            return datas;
        }
        return null;
    }

    /// <summary>
    /// Previous animation name -&gt; current animation name -&gt; next animation name.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> AnimChangeDic = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Rows with an empty name or a name equal to RsUtil.Max are skipped, and the first row for
    /// each previous and current pair wins.
    /// </summary>
    private void InitAnimChangeList()
    {
        AnimChangeDic.Clear();
        var arrAnimList = DBC_AnimChangeList.GetAll();
        if (arrAnimList != null)
        {
            for (int n = 0; n < arrAnimList.Count; n++)
            {
                var Data = arrAnimList[n];

                if (string.IsNullOrEmpty(Data.BeforeAnimName))
                    continue;

                if (string.IsNullOrEmpty(Data.CurrentAnimName))
                    continue;

                if (string.IsNullOrEmpty(Data.NextAnimName))
                    continue;

                if (Data.BeforeAnimName == RsUtil.Max)
                    continue;

                if (Data.CurrentAnimName == RsUtil.Max)
                    continue;

                if (Data.NextAnimName == RsUtil.Max)
                    continue;


                Dictionary<string, string> BeForeAnimDic;
                if (!AnimChangeDic.TryGetValue(Data.BeforeAnimName, out BeForeAnimDic))
                {
                    BeForeAnimDic = new Dictionary<string, string>();
                    AnimChangeDic[Data.BeforeAnimName] = BeForeAnimDic;
                }

                if (!BeForeAnimDic.ContainsKey(Data.CurrentAnimName))
                {
                    BeForeAnimDic[Data.CurrentAnimName] = Data.NextAnimName;
                }
            }
        }
    }

    /// <summary>
    /// Returns RsUtil.Max when no transition is stored. Load skips rows with that name, so a
    /// returned RsUtil.Max always means no transition. A null prevAnimName makes
    /// Dictionary.TryGetValue throw ArgumentNullException.
    /// </summary>
    public string GetNextAnimation(string prevAnimName , string curAnimName)
    {
        Dictionary<string, string> BeForeAnimDic;
        if (AnimChangeDic.TryGetValue(prevAnimName, out BeForeAnimDic))
        {
            string nextName = string.Empty;
            if (BeForeAnimDic.TryGetValue(curAnimName, out nextName))
            {
                return nextName;
            }
        }
        return RsUtil.Max;
    }
}
