/// <summary>
/// Drives the bottom slot list shown in Farming UI mode. The Show methods target a placement object
/// and refill mFarmingSlotDatas, either with seed entries from its farm data or with owned ampoule
/// items its farm accepts. They then begin Farming mode, or re-show the window and rebuild the
/// scroll view. Dragging a slot calls OnFarmingSlotDragging, which probes field objects and the
/// multi-slot window and sends select requests through RsRequest. The drag end closes the request
/// and may end the mode, while presses, field taps and zoom end it early.
/// </summary>
public class RsUIWindowFarmingBottomList : RsUIWindow
{
    /// <summary>
    /// Controls what happens after a select request succeeds during a drag. DragPlantOne stops the
    /// drag at once, while DragPlantMulti leaves it running so one drag can reach several farms. A
    /// failed request stops the drag in both styles.
    /// </summary>
    public enum eStyle
    {
        DragPlantOne,
        DragPlantMulti,
    }

    /// <summary>
    /// Read by OnFarming and OnReserveFarming each time a select request succeeds, to decide
    /// whether the current drag ends.
    /// </summary>
    public eStyle FarmingStyle = eStyle.DragPlantOne;

    /// <summary>
    /// Lays out mFarmingSlotDatas. When it is null, UpdateLayoutScrollView does nothing and
    /// LayoutItemList keeps its previous value.
    /// </summary>
    public RsUILayoutScrollView LayoutScroll = null;

    /// <summary>
    /// Defaults to 105 seconds, but the Show methods overwrite it from the server constant on the
    /// Valrinor network kind, so the inspector value only applies to other network kinds.
    /// </summary>
    public float PacketSendWaitSeconds = 105.0f;
    /// <summary>
    /// Wait passed to every End request that OnLayoutEvent sends when a drag ends.
    /// </summary>
    public float PacketRecvWaitSeconds = 0.5f;
    /// <summary>
    /// Seconds since the last successful select request. It resets on each such request and on
    /// show, hide and list rebuild. OnUpdateUI compares it with PacketSendWaitSeconds to stop a
    /// drag that has gone quiet.
    /// </summary>
    protected float SelectElapsedSeconds = 0.0f;

    // 타겟팅된 농작물의 필요 아이템
    private int mPrevTargetItemID = -1;
    /// <summary>
    /// UpdateLayoutScrollView compares this with mPrevTargetItemID and keeps the scroll position
    /// only when both match. That happens when two Show calls in a row target objects with the same
    /// item ID.
    /// </summary>
    private int mCurrentTargetItemID = -1;

    // 표시 될 아이템 리스트
    private System.Collections.Generic.List<RsUILayoutItem> LayoutItemList = null;
    // 표시될 재료아이템
    private System.Collections.Generic.List<RsUILayoutItem.DrawData> mFarmingSlotDatas = new System.Collections.Generic.List<RsUILayoutItem.DrawData>();

    // 드래그 중인 아이템
    private RsUIDragDropItem CurrentDragDropItem = null;

    // 표시될 오브젝트
    public RsObjectHandler TempObjHandler = null;

    /// <summary>
    /// ShowReservedFarmSelect sets this after listing seeds. ShowAmpouleSelect reads and clears it,
    /// so switching from seeds to ampoules forces ShowWindow even though the window is already
    /// open.
    /// </summary>
    public bool IsShowFarmingData = false;

    // 설치 오브젝트
    private RsPlacementObject m_placementObject = null;

    // 포커싱 표시를 위한 정보
    private System.Collections.Generic.List<int> FocusFarmIDList = new System.Collections.Generic.List<int>();
    /// <summary>
    /// SettingIndicator gives this option to every slot whose farm ID or item ID appears in
    /// FocusFarmIDList. ShowFarmSelectList also checks the first ID in that list to choose the
    /// ampoule list.
    /// </summary>
    private eRsIndicatorOption FocusIndicatorOption;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (LayoutScroll != null)
        {
            // Routes drag start and drag end from the scroll view's items into OnLayoutEvent.
            LayoutScroll.onLayoutEvent = this.OnLayoutEvent;
        }
    }

    protected void OnEnable()
    {
        // Subscriptions live only while the component is enabled. OnDisable removes the same
        // handlers, so enabling twice in a row never stacks them.
        RsInputManager.OnInputEvent += this.OnInputEvent;
        CameraCtrl.OnZoomEvent += this.OnZoomEvent;
    }

    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= this.OnInputEvent;
        CameraCtrl.OnZoomEvent -= this.OnZoomEvent;

        // msDragSlot is static on the slot class. Stopping it here keeps a drag from running on
        // after this window is disabled.
        if (RsUILayoutFarmingSlot.msDragSlot != null)
        {
            RsUIDragDropItem dragDropItem =
                RsUILayoutFarmingSlot.msDragSlot.gameObject.GetComponent<RsUIDragDropItem>();
            if (dragDropItem != null)
            {
                dragDropItem.StopDragging();
            }
        }
    }

    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        // Any press ends Farming mode, whatever object was pressed.
        if (inputEvent == eRsInputEvent.OnPress)
        {
            if (RsUIMode.Current == eRsUIMode.Farming)
            {
                RsUIMode.End(eRsUIMode.Farming);
            }
        }
        else if (inputEvent == eRsInputEvent.OnDown_FieldDepthChecker)
        {
            // Stays true for a null object, an object that is not a placement object, or one
            // without context data. Tapping any of those ends the mode.
            bool isAllowEndFarming = true;
            RsPlacementObject placementObject = obj as RsPlacementObject;
            if (placementObject != null && placementObject.contextData != null)
            {
                ZenteDex.GameData.DBC_ItemData dbcItemData = placementObject.contextData.ItemData;
                // Only a one-to-multi produce place item keeps the mode open when tapped.
                if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
                    dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE &&
                    dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.ONETOMULTITYPE)
                {
                    isAllowEndFarming = false;
                }
            }

            if (isAllowEndFarming == true)
            {
                if (RsUIMode.Current == eRsUIMode.Farming)
                {
                    RsUIMode.End(eRsUIMode.Farming);
                }
            }
        }
    }

    public void OnZoomEvent()
    {
        // A camera zoom ends Farming mode, which hides this window.
        if (RsUIMode.Current == eRsUIMode.Farming)
        {
            RsUIMode.End(eRsUIMode.Farming);
        }
    }

    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.DraggingStart)
        {
            // Saves the drag item so request results, the timeout in OnUpdateUI and OnHideBefore
            // can stop it later.
            this.CurrentDragDropItem = drawItem.GetComponent<RsUIDragDropItem>();

            if (TempObjHandler != null)
            {
                RsUILayoutFarmingSlot.SlotData slotData = drawItem.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
                if (slotData != null)
                {
                    // A seed slot previews its farm object by FarmId. An ampoule slot previews a
                    // field object by ItemId. A slot with neither kind of data spawns nothing.
                    if (slotData.IsFarmingItem &&
                        slotData.FarmData != null)
                    {
                        TempObjHandler.DisplayType = RsObjectHandler.eDisplay.FarmObject;
                        TempObjHandler.SpawnFarmObjectInUI(slotData.FarmData.FarmId);
                    }
                    else if (!slotData.IsFarmingItem &&
                            slotData.ItemData != null)
                    {
                        TempObjHandler.DisplayType = RsObjectHandler.eDisplay.FieldObject;
                        TempObjHandler.SpawnFieldObjectInUI(slotData.ItemData.ItemId);
                    }
                }
            }
        }
        else if (layoutEvent == eRsLayoutEvent.DraggingEnd)
        {
            if (TempObjHandler != null)
            {
                // The preview is removed on every drag end, whether or not anything was planted.
                TempObjHandler.DespawnObject(false);
            }

            // Only a drag that is still saved sends an End request. The field is cleared first, so
            // a repeated DraggingEnd does nothing.
            if (this.CurrentDragDropItem != null)
            {
                this.CurrentDragDropItem = null;

                if (m_placementObject != null &&
                    m_placementObject.contextData != null)
                {
                    // Reserve-type farms close the request that matches the slot kind: seeds close
                    // the reserved select, and ampoules close the ampoule use. If the slot has no
                    // SlotData, no End request is sent on this branch.
                    if (m_placementObject.contextData.ItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVETYPE ||
                        m_placementObject.contextData.ItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVEUSEITEMTYPE)
                    {
                        RsUILayoutFarmingSlot.SlotData slotData = drawItem.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
                        if (slotData != null)
                        {
                            if (slotData.IsFarmingItem)
                            {
                                RsRequest.End_ReservedFarming_Select(this.PacketRecvWaitSeconds);
                            }
                            else
                            {
                                RsRequest.End_Use_Ampoule_ReservedFarming(this.PacketRecvWaitSeconds);
                            }
                        }
                    }
                    else
                    {
                        // All other farm types, and a missing placement object, close the plain
                        // farming select.
                        RsRequest.End_Farming_Select(this.PacketRecvWaitSeconds);
                    }
                }
                else
                {
                    RsRequest.End_Farming_Select(this.PacketRecvWaitSeconds);
                }

                // Decides whether Farming mode stays open once the drag has ended.
                if (RsUIMode.Current == eRsUIMode.Farming)
                {
                    // Counts objects in the current field whose item ID equals the dragged seed's
                    // target item and whose current farm is Ready. For example, two such objects
                    // give 2 and keep the mode. Ampoule slots leave the count at 0.
                    int szFarming = 0;

                    RsUILayoutFarmingSlot.SlotData slotData = drawItem.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
                    if (slotData != null && slotData.IsFarmingItem == true)
                    {
                        var curField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
                        if (RsGlobalUserMgr.Get.MyData.Home.CurrentField != null)
                        {
                            if (slotData != null)
                            {
                                // The dictionary is walked with a non-generic enumerator, and each
                                // value is cast to CDFieldObject.
                                System.Collections.IDictionaryEnumerator enumeratorAll = curField.FieldObjectDic.GetEnumerator();
                                while (enumeratorAll.MoveNext())
                                {
                                    ZenteDex.GameContext.CDFieldObject cdFieldObj = enumeratorAll.Value as ZenteDex.GameContext.CDFieldObject;
                                    if (cdFieldObj.Item_ID == slotData.FarmData.ItemId)
                                    {
                                        if (cdFieldObj.CurrentFarm != null &&
                                        cdFieldObj.CurrentFarm.CurrentStatus == ZenteDex.GameContext.CDFarm.eStatus.Ready)
                                        {
                                            szFarming += 1;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reserve-type placements keep the mode even when the count is 0. Every other
                    // case ends it once no Ready farm of that item remains.
                    if (m_placementObject != null &&
                    m_placementObject.contextData != null)
                    {
                        //df일때는 갈수있음, 모두 심기에서는 남은 농작물 있으면 갈수있음
                        if ((m_placementObject.contextData.ItemData.FarmType != ZenteDex.GameData.Type_FarmType.RESERVETYPE && m_placementObject.contextData.ItemData.FarmType != ZenteDex.GameData.Type_FarmType.RESERVEUSEITEMTYPE) && szFarming <= 0)
                        {
                            RsUIMode.End(eRsUIMode.Farming);
                        }
                    }
                    else
                    {
                        if (szFarming <= 0)
                        {
                            RsUIMode.End(eRsUIMode.Farming);
                        }
                    }
                }
            }

        }

    }

    /// <summary>
    /// Picks the list to show. For reserve-type farms, the ampoule list is chosen when the first
    /// focus ID names an ampoule-type item and the object has a current farm; otherwise the
    /// reserved seed list is shown. Other farm types get the plain seed list.
    /// </summary>
    public void ShowFarmSelectList(RsPlacementObject placementObject, bool foce = false)
    {
        if (placementObject == null)
        {
            return;
        }

        if (placementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVETYPE ||
            placementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVEUSEITEMTYPE)
        {
            if (this.FocusFarmIDList != null &&
                this.FocusFarmIDList.Count > 0)
            {
                // Only the first focus ID is checked here. SettingIndicator matches against all of
                // them.
                int focusFarmID = this.FocusFarmIDList[0];
                ZenteDex.GameData.DBC_ItemData dbcItemDataFocusFarm =
                    ZenteDex.GameData.DBC_ItemData.GetData(focusFarmID);
                if (dbcItemDataFocusFarm != null &&
                    dbcItemDataFocusFarm.UseAloneType == ZenteDex.GameData.Type_ItemUseAloneType.AMPLEPOTION &&
                    placementObject.contextData != null &&
                    placementObject.contextData.CurrentFarm != null)
                {
                    this.ShowAmpouleSelect(placementObject, placementObject.contextData.CurrentFarm);
                    // Returns even when ShowAmpouleSelect returns false, so the reserved seed list
                    // is not shown on this path.
                    return;
                }
            }

            this.ShowReservedFarmSelect(placementObject);
        }
        else
        {
            this.ShowFarmSelect(placementObject);
            // The multi-slot window belongs to the reserve path, so it is closed when plain seeds
            // are listed.
            RsUIWindow.CloseWindow(RsUIMode.WindowMineMultiSlot);
        }
    }

    public void ShowFarmSelect(RsPlacementObject placementObject, bool force = false)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Divides the server delay by 1000, so a value of 1500 becomes a 1.5 second wait.
            PacketSendWaitSeconds = RsServerConstants.Get.FARMING_DRAG_DELAY / 1000f;
        }

        // Stored even when no list is built. Drag end, OnShowBatchProcessing, OnShowBefore and
        // reserve planting all read this object.
        m_placementObject = placementObject;

        ZenteDex.GameContext.CDFieldObject contextData = placementObject.contextData;
        // Seeds are listed only for an empty, idle farm (Farm_ID <= 0) while no select session is
        // running. In any other state the list is left unchanged.
        if (contextData.CurrentFarm != null &&
            contextData.CurrentFarm.Farm_ID <= 0 &&
            contextData.CurrentFarm.CurrentStatus == ZenteDex.GameContext.CDFarm.eStatus.Ready &&
            RsRequest.FarmingSelectState == RsRequest.eFarmingSelectState.None
            )
        {
            // Only one-to-multi produce place items list seeds here. Reserve types go through
            // ShowReservedFarmSelect instead.
            ZenteDex.GameData.DBC_ItemData itemData = contextData.ItemData;
            if (itemData != null &&
                itemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
                itemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE &&
                itemData.FarmType == ZenteDex.GameData.Type_FarmType.ONETOMULTITYPE)
            {
                // Shifting the IDs before the rebuild lets UpdateLayoutScrollView keep the scroll
                // position when the same item kind is targeted again.
                mPrevTargetItemID = mCurrentTargetItemID;
                mCurrentTargetItemID = itemData.ItemId;

                // Every Show method adds only SlotData entries to this list. Each entry is cleared
                // before the list drops it.
                for (int i = 0; i < mFarmingSlotDatas.Count; ++i)
                {
                    RsUILayoutFarmingSlot.SlotData slotData = mFarmingSlotDatas[i] as RsUILayoutFarmingSlot.SlotData;
                    slotData.Clear();
                }
                mFarmingSlotDatas.Clear();

                System.Collections.Generic.List<ZenteDex.GameData.DBC_FarmData> targetFarmDataList =
                    RsNetGameData.Get.GetFarmDatasByItemID(itemData.ItemId);

                // When the item has no farm data, the list stays empty and neither the mode nor
                // the window is touched.
                if (targetFarmDataList != null && targetFarmDataList.Count > 0)
                {
                    for (int i = 0; i < targetFarmDataList.Count; ++i)
                    {
                        ZenteDex.GameData.DBC_FarmData farmData = targetFarmDataList[i];

                        mFarmingSlotDatas.Add(new RsUILayoutFarmingSlot.SlotData(farmData, OnFarmingSlotDragging));
                    }

                    // Outside Farming mode, beginning the mode leads to OnShowAfter, which
                    // rebuilds the layout. Inside the mode, the window is re-shown and rebuilt
                    // right here.
                    if (RsUIMode.Current != eRsUIMode.Farming)
                    {
                        RsUIMode.Begin(eRsUIMode.Farming);
                    }
                    else
                    {
                        this.ShowWindow();
                        UpdateLayoutScrollView();
                        SelectElapsedSeconds = 0.0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// In Farming mode, for a reserve-type farm, closes this window once every slot is taken. For
    /// example, a slotSize of 4 with 4 farming entries closes it, while 3 entries keep it open.
    /// </summary>
    public override void OnShowBatchProcessing(string keyName, RsUIModeArgs args)
    {
        base.OnShowBatchProcessing(keyName, args);

        if (args.CurrentMode == eRsUIMode.Farming)
        {
            if (m_placementObject != null &&
                    m_placementObject.dbcItemData != null)
            {
                if (m_placementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVETYPE ||
                    m_placementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVEUSEITEMTYPE)
                {
                    int maxCount = 0;
                    ZenteDex.Network.UserFarmSlotData farmSlotData = RsGlobalUserMgr.Get.MyData.Home.GetUserFarmSlotDataById(m_placementObject.FieldObject_UniqueKey);
                    if (farmSlotData != null)
                    {
                        // Without slot data, maxCount stays 0, so any farming count satisfies the
                        // check below and the window closes.
                        maxCount = farmSlotData.slotSize;
                    }

                    int farmingCount = m_placementObject.contextData.GetAllFarmingData().Count;
                    if (maxCount <= farmingCount)
                    {
                        // A set focus list keeps the window open even when every slot is full.
                        if (this.FocusFarmIDList != null &&
                    this.FocusFarmIDList.Count > 0)
                        {
                            return;
                        }

                        this.CloseWindow();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like ShowFarmSelect, but only needs a current farm and a reserve farm type. It does
    /// not check the farm's status, its Farm_ID or the select session state.
    /// </summary>
    public void ShowReservedFarmSelect(RsPlacementObject placementObject, bool force = false)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            PacketSendWaitSeconds = RsServerConstants.Get.FARMING_DRAG_DELAY / 1000f;
        }

        m_placementObject = placementObject;

        ZenteDex.GameContext.CDFieldObject contextData = placementObject.contextData;
        if (contextData.CurrentFarm != null)
        {
            ZenteDex.GameData.DBC_ItemData itemData = contextData.ItemData;
            if (itemData != null &&
                itemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM &&
                itemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
            {
                if (itemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVETYPE ||
                    itemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVEUSEITEMTYPE)
                {
                    mPrevTargetItemID = mCurrentTargetItemID;
                    mCurrentTargetItemID = itemData.ItemId;

                    for (int i = 0; i < mFarmingSlotDatas.Count; ++i)
                    {
                        RsUILayoutFarmingSlot.SlotData slotData = mFarmingSlotDatas[i] as RsUILayoutFarmingSlot.SlotData;
                        slotData.Clear();
                    }
                    mFarmingSlotDatas.Clear();

                    System.Collections.Generic.List<ZenteDex.GameData.DBC_FarmData> targetFarmDataList =
                        RsNetGameData.Get.GetFarmDatasByItemID(itemData.ItemId);

                    if (targetFarmDataList != null && targetFarmDataList.Count > 0)
                    {
                        for (int i = 0; i < targetFarmDataList.Count; ++i)
                        {
                            ZenteDex.GameData.DBC_FarmData farmData = targetFarmDataList[i];

                            mFarmingSlotDatas.Add(new RsUILayoutFarmingSlot.SlotData(farmData, OnFarmingSlotDragging));
                        }

                        // Tells the next ShowAmpouleSelect that seeds were on screen.
                        this.IsShowFarmingData = true;

                        if (RsUIMode.Current != eRsUIMode.Farming)
                        {
                            RsUIMode.Begin(eRsUIMode.Farming);
                        }
                        else
                        {
                            this.ShowWindow();
                            UpdateLayoutScrollView();
                            SelectElapsedSeconds = 0.0f;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when at least one ampoule slot was built and the mode was begun or the
    /// window refreshed.
    /// </summary>
    public bool ShowAmpouleSelect(RsPlacementObject placementObject, ZenteDex.GameContext.CDFarm cdFarm, bool force = false)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            PacketSendWaitSeconds = RsServerConstants.Get.FARMING_DRAG_DELAY / 1000f;
        }

        m_placementObject = placementObject;

        ZenteDex.GameContext.CDFieldObject contextData = placementObject.contextData;
        // Both guards return before the slot list is touched, so the previous list stays on
        // screen.
        if (contextData == null)
        {
            return false;
        }

        if (cdFarm == null)
        {
            return false;
        }

        // Ampoules are offered only if at least one farming entry is not an ampoule item. An empty
        // list returns false, while a null list skips this check.
        System.Collections.Generic.List<ZenteDex.GameContext.CDFarm> cdFarmList = contextData.GetAllFarmingData();
        if (cdFarmList != null)
        {
            bool hasNonAmpoule = false;
            for (int i = 0; i < cdFarmList.Count; i++)
            {
                ZenteDex.GameContext.CDFarm targetFarm = cdFarmList[i];
                if (targetFarm != null &&
                    targetFarm.IsAmpouleItem == false)
                {
                    hasNonAmpoule = true;
                    break;
                }
            }
            if (hasNonAmpoule == false)
            {
                return false;
            }
        }

        mPrevTargetItemID = mCurrentTargetItemID;
        // Takes the target ID from the field object's Item_ID rather than from its ItemData.
        mCurrentTargetItemID = contextData.Item_ID;

        for (int i = 0; i < mFarmingSlotDatas.Count; ++i)
        {
            RsUILayoutFarmingSlot.SlotData slotData = mFarmingSlotDatas[i] as RsUILayoutFarmingSlot.SlotData;

            slotData.Clear();
        }
        mFarmingSlotDatas.Clear();

        // Scans every item definition for ampoule items that are used alone.
        System.Collections.Generic.List<ZenteDex.GameData.DBC_ItemData> totalItemList =
            ZenteDex.GameData.DBC_ItemData.GetAll();
        System.Collections.Generic.List<ZenteDex.GameData.DBC_ItemData> targetItemDataList =
            new System.Collections.Generic.List<ZenteDex.GameData.DBC_ItemData>();
        for (int i = 0; i < totalItemList.Count; ++i)
        {
            if (totalItemList[i].ItemType == ZenteDex.GameData.Ref_ItemType.USEITEM &&
                totalItemList[i].UseType == ZenteDex.GameData.Type_ItemUseType.ALONE &&
                totalItemList[i].UseAloneType == ZenteDex.GameData.Type_ItemUseAloneType.AMPLEPOTION)
            {
                targetItemDataList.Add(totalItemList[i]);
            }
        }

        if (targetItemDataList != null && targetItemDataList.Count > 0)
        {
            // Orders by name and then by ID, so two items with the same name list the lower ID
            // first.
            targetItemDataList.Sort(
                (left, right) =>
                {
                    int result = left.Name.CompareTo(right.Name);
                    if (result == 0)
                    {
                        return left.ItemId.CompareTo(right.ItemId);
                    }
                    else
                    {
                        return result;
                    }
                }
            );

            for (int i = 0; i < targetItemDataList.Count; ++i)
            {
                ZenteDex.GameData.DBC_ItemData itemData = targetItemDataList[i];
                int ownedCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(itemData.ItemId);
                // Items the user does not own are left out.
                if (ownedCount <= 0)
                {
                    continue;
                }

                // Keeps only items that this farm's ampoule array accepts. The break stops an ID
                // that repeats in the array from being added twice.
                int[] idList = cdFarm.FarmData.AmpouleItemIdArray;
                for (int u = 0; u < idList.Length; ++u)
                {
                    if (idList[u] == itemData.ItemId)
                    {
                        mFarmingSlotDatas.Add(new RsUILayoutFarmingSlot.SlotData(itemData, OnFarmingSlotDragging));
                        break;
                    }
                }
            }

            if (mFarmingSlotDatas.Count > 0)
            {
                bool isShowFarmingData = this.IsShowFarmingData;
                this.IsShowFarmingData = false;

                if (RsUIMode.Current != eRsUIMode.Farming)
                {
                    RsUIMode.Begin(eRsUIMode.Farming);
                }
                else
                {
                    // Re-shows the window when it is hidden or when the seed list was the last one
                    // shown.
                    if (!this.IsShowWindow || isShowFarmingData == true)
                    {
                        this.ShowWindow();
                    }
                    UpdateLayoutScrollView();
                    SelectElapsedSeconds = 0.0f;
                }
                return true;
            }
        }
        // Reached when no ampoule item is defined, none is owned, or none is accepted by the farm.
        // The slot list has still been cleared.
        return false;
    }

    /// <summary>
    /// Updates the count on the first matching slot only. Ampoule slots match by ampoule ID, and
    /// seed slots match only when they are of reserve-use-item type and their UseItemId equals the
    /// given ID.
    /// </summary>
    public void SetSlotCount(int itemId, int count)
    {
        for (int i = 0; i < LayoutItemList.Count; i++)
        {
            RsUILayoutFarmingSlot drawItem = LayoutItemList[i].GetDrawItem<RsUILayoutFarmingSlot>();
            if (drawItem != null &&
                drawItem.MySlotData != null)
            {
                if (drawItem.MySlotData.IsFarmingItem == false)
                {
                    if (drawItem.GetAmpouleId() == itemId)
                    {
                        drawItem.SetCount(count);
                        break;
                    }
                }
                else
                {
                    if (drawItem.MySlotData.IsReserveUseItemType &&
                        drawItem.MySlotData.UseItemId == itemId)
                    {
                        drawItem.SetCount(count);
                        break;
                    }
                }
            }
        }
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        if (m_placementObject != null &&
                    m_placementObject.dbcItemData != null)
        {
            // Reserve-type farms open the multi-slot window for the same placement object before
            // this window appears. OnFarmingSlotDragging raycasts into that window.
            if (m_placementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVETYPE ||
                m_placementObject.dbcItemData.FarmType == ZenteDex.GameData.Type_FarmType.RESERVEUSEITEMTYPE)
            {
                if (RsUIMode.WindowMineMultiSlot != null)
                {
                    RsUIMode.WindowMineMultiSlot.ShowMineMultSlot(m_placementObject, true);
                }
            }
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // The layout rebuild also reapplies any focus indicators set before the window was shown.
        UpdateLayoutScrollView();

        // Starts the FarmingSelect edit mode. OnHideBefore ends the same kind.
        ZenteDex.GameContext.CDEditMode.Get.Init(
            RsGlobalUserMgr.Get.MyData,
            ZenteDex.GameContext.CDEditMode.eKind.FarmingSelect);

        SelectElapsedSeconds = 0.0f;
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Cleanup runs in a fixed order: the timer and indicators are reset, any drag is stopped,
        // and then the edit mode and select session end.
        this.SelectElapsedSeconds = 0.0f;

        // Also empties FocusFarmIDList, so a later ShowFarmSelectList cannot take the ampoule path
        // from an old focus.
        this.ClearIndicator();

        if (this.CurrentDragDropItem != null)
        {
            this.CurrentDragDropItem.StopDragging();
            this.CurrentDragDropItem = null;
        }

        ZenteDex.GameContext.CDEditMode.Get.End(
            ZenteDex.GameContext.CDEditMode.eKind.FarmingSelect);

        // Resets the select session, so ShowFarmSelect can list seeds again.
        RsRequest.FarmingSelectState = RsRequest.eFarmingSelectState.None;

        // Queued to run at the next task step, not right away.
        RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        if (LayoutScroll != null)
        {
            // Clears the scroll view before the item list, which is rebuilt on the next show.
            LayoutScroll.ClearLayout();
        }

        LayoutItemList.Clear();
    }

    public void UpdateLayoutScrollView()
    {
        if (LayoutScroll != null)
        {
            // The first argument keeps the scroll position when the target item is unchanged. The
            // returned items replace LayoutItemList, which SettingIndicator reads next.
            this.LayoutItemList = LayoutScroll.AutoSettingLayout(
                (mPrevTargetItemID == mCurrentTargetItemID), // 스크롤을 리셋하지 않을 조건
                mFarmingSlotDatas.Count, mFarmingSlotDatas);

            this.SettingIndicator();
        }
    }

    /// <summary>
    /// Given to each SlotData as its drag callback. It moves the collision checker to the field
    /// point under the dragged item and runs OnFarming on every object it hits on the two furniture
    /// layers. When the multi-slot window is open, it also raycasts from the mouse into that
    /// window.
    /// </summary>
    public void OnFarmingSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutFarmingSlot.SlotData slotData)
    {
        RsFarmingCollisionChecker.Get.SetActive(true);
        RsFarmingCollisionChecker.Get.SetPosition(RsCamera.UIPos_To_FieldPos(drawItem.transform.position));

        System.Collections.Generic.List<RsFieldObject> objectList =
            RsFarmingCollisionChecker.Get.GetSelectObjectList(eRsRayCastKind.FarmingSelect,
                                                            RsFieldDepthChecker.eLayerKind.Furniture_Flat,
                                                            RsFieldDepthChecker.eLayerKind.Furniture_Floor);
        // OnFarming ignores ampoule slots, so only seed drags plant through this loop.
        for (int o = 0; o < objectList.Count; ++o)
        {
            this.OnFarming(objectList[o], slotData);
        }

        if (RsUIMode.WindowMineMultiSlot != null && RsUIMode.WindowMineMultiSlot.IsShowWindow == true)
        {
            UnityEngine.Ray ray = UICamera.currentCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit2D ray2d = UnityEngine.Physics2D.Raycast(ray.origin, ray.direction);
            // A hit counts only when the multi-slot window accepts its collider for this slot.
            // Reserve planting then targets the saved placement object, not the object that was
            // hit.
            if (ray2d.collider != null &&
                RsUIMode.WindowMineMultiSlot.CheckCollider(ray2d.collider.gameObject, slotData))
            {
                if (m_placementObject != null)
                {
                    this.OnReserveFarming(m_placementObject, slotData);
                }
            }
        }
    }

    private void OnReserveFarming(RsFieldObject depthChecker, RsUILayoutFarmingSlot.SlotData slotData)
    {
        if (depthChecker != null)
        {
            // Can be null when the object is not a placement object. It is still passed on to the
            // requests.
            RsPlacementObject farmPlacementObject = depthChecker as RsPlacementObject;

            if (slotData.IsFarmingItem == true)
            {
                // When a session starts, the timer restarts. A placement object with no farming
                // entries yet has its current farm marked StartByClient on the client side.
                if (RsRequest.Start_Farming_Select() == true)
                {
                    SelectElapsedSeconds = 0.0f;

                    if (farmPlacementObject != null &&
                        farmPlacementObject.contextData != null &&
                        farmPlacementObject.contextData.GetAllFarmingData().Count <= 0)
                    {
                        farmPlacementObject.contextData.CurrentFarm.CurrentStatus = ZenteDex.GameContext.CDFarm.eStatus.StartByClient;
                    }
                }
                // On success, DragPlantOne stops the drag. On failure, the drag stops in both
                // styles.
                if (RsRequest.Do_Reserve_Farming_Select_One(farmPlacementObject, slotData.FarmData.FarmId, slotData.FarmData.ItemId) == true)
                {
                    SelectElapsedSeconds = 0.0f;

                    if (FarmingStyle == eStyle.DragPlantOne)
                    {
                        if (this.CurrentDragDropItem != null)
                        {
                            this.CurrentDragDropItem.StopDragging();
                            this.CurrentDragDropItem = null;
                        }
                    }
                }
                else
                {
                    if (this.CurrentDragDropItem != null)
                    {
                        this.CurrentDragDropItem.StopDragging();
                        this.CurrentDragDropItem = null;
                    }
                }
            }
            else
            {
                // Ampoule use goes through its own start and do requests. The multi-slot window's
                // m_useAmpouleFarm names the farm to update.
                if (RsRequest.Start_Use_Ampoule_ReservedFarming(slotData.ItemData.ItemId) == true)
                {
                    SelectElapsedSeconds = 0.0f;
                }
                if (RsRequest.Do_Use_Ampoule_ReservedFarming(farmPlacementObject, slotData.ItemData.ItemId, RsUIMode.WindowMineMultiSlot.m_useAmpouleFarm) == true)
                {
                    RsUIMode.WindowMineMultiSlot.UpdateAmpouleState(RsUIMode.WindowMineMultiSlot.m_useAmpouleFarm);
                    SelectElapsedSeconds = 0.0f;

                    if (FarmingStyle == eStyle.DragPlantOne)
                    {
                        if (this.CurrentDragDropItem != null)
                        {
                            this.CurrentDragDropItem.StopDragging();
                            this.CurrentDragDropItem = null;
                        }
                    }
                }
            }
        }
    }

    private void OnFarming(RsFieldObject depthChecker, RsUILayoutFarmingSlot.SlotData slotData)
    {
        // Ampoule slots never plant here. Only seed slots reach the requests.
        if (depthChecker != null && slotData.IsFarmingItem)
        {
            RsPlacementObject farmPlacementObject = depthChecker as RsPlacementObject;

            if (Constants.IsStartTutorial == true)
            {
                // 농작물 수확 튜토리얼에서는 우정에 심기가 되지 않는다.
                if (RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST ||
                    RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST_NOW)
                {
                    return;
                }

                // Tutorial planting runs through RsLocalFarming rather than RsRequest, and no
                // timer or drag handling follows.
                RsLocalFarming.Do_Farming_Select(farmPlacementObject, slotData.FarmData.FarmId, slotData.FarmData.ItemId);
            }
            else
            {
                if (RsRequest.Start_Farming_Select() == true)
                {
                    SelectElapsedSeconds = 0.0f;
                }
                // A failure both stops the drag and ends Farming mode. The reserve path stops only
                // the drag.
                if (RsRequest.Do_Farming_Select_One(farmPlacementObject, slotData.FarmData.FarmId, slotData.FarmData.ItemId) == true)
                {
                    SelectElapsedSeconds = 0.0f;

                    if (FarmingStyle == eStyle.DragPlantOne)
                    {
                        if (this.CurrentDragDropItem != null)
                        {
                            this.CurrentDragDropItem.StopDragging();
                            this.CurrentDragDropItem = null;
                        }
                    }
                }
                else
                {
                    if (this.CurrentDragDropItem != null)
                    {
                        this.CurrentDragDropItem.StopDragging();
                        this.CurrentDragDropItem = null;
                    }

					if(RsUIMode.Current == eRsUIMode.Farming)
					{
						RsUIMode.End(eRsUIMode.Farming);
					}

                }
            }
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // 선택 체크
        if (RsRequest.FarmingSelectState == RsRequest.eFarmingSelectState.Start)
        {
            // Uses real time, so the timeout counts even when game time is scaled. For example,
            // with the 105 second default and no successful request for 105 seconds, the drag is
            // stopped.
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

    public void FocusIndicatorByFarmID(int farmId, eRsIndicatorOption option)
    {
        // Replaces any earlier focus with this one ID. It takes effect at the next
        // SettingIndicator.
        this.FocusFarmIDList.Clear();

        this.FocusFarmIDList.Add(farmId);
        this.FocusIndicatorOption = option;
    }

    public void FocusIndicatorByFarmID(System.Collections.Generic.List<int> farmIdList, eRsIndicatorOption option)
    {
        // Stores the caller's list itself, not a copy, so ClearIndicator later empties the
        // caller's list as well.
        this.FocusFarmIDList = farmIdList;
        this.FocusIndicatorOption = option;
    }

    /// <summary>
    /// Resets the focus state and every built slot's indicator. The optional tutorial option goes
    /// to each draw item's UpdateIndicator.
    /// </summary>
    public void ClearIndicator(TIndicatorOption tutoOption = null)
    {
        this.FocusFarmIDList.Clear();
        this.FocusIndicatorOption = eRsIndicatorOption.None;

        if (this.LayoutItemList != null)
        {
            for (int i = 0; i < this.LayoutItemList.Count; ++i)
            {
                RsUILayoutItem item = this.LayoutItemList[i];
                RsUILayoutFarmingSlot.SlotData slotData = item.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
                if (slotData != null)
                {
                    slotData.IndicatorOption = eRsIndicatorOption.None;
                }

                RsUILayoutFarmingSlot drawItem = item.GetDrawItem<RsUILayoutFarmingSlot>(); ;
                if (drawItem != null)
                {
                    drawItem.UpdateIndicator(tutoOption);
                }
            }
        }
    }

    private void SettingIndicator()
    {
        // With no focus IDs or no built items, nothing changes, and existing slot indicators keep
        // their options.
        if (this.FocusFarmIDList != null &&
            this.FocusFarmIDList.Count > 0 &&
            this.LayoutItemList != null &&
            this.LayoutItemList.Count > 0)
        {
            System.Collections.Generic.List<RsUILayoutItem> focusItemList = new System.Collections.Generic.List<RsUILayoutItem>();

            for (int j = 0; j < LayoutItemList.Count; ++j)
            {
                RsUILayoutItem item = LayoutItemList[j];
                RsUILayoutFarmingSlot.SlotData slotData = item.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
                if (slotData != null)
                {
                    // Each slot is reset first, so only current focus IDs stay highlighted.
                    slotData.IndicatorOption = eRsIndicatorOption.None;
                    if (slotData.FarmData != null)
                    {
                        for (int f = 0; f < this.FocusFarmIDList.Count; ++f)
                        {
                            int focusFarmdId = this.FocusFarmIDList[f];
                            // Seed slots match a focus ID by FarmId. Ampoule slots, handled below,
                            // match the same list by ItemId.
                            if (slotData.FarmData.FarmId == focusFarmdId)
                            {
                                slotData.IndicatorOption = FocusIndicatorOption;
                                focusItemList.Add(item);
                            }
                        }
                    }
                    else if (slotData.ItemData != null)
                    {
                        for (int f = 0; f < this.FocusFarmIDList.Count; ++f)
                        {
                            int focusItemId = this.FocusFarmIDList[f];
                            if (slotData.ItemData.ItemId == focusItemId)
                            {
                                slotData.IndicatorOption = FocusIndicatorOption;
                                focusItemList.Add(item);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < this.LayoutItemList.Count; ++i)
            {
                RsUILayoutItem item = this.LayoutItemList[i];
                RsUILayoutFarmingSlot drawItem = item.GetDrawItem<RsUILayoutFarmingSlot>();
                if (drawItem != null)
                {
                    // Refreshes every draw item after all options are set, so unfocused slots drop
                    // their indicators too.
                    drawItem.UpdateIndicator();
                }
            }

            if (focusItemList.Count > 0)
            {
                // Scrolls to the first match. One match is centred, while two or more use the
                // east-axis alignment.
                this.LayoutScroll.FocusLayoutRect(focusItemList[0],
                    (focusItemList.Count > 1 ? eRsLayoutAlign.IsEastAxis : eRsLayoutAlign.IsCenter));
            }
        }
    }
}
