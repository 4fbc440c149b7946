/*
 * Lists the player's pet food during taming and lets a food item be dragged onto the taming
 * background's food position. The drag callback raycasts under the pointer. On a hit it records
 * the item in m_selectFoodItemId, shows one fewer in the slot and in farm data, and sets the food
 * sprite. When the drag ends, OnLayoutEvent sends the put-food request and clears the selection.
 * OnUpdateUI stops a drag once the selection has been held for five seconds. While
 * m_selectFoodItemId is positive, further hit checks are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowPetReady : RsUIWindow
{
    public RsUILayoutScrollView m_petFeedLayoutScroll;
    public UIWidget m_feedScrollViewWidget;
    public UIWidget m_feednoneWidget;

    /// <summary>
    /// Items returned by the last AutoSettingLayout call, searched by SetLayoutItemCount.
    /// </summary>
    List<RsUILayoutItem> m_layoutItems;

    // Drag & Drop
    RsUIDragDropItem m_currentDragDropItem;

    // Click OverTime
    float m_selectElapsedSeconds;
    /// <summary>
    /// Food item picked by a hit on the food position. Zero means none; it is set in OnSlotDragging
    /// and reset at drag end.
    /// </summary>
    int m_selectFoodItemId;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (m_petFeedLayoutScroll != null)
        {
            // Routes the scroll view's clicks and drag start and end events to OnLayoutEvent.
            m_petFeedLayoutScroll.onLayoutEvent = OnLayoutEvent;
        }
    }

    #region Layout Event

    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.ClickDrawItem)
        {
            RsUILayoutPetFoodListSlot.ItemSlotData itemSlotData = drawItem.GetDrawData<RsUILayoutPetFoodListSlot.ItemSlotData>();

            // Item Info 팝업 출력
            if (itemSlotData != null && itemSlotData.itemData != null && RsUIMode.WindowPetTamBg != null)
            {
                // A click shows a drag guide from the slot's position toward the food position.
                RsUIMode.WindowFarmingDragGuide.ShowItemDragGuide(itemSlotData.itemData, drawItem.transform.position, RsUIMode.WindowPetTamBg.GetFoodPosition());
            }
        }
        else if (layoutEvent == eRsLayoutEvent.DraggingStart)
        {
            // Kept so OnUpdateUI can force this drag to stop.
            m_currentDragDropItem = drawItem.GetComponent<RsUIDragDropItem>();
        }
        else if (layoutEvent == eRsLayoutEvent.DraggingEnd && m_currentDragDropItem != null)
        {
            // The reference is cleared first, so it is gone even when no request follows.
            m_currentDragDropItem = null;

            // A request is sent only if the drag hit the food position. A drop anywhere else ends
            // the drag without a request.
            if (m_selectFoodItemId > 0)
            {
                RsUILayoutPetFoodListSlot.ItemSlotData itemSlotData = drawItem.GetDrawData<RsUILayoutPetFoodListSlot.ItemSlotData>();
                if (itemSlotData != null)
                {
                    ZenteDex.GameData.DBC_ItemData stackItem = itemSlotData.itemData;
                    if (stackItem != null)
                    {
                        int selectItemId = m_selectFoodItemId;
                        // If the slot's item differs from the recorded one, the slot's item is
                        // used and the mismatch is logged. For example, a recorded 101 and a slot
                        // holding 102 sends 102.
                        if (stackItem.ItemId != m_selectFoodItemId)
                        {
                            selectItemId = stackItem.ItemId;
                            RsUtil.Fabric_Log(string.Format("[RsUIWindowPetReady.m_selectFoodItemId item is difference] m_selectFoodItemId : {0}, stackitem : {1}", m_selectFoodItemId, stackItem.ItemId));
                        }

                        // Sends the full inventory count read now, not the count shown on the
                        // slot. The slot was lowered by one in OnSlotDragging, but the inventory
                        // itself was not changed there.
                        int inventoryCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(selectItemId);
                        RsRequest._PutPetFood(selectItemId, inventoryCount);

                        if (RsUIMode.WindowPetTamBg != null && RsUIMode.WindowPetTamBg.IsShowWindow == true)
                        {
                            RsUIMode.WindowPetTamBg.PlaySearchDown();
                        }
                    }
                }
                m_selectFoodItemId = 0;
            }
        }
    }

    #endregion //Layout Event


    #region Method

    public void ShowPetReady()
    {
        // Order: enter Pet_Taming mode, show the background, fill the food slots, then show this
        // window.
        RsUIMode.Begin(eRsUIMode.Pet_Taming, RsUIMode.eOption.useWindowTask);

        ShowWindow(RsUIMode.WindowPetTamBg);
        UpdateSlotInfo();

        ShowWindow();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // If the pet action window is open, this window closes itself right after showing.
        if (RsUIMode.WindowPetAction != null && RsUIMode.WindowPetAction.IsShowWindow == true)
        {
            // 펫 경계 창 열려있으면 감추기
            CloseWindow();
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        if (m_petFeedLayoutScroll != null)
        {
            // Clears the slots on hide. UpdateSlotInfo rebuilds them on the next ShowPetReady.
            m_petFeedLayoutScroll.ClearLayout();
        }
    }

    #endregion //Method


    #region Slot

    // 슬롯 정보 갱신
    public void UpdateSlotInfo()
    {
        // Inventory items whose use-alone type is PETFOOD are the only candidates for slots.
        List<ZenteDex.GameData.DBC_ItemData> petFoodItems = RsGlobalUserMgr.Get.MyData.Inventory.GetItemIDInventoryByItemUseAloneType(ZenteDex.GameData.Type_ItemUseAloneType.PETFOOD);
        UpdateLayoutScroll(petFoodItems);
    }

    public void UpdateLayoutScroll(List<ZenteDex.GameData.DBC_ItemData> displayItems)
    {
        if (m_petFeedLayoutScroll != null && displayItems != null)
        {
            bool hasSlots = (displayItems.Count > 0);
            if (hasSlots == true)
            {
                // Sorts the passed list in place by ascending SortIndex, so the caller's list is
                // reordered too.
                displayItems.Sort(delegate (ZenteDex.GameData.DBC_ItemData lhs, ZenteDex.GameData.DBC_ItemData rhs)
                {
                    return lhs.SortIndex.CompareTo(rhs.SortIndex);
                });

                List<RsUILayoutItem.DrawData> feedItemList = new List<RsUILayoutItem.DrawData>();
                for (int i = 0; i < displayItems.Count; ++i)
                {
                    // Only Default and OnlyCatch food use types get slots. Other types are
                    // skipped, and items with a zero count are reported and skipped.
                    ZenteDex.GameData.DBC_PetFoodType petFoodType = ZenteDex.GameData.DBC_PetFoodType.GetData(displayItems[i].UseAloneValue, true);
                    switch ((ePetFoodUseType)petFoodType.PetFoodUseType)
                    {
                        case ePetFoodUseType.Default:
                        case ePetFoodUseType.OnlyCatch:
                            {
                                long count = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(displayItems[i].ItemId);
                                if (count > 0)
                                {
                                    feedItemList.Add(new RsUILayoutPetFoodListSlot.ItemSlotData(displayItems[i],
                                                                                                OnSlotDragging));
                                }
                                else
                                {
                                    RsUtil.Fabric_Exception(string.Format("[RsUIWIndowPetReady.UpdateLayoutScroll] stackItem({0} count is 0", displayItems[i].ItemId));
                                }
                            }
                            break;
                    }
                }

                // The returned items are kept for SetLayoutItemCount.
                m_layoutItems = m_petFeedLayoutScroll.AutoSettingLayout(true, feedItemList.Count, feedItemList);
            }
            else
            {
                m_petFeedLayoutScroll.ClearLayout();
            }

            // Shows the scroll view when there are items and the empty-state widget otherwise.
            m_feedScrollViewWidget.gameObject.SetActive(hasSlots);
            m_feednoneWidget.gameObject.SetActive(!hasSlots);
        }
    }

    /// <summary>
    /// Updates the count on the first slot whose FoodItemId matches, then stops searching.
    /// </summary>
    void SetLayoutItemCount(int itemId, int count)
    {
        for(int i =0; i < m_layoutItems.Count; ++i)
        {
            RsUILayoutItem layoutItem = m_layoutItems[i];
            if (layoutItem != null)
            {
                RsUILayoutPetFoodListSlot drawItem = layoutItem.GetDrawItem<RsUILayoutPetFoodListSlot>();
                if (drawItem != null &&
                    drawItem.FoodItemId == itemId)
                {
                    drawItem.SetItemCount(count);
                    break;
                }
            }
        }
    }

    #endregion //Slot


    #region Event

    public void OnSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutPetFoodListSlot.ItemSlotData itemSlotData)
    {
        // Once an item is picked, later callbacks in the same drag do nothing until the drag ends.
        if (m_selectFoodItemId > 0)
        {
            return;
        }

        GameObject hitRaycastObject = null;

        // Raycast 충돌 체크.
        var ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
        // RaycastAll returns every collider on the ray, so UI in front does not hide the food
        // position. The first hit that matches is used.
        RaycastHit[] hitinfos = Physics.RaycastAll(ray);

        for (int i = 0; i < hitinfos.Length; ++i)
        {
            if (hitinfos[i].collider != null &&
                RsUIMode.WindowPetTamBg != null &&
                RsUIMode.WindowPetTamBg.EqualFoodPosition(hitinfos[i].collider.gameObject) == true)
            {
                hitRaycastObject = hitinfos[i].collider.gameObject;
                break;
            }
        }

        if(hitRaycastObject != null && 
            itemSlotData != null && itemSlotData.itemData != null)
        {
            ZenteDex.GameData.DBC_ItemData dbcItemData = itemSlotData.itemData;
            if (dbcItemData != null)
            {
                int itemId = dbcItemData.ItemId;
                if (itemId > 0)
                {
                    m_selectElapsedSeconds = 0;
                    m_selectFoodItemId = itemId;

                    //간식량 1 감소
                    int inventoryCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(itemSlotData.itemData.ItemId);
                    // Only the display drops by one. For example, an inventory of 3 shows 2 on the
                    // slot and in farm data.
                    SetLayoutItemCount(itemId, inventoryCount - 1);

                    // 클릭 즉시 반영
                    ZenteDex.GameContext.CDFarmData.Get.SetGetItemHaveCount(inventoryCount - 1);

                    // WindowPetTamBg 갱신. Sprite 설정
                    if (RsUIMode.WindowPetTamBg != null && RsUIMode.WindowPetTamBg.IsShowWindow)
                    {
                        RsUIMode.WindowPetTamBg.SetFoodSprite(itemId);
                    }
                }
            }
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if(m_selectFoodItemId > 0)
        {
            // Accumulates RealTime.deltaTime while an item is selected.
            m_selectElapsedSeconds += RealTime.deltaTime;
            // Drop이 해당 위치가 아니라면
            if (m_selectElapsedSeconds > 5f)
            {
                // After 5 seconds the drag is stopped. The selection itself is cleared only in the
                // DraggingEnd branch.
                if(m_currentDragDropItem != null)
                {
                    m_currentDragDropItem.StopDragging();
                    m_currentDragDropItem = null;
                }
            }
        }
    }

    #endregion //Event
}
