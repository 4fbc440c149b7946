/*
 * Main inventory window that turns the player's inventory items for the selected tab into a scroll
 * layout of slots, followed by one item-less slot for each remaining free slot. Tab and scroll
 * state survive a hide: OnHideBefore saves the current tab and asks for the scroll to be kept, and
 * WindowOpenProcess restores both on the next show unless OpenInventory has reset them first.
 * Callers can mark items by ID or by type; every layout rebuild reapplies that focus to the slot
 * indicators and scrolls to the first match. The focus lasts until the window hides.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowInventory : RsUIWindow
{
    /// <summary>
    /// SetExtendButtonEnable enables this only while another expand step exists for the current
    /// expand ID.
    /// </summary>
    public UIButton m_InventoryExtendButton = null;
    public RsUILayoutScrollView InventoryLayout = null;
    /// <summary>
    /// Layout items from the last AutoSettingLayout call. SettingIndicator scans this list for
    /// focus targets, and OnHideAfter empties it once the Inventory mode is gone.
    /// </summary>
    List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();
    /// <summary>
    /// Item IDs to mark; ignored whenever FocusItemType is not Max, because a type focus takes
    /// priority in SettingIndicator.
    /// </summary>
    List<int> FocusItemIDList = new List<int>();
    /// <summary>
    /// Max means no type focus.
    /// </summary>
    Ref_ItemType FocusItemType = Ref_ItemType.Max;
    eRsIndicatorOption FocusIndicatorOption;
    /// <summary>
    /// True until the first show has finished, so the first open is set up in OnShowActionFinish
    /// and every later one earlier, in OnShowAfter.
    /// </summary>
    bool FirstOpen = true;
    /// <summary>
    /// Read by the next layout rebuild and then reset to false, so only that one rebuild keeps the
    /// scroll position.
    /// </summary>
    public bool IsKeepScroll = false;
    /// <summary>
    /// Copied into IsKeepScroll on the next open: true after a hide, false after OpenInventory.
    /// </summary>
    bool IsKeepScrollAfterShow = false;

    /// <summary>
    /// Tab whose items are shown; UpdateInventoryTabByType compares against it to skip rebuilding
    /// the same tab.
    /// </summary>
    Type_InvenTapType m_CurrentItemTab = Type_InvenTapType.Max;
    /// <summary>
    /// Tab restored on the next open: the tab at hide time, or Max after OpenInventory.
    /// </summary>
    Type_InvenTapType m_AtferShowTabType = Type_InvenTapType.Max;

    /// <summary>
    /// Builds slot data and hands it to the layout. Example: 12 items and RemainInventorySlotCount
    /// 3 give 15 entries, the last 3 built without an item. Does nothing when the layout or the
    /// list is null.
    /// </summary>
    public void UpdateLayoutScroll(List<CDInventoryStackItem> DisplayItems)
    {
        if (InventoryLayout != null && DisplayItems != null)
        {
            List<RsUILayoutItem.DrawData> listLayoutItemData = new List<RsUILayoutItem.DrawData>();
            for (int nListIndex = 0; nListIndex < DisplayItems.Count; nListIndex++)
            {
                listLayoutItemData.Add(new RsUILayoutInventorySlot.ItemSlotData(DisplayItems[nListIndex], InvenType.Main_Inven));
            }
            int nRemainInven = RsGlobalUserMgr.Get.MyData.Inventory.RemainInventorySlotCount;
            if (nRemainInven > 0)
            {
                for (int nListInden = 0; nListInden < nRemainInven; nListInden++)
                {
                    listLayoutItemData.Add(new RsUILayoutInventorySlot.ItemSlotData(true, InvenType.Main_Inven));
                }
            }

            // Uses the current keep-scroll flag, then clears it so later rebuilds start from the
            // default scroll unless a caller sets it again.
            LayoutItemList = InventoryLayout.AutoSettingLayout(IsKeepScroll, listLayoutItemData.Count, listLayoutItemData);
            IsKeepScroll = false;
            // Must follow the rebuild because it reads the new LayoutItemList.
            SettingIndicator();
        }
    }

    /// <summary>
    /// 포커스 대상을 정해줍니다.
    /// itemID대상으로 전달한 옵션에 따라서 인디케이터를 보여줍니다
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="option"></param>
    public void FocusIndicatorByItemID(int itemID, eRsIndicatorOption option)
    {
        // Clearing keeps the same list object; resetting the type focus makes this ID the one
        // SettingIndicator uses.
        FocusItemIDList.Clear();
        FocusItemIDList.Add(itemID);
        FocusIndicatorOption = option;
        FocusItemType = Ref_ItemType.Max;
    }

    /// <summary>
    /// 포커스 대상을 정해줍니다.
    /// itemID 리스트 대상으로 전달한 옵션에 따라서 인디케이터를 보여줍니다
    /// </summary>
    /// <param name="itemIDList"></param>
    /// <param name="option"></param>
    public void FocusIndicatorByItemID(List<int> itemIDList, eRsIndicatorOption option)
    {
        // Keeps a reference to the caller's list, so SettingIndicator reads whatever that list
        // holds at rebuild time.
        FocusItemIDList = itemIDList;
        FocusIndicatorOption = option;
        FocusItemType = Ref_ItemType.Max;
    }

    /// <summary>
    /// 포커스 대상을 정해줍니다.
    /// itemType 대상으로 전달한 옵션에 따라서 인디케이터를 보여줍니다
    /// Inventory는 들어오지 않는다면 해당 아이템의 슬롯이 없을 수 있습니다.
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="option"></param>
    public void FocusIndicatorByItemType(Ref_ItemType itemType, eRsIndicatorOption option)
    {
        // Only the type set below drives SettingIndicator after this.
        FocusItemIDList.Clear();
        FocusIndicatorOption = option;
        FocusItemType = itemType;
    }

    /// <summary>
    /// Applies the current focus to the slot draw data and scrolls to the first match; with no
    /// focus set it leaves all indicators as they are.
    /// </summary>
    void SettingIndicator()
    {
        // 세팅 아이템 인디케이터 대상이 존재 
        if ((FocusItemIDList != null && FocusItemIDList.Count > 0)
            || FocusItemType != Ref_ItemType.Max)
        {
            List<RsUILayoutItem> indicatorTargetList = new List<RsUILayoutItem>();
            for (int nItemIndex = 0; nItemIndex < LayoutItemList.Count; nItemIndex++)
            {
                RsUILayoutItem layoutItem = LayoutItemList[nItemIndex];
                RsUILayoutInventorySlot.ItemSlotData itemData = layoutItem.GetDrawData<RsUILayoutInventorySlot.ItemSlotData>();
                if (itemData != null)
                {
                    // Every item slot is reset to Hide first, so marks from an earlier focus or
                    // tab do not remain.
                    itemData.IndicatorOption = eRsIndicatorOption.Hide;
                    if (itemData.ItemData != null)
                    {
                        if (FocusItemType != Ref_ItemType.Max)
                        {
                            if (itemData.ItemData.ItemType == FocusItemType) // 포커스 타입 지정일 때
                            {
                                itemData.IndicatorOption = FocusIndicatorOption;
                                indicatorTargetList.Add(layoutItem);
                            }
                        }
                        else if (FocusItemIDList != null && FocusItemIDList.Count > 0) // 포커스 아이디 지정일 때
                        {
                            // A duplicate ID in the focus list adds the same slot more than once,
                            // which raises the target count above 1.
                            for (int nItemIndex2 = 0; nItemIndex2 < FocusItemIDList.Count; nItemIndex2++)
                            {
                                int focusID = FocusItemIDList[nItemIndex2];
                                if (itemData.ItemData.ItemId == focusID)
                                {
                                    itemData.IndicatorOption = FocusIndicatorOption;
                                    indicatorTargetList.Add(layoutItem);
                                }
                            }
                        }
                    }
                }
            }
            // 해당 아이템중 가장왼쪽에 있는거를 보이도록 하기
            List<RsUILayoutItem> drawList = InventoryLayout.GetLayoutItems();
            // Draw data was changed above; this pushes the new option to the slot objects returned
            // by GetLayoutItems.
            for (int drawIndex = 0; drawIndex < drawList.Count; drawIndex++)
            {
                RsUILayoutItem drawItem = drawList[drawIndex];
                RsUILayoutInventorySlot item = drawItem.GetDrawItem<RsUILayoutInventorySlot>();
                if (item != null)
                {
                    item.UpdateIndicator();
                }
            }
            if (indicatorTargetList.Count > 0)
            {
                // With more than one target the first is aligned Left, a lone target Middle.
                // Example: a type matching 3 slots aligns Left; one ID matching 1 slot aligns
                // Middle.
                InventoryLayout.FocusLayoutRect(indicatorTargetList[0], indicatorTargetList.Count > 1 ? eRsLayoutAlign.Left : eRsLayoutAlign.Middle, 0f);
            }
        }
    }

    /// <summary>
    /// Restores the saved tab and scroll flag, syncs the tab toggles, resets the expand popup
    /// context, rebuilds the slots and updates the extend button.
    /// </summary>
    void WindowOpenProcess()
    {
        m_CurrentItemTab = m_AtferShowTabType;
        IsKeepScroll = IsKeepScrollAfterShow;
        // 인벤토리를 전에 사용하던 탭으로 변경
        UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
        // Only toggles carrying a tab handler are touched; the one whose tab matches the current
        // tab is switched on, the rest off.
        foreach (UIToggle t in toggles)
        {
            RsUIInventoryTabHandler tabButton = t.GetComponent<RsUIInventoryTabHandler>();
            if (tabButton != null)
            {
                if (m_CurrentItemTab == tabButton.m_TabType)
                {
                    t.value = true;
                }
                else
                {
                    t.value = false;
                }
            }
        }
        CDPopupExtend.Get.SetInventoryExtendContext(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID, null); // UI 확장 초기셋팅
        // Passes the restored flag, so a reshow after a hide keeps the scroll while one after
        // OpenInventory does not.
        UpdateSlotInfo(IsKeepScroll);
        SetExtendButtonEnable();
    }

    /// <summary>
    /// On every open after the first, setup runs as soon as the window is shown.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        if (!FirstOpen)
        {
            WindowOpenProcess();
        }
    }
    /// <summary>
    /// The first open is set up only once the show action has finished; clearing FirstOpen hands
    /// later opens to OnShowAfter.
    /// </summary>
    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
        if (FirstOpen)
        {
            WindowOpenProcess();
            FirstOpen = false;
        }
    }
    
    // 현재 열린 탭 그대로 열림
    public void OpenInventory()
    {
        // Overrides what OnHideBefore saved, so the window opens with tab Max and without the kept
        // scroll; this must come before Begin, since the open reads these fields.
        m_AtferShowTabType = Type_InvenTapType.Max;
        IsKeepScrollAfterShow = false;
        // 인벤토리 앞서보던 탭으로 열림 처리
        RsUIMode.Begin(eRsUIMode.Inventory, RsUIMode.eOption.useWindowTask);
    }

    /// <summary>
    /// Drops any focus and saves the tab and a keep-scroll request for the next open.
    /// </summary>
    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        FocusItemIDList.Clear();
        FocusItemType = Ref_ItemType.Max;
        m_AtferShowTabType = m_CurrentItemTab;
        IsKeepScrollAfterShow = true;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Slots are kept while the Inventory mode still exists and released once it does not.
        if (RsUtil.IsExistModeNow(eRsUIMode.Inventory) == false)
        {
            LayoutItemList.Clear();
            if (InventoryLayout != null)
            {
                InventoryLayout.ClearLayout();
            }
        }
    }

    /// <summary>
    /// Ignored during the tutorial, when the window is not in Show state, or when the tab is
    /// already current. IsKeepScroll is normally false here after the last rebuild, so a new tab
    /// starts from the default scroll.
    /// </summary>
    public void UpdateInventoryTabByType(Type_InvenTapType TabType)
    {
        if (Constants.IsStartTutorial)
        {
            return;
        }

        if (CurUIState != UIState.Show)
        {
            return;
        }

        if (m_CurrentItemTab == TabType)
        {
            return;
        }

        m_CurrentItemTab = TabType;
        UpdateLayoutScroll(RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByITemType(TabType));
    }

    /// <summary>
    /// The parameter shadows the field, so this. is needed to store it before the rebuild reads it.
    /// </summary>
    public void UpdateSlotInfo(bool IsKeepScroll = false)
    {
        this.IsKeepScroll = IsKeepScroll;
        UpdateLayoutScroll(RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByITemType(m_CurrentItemTab));
    }

    public void SetExtendButtonEnable()
    {
        if (m_InventoryExtendButton != null)
        {
            m_InventoryExtendButton.isEnabled = RsNetGameData.Get.IsNextInventoryExpandData(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);
        }
    }

    public void OnButton_ShowExtendWindow()
    {
        RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow();
    }
}
