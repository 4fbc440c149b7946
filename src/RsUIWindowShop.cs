/*
 * Runs the main in-game shop window. On open it labels the tab slots from CDShop's tab list,
 * selects the tab in OpenTabType, and draws that tab into one of six scroll layouts, which
 * UpdateLayout picks from m_CurrentTabId. The farming, crafting, dye and potion tabs build slots
 * from CDShop goods for the tab; the set tab uses shop set info, and the season-off tab uses
 * season data filtered by m_CurrentSetItemType. A focus request stored by FocusSlotByShopGoodsId
 * is used up by the next goods-tab redraw, which highlights the matching slot and scrolls to it.
 * IsKeepTab, IsUpdateTab and OpenTabType carry state from one hide to the next show.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(CDShop))]
public class RsUIWindowShop : RsUIWindow
{
    public RsUIListView m_ShopTabListView;
    /// <summary>
    /// Filled in OnAwakeUI from the tab list view's children. It stays null when m_ShopTabListView
    /// is unassigned, and then SetShopTabButton returns at once.
    /// </summary>
    private RsUIShopTabSlot[] m_ShopTabSlots;
    public RsUILayoutScrollView ShopItemLayout;
    public RsUILayoutScrollView ShopCraftingItemLayout;
    public RsUILayoutScrollView ShopSetItemLayout;
    public RsUILayoutScrollView ShopDyeItemLayout;
    public RsUILayoutScrollView ShopAmpleItemLayout;
    public RsUILayoutScrollView ShopSeasonOffLayout;
    public GameObject PerfumeTab;
    public UIGrid TabGrid;
    public RsUISubState SeasonOffSubState;
    public RsUIChildWidgetAlign SeasonOffAlign;
    /// <summary>
    /// Season-off category filter; NONE is what the All toggle selects. It is reset to NONE when
    /// the window hides and no Shop_Main mode remains.
    /// </summary>
    private Type_SetItemType m_CurrentSetItemType;
    /// <summary>
    /// The first entry becomes the selected filter on each show while IsUpdateTab is true.
    /// </summary>
    public UIToggle[] m_SeasonOffFilterToggles;

    /// <summary>
    /// Holds the items returned by the farming layout build and is cleared on a full hide; the
    /// other tabs' builds do not write to it.
    /// </summary>
    private List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();

    /// <summary>
    /// Numeric Type_ShopTapType of the tab being shown. UpdateLayout switches on it, and the
    /// farming update returns at once when it is 0.
    /// </summary>
    private int m_CurrentTabId;
    /// <summary>
    /// Overlay space read from ShopSeasonOffLayout at awake. It is restored while the season-off
    /// filter bar is visible and replaced by 0 while the bar is hidden.
    /// </summary>
    private int SeasonOffOverlaySpaveValue;

    /// <summary>
    /// One-shot flag. When it is set at hide, the next show skips the goods request and the filter
    /// reset, and OnHideBefore clears the flag.
    /// </summary>
    [HideInInspector] public bool IsKeepTab;
    /// <summary>
    /// Read by OnShowBefore and OnShowAfter. OnHideBefore sets it false only when IsKeepTab was
    /// set, and true otherwise.
    /// </summary>
    public bool IsUpdateTab = true;
    /// <summary>
    /// Tab to select on the next WindowOpenProcess. It is reset to TREE at the end of that method,
    /// so it must be set (or SaveCurrentTabType called) before each open that wants another tab.
    /// </summary>
    public Type_ShopTapType OpenTabType = Type_ShopTapType.TREE;

    /// <summary>
    /// Shop goods id to highlight on the next goods-tab redraw; 0 or below means there is no
    /// request.
    /// </summary>
    private int FocusShopID = 0;
    private eRsIndicatorOption FocusIndicatorOption;

    /// <summary>
    /// Filled lazily and used only by IsActiveTab.
    /// </summary>
    private List<RsUIShopTabHandler> tabHandlerList = new List<RsUIShopTabHandler>();

    protected override void OnAwakeUI()
    {
        if (m_ShopTabListView != null)
        {
            m_ShopTabSlots = m_ShopTabListView.GetComponentsInChildren<RsUIShopTabSlot>();

            if (m_ShopTabSlots != null)
            {
                for (int i = 0; i < m_ShopTabSlots.Length; ++i)
                {
                    // Reassigns each entry from the list view's child at the same index, so the
                    // array follows direct child order rather than the search order of
                    // GetComponentsInChildren.
                    m_ShopTabSlots[i] = m_ShopTabListView.transform.GetChild(i).GetComponent<RsUIShopTabSlot>();
                }
            }
        }

        // The perfume tab is shown only when the platform enables it and the tab is still hidden.
        // The grid is then repositioned so the extra tab takes its place among the others.
        if (RsPlatformMgr.Get.UseShopPerfumeTab && PerfumeTab != null && !PerfumeTab.activeSelf && TabGrid != null)
        {
            RsUtil.SetActive(PerfumeTab, true);
            TabGrid.Reposition();
        }

        if (ShopSeasonOffLayout != null)
        {
            // Cached before any redraw changes OverlaySpace, so the season-off update can restore
            // it after setting it to 0.
            this.SeasonOffOverlaySpaveValue = this.ShopSeasonOffLayout.OverlaySpace;
        }
    }

    /// <summary>
    /// Opens the shop on OpenTabType. It labels the tabs, turns on the toggle whose handler
    /// matches, clears that tab's new tag, draws the tab, then binds the CDShop context and
    /// refreshes the info.
    /// </summary>
    public void WindowOpenProcess()
    {
        SetShopTabButton();

        UIToggle[] uiToggles = GetComponentsInChildren<UIToggle>();

        foreach (UIToggle t in uiToggles)
        {
            RsUIShopTabHandler tabHandler = t.GetComponent<RsUIShopTabHandler>();

            if (tabHandler != null)
            {
                if (OpenTabType == tabHandler.TabType)
                {
                    t.value = true;
                }
            }
        }

        int tabId = CDShop.Get.GetFirstTabID();

        // Both branches give the numeric value of OpenTabType, because the second branch is taken
        // only when tabId differs from it.
        m_CurrentTabId = (OpenTabType == (Type_ShopTapType)tabId) ? tabId : (int)OpenTabType;

        CDShop.Get.ChangeShopNewTagTab((Type_ShopTapType) m_CurrentTabId, false);

        UpdateLayout(null, false);

        CDShop.Get.SetShopTagTab();
        SetContext(CDShop.Get);
        EventExecuteUpdateInfo();
        // After this reset, the next open lands on TREE unless OpenTabType is set again first.
        OpenTabType = Type_ShopTapType.TREE;
    }

    /// <summary>
    /// Collects the tab handlers on child toggles only while the cache is empty. If a call finds
    /// none, the next call searches again.
    /// </summary>
    private void SetTabHandlerList()
    {
        if (tabHandlerList.Count == 0)
        {
            UIToggle[] uiToggles = GetComponentsInChildren<UIToggle>();

            foreach (UIToggle t in uiToggles)
            {
                RsUIShopTabHandler tabHandler = t.GetComponent<RsUIShopTabHandler>();

                if (tabHandler != null)
                {
                    tabHandlerList.Add(tabHandler);
                }
            }
        }
    }

    /// <summary>
    /// Returns activeSelf of the first cached handler whose TabType equals TabId, so an inactive
    /// parent does not make it false. It returns false when no handler matches; for example, a
    /// POTION id whose handler object is disabled gives false.
    /// </summary>
    public bool IsActiveTab(int TabId)
    {
        SetTabHandlerList();

        for (int i = 0; i < tabHandlerList.Count; i++)
        {
            RsUIShopTabHandler tabHandler = tabHandlerList[i];

            if (tabHandler != null)
            {
                if (TabId == (int) tabHandler.TabType)
                {
                    return tabHandler.gameObject.activeSelf;
                }
            }
        }

        return false;
    }

    protected override void OnShowBefore()
    {
        CDShop.Get.CheckShopItemInfo();

        base.OnShowBefore();

        // The set-goods request is sent on every show unless the previous hide kept the tab.
        if (IsUpdateTab == true)
        {
            RequestSetGoodsList();
        }

        if (ObjectManager.instance != null)
        {
            // Locks ShopMain wandering while the window is shown; OnHideBefore releases the same
            // lock.
            ObjectManager.instance.SetWanderingLock(eRsWanderingLock.ShopMain, true);
        }
    }

    protected override void OnShowAfter()
    {
        if (IsUpdateTab == true)
        {
            if (m_SeasonOffFilterToggles != null)
            {
                int index = 0;
                UIToggle firstToggle = null;
                List<UIToggle> addedToggleList = new List<UIToggle>();

                // 할인 상품 카테고리 필터 기본 선택을 UIToggle list에서 얻어오는 첫 번째 값으로 지정한 것
                foreach (UIToggle toggle in m_SeasonOffFilterToggles)
                {
                    if (index == 0)
                    {
                        firstToggle = toggle;
                    }
                    else
                    {
                        // Filter toggles missing from NGUI's static UIToggle.list are added for a
                        // moment. Setting the first toggle true then also turns off these toggles
                        // when they share its group, since grouped toggles switch off the others
                        // found in that list.
                        if (UIToggle.list.Contains(toggle) == false)
                        {
                            UIToggle.list.Add(toggle);
                            addedToggleList.Add(toggle);
                        }
                    }

                    index++;
                }

                if (firstToggle != null)
                {
                    firstToggle.value = true;
                }

                // Only the toggles added above are removed, so toggles that were already
                // registered stay in UIToggle.list.
                if (addedToggleList.Count > 0)
                {
                    for (int i = 0; i < addedToggleList.Count; i++)
                    {
                        UIToggle OneToggle = addedToggleList[i];

                        if (UIToggle.list.Contains(OneToggle))
                        {
                            UIToggle.list.Remove(OneToggle);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Set-slot textures are released on every hide. The layouts are cleared and the season-off
    /// filter reset only when no Shop_Main mode remains, so a hide while such a mode is still open
    /// keeps the drawn lists.
    /// </summary>
    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        ReleaseLoadedTexture_LayoutItems();

        if (RsUtil.IsExistModeNow(eRsUIMode.Shop_Main) == false)
        {
            LayoutItemList.Clear();

            if (ShopItemLayout != null)
                ShopItemLayout.ClearLayout();

            if (ShopCraftingItemLayout != null)
                ShopCraftingItemLayout.ClearLayout();

            if (ShopSetItemLayout != null)
                ShopSetItemLayout.ClearLayout();

            if (ShopDyeItemLayout != null)
                ShopDyeItemLayout.ClearLayout();

            if (ShopAmpleItemLayout != null)
                ShopAmpleItemLayout.ClearLayout();

            if (ShopSeasonOffLayout != null)
                ShopSeasonOffLayout.ClearLayout();

            m_CurrentSetItemType = Type_SetItemType.NONE;
        }
    }

    /// <summary>
    /// Walks the set layout's drawn main slots and releases the texture held by each slot's URL
    /// loader. Null slots and slots without a loader are skipped.
    /// </summary>
    private void ReleaseLoadedTexture_LayoutItems()
    {
        if (ShopSetItemLayout != null)
        {
            List<RsUILayoutShopSetMainSlot> shopSetLayoutItems = ShopSetItemLayout.FindDrawItems<RsUILayoutShopSetMainSlot>(true);

            if (shopSetLayoutItems != null)
            {
                for (int i = 0; i < shopSetLayoutItems.Count; i++)
                {
                    RsUILayoutShopSetMainSlot targetDrawItems = shopSetLayoutItems[i];

                    if (targetDrawItems != null)
                    {
                        if (targetDrawItems.m_UrlLoader != null)
                        {
                            targetDrawItems.m_UrlLoader.ReleaseLoadedTexture();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only records the request. The next CheckFocusShopId call, from a farming, crafting, dye or
    /// potion redraw, applies it and clears it; the set and season-off tabs never read it.
    /// </summary>
    public void FocusSlotByShopGoodsId(int ShopID, eRsIndicatorOption option)
    {
        this.FocusShopID = ShopID;
        this.FocusIndicatorOption = option;
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        if (IsKeepTab)
        {
            IsKeepTab = false;
            IsUpdateTab = false;
        }
        else
        {
            IsUpdateTab = true;
        }

        // The new-tag flag comes from the server-side shop context on the Valrinor network kind, and
        // from the local DB otherwise.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            CDMainMenu.Get.IsNewShopTab = CDShop.Get.ShopTagCheck.IsNewTagByShopTab();
        else
            CDMainMenu.Get.IsNewShopTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByShopTab();

        if (ObjectManager.instance != null)
        {
            ObjectManager.instance.SetWanderingLock(eRsWanderingLock.ShopMain, false);
        }
    }

    /// <summary>
    /// Labels each tab slot with the first shop table entry whose TabID equals the TabType of the
    /// slot's handler. Slots without a handler or without a matching entry keep what they showed.
    /// </summary>
    private void SetShopTabButton()
    {
        if (m_ShopTabSlots == null)
        {
            return;
        }

        List<DBC_ShopInfo> shopTable = CDShop.Get.ShopTabList;

        for (int index = 0; index < m_ShopTabSlots.Length; ++index)
        {
            if (m_ShopTabSlots.Length > index)
            {
                for (int i = 0; i < shopTable.Count; i++)
                {
                    DBC_ShopInfo shopInfo = shopTable[i];

                    RsUIShopTabHandler tabHandler = m_ShopTabSlots[index].GetComponent<RsUIShopTabHandler>();

                    if (tabHandler != null)
                    {
                        if (shopInfo.TabID == (int) tabHandler.TabType)
                        {
                            m_ShopTabSlots[index].SetShopTabSlot(shopInfo);
                            break;
                        }
                    }
                }
            }
        }
    }

    public void SaveCurrentTabType()
    {
        OpenTabType = (Type_ShopTapType) m_CurrentTabId;
    }

    public void OnItemShopTabSlotClick(Type_ShopTapType ShopTabType)
    {
        // A NONE tab is ignored completely.
        if (Type_ShopTapType.NONE != ShopTabType)
        {
            // Inside a room, every tab except SET and SEASONOFF shows a failure message box. The
            // tab still switches and redraws below.
            if (ObjectManager.instance.InRoom == true)
            {
                if ((ShopTabType != Type_ShopTapType.SET) &&
                    (ShopTabType != Type_ShopTapType.SEASONOFF))
                {
                    RsString.MsgBox(Ref_MessageBox.BuyRoom_UseItem_Failed);
                }
            }

            m_CurrentTabId = (int) ShopTabType;

            UpdateLayout(null, false);
        }
    }

    /// <summary>
    /// Routes to the updater for the current tab; tab ids not listed, such as NONE, draw nothing.
    /// IndiOption reaches only the goods tabs, and the farming update takes no SaveScroll argument.
    /// </summary>
    public void UpdateLayout(TIndicatorOption IndiOption = null, bool SaveScroll = true)
    {
        switch ((Type_ShopTapType)m_CurrentTabId)
        {
            case Type_ShopTapType.TREE:
            case Type_ShopTapType.LIVESTOCK:
                {
                    FarmingTab_UpdateLayoutScroll(IndiOption);
                    break;
                }
            case Type_ShopTapType.CRAFT:
                {
                    CraftingTab_UpdateLayoutScroll(IndiOption, SaveScroll);
                    break;
                }
            case Type_ShopTapType.SET:
                {
                    SetTab_UpdateLayoutScroll(SaveScroll);
                    break;
                }
            case Type_ShopTapType.DYE:
                {
                    DyeTab_UpdateLayoutScroll(IndiOption, SaveScroll);
                    break;
                }
            case Type_ShopTapType.POTION:
                {
                    AmpouleTab_UpdateLayoutScroll(IndiOption, SaveScroll);
                    break;
                }
            case Type_ShopTapType.SEASONOFF:
                {
                    // Passes the stored filter, so switching tabs keeps the last category chosen.
                    SeasonOffTab_UpdateLayoutScroll(m_CurrentSetItemType, SaveScroll);
                    break;
                }
        }
    }

    public void RequestSetGoodsList()
    {
        // Queues the set-goods request on RsTask; nothing in this class reads its result.
        RsTask.Get.Request(RsRequest._Get_SetGoods());
    }

    /// <summary>
    /// Used for TREE and LIVESTOCK. It builds one slot data per goods entry of the current tab,
    /// sized by the item's icon width and height, then lays them out as blocks with
    /// AutoLayoutItemCountForLine per line, using RsUILayoutEmptySlot as the empty type. Any
    /// pending focus is applied last.
    /// </summary>
    public void FarmingTab_UpdateLayoutScroll(TIndicatorOption IndiOption = null)
    {
        if (ShopItemLayout != null)
        {
            if (m_CurrentTabId == 0)
                return;

            List<DBC_ShopGoods> tapItems = CDShop.Get.GetShopItemDictByTab(m_CurrentTabId);

            List<RsUILayoutShopSlot.ItemSlotData> sortedData = new List<RsUILayoutShopSlot.ItemSlotData>();
            if (tapItems != null)
            {
                for (int i = 0; i < tapItems.Count; i++)
                {
                    DBC_ShopGoods shopGoods = tapItems[i];
                    DBC_ItemData itemSlotData = DBC_ItemData.GetData(shopGoods.ItemId);

                    // A goods entry whose item id has no item data ends the method here, before
                    // the layout is rebuilt, so the previous contents stay.
                    if (itemSlotData == null)
                        return;

                    int itemWidth = itemSlotData.IconWidth;
                    int itemHeight = itemSlotData.IconHeight;
                    sortedData.Add(new RsUILayoutShopSlot.ItemSlotData(itemSlotData, shopGoods, itemWidth, itemHeight, ShopItemLayout.AutoLayoutItemCountForLine, 10));
                }
            }

            LayoutItemList = ShopItemLayout.SetBlockLayoutView<RsUILayoutShopSlot.ItemSlotData>(
                typeof(RsUILayoutShopSlot), typeof(RsUILayoutEmptySlot), sortedData,
                ShopItemLayout.AutoLayoutItemCountForLine, eRsLayoutDir.Vertical, eRsLayoutAlign.TopLeft);
            CheckFocusShopId(ShopItemLayout, IndiOption);
        }
    }

    /// <summary>
    /// Builds one main slot per shop set from CDShop. When the set info is null the layout is left
    /// as it is; an empty list still calls AutoSettingLayout with a count of 0.
    /// </summary>
    public void SetTab_UpdateLayoutScroll(bool SaveScroll = true)
    {
        if (ShopSetItemLayout != null && CDShop.Get.GetShopSetInfo() != null)
        {
            List<RsUILayoutItem.DrawData> drawData = new List<RsUILayoutItem.DrawData>();

            List<UserShopSetInfo> shopSetList = CDShop.Get.GetShopSetInfo();

            for (int i = 0; i < shopSetList.Count; i++)
            {
                UserShopSetInfo shopSet = shopSetList[i];

                drawData.Add(new RsUILayoutShopSetMainSlot.ItemSlotData(shopSet));
            }

            ShopSetItemLayout.AutoSettingLayout(SaveScroll, drawData.Count, drawData);
        }
    }

    /// <summary>
    /// The season data is fetched for m_CurrentSetItemType, which the toggle handlers set before
    /// calling. The filter bar's visibility is decided first because it changes the overlay space
    /// the layout uses.
    /// </summary>
    public void SeasonOffTab_UpdateLayoutScroll(Type_SetItemType CurrentSetItemType, bool SaveScroll = true)
    { 
        if (ShopSeasonOffLayout != null)
        {
            if (SeasonOffSubState != null)
            {
                bool IsVisibleSeasonOffToggleTab;

                // On the Valrinor network kind the filter toggle visibility comes from the shop
                // context, otherwise from the network game data.
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                    IsVisibleSeasonOffToggleTab = CDShop.Get.IsShowSeasonOffToggleTab();
                else
                    IsVisibleSeasonOffToggleTab = RsNetGameData.Get.IsShowSeasonOffToggleTab();

                RsUtil.SetActive(SeasonOffSubState, IsVisibleSeasonOffToggleTab);

                if (SeasonOffAlign != null)
                {
                    SeasonOffAlign.ReAlign();
                }

                // A hidden filter bar drops the overlay space to 0; a visible one restores the
                // value cached at awake. Neither happens when SeasonOffSubState is unassigned.
                ShopSeasonOffLayout.OverlaySpace = (IsVisibleSeasonOffToggleTab == true) ? SeasonOffOverlaySpaveValue : 0;
            }

            List<RsUILayoutItem.DrawData> drawData = new List<RsUILayoutItem.DrawData>();

            List<SeasonOffShopInfo> dataList = CDShop.Get.GetSeasonShopSetInfoData(m_CurrentSetItemType);

            if (dataList != null)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    SeasonOffShopInfo showInfo = dataList[i];

                    drawData.Add(new RsUILayoutShopSeasonOffMainSlot.ItemSlotData(showInfo));
                }
            }

            ShopSeasonOffLayout.AutoSettingLayout(SaveScroll, drawData.Count, drawData);
        }
    }

    /// <summary>
    /// Shared body of the crafting, dye and potion tabs. It builds one RsUILayoutShopSlot data per
    /// goods entry of the current tab, lays them out with AutoSettingLayout, then applies any
    /// pending focus to the given view.
    /// </summary>
    public void CurrentShopTab_UpdateLayoutScroll(RsUILayoutScrollView CurrentShopLayoutScrollView, TIndicatorOption IndiOption = null, bool SaveScroll = true)
    {
        if (CurrentShopLayoutScrollView != null)
        {
            List<DBC_ShopGoods> shopGoodsData;

            shopGoodsData = CDShop.Get.GetShopItemDictByTab(m_CurrentTabId);

            List<RsUILayoutItem.DrawData> drawDatas = new List<RsUILayoutItem.DrawData>();
            if (shopGoodsData != null)
            {
                for (int i = 0; i < shopGoodsData.Count; ++i)
                {
                    DBC_ShopGoods shopGoods = shopGoodsData[i];
                    DBC_ItemData itemSlotData = DBC_ItemData.GetData(shopGoods.ItemId);

                    // As in the farming update, missing item data ends the method before the
                    // layout is set.
                    if (itemSlotData == null)
                        return;

                    drawDatas.Add(new RsUILayoutShopSlot.ItemSlotData(itemSlotData, shopGoods));
                }
            }

            CurrentShopLayoutScrollView.AutoSettingLayout(SaveScroll, drawDatas.Count, drawDatas);
            CheckFocusShopId(CurrentShopLayoutScrollView, IndiOption);
        }
    }

    public void CraftingTab_UpdateLayoutScroll(TIndicatorOption IndiOption = null, bool SaveScroll = true)
    {
        CurrentShopTab_UpdateLayoutScroll(ShopCraftingItemLayout, IndiOption);
    }

    public void DyeTab_UpdateLayoutScroll(TIndicatorOption IndiOption = null, bool SaveScroll = true)
    {
        CurrentShopTab_UpdateLayoutScroll(ShopDyeItemLayout, IndiOption, SaveScroll);
    }

    public void AmpouleTab_UpdateLayoutScroll(TIndicatorOption IndiOption = null, bool SaveScroll = true)
    {
        CurrentShopTab_UpdateLayoutScroll(ShopAmpleItemLayout, IndiOption, SaveScroll);
    }

    /// <summary>
    /// Applies a pending focus. Every shop slot data gets the focus option if its ShopID matches
    /// and 0 otherwise, each drawn slot refreshes its indicator, and the view scrolls to the first
    /// match. The request is then cleared, so it takes effect once whether or not anything matched.
    /// </summary>
    private void CheckFocusShopId(RsUILayoutScrollView LayoutScrollView, TIndicatorOption IndiOption = null)
    {
        if (FocusShopID > 0)
        {
            List<RsUILayoutItem> FocusLayoutItem = new List<RsUILayoutItem>();
            List<RsUILayoutItem> CurrentLayoutItems = LayoutScrollView.GetLayoutItems();

            for (int i = 0; i < CurrentLayoutItems.Count; i++)
            {
                RsUILayoutItem layoutItem = CurrentLayoutItems[i];
                RsUILayoutShopSlot.ItemSlotData shopSlot = layoutItem.mDrawData as RsUILayoutShopSlot.ItemSlotData;

                if (shopSlot != null)
                {
                    if (shopSlot.ShopGoodsData.ShopID == this.FocusShopID)
                    {
                        shopSlot.IndicatorOption = FocusIndicatorOption;
                        FocusLayoutItem.Add(layoutItem);
                    }
                    else
                    {
                        shopSlot.IndicatorOption = 0;
                    }
                }
            }

            // This second pass reaches only the items that currently have a drawn
            // RsUILayoutShopSlot.
            for (int i = 0; i < CurrentLayoutItems.Count; i++)
            {
                RsUILayoutItem layoutItem = CurrentLayoutItems[i];
                RsUILayoutShopSlot shopSlot = layoutItem.GetDrawItem<RsUILayoutShopSlot>();

                if (shopSlot != null)
                {
                    shopSlot.UpdateIndicator(IndiOption);
                }
            }

            if (FocusLayoutItem.Count > 0)
            {
                // With two or more matches the first is aligned MiddleLeft; a single match is
                // aligned MiddleCenter.
                LayoutScrollView.FocusLayoutRect(FocusLayoutItem[0], (FocusLayoutItem.Count == 1) ? eRsLayoutAlign.MiddleCenter : eRsLayoutAlign.MiddleLeft);
            }

            this.FocusShopID = 0;
            FocusIndicatorOption = 0;
        }
    }

    /// <summary>
    /// Searches only ShopItemLayout, the farming layout, for the first slot data with focusShopId.
    /// It marks that slot to show its indicator and returns the slot's background sprite. It
    /// returns null when nothing matches or the matching item has no drawn slot.
    /// </summary>
    public UIWidget GetFocusWiget(int focusShopId)
    {
        List<RsUILayoutItem> CurrentLayoutItems = ShopItemLayout.GetLayoutItems();
        for (int i = 0; i < CurrentLayoutItems.Count; i++)
        {
            RsUILayoutItem layoutItem = CurrentLayoutItems[i];
            RsUILayoutShopSlot.ItemSlotData shopSlot = layoutItem.mDrawData as RsUILayoutShopSlot.ItemSlotData;

            if (shopSlot != null)
            {
                if (shopSlot.ShopGoodsData.ShopID == focusShopId)
                {
                    RsUILayoutShopSlot slot = layoutItem.GetDrawItem<RsUILayoutShopSlot>();
                    if (slot == null)
                        return null;
                    slot.isShowIndicator = true;
                    return slot.m_ShopSlotInfo.m_ItemBGSprite;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Scans every shop goods entry and keeps the last match. With entries (item 5, shop 3) then
    /// (item 5, shop 8) it returns 8, and it returns 0 when no entry sells the item.
    /// </summary>
    public int GetShopIdByItemId(int itemId)
    {
        int ShopId = 0;

        List<DBC_ShopGoods> shopGoods = DBC_ShopGoods.GetAll();
        for (int i = 0; i < shopGoods.Count; i++)
        {
            if (shopGoods[i].ItemId == itemId)
                ShopId = shopGoods[i].ShopID;
        }

        return ShopId;
    }

    // ==================================================================================================
    // Season Off Category Toggle

    public void OnToggle_SeasonOff_All()
    {
        // Choosing the filter that is already active returns without a redraw. A change redraws
        // with SaveScroll false.
        if (m_CurrentSetItemType == Type_SetItemType.NONE)
        {
            return;
        }

        m_CurrentSetItemType = Type_SetItemType.NONE;

        SeasonOffTab_UpdateLayoutScroll(Type_SetItemType.NONE, false);
    }
    /// <summary>
    /// Same pattern as the All handler, for the AVATAR filter.
    /// </summary>
    public void OnToggle_SeasonOff_Avatar()
    {
        if (m_CurrentSetItemType == Type_SetItemType.AVATAR)
        {
            return;
        }

        m_CurrentSetItemType = Type_SetItemType.AVATAR;

        SeasonOffTab_UpdateLayoutScroll(Type_SetItemType.AVATAR, false);
    }

    /// <summary>
    /// Same pattern again, for the FUNITURE filter.
    /// </summary>
    public void OnToggle_SeasonOff_Furniture()
    {
        if (m_CurrentSetItemType == Type_SetItemType.FUNITURE)
        {
            return;
        }

        m_CurrentSetItemType = Type_SetItemType.FUNITURE;

        SeasonOffTab_UpdateLayoutScroll(Type_SetItemType.FUNITURE, false);
    }
    // ==================================================================================================
} //end of RsUIWindowShop
