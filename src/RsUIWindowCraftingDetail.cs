/*
 * Drives the crafting selection window for one crafting object, either placed furniture or a plain
 * public GameObject. SetCraftingDetail stores the craft type, item id and object, fills the shared
 * CDCraftingDetail context and begins Craft_Select mode. If the window is already visible, it ends
 * that mode and sets IsMoveAterEnd, so OnHideAfter calls it again with the stored values. On show
 * the camera frames the object and room characters and NPCs are hidden; a final hide restores them
 * and clears the layout. Slot focus and indicator requests made before showing wait in fields
 * until OnShowActionFinish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDUIOpenConditionRoot))]
[ContextLinkAttribute(typeof(CDCraftingDetail))]
public class RsUIWindowCraftingDetail : RsUIWindow
{
    public RsUILayoutScrollView CraftingSelectLayout;
    public UIToggle m_CraftingListToggle;
    public Transform m_UpgradeConditionTransform;
    /// <summary>
    /// Hold the currently toggled slot's layout item and data. SetSelectSlot sets them and
    /// OffCurrentSlot clears them, matching the previous selection by the first item id of its
    /// crafting data.
    /// </summary>
    RsUILayoutItem CheckedLayoutItem;
    RsUILayoutCraftingDetailSlot.ItemSlotData CheckedSlotData;
    /// <summary>
    /// Craft id queued by FocusSlotByItemId and applied in OnShowActionFinish; 0 means nothing is
    /// queued.
    /// </summary>
    int FocusCraftId;

    Ref_CraftType currentCraftingType;
    int currentCraftingObjectItemId;
    CDFieldObject currentCraftingObject;

    /// <summary>
    /// Layout items returned by the last AutoSettingLayout call, which SetSelectSlot and
    /// OffCurrentSlot search.
    /// </summary>
    List<RsUILayoutItem> ItemDatas = new List<RsUILayoutItem>();
    /// <summary>
    /// Modes counted as crafting. OnHideAfter rolls the camera back only when the current mode is
    /// outside this list.
    /// </summary>
    List<eRsUIMode> CraftModeList = new List<eRsUIMode>();

    /// <summary>
    /// Wraps each slot in draw data that carries OnCraftingSlotDragging as its drag callback, then
    /// lets the layout build the rows. A null layout or list leaves ItemDatas as it was.
    /// </summary>
    public void UpdateLayoutScroll(List<CDCraftingDetailSlot> DisplayItems)
    {
        if (CraftingSelectLayout != null && DisplayItems != null)
        {
            ItemDatas.Clear();

            List<RsUILayoutItem.DrawData> DrawItems = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; ++i)
            {
                DrawItems.Add(new RsUILayoutCraftingDetailSlot.ItemSlotData(DisplayItems[i], OnCraftingSlotDragging));
            }

            ItemDatas = CraftingSelectLayout.AutoSettingLayout(true, DrawItems.Count, DrawItems);
        }
    }
    public CDFieldObject CurrentCraftingObject { get { return currentCraftingObject; } }
    public DBC_ItemData ItemDataByCraftingObjectItemId { get { return currentCraftingObjectItemId == 0 ? null : DBC_ItemData.GetData(currentCraftingObjectItemId, true); } }

    /// <summary>
    /// Example: with a slot of first item id 500 checked, SetSelectSlot(12) toggles on the slot
    /// whose CraftId is 12 and toggles off the slot with first item id 500. It then sets
    /// CheckedSlotData to the new slot, or to null if no CraftId matched.
    /// </summary>
    public void SetSelectSlot(int CraftId)
    {
        RsUILayoutCraftingDetailSlot.ItemSlotData LastItemData = null;
        for (int i = 0; i < ItemDatas.Count; ++i)
        {
            RsUILayoutItem LayoutItem = ItemDatas[i];

            // Stops once the target is found and any previous selection has been cleared. With
            // nothing checked before, it stops right after the first match.
            if (LastItemData != null && CheckedSlotData == null)
            {
                break;
            }

            RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = LayoutItem.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;
            if (ItemData != null)
            {
                if (ItemData.CraftingData.CraftId == CraftId)
                {
                    ItemData.Item.IsToggle = true;
                    CheckedLayoutItem = LayoutItem;
                    LastItemData = ItemData;
                }
                if (CheckedSlotData != null && ItemData.CraftingData.GetItemIdArray[0] == CheckedSlotData.CraftingData.GetItemIdArray[0])
                {
                    ItemData.Item.IsToggle = false;
                    CheckedSlotData = null;
                }
            }
        }
        CheckedSlotData = LastItemData;

        // The loop above only changed data flags; SetToggleSelf is then called on each drawn slot
        // so the screen follows them.
        var crafting_Slot_List = CraftingSelectLayout.FindDrawItems<RsUILayoutCraftingDetailSlot>();
        for (int i = 0; i < crafting_Slot_List.Count; ++i)
        {
            RsUILayoutCraftingDetailSlot crafting_Slot = crafting_Slot_List[i];
            crafting_Slot.SetToggleSelf();
        }
    }

    /// <summary>
    /// Clears the first slot whose first item id matches the checked one. When nothing is checked,
    /// no slot is touched or redrawn.
    /// </summary>
    public void OffCurrentSlot()
    {
        if (CheckedSlotData != null)
        {
            for (int i = 0; i < ItemDatas.Count; ++i)
            {
                RsUILayoutItem LayoutItem = ItemDatas[i];
                RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = LayoutItem.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;
                if (ItemData != null && ItemData.CraftingData.GetItemIdArray[0] == CheckedSlotData.CraftingData.GetItemIdArray[0])
                {
                    ItemData.Item.IsToggle = false;
                    CheckedSlotData = null;
                    CheckedLayoutItem = null;
                    break;
                }
            }

            var crafting_Slot_List = CraftingSelectLayout.FindDrawItems<RsUILayoutCraftingDetailSlot>();
            for (int i = 0; i < crafting_Slot_List.Count; ++i)
            {
                RsUILayoutCraftingDetailSlot crafting_Slot = crafting_Slot_List[i];
                crafting_Slot.SetToggleSelf();
            }
        }
    }

    public void FocusSlotByItemId(int CraftId)
    {
        // Held until OnShowActionFinish, where it is matched against each slot's CraftId.
        FocusCraftId = CraftId;
    }

    public RsObjectHandler m_ObjectHandler;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (CraftModeList.Count == 0)
        {
            CraftModeList.Add(eRsUIMode.Craft_Select);
            CraftModeList.Add(eRsUIMode.Craft_Ready);
            CraftModeList.Add(eRsUIMode.Craft_Result);
            CraftModeList.Add(eRsUIMode.Craft_Loading);
            CraftModeList.Add(eRsUIMode.Upgrade_Ready);
            CraftModeList.Add(eRsUIMode.Upgrade_Result);
        }
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        MoveToObject();

        // SetCraftingDetail sets this flag when it begins the mode or asks for a focus. It is
        // cleared here, so OnHideAfter reopens the window only if SetCraftingDetail sets it again
        // while the window is shown.
        if (IsMoveAterEnd)
        {
            RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
            if (RsFriendAvatarManager.GET != null) RsFriendAvatarManager.GET.SetActiveAll(false);
            if ( RsNPCManager.Get != null )
            {
                RsNPCManager.Get.DespawnEveryQuestNPC();
                RsNPCManager.Get.SetSummonNPCActive(false, true);
            }
            IsMoveAterEnd = false;
        }

        if (RsUIPanelFieldBalloon.Get != null)
        {
            RsUIPanelFieldBalloon.Get.SetActiveBalloonAll(Ref_BalloonIconType.PETBUFFGETITEM, false);
        }
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        // Selects and centers the queued slot, and also clicks it when IsNotOpenByGetItem is set.
        // Both requests are then cleared so a later show does not repeat them.
        if (FocusCraftId != 0)
        {
            SetSelectSlot(FocusCraftId);

            if (CraftingSelectLayout != null)
                CraftingSelectLayout.FocusLayoutRect(CheckedLayoutItem, eRsLayoutAlign.Center);

            if (IsNotOpenByGetItem)
            {
                DrawItemClickByGetItem(FocusCraftId);
            }

            FocusCraftId = 0;
            IsNotOpenByGetItem = false;
        }

        // Called after the slot focus, so a pending indicator request's FocusLayoutRect is the
        // last to position the list.
        CheckFocusIndicator();
    }

    /// <summary>
    /// Indicator request set by FocusIndicatorSlotByCraftId; a craft id of 0 or less means none.
    /// </summary>
    int FocusIndicatorCraftID;
    eRsIndicatorOption FocusIndicatorOption;
    /// <summary>
    /// Marks matching slot data with the requested option and every other slot with NONE, then
    /// updates each drawn slot's indicator with tutoOption. A single match is centered; several are
    /// bottom-aligned using the first. The request is cleared afterwards, so it applies only once.
    /// </summary>
    public void CheckFocusIndicator( TIndicatorOption tutoOption = null)
    {
        if (FocusIndicatorCraftID > 0)
        {
            List<RsUILayoutItem> focusItem = new List<RsUILayoutItem>();
            var crafting_List = CraftingSelectLayout.GetLayoutItems();
            for (int i = 0; i < crafting_List.Count; ++i)
            {
                RsUILayoutItem crafting_Item = crafting_List[i];

                RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = crafting_Item.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;
                if (ItemData != null)
                {
                    if (ItemData.CraftingData.CraftId == FocusIndicatorCraftID)
                    {
                        ItemData.IndicatorOption = FocusIndicatorOption;
                        focusItem.Add(crafting_Item);
                    }
                    else
                    {
                        ItemData.IndicatorOption = eRsIndicatorOption.NONE;
                    }
                }
            }

            for (int i = 0; i < crafting_List.Count; ++i)
            {
                RsUILayoutItem crafting_Item = crafting_List[i];
                var FrameDrawItem = crafting_Item.GetDrawItem<RsUILayoutCraftingDetailSlot>();
                if (FrameDrawItem != null)
                    FrameDrawItem.UpdateIndicator(tutoOption);
            }

            if (focusItem.Count > 0)
                CraftingSelectLayout.FocusLayoutRect(focusItem[0], focusItem.Count == 1 ? eRsLayoutAlign.Center : eRsLayoutAlign.Bottom);

            FocusIndicatorCraftID = 0;
            FocusIndicatorOption = eRsIndicatorOption.NONE;
        }
    }

    /// <summary>
    /// Returns the icon of the slot with this craft id and turns on its indicator, or null if no
    /// drawn slot has that id.
    /// </summary>
    public UIWidget GetFocusWiget(int focusId)
    {
        var crafting_List = CraftingSelectLayout.GetLayoutItems();
        for (int i = 0; i < crafting_List.Count; ++i)
        {
            RsUILayoutItem crafting_Item = crafting_List[i];

            RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = crafting_Item.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;
            if (ItemData != null && ItemData.CraftingData.CraftId == focusId)
            {
                RsUILayoutCraftingDetailSlot SlotComponent = crafting_Item.GetDrawItem<RsUILayoutCraftingDetailSlot>();
                // A matching entry with no drawn slot ends the search with null.
                if (SlotComponent == null)
                    return null;
                SlotComponent.isShowIndicator = true;
                return SlotComponent.m_ItemIconSprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Searches only slots that are currently drawn, by their owner draw data; every slot with this
    /// craft id gets the click.
    /// </summary>
    public void DrawItemClickByGetItem(int CraftId)
    {
        List<RsUILayoutCraftingDetailSlot> crafting_Slot_List = CraftingSelectLayout.FindDrawItems<RsUILayoutCraftingDetailSlot>();
        for (int i = 0; i < crafting_Slot_List.Count; ++i)
        {
            RsUILayoutCraftingDetailSlot crafting_Slot = crafting_Slot_List[i];
            RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = crafting_Slot.OwnerDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;
            if (ItemData != null && ItemData.CraftingData.CraftId == CraftId)
            {
                crafting_Slot.OnDrawItemClick();
            }
        }
    }

    [HideInInspector]
    public GameObject currentPublicObject;
    public void SetPublicObject(GameObject obj)
    {
        currentPublicObject = obj;
    }

    public bool isCraftingMode;

    /// <summary>
    /// Example: with the window hidden and default arguments, the list is rebuilt, the filter is
    /// reset, all toggles are turned off and Craft_Select begins with IsMoveAterEnd set. OnlyUpdate
    /// true skips beginning the mode, while OnlyFocus true still sets the flag.
    /// </summary>
    public void SetCraftingDetail(Ref_CraftType CraftingType, int CraftingObjectItemId, CDFieldObject CraftingObject = null, bool OnlyUpdate = false, bool OnlyFocus = false)
    {
        IsMoveAterEnd = false;
        currentCraftingType = CraftingType;
        currentCraftingObjectItemId = CraftingObjectItemId;
        currentCraftingObject = CraftingObject;

        // While the window is visible it is not refilled in place. Craft_Select is ended with the
        // flag set, and when OnHideAfter runs it calls this method again with the stored values.
        if (IsShowWindow)
        {
            IsMoveAterEnd = true;
            RsUIMode.End(eRsUIMode.Craft_Select, RsUIMode.eOption.useWindowTask);
        }
        else
        {
            SetContext(CDCraftingDetail.Get);

            CDCraftingDetail.Get.UpdateCraftingDetailList(CraftingType, CraftingObjectItemId);
            ShowAllCraftingList();

            // Every toggle under the layout is switched off so no slot stays selected from an
            // earlier list.
            UIToggle[] toggles = CraftingSelectLayout.GetComponentsInChildren<UIToggle>();
            foreach (UIToggle toggle in toggles)
            {
                toggle.value = false;
            }

            if (!OnlyUpdate)
            {
                RsUIMode.Begin(eRsUIMode.Craft_Select, RsUIMode.eOption.useWindowTask);
                IsMoveAterEnd = true;
            }

            if (OnlyFocus)
            {
                IsMoveAterEnd = true;
            }
        }
    }

    [HideInInspector]
    public bool IsMoveAterEnd;
    public bool IsNotOpenByGetItem;
    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Corner focus is stopped on every hide. The crafting camera is rolled back only when
        // isCraftingMode is set and the current mode is not in CraftModeList.
        if (CameraCtrl.instance != null)
        {
            CameraCtrl.instance.isStartFocusConer = false;
            if (!CraftModeList.Contains(RsUIMode.Current) && isCraftingMode)
            {
                CameraCtrl.instance.RollBackCamera_Carft();
                isCraftingMode = false;
            }
        }

        if (IsMoveAterEnd)
        {
            SetCraftingDetail(currentCraftingType, currentCraftingObjectItemId, currentCraftingObject);
        }
        else if (!RsUtil.IsExistModeNow(eRsUIMode.Craft_Select, eRsUIMode.Craft_Ready))
        {
            RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
            if (RsFriendAvatarManager.GET != null) RsFriendAvatarManager.GET.SetActiveAll(true);

            if (CraftingSelectLayout != null)
            {
                CraftingSelectLayout.ClearLayout(false);
            }
            ItemDatas.Clear();
            currentCraftingObjectItemId = 0;
            currentPublicObject = null;
            currentCraftingObject = null;
            if (RsNPCManager.Get != null)
            {
                RsNPCManager.Get.SetSummonNPCActive(true, true);
                if (RsNPCManager.Get.hasCraftComplete)
                {
                    RsNPCManager.Get.SetRandomSummonNPCAction(Type_SummonNpcActionType.CRAFT, 0f);
                    RsNPCManager.Get.hasCraftComplete = false;
                }
            }
        }
    }

    /// <summary>
    /// Frames the crafting object by mapping this window's panel onto it. The handler widget's size
    /// is compared with the object's draw rect to get scale ratios. Each panel corner, taken
    /// relative to the widget's center, is scaled by those ratios and moved to the rect's world
    /// center before CameraCtrl.FocusMoveByCorners is called.
    /// </summary>
    public void MoveToObject()
    {
        if (m_ObjectHandler != null)
        {
            UIWidget Widget = m_ObjectHandler.GetComponent<UIWidget>();
            Vector3[] fourCornersArray;
            fourCornersArray = Widget.worldCorners;

            // NGUI widget corners run bottom-left, top-left, top-right, bottom-right, so entries 0
            // and 2 span the full width and height.
            Vector2 worldLeftB = new Vector2(fourCornersArray[0].x, fourCornersArray[2].y);
            Vector2 worldRightT = new Vector2(fourCornersArray[2].x, fourCornersArray[0].y);

            float width = Math.Abs(worldLeftB.x - worldRightT.x);
            float height = Math.Abs(worldLeftB.y - worldRightT.y);

            GameObject FocusObject = null;
            RsNGUIDrawRectInfo DrawInfo = null;

            if (currentCraftingObject != null)
            {
                // Furniture is found by its client key and supplies its own draw rect of the
                // handler's target rect kind. A missing piece leaves both values null, so the
                // camera does not move.
                RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(currentCraftingObject.FieldObject_ClientKey);
                FocusObject = placementObj != null ? placementObj.gameObject : null;
                DrawInfo = placementObj != null ? placementObj.GetNGUIDrawRectInfo(m_ObjectHandler.TargetNGUIRectKind) : null;
            }
            else if (currentPublicObject != null)
            {
                FocusObject = currentPublicObject;
                // A public object's rect is built from its BoxCollider's x and y extent around the
                // bounds center, converted into the object's local space. Without a collider there
                // is no rect and the camera does not move.
                BoxCollider col = currentPublicObject.GetComponent<BoxCollider>();
                if (col != null)
                {
                    DrawInfo = new RsNGUIDrawRectInfo();
                    float ex = Mathf.Abs(col.bounds.max.x - col.bounds.min.x);
                    float ey = Mathf.Abs(col.bounds.max.y - col.bounds.min.y);
                    Vector2 center = new Vector2(col.bounds.center.x, col.bounds.center.y);
                    DrawInfo.minPos = FocusObject.transform.worldToLocalMatrix.MultiplyPoint(new Vector3(center.x - ex / 2, center.y - ey / 2, 0));
                    DrawInfo.maxPos = FocusObject.transform.worldToLocalMatrix.MultiplyPoint(new Vector3(center.x + ex / 2, center.y + ey / 2, 0));
                }
            }

            if (FocusObject != null && DrawInfo != null)
            {
                float bw = Math.Abs(DrawInfo.minPos.x - DrawInfo.maxPos.x);
                float bh = Math.Abs(DrawInfo.minPos.y - DrawInfo.maxPos.y);

                // Example: a widget 4 wide and 2 high with a rect 2 by 2 gives ratioX 0.5 and
                // ratioY 1, so a panel corner 4 right of the widget center ends up 2 right of the
                // rect center.
                float ratioX = bw / width;
                float ratioY = bh / height;

                Vector3 offset = (DrawInfo.minPos + DrawInfo.maxPos) / 2;
                Vector3 fPos = new Vector3(FocusObject.transform.position.x, FocusObject.transform.position.y, FocusObject.transform.position.z);
                offset = FocusObject.transform.localToWorldMatrix.MultiplyPoint(offset);

                Vector3[] pointArray = basePanel.worldCorners;
                Vector3[] pointClone = new Vector3[pointArray.Length];

                // Average of the handler widget's four world corners, used as the origin the panel
                // corners are scaled around.
                Vector3 center = (fourCornersArray[0] + fourCornersArray[1] + fourCornersArray[2] + fourCornersArray[3]) / 4;

                for (int i = 0; i < pointArray.Length; i++)
                {
                    pointClone[i] = pointArray[i] - center;
                    pointClone[i].x = pointClone[i].x * ratioX;
                    pointClone[i].y = pointClone[i].y * ratioY;
                    pointClone[i].z = FocusObject.transform.position.z; //Depth Offset 제거
                    pointClone[i].x = pointClone[i].x + offset.x;
                    pointClone[i].y = pointClone[i].y + offset.y;
                }

                CameraCtrl.instance.FocusMoveByCorners(FocusObject, pointClone);
            }
        }
    }

    public void FocusIndicatorSlotByCraftId(int CraftID, eRsIndicatorOption option)
    {
        FocusIndicatorCraftID = CraftID;
        FocusIndicatorOption = option;
    }

    /// <summary>
    /// Subscribed on enable and removed on disable, so the handler is registered once and only
    /// while the component is active.
    /// </summary>
    protected void OnEnable()
    {
        RsInputManager.OnInputEvent += OnInputEvent;
    }

    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
    }

    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        if (inputEvent == eRsInputEvent.ESCAPE)
        {
            OnButton_Close();
        }
    }

    /// <summary>
    /// Ignored while the crafting make window is open, so Escape does not end Craft_Select
    /// underneath it.
    /// </summary>
    public void OnButton_Close()
    {
        if (!RsUIMode.WindowCraftingMake.IsShowWindow)
            RsUIMode.End(eRsUIMode.Craft_Select, RsUIMode.eOption.useWindowTask);
    }

    /// <summary>
    /// The make window is closed before the upgrade window opens for currentCraftingObject.
    /// </summary>
    public void OnButton_Upgrade()
    {
        if (RsUIMode.WindowCraftingMake.IsShowWindow)
            RsUIWindow.CloseWindow(RsUIMode.WindowCraftingMake);

        RsUIMode.WindowItemUpgrade.OpenItemUpgradeUI(currentCraftingObject);
    }

    /// <summary>
    /// Shows the maximum-upgrade message, except when the current item id is set and its item data
    /// has PublicCraftObj, in which case nothing happens.
    /// </summary>
    public void OnButton_UpgradeMax()
    {
        if (currentCraftingObjectItemId != 0)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(currentCraftingObjectItemId, true);

            if (itemData != null && itemData.PublicCraftObj)
            {
                return;
            }
        }

        RsString.MsgBox(Ref_MessageBox.ItemUpgrade_Max);
    }

    /// <summary>
    /// Looks up the next-grade item in the object's item group; -1 means there is no next grade and
    /// nothing opens. Otherwise that item's open conditions are checked into a fresh context and
    /// shown as a tooltip at the condition transform.
    /// </summary>
    public void OnButton_UpgradeCondition()
    {
        if (currentCraftingObject != null && m_UpgradeConditionTransform != null)
        {
            var nNextRankItemId = RsNetGameData.Get.GetNextGradeItemID(currentCraftingObject.ItemData.ItemGroupId, currentCraftingObject.ItemData.Grade + 1);
            if (nNextRankItemId == -1)
            {
                return;
            }

            DBC_ItemData itemData = DBC_ItemData.GetData(nNextRankItemId, false);
            if (itemData != null)
            {
                CDUIOpenConditionRoot context = new CDUIOpenConditionRoot();
                ZenteDex.GameContext.ContextUtills.IsCheckOpenCondition(itemData.OpenDataIdArray, itemData.OpenValueArray, context);

                RsUIMode.WindowOpenCondition.SetOpenCondition(m_UpgradeConditionTransform.position, context,
                                Ref_OpenTooltipType.UPGRADECONDITION, RsUIWindowOpenCondition.OpenConditionPosition.None);
            }
        }
    }

    public void UpdateCraftingDetailList()
    {
        CDCraftingDetail.Get.UpdateCraftingDetailList();
        ShowAllCraftingList();
    }

    /// <summary>
    /// Passes the toggle's value as the filter flag and rebuilds the layout from the filtered slot
    /// list.
    /// </summary>
    public void OnChanged_FilterCraftingList()
    {
        if (m_CraftingListToggle != null)
        {
            CDCraftingDetail.Get.UpdateCraftingDetailCollection(m_CraftingListToggle.value);
            UpdateLayoutScroll(CDCraftingDetail.Get.CraftingDetailSlotList);
        }
    }

    /// <summary>
    /// Turns the filter toggle off so it matches the unfiltered list drawn here.
    /// </summary>
    public void ShowAllCraftingList()
    {
        if (m_CraftingListToggle != null)
        {
            m_CraftingListToggle.value = false;
        }
        CDCraftingDetail.Get.UpdateCraftingDetailCollection(false);
        UpdateLayoutScroll(CDCraftingDetail.Get.CraftingDetailSlotList);
    }

    /// <summary>
    /// Only the crafted slot's data is updated, but the whole layout is rebuilt from the list.
    /// </summary>
    public void UpdateByCrafting(CDCraftingDetailSlot currCraftingDetailInfo)
    {
        CDCraftingDetail.Get.UpdateSlotAfterCrafting(currCraftingDetailInfo);
        UpdateLayoutScroll(CDCraftingDetail.Get.CraftingDetailSlotList);
    }

    /// <summary>
    /// Drag callback given to each slot's draw data. It raycasts at the mouse against flat and
    /// floor furniture, and marks a crafting drag only when the hit furniture has a crafting action
    /// of this window's current craft type.
    /// </summary>
    public void OnCraftingSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutCraftingDetailSlot.ItemSlotData slotData)
    {
        RsFieldDepthChecker depthChecker = RsFieldDepthChecker.ShotRayCastToDepthCheker(Input.mousePosition, eRsRayCastKind.Normal,
                                                                                        RsFieldDepthChecker.eLayerKind.Furniture_Flat,
                                                                                        RsFieldDepthChecker.eLayerKind.Furniture_Floor);
        if (depthChecker != null)
        {
            RsPlacementObject placementObject = depthChecker as RsPlacementObject;
            if (placementObject != null)
            {
                RsFieldActionCtrl fieldActionCtrl = placementObject.GetComponentInChildren<RsFieldActionCtrl>();
                if (fieldActionCtrl != null && fieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.Play_Crafting &&
                    fieldActionCtrl.CraftingType == currentCraftingType)
                {
                    RsUILayoutCraftingDetailSlot.SetCurrentDragCrafting();
                }
            }
        }
    }
}
