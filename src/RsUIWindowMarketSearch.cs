/*
 * Shows the market listings for one item and supports two ways of filling them. The paged path
 * takes a UserMarketSale list with seller profiles, drops unwanted sellers, and appends one row
 * per listing into a vertical scroll layout. The response path takes a RES_MARKET_PRODUCT_DETAIL
 * and rebuilds the whole list through AutoSettingLayout. SearchItemDatas holds the draw data of
 * the latest batch, LayoutItems holds the attached rows, and Offset tracks how many sales have
 * been received so that a visible paging slot can request more for ItemId. Purchase updates remove
 * the matching entry, and registration hands off to the market select and ready windows.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ShowSearchProductWindow passes CDMarketSearch.Get to SetContext, the same context type this
/// attribute names.
/// </summary>
[ContextLink(typeof(CDMarketSearch))]
public class RsUIWindowMarketSearch : RsUIWindow
{
    public RsUILayoutScrollView MarketSearchLayoutScrollView;
    /// <summary>
    /// Created only when SetMarketSearchList runs with Offset 0; every later page attaches its rows
    /// under this same group.
    /// </summary>
    private RsUILayoutGroup VerticalGroup;
    public RsObjectHandler m_ObjectHandler;
    public RsUIBaseItemSlotInfo m_BaseItemInfo;

    /// <summary>
    /// Rows attached by the paged path, including any paging slot. They are searched by sale id on
    /// purchase and by draw data type when a new page arrives.
    /// </summary>
    private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    /// <summary>
    /// Cleared at the start of every fill, so in the paged path it holds only the newest page, not
    /// all rows on screen.
    /// </summary>
    private List<RsUILayoutItem.DrawData> SearchItemDatas = new List<RsUILayoutItem.DrawData>();

    /// <summary>
    /// Running total of sales received, used as the start position of the next page request. It is
    /// reset to 0 on hide and on refresh, which makes the next fill start a new layout.
    /// </summary>
    private int Offset;
    private int ItemId;
    /// <summary>
    /// Gates the next-page request in OnLayoutEvent and is cleared on hide.
    /// </summary>
    private bool IsRequest;

    /// <summary>
    /// Set when registration successfully moves to the ready window; while true, OnHideAfter keeps
    /// the scroll layout instead of clearing it.
    /// </summary>
    public bool IsMoveMarketReady;
    public int CurrentSearchCount;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if(this.MarketSearchLayoutScrollView != null)
        {
            // Without this hookup, a paging slot scrolling into view would never trigger a
            // request.
            MarketSearchLayoutScrollView.onLayoutEvent = OnLayoutEvent;
        }
    }

    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        // Only an appearing item carrying paging slot data matters: it means the user has scrolled
        // to the end of the loaded rows.
        if(layoutEvent == eRsLayoutEvent.AppearingItem)
        {
            RsUILayoutPagingSlot.SlotData pagingSlotData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
            if (pagingSlotData == null)
            {
                return;
            }

            if (IsRequest)
            {
                // Asks for the next page of ItemId, starting at the number of sales already
                // received.
                RsTask.Get.Request(RsRequest._Market_Product_Detail(ItemId, Offset), false, null);
            }
        }
    }

    /// <summary>
    /// Market slot data maps to the search slot prefab and paging data to the paging prefab. Any
    /// other or null data gives null, which makes SetMarketSearchList stop attaching and return
    /// false.
    /// </summary>
    Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutMarketSearchSlot.MarketSlotData marketSearchSlotData = drawData as RsUILayoutMarketSearchSlot.MarketSlotData;
            if (marketSearchSlotData != null)
            {
                return typeof(RsUILayoutMarketSearchSlot);
            }
            RsUILayoutPagingSlot.SlotData pagingSlotData = drawData as RsUILayoutPagingSlot.SlotData;
            if(pagingSlotData != null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }

        return null;
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // If the window was opened from the ready window, hiding it reopens that window. The flag
        // is then cleared so the next hide does not repeat the trip.
        if(RsUIMode.WindowMarketReady.IsMoveMarketSearch)
        {
            Return_MarketReadyWindow();
            RsUIMode.WindowMarketReady.IsMoveMarketSearch = false;
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Paging state is reset so the next open builds a new vertical group from Offset 0.
        Offset = 0;
        IsRequest = false;
        if(LayoutItems != null)
        {
            LayoutItems.Clear();
        }

        // The layout is kept while moving to the ready window, so the list is still there on
        // return.
        if (MarketSearchLayoutScrollView != null && !IsMoveMarketReady)
        {
            MarketSearchLayoutScrollView.ClearLayout(false);
        }
    }

    /// <summary>
    /// An item id missing from DBC_ItemData returns before any state changes. Otherwise ItemId is
    /// stored, the layout is emptied, the list is filled, and the context and info are updated.
    /// Offset is not reset here; callers reset it beforehand.
    /// </summary>
    public void ShowSearchProductWindow(int ItemId, List<UserMarketSale> sales, Dictionary<string, UserBriefProfile> salesProfileInfo, bool IsRefresh = false)
    {
        // 아이템 셋팅
        DBC_ItemData MarketItemData = DBC_ItemData.GetData(ItemId);
        if(MarketItemData == null)
        {
            return;
        }
        this.ItemId = ItemId;

        // List 초기화
        if (LayoutItems != null)
        {
            LayoutItems.Clear();
        }

        // 내부 리스트 비운다
        if (MarketSearchLayoutScrollView != null)
        {
            MarketSearchLayoutScrollView.ClearLayout(false);
        }

        // 데이터 세팅
        bool IsShowSearchWindow = SetMarketSearchList(sales, salesProfileInfo, IsRefresh);

        // Context 갱신 및 UpdateInfo 갱신
        SetContext(CDMarketSearch.Get);
        EventExecuteUpdateInfo();

        // A first open also sets the item slot, icon and count toggle, then shows the window. A
        // refresh only reports failure when the server returned no sales at all.
        if (!IsRefresh)
        {
            // 아이템 정보 갱신
            if (m_BaseItemInfo != null)
            {
                m_BaseItemInfo.SetItemSlot(MarketItemData, 1, 0, 0);
            }

            // 아이콘 Sprite 갱신
            if (m_ObjectHandler != null)
            {
                bool bSpr = false;

                if (m_BaseItemInfo.m_ItemIconSprite != null)
                {
                    RsUtil.SetTk2dSprite(m_ObjectHandler, MarketItemData, m_BaseItemInfo.m_ItemIconSprite, out bSpr);
                }
            }

            // 추천 검색결과 중 선택한 아이템 강조
            SetMinSearchCountToggle();
            // The pending count is reset to 1 on every first open, so an earlier unapplied choice
            // is dropped.
            CDMarketSearch.Get.ModifiedMinSearchCount = 1;

            if (IsShowSearchWindow)
            {
                ShowWindow();
            }
        }
        else
        {
            if(sales == null || sales.Count == 0)
            {
                RsString.MsgBox(Ref_MessageBox.Market_SearchValue_Failed);
            }
        }
    }

    /// <summary>
    /// Returns false only when a non-refresh fill ends with no displayable listing, or when a draw
    /// data has no prefab type. Null inputs return true with nothing attached. The caller's sales
    /// list is modified, because filtered entries are removed from it.
    /// </summary>
    public bool SetMarketSearchList(List<UserMarketSale> sales, Dictionary<string, UserBriefProfile> salesProfileInfo, bool IsRefresh = false)
    {
        // For the first page, a fresh layout is begun with one empty, centered vertical group that
        // this and later pages attach rows to.
        if (Offset == 0 && MarketSearchLayoutScrollView != null)
        {
            MarketSearchLayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true);
            VerticalGroup = MarketSearchLayoutScrollView.BeginVertical("MarketSearch_BeginVertical", eRsLayoutAlign.Center);
            MarketSearchLayoutScrollView.EndVertical();
            MarketSearchLayoutScrollView.EndLayoutScroll();
        }

        // Data Clear   
        SearchItemDatas.Clear();

        if (sales != null && salesProfileInfo != null)
        {
            // This count is taken before filtering, so Offset follows what the server returned.
            // For example, 20 sales with 3 removed still advance Offset by 20.
            int iCount = sales.Count;

            #region 마켓 검색 리스트 내껀 제거하기
            // Matches are gathered first and removed in a second loop, so the scan's indices never
            // shift while it runs.
            List<UserMarketSale> removeSales = new List<UserMarketSale>();
            for (int i = 0; i < sales.Count; i++)
            {
                var sale = sales[i];
                // A sale is dropped if it is the user's own, or if either of the two CDFriend
                // block checks returns true for its seller.
                if (sale.sellerId == RsNetwork.Get.UserID)
                {
                    removeSales.Add(sale);
                    continue;
                }
                else if(CDFriend.Get.IsBlockValrinorFriend(sale.sellerId))
                {
                    removeSales.Add(sale);
                    continue;
                }
                else if (CDFriend.Get.IsBlockerValrinorFriend(sale.sellerId))
                {
                    removeSales.Add(sale);
                    continue;
                }
            }
            for (int i = 0; i < removeSales.Count; i++)
            {
                var removeSale = removeSales[i];
                sales.Remove(removeSale);
            }

            #endregion

            // Data Setting
            for (int i = 0; i < sales.Count; i++)
            {
                var sale = sales[i];
                if (sale == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(sale.sellerId))
                {
                    continue;
                }

                // A sale is shown only if its seller has a non-null profile entry, because the
                // slot needs the nickname and profile URL.
                if(!salesProfileInfo.ContainsKey(sale.sellerId))
                {
                    continue;
                }

                var saleProfileInfo = salesProfileInfo[sale.sellerId];
                if (saleProfileInfo == null)
                {
                    continue;
                }

                RsUILayoutMarketSearchSlot.MarketSlotData marketSlotData = new RsUILayoutMarketSearchSlot.MarketSlotData(sale, saleProfileInfo.nickname, saleProfileInfo.profileUrl);
                SearchItemDatas.Add(marketSlotData);
            }

            // On a first open with nothing left, the main window's search count for this item is
            // set to 0 and a message is shown. A refresh continues instead, so CheckSalesCount can
            // set the empty-search message.
            if (!IsRefresh && SearchItemDatas.Count <= 0)
            {
                RsUIMode.WindowMarketMain.SetCountSearchSlotByItemId(ItemId, 0);
                RsString.MsgBox(Ref_GameString.Market_BuyList_NotInMarket);
                return false;
            }

            // Set Counting
            CheckSalesCount();

            // 페이징 슬롯 제거
            RsUILayoutItem RemoveItem = null;
            // Only the first paging slot found is detached, so the new rows follow the existing
            // ones.
            for(int i = 0; i < LayoutItems.Count; i++)
            {
                RsUILayoutItem layoutItem = LayoutItems[i];
                RsUILayoutPagingSlot.SlotData pagingSlotData = layoutItem.mDrawData as RsUILayoutPagingSlot.SlotData;
                if(pagingSlotData != null)
                {
                    RemoveItem = layoutItem;
                    break;
                }
            }

            if(RemoveItem != null)
            {
                RemoveItem.Detach();
                LayoutItems.Remove(RemoveItem);
            }

            // Layout 화
            for (int i = 0; i < SearchItemDatas.Count; i++)
            {
                // Each listing gets its own horizontal row under VerticalGroup, one slot per row.
                var horizonGroup = MarketSearchLayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft);

                var drawData = SearchItemDatas[i];

                Type prefabType = GetPrefabType(drawData);
                if(prefabType == null)
                {
                    // Returning here leaves the rows already attached in place and skips the
                    // Offset update and the scroll refresh.
                    return false;
                }

                var newItem = MarketSearchLayoutScrollView.AttachItem(horizonGroup, prefabType, drawData);
                if (newItem != null)
                {
                    LayoutItems.Add(newItem);
                }
            }

            Offset += iCount;
            MarketSearchLayoutScrollView.RefreshScrollView(true);
            MarketSearchLayoutScrollView.ApplyStartPosition();
        }

        return true;
    }

    /// <summary>
    /// Detaches the first row whose sale id matches, removes the matching draw data, and recounts,
    /// so the empty-search message appears once the last listing is gone.
    /// </summary>
    public void UpdateByValrinorPurchase(string saleId)
    {
        // 아이템 ID 찾아내기
        int FindItemId = 0;
        for (int i = 0; i < LayoutItems.Count; i++)
        {
            RsUILayoutItem layoutItem = LayoutItems[i];
            RsUILayoutMarketSearchSlot.MarketSlotData marketSlotData = layoutItem.mDrawData as RsUILayoutMarketSearchSlot.MarketSlotData;
            if (marketSlotData != null)
            {
                if (marketSlotData.userMarketSale != null)
                {
                    if(marketSlotData.userMarketSale.saleId == saleId)
                    {
                        FindItemId = marketSlotData.userMarketSale.itemId;
                        layoutItem.Detach();
                        break;
                    }
                }
            }
        }

        RsUILayoutItem.DrawData FindObject = null;
        for (int i = 0; i < SearchItemDatas.Count; i++)
        {
            RsUILayoutItem.DrawData drawData = SearchItemDatas[i];
            RsUILayoutMarketSearchSlot.MarketSlotData marketSlotData = drawData as RsUILayoutMarketSearchSlot.MarketSlotData;
            if(marketSlotData != null)
            {
                if(marketSlotData.userMarketSale.saleId == saleId)
                {
                    FindObject = drawData;
                    break;
                }
            }
        }
        if(FindObject != null)
        {
            SearchItemDatas.Remove(FindObject);
        }

        // Recounting here lets the empty-search message update when the last listing is removed.
        CheckSalesCount();

        MarketSearchLayoutScrollView.RefreshScrollView(true);
    }

    /// <summary>
    /// Adds the item to the result popup at this window's position. Nothing happens without a popup
    /// manager or with ItemId 0.
    /// </summary>
    public void ShowGetItemProcess(int ItemId, int ItemCount)
    {
        if (RsUIPanelResultObjMgr.Get != null)
        {
            int popupSlotIndex = 0;

            if (ItemId != 0)
            {
                RsUIPanelResultObjMgr.Get.AddItem(ItemId, ItemCount, ref popupSlotIndex, false, transform.position);
            }
        }
    }

    /// <summary>
    /// Shows the held count capped as text: 1500 displays as "999+" and 42 as "42". A held count of
    /// 0 marks the item as not registrable. The search message depends on whether the current batch
    /// is empty.
    /// </summary>
    private void CheckSalesCount()
    {
        int iCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemId, false, false, true);

        CDMarketSearch.Get.HaveItemCount = (iCount > 999) ? "999+" : iCount.ToString();
        CDMarketSearch.Get.IsRegistrationItem = (iCount > 0);

        CDMarketSearch.Get.SetSearchMessage((SearchItemDatas.Count <= 0));
    }

    public void UpdateUIByItemChange()
    {
        if (ItemId != 0)
        {
            CheckSalesCount();
        }
    }

    public void OnButton_ShowItemInfo()
    {
        if (ItemId != 0)
        {
            RsUIMode.WindowItemInfo.SetShowItemInfo(ItemId);
        }
    }

    /// <summary>
    /// Looked up once on first use and then reused, so toggles added later are not picked up.
    /// </summary>
    private UIToggle[] minSearchCountToggles = null;
    /// <summary>
    /// Each toggle whose handler's minSearchCount equals CurrentMinSearchCount starts active and is
    /// switched on. The others have startsActive cleared. Toggles without a handler are left
    /// unchanged. If none match, no toggle value is changed.
    /// </summary>
    public void SetMinSearchCountToggle()
    {
        if (minSearchCountToggles == null)
        {
            minSearchCountToggles = GetComponentsInChildren<UIToggle>();
        }

        if (minSearchCountToggles != null)
        {
            UIToggle currentStartToggle = null;
            foreach (UIToggle toggle in minSearchCountToggles)
            {
                RsUIMarketSearchCountHandler handler = toggle.GetComponent<RsUIMarketSearchCountHandler>();
                if(handler != null)
                {
                    if(handler.minSearchCount == CDMarketSearch.Get.CurrentMinSearchCount)
                    {
                        toggle.startsActive = true;
                        currentStartToggle = toggle;
                    }
                    else
                    {
                        toggle.startsActive = false;
                    }
                }
            }

            if(currentStartToggle != null)
            {
                currentStartToggle.value = true;
            }
        }
    }

    /// <summary>
    /// Only stores the pending value; it takes effect when OnButton_RefreshSearch applies it.
    /// </summary>
    public void SetMinSearchCount(int minSearchCount)
    {
        if(CDMarketSearch.Get.ModifiedMinSearchCount != minSearchCount)
        {
            CDMarketSearch.Get.ModifiedMinSearchCount = minSearchCount;
        }
    }

    /// <summary>
    /// Applies the pending minimum, resets Offset, and requests the first page with the refresh
    /// flag set.
    /// </summary>
    public void OnButton_RefreshSearch()
    {
        CDMarketSearch.Get.ApplyMinSearchCount();
        Offset = 0;
        RsTask.Get.Request(RsRequest._Market_Product_Detail(ItemId, 0, true), false, null);
    }

    public void OnButton_Registration()
    {
        // Clearing the flag first means a later OnHideBefore will not call
        // Return_MarketReadyWindow again.
        RsUIMode.WindowMarketReady.IsMoveMarketSearch = false;

        if (MoveMarketReadyWindow())
        {
            IsMoveMarketReady = true;
        }
    }

    public void Return_MarketReadyWindow()
    {
        MoveMarketReadyWindow();
    }

    /// <summary>
    /// The item must be held, as reported by GetItemCurrentCount with different flags from
    /// CheckSalesCount, and the user's market must have a free slot; either failure shows a
    /// message. A unique item opens the ready window with its first inventory instance. Other items
    /// open it with a new entry carrying the whole held count. A missing item definition, or a
    /// unique item with no instance, returns false without a message.
    /// </summary>
    public bool MoveMarketReadyWindow()
    {
        // Slot 하나 메세지 박스 띄우기(인벤토리 점검 필요)
        int MyItemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemId, true, false, false);
        if(MyItemCount <= 0)
        {
            CDMarketSearch.Get.IsRegistrationItem = false;
            RsString.MsgBox(Ref_MessageBox.Market_SellList_Failed);
            return false;
        }

        // Slot 한자리 이상 비어있는지 체크
        if (CDMarket.Get.GetEmptyMyMarketSlot() <= 0)
        {
            CDMarketSearch.Get.IsRegistrationItem = false;
            RsString.MsgBox(Ref_MessageBox.Market_Full_Failed);
            return false;
        }

        // 등록 페이지로 이동하기
        DBC_ItemData sellDBData = DBC_ItemData.GetData(ItemId);
        if (sellDBData != null)
        {
            if (sellDBData.IsUnique)
            {
                List<CDInventoryUniqItem> inventoryItems = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByItemID(ItemId);
                if (inventoryItems != null && inventoryItems.Count > 0)
                {
                    RsUIMode.WindowMarketSelect.ShowMarketSelectWindow();
                    RsUIMode.WindowMarketReady.ShowMarketReadyWindow(inventoryItems[0]);
                    return true;
                }
            }
            else
            {
                RsUIMode.WindowMarketSelect.ShowMarketSelectWindow();
                CDInventoryItem item = new CDInventoryItem();
                item.Item_ID = ItemId;
                item.Item_Count = MyItemCount;
                RsUIMode.WindowMarketReady.ShowMarketReadyWindow(item);
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// Response path: the whole list is rebuilt from the response every time, with no paging,
    /// seller filtering or refresh branch, and the window is always shown.
    /// </summary>
    public void ShowSearchProductWindow(RES_MARKET_PRODUCT_DETAIL res)
    {
        // 아이템 셋팅
        DBC_ItemData MarketItemData = DBC_ItemData.GetData(res.ItemId);
        if (MarketItemData == null)
        {
            return;
        }
        this.ItemId = res.ItemId;

        // 아이템 정보 갱신
        if (m_BaseItemInfo != null)
        {
            m_BaseItemInfo.SetItemSlot(MarketItemData, 1, 0, 0);
        }

        // 아이콘 Sprite 갱신
        if (m_ObjectHandler != null)
        {
            bool bSpr = false;

            if (m_BaseItemInfo.m_ItemIconSprite != null)
            {
                RsUtil.SetTk2dSprite(m_ObjectHandler, MarketItemData, m_BaseItemInfo.m_ItemIconSprite, out bSpr);
            }
        }

        // List 초기화
        if (LayoutItems != null)
        {
            LayoutItems.Clear();
        }

        // 내부 리스트 비운다
        if (MarketSearchLayoutScrollView != null)
        {
            MarketSearchLayoutScrollView.ClearLayout(false);
        }

        // 데이터 세팅
        SetMarketSearchList(res);

        // List 표시
        SettingSearchScrollView();

        // UpdateInfo 갱신
        EventExecuteUpdateInfo();

        ShowWindow();
    }

    /// <summary>
    /// Only products whose key also appears in UserProfileDict are kept, and they follow the
    /// dictionary's enumeration order.
    /// </summary>
    public void SetMarketSearchList(RES_MARKET_PRODUCT_DETAIL res)
    {
        SearchItemDatas.Clear();

        var iter = res.UserProductDict.GetEnumerator();
        while (iter.MoveNext())
        {
            if (res.UserProfileDict.ContainsKey(iter.Current.Key))
            {
                CDProfile cdProfile = new CDProfile();
                cdProfile.SetByDB(res.UserProfileDict[iter.Current.Key]);
                CDMarketItem cdMarketItem = new CDMarketItem(iter.Current.Value);
                SearchItemDatas.Add(new RsUILayoutMarketSearchSlot.MarketSlotData(cdProfile, cdMarketItem));
            }
        }
    }

    /// <summary>
    /// Lays out all of SearchItemDatas at once; both the response path and UpdateByPurchase rebuild
    /// through here.
    /// </summary>
    public void SettingSearchScrollView()
    {
        if (MarketSearchLayoutScrollView != null)
        {
            MarketSearchLayoutScrollView.AutoSettingLayout(false, SearchItemDatas.Count, SearchItemDatas);
        }
    }

    /// <summary>
    /// The loop does not break, so if several entries share the key, the last match is the one
    /// removed. The list is then rebuilt.
    /// </summary>
    public void UpdateByPurchase(long RemoveUniqueKey)
    {
        RsUILayoutItem.DrawData RemoveDrawData = null;

        for (int i = 0; i < SearchItemDatas.Count; i++)
        {
            RsUILayoutItem.DrawData firstIter = SearchItemDatas[i];
            RsUILayoutMarketSearchSlot.MarketSlotData marketSlotData = firstIter as RsUILayoutMarketSearchSlot.MarketSlotData;
            if (marketSlotData != null)
            {
                if (marketSlotData.cdMarketItem != null)
                {
                    if (marketSlotData.cdMarketItem.UniqueKey == RemoveUniqueKey)
                    {
                        RemoveDrawData = firstIter;
                    }
                }
            }
        }

        if (RemoveDrawData != null)
        {
            SearchItemDatas.Remove(RemoveDrawData);
        }

        SettingSearchScrollView();
    }
}
