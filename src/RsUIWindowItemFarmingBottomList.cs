/*
 * Bottom slot list for farming a selected placement object by dragging items onto field objects.
 * ShowFarmSelect checks that the target farm is ready and no select is running, builds one slot
 * per farm-table row for the target's item, then enters the Farming_Select_type mode or refreshes
 * the open window. Each slot calls OnFarmingSlotDragging while dragged, which sends a select
 * request for each field object under the slot; ending the drag sends the end request and closes
 * the mode if no ready object of that item remains. Clicks, zoom and field taps end the mode, and
 * a timer in OnUpdateUI stops a drag that has gone quiet.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUIWindowItemFarmingBottomList : RsUIWindow
{
    public RsUILayoutScrollView LayoutScroll;

    /// <summary>
    /// Drag is forced to stop after this many seconds of select state Start; on the Valrinor network
    /// it is replaced by the server delay in ms divided by 1000, e.g. 3000 gives 3.
    /// </summary>
    public float PacketSendWaitSeconds = 5f;
    /// <summary>
    /// Passed to RsRequest.End_Farming_Select when a drag ends.
    /// </summary>
    public float PacketRecvWaitSeconds = 0.5f;
    /// <summary>
    /// Counts only while the shared select state is Start; reset by each successful select, by show
    /// and by hide.
    /// </summary>
    protected float SelectElapsedSeconds = 0f;

    /// <summary>
    /// Target item IDs before and after the last potion-type selection; equal values make
    /// UpdateLayoutScrollView keep the scroll position.
    /// </summary>
    private int mPrevTargetItemID = 0;
    private int mCurrentTargetItemID = 0;

    List<RsUILayoutItem> LayoutItemList;
    /// <summary>
    /// Slot data shown in the list; only the potion branch of ShowFarmSelect rebuilds it.
    /// </summary>
    List<RsUILayoutItem.DrawData> mFarmingSelectSlotDatas = new List<RsUILayoutItem.DrawData>();

    /// <summary>
    /// Set on DraggingStart; non-null means a drag from this list is active. Cleared when the drag
    /// is stopped by the timeout, a failed select, hiding or the drag end.
    /// </summary>
    RsUIDragDropItem CurrentDragDropItem = null;

    private int mFocusItemId = 0;
    /// <summary>
    /// 0 means no focus; SettingIndicator applies a nonzero value once and then resets it to 0.
    /// </summary>
    public int FocusItemId
    {
        get => mFocusItemId;
        set => mFocusItemId = value;
    }

    public RsPlacementObject SelectedPlacementObject { get; protected set; } = null;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (LayoutScroll != null)
        {
            // Routes slot clicks and drag start and end to OnLayoutEvent.
            LayoutScroll.onLayoutEvent = OnLayoutEvent;
        }
    }

    protected void OnEnable()
    {
        // The static input and zoom events are subscribed only while enabled; OnDisable removes
        // both handlers.
        RsInputManager.OnInputEvent += OnInputEvent;
        CameraCtrl.OnZoomEvent += OnZoomEvent;
    }
    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
        CameraCtrl.OnZoomEvent -= OnZoomEvent;
        // Stops a drag still held on the static drag slot and ends the ampoule mode, so neither
        // outlives the window.
        if (RsUILayoutFarmingSlot.msDragSlot != null)
        {
            RsUIDragDropItem dragDropItem = RsUILayoutFarmingSlot.msDragSlot.gameObject.GetComponent<RsUIDragDropItem>();
            if (dragDropItem != null)
            {
                dragDropItem.StopDragging();
            }
        }
        if(ObjectManager.instance != null)
        {
            ObjectManager.instance.EndFarmingAmpouleMode();
        }
    }

    /// <summary>
    /// A click ends the select mode. A field press ends it too, unless the pressed object is a
    /// potion-type placement item, which keeps the mode open.
    /// </summary>
    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        if (inputEvent == eRsInputEvent.OnClick)
        {
            if (RsUIMode.Current == eRsUIMode.Farming_Select_type)
            {
                RsUIMode.End(eRsUIMode.Farming_Select_type);
            }
        }
        else if (inputEvent == eRsInputEvent.OnDown_FieldDepthChecker)
        {
            bool endMode = true;
            var ob = obj as RsPlacementObject;
            if (ob != null && ob.contextData != null)
            {
                var ItemData = ob.contextData.ItemData;
                if(ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                    ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE &&
                    ItemData.FarmType == Type_FarmType.USEITEMTYPE)
                {
                    endMode = false;
                }
            }

            if (endMode && RsUIMode.Current == eRsUIMode.Farming_Select_type)
            {
                RsUIMode.End(eRsUIMode.Farming_Select_type);
            }
        }
    }

    /// <summary>
    /// Zooming ends the select mode.
    /// </summary>
    public void OnZoomEvent()
    {
        if (RsUIMode.Current == eRsUIMode.Farming_Select_type)
        {
            RsUIMode.End(eRsUIMode.Farming_Select_type);
        }
    }
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.ClickDrawItem)
        {
            // The count is checked before the lock, so a locked slot with 0 items shows the
            // stock-out message. Only a slot that is neither empty nor locked shows the farm
            // tooltip and drag guide.
            var result = drawItem.GetDrawData<RsUILayoutItemFarmingSlot.SlotData>();
            if (result != null)
            {
                if (result.ItemCount <= 0)
                {
                    RsString.MsgBox(Ref_MessageBox.Farming_SelectItem_StockOut);
                    RsUIMode.WindowItemInfo.SetShowItemInfo(result.UseItemData.ItemId, eItemState.IsGetItem, false, false, 0, new System.DateTime(), 0, 0, false);
                }
                else if (result.IsLock)
                {
                    RsUIMode.WindowFarmingOpenCondition.ShowFarmingOpenCondition(result.FarmData, drawItem.transform.position);
                }
                else
                {
                    RsUIMode.WindowFarmingInfo.ShowFarmingInfo(result.FarmData, drawItem.transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
                    RsUIMode.WindowFarmingDragGuide.ShowItemDragGuide(result.UseItemData, drawItem.transform.position, RsCamera.UICamera.transform.position);
                }
            }
        }
        else if (layoutEvent == eRsLayoutEvent.DraggingStart)
        {
            CurrentDragDropItem = drawItem.GetComponent<RsUIDragDropItem>();
        }
        else if (layoutEvent == eRsLayoutEvent.DraggingEnd)
        {
            // If the drag was already stopped by the timeout, a failed select or hiding,
            // CurrentDragDropItem is null and no end request is sent here.
            ObjectManager.instance.EndFarmingAmpouleMode();
            if (CurrentDragDropItem != null)
            {
                CurrentDragDropItem = null;
                RsRequest.End_Farming_Select(PacketRecvWaitSeconds);

                if (RsUIMode.Current == eRsUIMode.Farming_Select_type)
                {
                    // Counts field objects of the dragged slot's farm item that are still Ready.
                    // Example: three such objects, none Ready after the drag, give 0 and the mode
                    // ends.
                    int enableFarmingCount = 0;
                    RsUILayoutItemFarmingSlot.SlotData selectSlotData = drawItem.GetDrawData<RsUILayoutItemFarmingSlot.SlotData>();
                    if (RsGlobalUserMgr.Get.MyData.Home.CurrentField != null && selectSlotData != null)
                    {
                        System.Collections.IDictionaryEnumerator fieldEnumerator = RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldObjectDic.GetEnumerator();
                        while (fieldEnumerator.MoveNext())
                        {
                            var fieldObject = fieldEnumerator.Value as CDFieldObject;
                            if (fieldObject.Item_ID == selectSlotData.FarmData.ItemId && fieldObject.CurrentFarm != null && fieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.Ready)
                            {
                                enableFarmingCount++;
                            }
                        }
                    }

                    if (enableFarmingCount <= 0)
                    {
                        RsUIMode.End(eRsUIMode.Farming_Select_type);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless the target has farm data with Farm_ID 0 or below, status Ready and no
    /// select state in progress.
    /// </summary>
    public void ShowFarmSelect(RsPlacementObject placementObject)
    {
        
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            PacketSendWaitSeconds = RsServerConstants.Get.FARMING_DRAG_DELAY / 1000.0f;
        }
        CDFieldObject targetObjectData = placementObject.contextData;
        if (targetObjectData == null)
        {
            return;
        }

        CDFarm targetFarmObject = targetObjectData.CurrentFarm;
        if (targetFarmObject == null)
        {
            return;
        }

        if (targetFarmObject.Farm_ID <= 0 && // 수확 중이 아닐때
            targetFarmObject.CurrentStatus == CDFarm.eStatus.Ready && // 실패 상태가 아닐 때
            RsRequest.FarmingSelectState == RsRequest.eFarmingSelectState.None) // 파밍 진행 중이 아닐 때
        {
            DBC_ItemData itemData = targetObjectData.ItemData;
            if (itemData != null)
            {
                // 물약 인벤토리에서 사용
                if (itemData.ItemType == Ref_ItemType.PLACEITEM &&
                    itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE &&
                    itemData.FarmType == Type_FarmType.USEITEMTYPE)
                {
                    // Records the previous target so reselecting the same item keeps the scroll.
                    mPrevTargetItemID = mCurrentTargetItemID;
                    mCurrentTargetItemID = targetObjectData.Item_ID;
                    // 기존 데이터 정리
                    for (int nDataIndex = 0; nDataIndex < mFarmingSelectSlotDatas.Count; nDataIndex++)
                    {
                        RsUILayoutItemFarmingSlot.SlotData listData = mFarmingSelectSlotDatas[nDataIndex] as RsUILayoutItemFarmingSlot.SlotData;
                        listData.Clear();
                    }
                    mFarmingSelectSlotDatas.Clear();
                    // 신규 데이터 셋팅
                    var farmingSearchDatas = DBC_FarmData.GetAll();
                    if (farmingSearchDatas != null && farmingSearchDatas.Count > 0)
                    {
                        bool bSearchTargetFarmingData = false;
                        for (int nDataIndex = 0; nDataIndex < farmingSearchDatas.Count; nDataIndex++)
                        {
                            if (farmingSearchDatas[nDataIndex].ItemId == itemData.ItemId)
                            {
                                bSearchTargetFarmingData = true;
                                mFarmingSelectSlotDatas.Add(new RsUILayoutItemFarmingSlot.SlotData(farmingSearchDatas[nDataIndex].FarmId, farmingSearchDatas[nDataIndex].UseItemId, OnFarmingSlotDragging));
                            } 
                        }
                        // 등록된 슬롯이 정상적으로 있을때 UI변경
                        if(bSearchTargetFarmingData)
                        {
                            // Outside the mode, RsUIMode.Begin enters it; inside, the open window
                            // is shown, rebuilt and its timer restarted directly.
                            if (RsUIMode.Current != eRsUIMode.Farming_Select_type)
                            {
                                RsUIMode.Begin(eRsUIMode.Farming_Select_type);
                            }
                            else
                            {
                                this.ShowWindow();
                                UpdateLayoutScrollView();
                                SelectElapsedSeconds = 0f;
                            }
                        }
                    }
                }
                // 그 외 파밍
                else
                {
                    if (RsUIMode.Current != eRsUIMode.Farming_Select_type)
                    {
                       RsUIMode.Begin(eRsUIMode.Farming_Select_type);
                    }
                    else
                    {
                        this.ShowWindow();
                        UpdateLayoutScrollView();
                        SelectElapsedSeconds = 0f;
                    }
                }
            }
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        UpdateLayoutScrollView();
        SelectElapsedSeconds = 0f;
    }

    /// <summary>
    /// Resetting FarmingSelectState to None lets the next ShowFarmSelect pass its in-progress
    /// check; the view-mode task is queued for the next step.
    /// </summary>
    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        SelectElapsedSeconds = 0f;
        SelectedPlacementObject = null;

        if (CurrentDragDropItem != null)
        {
            CurrentDragDropItem.StopDragging();
            CurrentDragDropItem = null;
        }
        RsRequest.FarmingSelectState = RsRequest.eFarmingSelectState.None;

        RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
    }

    public void UpdateLayoutScrollView()
    {
        if (LayoutScroll != null)
        {
            // Example: previous 0 and current 5 reset the scroll; selecting 5 again gives 5 and 5,
            // which keeps it.
            LayoutItemList = LayoutScroll.AutoSettingLayout(mPrevTargetItemID == mCurrentTargetItemID ? true : false, mFarmingSelectSlotDatas.Count, mFarmingSelectSlotDatas);
            LayoutScroll.RefreshScrollView(true);
        }

        SettingIndicator();
    }

    /// <summary>
    /// Updates the first slot showing itemId and stops there; needs LayoutItemList from an earlier
    /// UpdateLayoutScrollView.
    /// </summary>
    public void SetSlotCount(int itemId, int count)
    {
        for (int nDataIndex = 0; nDataIndex < LayoutItemList.Count; nDataIndex++)
        {
            var drawItem = LayoutItemList[nDataIndex].GetDrawItem<RsUILayoutItemFarmingSlot>();
            if (drawItem != null && drawItem.ItemId == itemId)
            {
                drawItem.SetCount(count);
                break;
            }
        }
    }

    /// <summary>
    /// Called while a slot is dragged. It tries to farm every placement object under the drag
    /// position on the two furniture layers, and shows an effect for each success. A failed try
    /// has stopped the drag and sent its picks: the rest are left, or the next would start a new,
    /// empty select that the delayed send would take instead.
    /// </summary>
    public void OnFarmingSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutItemFarmingSlot.SlotData slotData)
    {
        // Moves the collision checker to the field position under the dragged slot.
        RsFarmingCollisionChecker.Get.SetActive(true);
        RsFarmingCollisionChecker.Get.SetPosition(RsCamera.UIPos_To_FieldPos(drawItem.transform.position, true));

        List<RsFieldObject> selectList = RsFarmingCollisionChecker.Get.GetSelectObjectList(eRsRayCastKind.FarmingSelect,
            RsFieldDepthChecker.eLayerKind.Furniture_Flat, RsFieldDepthChecker.eLayerKind.Furniture_Floor);

        // Null entries are skipped; the loop stops at the first failed farming try.
        for (int nSelectIndex = 0; nSelectIndex < selectList.Count; nSelectIndex++)
        {
            if (selectList[nSelectIndex] != null)
            {
                RsPlacementObject placementObject = selectList[nSelectIndex] as RsPlacementObject;
                if (OnFarming(placementObject, slotData))
                {
                    // 이펙트등 보이기
                    var effectHandler = drawItem.GetComponent<RsUIEffectHandler>();
                    if (effectHandler != null)
                    {
                        effectHandler.Effect_Spawn();
                    }
                }
                else
                    break;
            }
        }
    }

    // 파밍 시도 true니 정상시도, false면 파밍 시도 불량
    bool OnFarming(RsPlacementObject placementObj, RsUILayoutItemFarmingSlot.SlotData slotData)
    {
        if (Constants.IsStartTutorial)
        {
            return false;
        }

        // A true result restarts the timer so the new select gets the full wait before a forced
        // stop.
        if (RsRequest.Start_Farming_Select())
        {
            SelectElapsedSeconds = 0f;
        }

        if (RsRequest.Do_Farming_Select_One(placementObj, slotData.FarmData.FarmId, slotData.FarmData.ItemId))
        {
            SelectElapsedSeconds = 0f;
            return true; // 정상 파밍시도
        }

        // On failure the drag is stopped and the mode ended; CurrentDragDropItem is cleared first,
        // so the drag end sends no second end request.
        if (CurrentDragDropItem != null)
        {
            CurrentDragDropItem.StopDragging();
            CurrentDragDropItem = null;
        }

        if (RsUIMode.Current == eRsUIMode.Farming_Select_type)
        {
            RsUIMode.End(eRsUIMode.Farming_Select_type);
        }

        return false; // 파밍 시도 실패
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // 단일 파밍 진행 중이면
        if (RsRequest.FarmingSelectState == RsRequest.eFarmingSelectState.Start)
        {
            SelectElapsedSeconds += RealTime.deltaTime;
            if (SelectElapsedSeconds > PacketSendWaitSeconds && CurrentDragDropItem != null)
            {
                CurrentDragDropItem.StopDragging();
                CurrentDragDropItem = null;
            }
        }
    }

    /// <summary>
    /// Applies FocusItemId once after a rebuild: all slots are reset to Hide, the matching slot
    /// gets DespawnByTouch, is scrolled to the left and shows its ampoule info, then drawn slots
    /// refresh and the focus is cleared.
    /// </summary>
    void SettingIndicator()
    {
        if (FocusItemId == 0)
        {
            return;
        }
        for(int layoutIndex = 0; layoutIndex < LayoutItemList.Count; layoutIndex++)
        {
            RsUILayoutItem layoutItem = LayoutItemList[layoutIndex];
            RsUILayoutItemFarmingSlot.SlotData itemData = layoutItem.GetDrawData<RsUILayoutItemFarmingSlot.SlotData>();
            if (itemData != null && itemData.UseItemData != null)
            {
                itemData.IndicatorOption = eRsIndicatorOption.Hide;
                if (itemData.UseItemData.ItemId == FocusItemId)
                {
                    itemData.IndicatorOption = eRsIndicatorOption.DespawnByTouch;
                    LayoutScroll.FocusLayoutRect(layoutItem, eRsLayoutAlign.Left);

                    RsUILayoutAmpouleSlot ampoulSlot = layoutItem.GetDrawItem() as RsUILayoutAmpouleSlot;
                    ampoulSlot.ShowAmpouleInfo();
                }
            }
        }
        // Draw data was changed above; this pushes the new option to the slot objects returned by
        // GetLayoutItems.
        List<RsUILayoutItem> drawList = LayoutScroll.GetLayoutItems();
        for (int drawIndex = 0; drawIndex < drawList.Count; drawIndex++)
        {
            RsUILayoutItem drawItem = drawList[drawIndex];
            RsUILayoutItemFarmingSlot item = drawItem.GetDrawItem<RsUILayoutItemFarmingSlot>();
            if (item != null)
            {
                item.UpdateIndicator();
            }
        }
        FocusItemId = 0;
    }
}
