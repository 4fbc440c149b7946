/*
 * Shows a strip of ampoule slots for one selected production farm and lets the player drag a slot
 * onto farm furniture to use that ampoule. ShowAmpouleSelect checks that the farm can take an
 * ampoule, then builds one slot for each ampoule that the farm accepts and the user owns, sorted
 * by name. It then either begins the Farming_Ampoule UI mode or refreshes the window in place.
 * Layout events switch the ObjectManager ampoule mode on and off, and the drag callback raycasts
 * from the slot into the field to send use requests through RsRequest. Touch input, camera zoom,
 * request timeouts and an empty slot list all end the mode or stop the drag.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUIWindowAmpouleBottomList : RsUIWindow
{
    public RsUILayoutScrollView LayoutScroll;

    /// <summary>
    /// Longest wait for a booster request before an active drag is stopped; overwritten from the
    /// server constant on the Valrinor network kind.
    /// </summary>
    public float PacketSendWaitSeconds = 5.0f;
    /// <summary>
    /// Wait passed to RsRequest.End_Use_Ampoule when a drag that this window started comes to an
    /// end.
    /// </summary>
    public float PacketRecvWaitSeconds = 0.50f;

    /// <summary>
    /// Grows only while RsRequest.UseAmpouleState is Start, and is reset to zero on show, on hide,
    /// on a rebuild and on each started or accepted request, so the timeout in OnUpdateUI counts
    /// from the latest of these.
    /// </summary>
    protected float SelectElapsedSeconds;

    /// <summary>
    /// Previous and current target farm item ids; when they match, UpdateLayoutScrollView passes
    /// true as the first argument of AutoSettingLayout.
    /// </summary>
    private int mPrevTargetItemID;
    private int mCurrentTargetItemID;

    /// <summary>
    /// One-shot focus request: SettingIndicator highlights the slot with this item id and then
    /// resets it to 0.
    /// </summary>
    private int mFocusItemId;
    public int FocusItemId { get { return mFocusItemId; } set { mFocusItemId = value; } }

    public RsPlacementObject SelectedPlacementObject { get; protected set; }

    /// <summary>
    /// Holds RsUILayoutAmpouleSlot.SlotData entries typed as the base DrawData; UpdateAllSlot
    /// removes any entry whose slot stops updating.
    /// </summary>
    private List<RsUILayoutItem.DrawData> mAmpouleSlotDatas = new List<RsUILayoutItem.DrawData>();
    /// <summary>
    /// Assigned only by UpdateLayoutScrollView when LayoutScroll is set; SetSlotCount and
    /// SettingIndicator index it directly, so a layout must be built before they run.
    /// </summary>
    private List<RsUILayoutItem> LayoutItemList;

    /// <summary>
    /// Set at drag start and cleared at drag end, hide, timeout or slot refresh; a non-null value
    /// at DraggingEnd is what triggers End_Use_Ampoule.
    /// </summary>
    private RsUIDragDropItem CurrentDragDropItem;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (LayoutScroll != null)
        {
            LayoutScroll.onLayoutEvent = OnLayoutEvent;
        }
    }

    protected void OnEnable()
    {
        // Subscriptions are live only while the component is enabled; OnDisable removes the same
        // two handlers.
        RsInputManager.OnInputEvent += OnInputEvent;
        CameraCtrl.OnZoomEvent += OnZoomEvent;
    }

    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
        CameraCtrl.OnZoomEvent -= OnZoomEvent;
        // A farming slot drag is still held in the static msDragSlot; it is stopped here so it
        // does not outlive the window.
        if (RsUILayoutFarmingSlot.msDragSlot != null)
        {
            RsUIDragDropItem dragDropItem = RsUILayoutFarmingSlot.msDragSlot.gameObject.GetComponent<RsUIDragDropItem>();
            if (dragDropItem != null)
                dragDropItem.StopDragging();
        }

        if (ObjectManager.instance != null)
        {
            ObjectManager.instance.EndFarmingAmpouleMode();
        }
    }

    /// <summary>
    /// Touching the furniture root always ends the mode. A field touch ends it unless it hits a
    /// produce-type placed item whose farm has FarmData, no ampoule yet, and status Produce1 or
    /// Produce2, which is the same test ShowAmpouleSelect applies.
    /// </summary>
    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        if (inputEvent == eRsInputEvent.OnDown_FurnitureRoot)
        {
            if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
            {
                RsUIMode.End(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
            }
        }
        else if (inputEvent == eRsInputEvent.OnDown_FieldDepthChecker)
        {
            bool isEnd = true;
            RsPlacementObject placementObj = obj as RsPlacementObject;
            if (placementObj != null)
            {
                if (placementObj.dbcItemData != null)
                {
                    if (placementObj.dbcItemData.ItemType == Ref_ItemType.PLACEITEM)
                    {
                        if (placementObj.dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                        {
                            if (placementObj.contextData != null)
                            {
                                CDFarm farmData = placementObj.contextData.CurrentFarm;
                                if (farmData != null)
                                {
                                    if( farmData.FarmData != null && farmData.AmpouleItem_ID == 0 )
									{
										if( farmData.CurrentStatus == CDFarm.eStatus.Produce1 || farmData.CurrentStatus == CDFarm.eStatus.Produce2 )
											isEnd = false;
									}
                                }
                            }
                        }
                    }
                }
            }

            if (isEnd)
            {
                if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
                {
                    RsUIMode.End(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
                }
            }
        }
    }

    /// <summary>
    /// Any camera zoom leaves the ampoule mode.
    /// </summary>
    public void OnZoomEvent()
    {
        if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
        {
            RsUIMode.End(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
        }
    }

    /// <summary>
    /// Orders by Name, then by ItemId when names compare equal, so entries with the same name keep
    /// a fixed order; for example, ids 7 and 3 with equal names sort as 3 then 7.
    /// </summary>
    private static Comparison<DBC_ItemData> AmpouleNameComparison = delegate (DBC_ItemData left, DBC_ItemData right)
    {
        int compensationValue = left.Name.CompareTo(right.Name);
        if (compensationValue == 0)
        {
            return left.ItemId.CompareTo(right.ItemId);
        }
        return compensationValue;
    };

    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        // A click shows the ampoule tooltip pinned above the slot, arms the ampoule mode for that
        // item on the selected farm, and closes the farming progress window if it is open.
        if (layoutEvent == eRsLayoutEvent.ClickDrawItem)
        {
            RsUILayoutAmpouleSlot.SlotData slotData = drawItem.GetDrawData<RsUILayoutAmpouleSlot.SlotData>();
            if (slotData != null)
            {
                if (slotData.AmpouleData != null)
                {
                    RsUIMode.WindowAmpouleInfo.ShowAmpouleInfo(slotData.AmpouleData, drawItem.transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
                    ObjectManager.instance.SetFamingAmpouleMode(slotData.AmpouleData.ItemId, SelectedPlacementObject);

                    if (RsUIMode.WindowFarmingProgress.IsShowWindow)
                    {
                        RsUIWindow.CloseWindow(RsUIMode.WindowFarmingProgress);
                    }
                }
            }
        }
        else if (layoutEvent == eRsLayoutEvent.DraggingStart)
        {
            // Kept so that drag end, hide, the timeout or a slot refresh can stop this drag.
            CurrentDragDropItem = drawItem.GetComponent<RsUIDragDropItem>();

            RsUILayoutAmpouleSlot.SlotData slotData = drawItem.GetDrawData<RsUILayoutAmpouleSlot.SlotData>();
            if (slotData != null)
            {
                if (slotData.AmpouleData != null)
                {
                    ObjectManager.instance.SetFamingAmpouleMode(slotData.AmpouleData.ItemId, SelectedPlacementObject);
                }
            }
        }
        else if (layoutEvent == eRsLayoutEvent.DraggingEnd)
        {
            ObjectManager.instance.EndFarmingAmpouleMode();
            // Only a drag started through DraggingStart sends End_Use_Ampoule. The code then
            // counts furniture in the selected farm that can still take this ampoule; if the count
            // is zero, for example when every plot already has one, the mode ends.
            if (CurrentDragDropItem != null)
            {
                CurrentDragDropItem = null;
                RsRequest.End_Use_Ampoule(PacketRecvWaitSeconds);
                if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
                {
                    int ampouleCount = 0;
                    RsUILayoutAmpouleSlot.SlotData slotData = drawItem.GetDrawData<RsUILayoutAmpouleSlot.SlotData>();
                    if (slotData != null)
                    {
                        if (slotData.AmpouleData != null)
                        {
                            List<RsPlacementObject> listFurniture = ObjectManager.instance.furnitures;
                            List<RsPlacementObject> listUsableAmpoule = new List<RsPlacementObject>();
                            if (listFurniture != null && listFurniture.Count > 0)
                            {
                                for (int i = 0; i < listFurniture.Count; i++)
                                {
                                    if (listFurniture[i].IsEqualFarm(SelectedPlacementObject) && listFurniture[i].IsPossibleUseAmpoule(slotData.AmpouleData.ItemId))
                                    {
                                        listUsableAmpoule.Add(listFurniture[i]);
                                    }
                                }
                            }

                            ampouleCount = listUsableAmpoule.Count;
                        }
                    }

                    if (ampouleCount == 0)
                    {
                        RsUIMode.End(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when at least one slot is built; placementObject is dereferenced, so it
    /// must not be null.
    /// </summary>
    public bool ShowAmpouleSelect(RsPlacementObject placementObject)
    {
        // Cleared first so that every false return leaves no farm selected.
        SelectedPlacementObject = null;

		if(RsNetwork.Kind == eRsNetworkKind.Valrinor )
		{
			// The server constant is in milliseconds and is converted to seconds here, so 3000
			// gives 3.0.
			PacketSendWaitSeconds = (RsServerConstants.Get.FARMING_DRAG_DELAY / 1000f);
		}

		CDFieldObject fieldObj = placementObject.contextData;
        if (fieldObj == null)
        {
            return false;
        }

        CDFarm farmData = fieldObj.CurrentFarm;
        if (farmData == null)
        {
            return false;
        }

		// A farm without FarmData, with an ampoule already applied, or outside Produce1/Produce2
		// cannot take one, so any active mode is ended.
		if( farmData.FarmData == null || farmData.AmpouleItem_ID != 0 ||
			( farmData.CurrentStatus != CDFarm.eStatus.Produce1 && farmData.CurrentStatus != CDFarm.eStatus.Produce2 ) )
		{
			if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
			{
				RsUIMode.End(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
			}
			return false;
		}

        mPrevTargetItemID = mCurrentTargetItemID;
        mCurrentTargetItemID = fieldObj.Item_ID;

        // Each old slot's data is cleared before the list is emptied.
        foreach (RsUILayoutAmpouleSlot.SlotData slotData in mAmpouleSlotDatas)
        {
            slotData.Clear();
        }
        mAmpouleSlotDatas.Clear();

        List<DBC_ItemData> listAmpouleData = DBC_ItemData.GetAll();
        List<DBC_ItemData> listUsableData = new List<DBC_ItemData>();
        if (listAmpouleData != null && listAmpouleData.Count > 0)
        {
            for (int i = 0; i < listAmpouleData.Count; i++)
            {
                // Only normal-use USEITEM entries of the AMPLEPOTION kind count as ampoules.
                if (listAmpouleData[i].ItemType == Ref_ItemType.USEITEM && listAmpouleData[i].UseType == Type_ItemUseType.Normal && listAmpouleData[i].UseAloneType == Type_ItemUseAloneType.AMPLEPOTION)
                {
                    listUsableData.Add(listAmpouleData[i]);
                }
            }
        }

        if (listUsableData != null && listUsableData.Count > 0)
        {
            listUsableData.Sort(AmpouleNameComparison);

            for (int i = 0; i < listUsableData.Count; i++)
            {
                // Items the user has none of get no slot.
                int ampouleCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(listUsableData[i].ItemId, true, false, false);
                if (ampouleCount <= 0)
                {
                    continue;
                }

                // Only items listed in the farm's AmpouleItemIdArray get a slot; the break keeps a
                // repeated id from adding a second slot.
                int[] arryAmpouleItemId = farmData.FarmData.AmpouleItemIdArray;
                for (int j = 0; j < arryAmpouleItemId.Length; j++)
                {
                    if (arryAmpouleItemId[j] == listUsableData[i].ItemId)
                    {
                        mAmpouleSlotDatas.Add(new RsUILayoutAmpouleSlot.SlotData(listUsableData[i], OnFarmingSlotDragging));
                        break;
                    }
                }
            }

            if (mAmpouleSlotDatas.Count > 0)
            {
                SelectedPlacementObject = placementObject;

                // If the mode is not yet active, Begin is called; otherwise the already-open
                // window is shown and rebuilt directly.
                if (RsUIMode.Current != eRsUIMode.Farming_Ampoule)
                {
                    RsUIMode.Begin(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
                }
                else
                {
                    ShowWindow();
                    UpdateLayoutScrollView();

                    SelectElapsedSeconds = 0.0f;
                }

                return true;
            }
        }

        // No usable slot was found, so an open mode is closed.
        if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
        {
            RsUIMode.End(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
        }

        return false;
    }

    /// <summary>
    /// Builds the slot layout and enters the AmpouleSelect edit mode each time the window appears.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        UpdateLayoutScrollView();

        CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.AmpouleSelect);
        SelectElapsedSeconds = 0.0f;
    }

    /// <summary>
    /// Undoes OnShowAfter: clears the selection, stops any drag, leaves the edit mode, resets the
    /// request state, and queues a task that restores the last view mode.
    /// </summary>
    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        SelectElapsedSeconds = 0.0f;
        SelectedPlacementObject = null;
        if (CurrentDragDropItem != null)
        {
            CurrentDragDropItem.StopDragging();
            CurrentDragDropItem = null;
        }

        CDEditMode.Get.End(CDEditMode.eKind.AmpouleSelect);

        RsRequest.UseAmpouleState = RsRequest.eUseAmpouleState.None;

        RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
    }

    /// <summary>
    /// Rebuilds the scroll view from mAmpouleSlotDatas. With a farm selected, it drops any armed
    /// ampoule mode and shows the farm progress window unless the farm already has an ampoule
    /// (AmpouleItem_ID above 0). It then applies any pending focus.
    /// </summary>
    public void UpdateLayoutScrollView()
    {
        if (LayoutScroll != null)
        {
            LayoutItemList = LayoutScroll.AutoSettingLayout((mPrevTargetItemID == mCurrentTargetItemID) ? true : false, mAmpouleSlotDatas.Count, mAmpouleSlotDatas);

            LayoutScroll.RefreshScrollView(true);
        }

        if (SelectedPlacementObject != null)
        {
            CDFieldObject fieldObject = SelectedPlacementObject.contextData;

            ObjectManager.instance.EndFarmingAmpouleMode();
            bool isStart = true;
            if (fieldObject != null)
            {
                if (fieldObject.CurrentFarm != null)
                {
                    if (fieldObject.CurrentFarm.AmpouleItem_ID > 0)
                    {
                        isStart = false;
                    }
                }
            }

            if (isStart)
            {
                RsUIMode.WindowFarmingProgress.ShowFarmInfo(SelectedPlacementObject);
            }
        }

        SettingIndicator();
    }

    /// <summary>
    /// Updates the first slot with a matching id; ShowAmpouleSelect adds at most one slot per item.
    /// </summary>
    public void SetSlotCount(int ampouleId, int count)
    {
        for (int i = 0; i < LayoutItemList.Count; i++)
        {
            RsUILayoutAmpouleSlot drawItem = LayoutItemList[i].GetDrawItem<RsUILayoutAmpouleSlot>();
            if (drawItem != null)
            {
                if (drawItem.GetAmpouleId() == ampouleId)
                {
                    drawItem.SetCount(count);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Works only inside the ampoule mode. Slots whose UpdateSlot returns false lose their data; if
    /// any were removed, the drag is stopped and the strip is rebuilt, or the mode ends when no
    /// slots remain.
    /// </summary>
    public void UpdateAllSlot()
    {
        if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
        {
            bool refresh = false;

            if (LayoutItemList != null)
            {
                for (int i = 0; i < LayoutItemList.Count; i++)
                {
                    RsUILayoutItem layoutItem = LayoutItemList[i];

                    RsUILayoutAmpouleSlot drawItem = layoutItem.GetDrawItem<RsUILayoutAmpouleSlot>();
                    if (drawItem != null)
                    {
                        if (drawItem.UpdateSlot() == false)
                        {
                            mAmpouleSlotDatas.Remove(drawItem.GetDrawData<RsUILayoutAmpouleSlot.SlotData>());
                            refresh = true;
                        }
                    }
                }
            }

            if (refresh == true)
            {
                if (this.CurrentDragDropItem != null)
                {
                    this.CurrentDragDropItem.StopDragging();
                    this.CurrentDragDropItem = null;
                }

                if (mAmpouleSlotDatas.Count > 0)
                {
                    UpdateLayoutScrollView();

                    SelectElapsedSeconds = 0.0f;
                }
                else if (RsUIMode.Current == eRsUIMode.Farming_Ampoule)
                {
                    RsUIMode.End(eRsUIMode.Farming_Ampoule, RsUIMode.eOption.useWindowTask);
                }
            }
        }
    }

    /// <summary>
    /// Drag callback handed to each SlotData. It places the collision checker at the field point
    /// under the slot and tries the ampoule on each hit on the flat and floor furniture layers, so
    /// one drag step can spawn the effect several times.
    /// </summary>
    public void OnFarmingSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutAmpouleSlot.SlotData slotData)
    {
        RsFarmingCollisionChecker.Get.SetActive(true);
        RsFarmingCollisionChecker.Get.SetPosition(RsCamera.UIPos_To_FieldPos(drawItem.transform.position, true));

        List<RsFieldObject> listFieldObject = RsFarmingCollisionChecker.Get.GetSelectObjectList(eRsRayCastKind.FarmingAmplue, RsFieldDepthChecker.eLayerKind.Furniture_Flat, RsFieldDepthChecker.eLayerKind.Furniture_Floor);
        for (int index = 0; index < listFieldObject.Count; index++)
        {
            if (listFieldObject[index] == null)
            {
                continue;
            }

            if (OnUseAmpoule(listFieldObject[index] as RsPlacementObject, slotData.AmpouleData.ItemId))
            {
                RsUIEffectHandler handler = drawItem.GetComponent<RsUIEffectHandler>();
                if (handler != null)
                {
                    handler.Effect_Spawn();
                }
            }
        }
    }

    /// <summary>
    /// The checks run in order: null, ampoule accepted, same farm as the selection, tutorial not
    /// running. Start_Use_Ampoule only resets the timer, while Do_Use_Ampoule decides the result.
    /// </summary>
    private bool OnUseAmpoule(RsPlacementObject placementObj, int ampouleItemId)
    {
        if (placementObj == null)
        {
            return false;
        }

        if (!placementObj.IsPossibleUseAmpoule(ampouleItemId))
        {
            return false;
        }

        if (!placementObj.IsEqualFarm(SelectedPlacementObject))
        {
            return false;
        }

		if(Constants.IsStartTutorial )
		{
			return false;
		}


        if (RsRequest.Start_Use_Ampoule(ampouleItemId))
        {
            SelectElapsedSeconds = 0.0f;
        }

        if (RsRequest.Do_Use_Ampoule(placementObj, SelectedPlacementObject, ampouleItemId))
        {
            SelectElapsedSeconds = 0.0f;
            return true;
        }

        return false;
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // With the default 5.0 seconds, the first frame whose total passes 5.0 stops the drag
        // while the request is still in Start.
        if (RsRequest.UseAmpouleState == RsRequest.eUseAmpouleState.Start)
        {
            SelectElapsedSeconds += RealTime.deltaTime;
            if (SelectElapsedSeconds > PacketSendWaitSeconds)
            {
                if (this.CurrentDragDropItem != null)
                {
                    this.CurrentDragDropItem.StopDragging();
                    this.CurrentDragDropItem = null;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when no focus is pending. It clears every slot's indicator, marks and scrolls
    /// to the slot that matches FocusItemId and opens its info, refreshes the indicators on all
    /// layout items, and then consumes the focus.
    /// </summary>
    private void SettingIndicator()
    {
        if (FocusItemId == 0)
        {
            return;
        }

        for (int i = 0; i < LayoutItemList.Count; i++)
        {
            RsUILayoutItem layoutItem = LayoutItemList[i];
            RsUILayoutAmpouleSlot.SlotData slotData = layoutItem.GetDrawData<RsUILayoutAmpouleSlot.SlotData>();
            if (slotData != null && slotData.AmpouleData != null)
            {
                slotData.IndicatorOption = eRsIndicatorOption.None;

                if (slotData.AmpouleData.ItemId == FocusItemId)
                {
                    slotData.IndicatorOption = eRsIndicatorOption.DespawnByTouch;
                    this.LayoutScroll.FocusLayoutRect(layoutItem, eRsLayoutAlign.Left, 0);
                    
                    RsUILayoutAmpouleSlot slot = layoutItem.GetDrawItem() as RsUILayoutAmpouleSlot;
                    slot.ShowAmpouleInfo();
                }
            }
        }

        List<RsUILayoutItem> itemList = LayoutScroll.GetLayoutItems();
        for (int i = 0; i < itemList.Count; i++)
        {
            RsUILayoutItem layoutItem = itemList[i];
            RsUILayoutAmpouleSlot ampouleSlot = layoutItem.GetDrawItem<RsUILayoutAmpouleSlot>();
            if (ampouleSlot != null)
            {
                ampouleSlot.UpdateIndicator();
            }
        }

        this.FocusItemId = 0;
    }
}
