/*
 * Renders one inventory grid cell from an ItemSlotData entry and handles clicks and drag-and-drop
 * for it. OnSpawnedDrawItem fills the slot visuals, optional 3D preview, favourite flag and dye
 * colours from whichever source the slot data holds: a stack item, a unique item or a placed field
 * object. OnDespawnedDrawItem removes the preview and the indicator. A click opens an item-info,
 * recipe, treasure-box, dye or zone-edit action, depending on the slot's click mode and which
 * window is open. Drag callbacks share msDragSlot, isDroped and dropedObject: OnDragDropStart
 * resets them, the first ClipRectOut event creates the dragged field object, and OnDragDropRelease
 * clears them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDInventoryStackItem))]
public class RsUILayoutInventorySlot : RsUILayoutDrawItem
{
    #region Public - Field
    /// <summary>
    /// Widget set that draws the icon, count, indicator, badges and size. When it is null,
    /// OnSpawnedDrawItem skips all slot visuals but still applies the custom colour.
    /// </summary>
    public RsUIBaseItemSlotInfo m_ItemSlotInfo = null;

    /// <summary>
    /// Optional handler that shows a 3D preview of floor and produce place items inside the UI. It
    /// is despawned for every other item type, for empty slots and when the cell is despawned.
    /// </summary>
    public RsObjectHandler m_ObjectHandler = null;

    /// <summary>
    /// Selection toggle set by ItemCheckSelect while the dye main window is open, so it must be
    /// assigned wherever that window can show this slot.
    /// </summary>
    public UIToggle m_Toggle = null;
    /// <summary>
    /// Turned on for the dye item that matches the dye window's selection, and turned off when the
    /// already selected dye item is clicked again.
    /// </summary>
    public RsUIToggledObjects m_ToggledObjects = null;

    /// <summary>
    /// Target for the unique item's two skin colour ids. Any other slot content resets it to 0,0.
    /// </summary>
    public RsUICustomColorInfo m_CustomColor = null;
    #endregion

    #region Private - Field
    /// <summary>
    /// True while an indicator is spawned. During the tutorial, OnDrawItemClick accepts clicks only
    /// on slots where this is set.
    /// </summary>
    private bool isShowIndicator = false;
    /// <summary>
    /// Names of surface objects that count as room skin slots when a drag is released on them.
    /// </summary>
    List<string> skinSlotNames = new List<string>(){ "Sprite_item_floor", "Sprite_item_wall", "btn_add_skin_floor", "btn_add_skin_wall" };
    /// <summary>
    /// Set once a ClipRectOut event has handled this drag, so later ClipRectOut events in the same
    /// drag do nothing. It is cleared at drag start and at release.
    /// </summary>
    private bool isDroped = false;
    /// <summary>
    /// Client key of the stack item that was dragged out of the inventory.
    /// </summary>
    private Int64 dropedItemKey = 0;
    /// <summary>
    /// Field object created by this drag. OnDragDropMove forwards drag deltas to ObjectManager only
    /// while this is still the attached object.
    /// </summary>
    private GameObject dropedObject = null;
    /// <summary>
    /// Objects deactivated on the clone made in OnDragDropClone.
    /// </summary>
    public List<GameObject> DragDropInvisibleList = new List<GameObject>();
    /// <summary>
    /// Local scale given to the drag clone in OnDragDropClone.
    /// </summary>
    public Vector3 m_DragDropCloneLocalScale = new Vector3(1f, 1f, 1f);
    #endregion

    // --------------------------------------------------------------------------------------------------
    // Draw Item.
    // --------------------------------------------------------------------------------------------------
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // The type must match exactly, so a subclass of ItemSlotData would skip all setup here, as
        // it would in DrawItemClick.
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData itemSlotData = owner.mDrawData as ItemSlotData;
            if (m_ItemSlotInfo != null)
            {
                // An empty slot clears the preview object and the slot visuals, and no indicator
                // is spawned for it.
                if (itemSlotData.IsEmpty)
                {
                    if (m_ObjectHandler != null)
                    {
                        m_ObjectHandler.DespawnObject();
                    }

                    m_ItemSlotInfo.EmptySlot();
                }
                else
                {
                    // 인디케이터 생성 및 값 초기화.

                    m_ItemSlotInfo.SpawnIndicator(itemSlotData.IndicatorOption);
                    // isShowIndicator is recorded here because it gates tutorial clicks in
                    // OnDrawItemClick.
                    isShowIndicator = itemSlotData.IndicatorOption != eRsIndicatorOption.None;

                    // 외형 및 데이터 설정.
                    if (itemSlotData.Item != null)
                    {
                        // The sources are tried in order Item, UniqItem, FieldObject, and only the
                        // first non-null one is drawn.
                        m_ItemSlotInfo.SetItemSlot(itemSlotData.ItemData, itemSlotData.ItemCount, 0, 0, itemSlotData.IsForceHideFree);

                        // Favourite status is a lookup of the item id, as a string, in the loaded
                        // FavoriteItem values.
                        m_ItemSlotInfo.SetFavorite(RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteItem, itemSlotData.ItemData.ItemId.ToString()));

                        ItemCheckSelect(itemSlotData.Item);
                    }
                    else if(itemSlotData.UniqItem != null)
                    {
                        ItemCheckEquip(itemSlotData.UniqItem);
                        ItemCheckSelect(itemSlotData.UniqItem);
                        
                        // The equip badge shows only when ItemCheckEquip finds the dye main window
                        // open and the character wearing this item.
                        m_ItemSlotInfo.m_BadgeEquip.SetActive(ItemCheckEquip(itemSlotData.UniqItem));
                    
                        m_ItemSlotInfo.SetItemSlot(itemSlotData.UniqItem);

                        m_ItemSlotInfo.SetFavorite(RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteItem, itemSlotData.ItemData.ItemId.ToString()));
                    }
                    else if (itemSlotData.FieldObject != null)
                    {
                        // Field objects always carry a count of 1, which their constructor sets.
                        m_ItemSlotInfo.SetItemSlot(itemSlotData.ItemData, itemSlotData.ItemCount, 0, 0, itemSlotData.IsForceHideFree);

                        m_ItemSlotInfo.SetFavorite(RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteItem, itemSlotData.ItemData.ItemId.ToString()));
                    }

                    if (m_ObjectHandler != null)
                    {
                        // Only PLACEITEM entries of floor or produce place type get a preview.
                        // Every other type despawns whatever preview the cell still has from
                        // earlier data.
                        if (itemSlotData.ItemData.ItemType == Ref_ItemType.PLACEITEM)
                        {
                            if (itemSlotData.ItemData.PlaceType == Type_ItemPlaceType.FLOORTYPE || itemSlotData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                            {
                                // When the handler has a sorting component, it is pointed at the
                                // slot's outline background sprite.
                                RsUISortingOrderSetting sortingOrder = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();
                                if (sortingOrder != null)
                                {
                                    sortingOrder.m_Widget = m_ItemSlotInfo.m_ItemOutlineBGSprite;
                                }
                                
                                // The preview is clipped against the UIRect on the layout's
                                // parent.
                                m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                                m_ObjectHandler.SpawnFieldObjectInUI(itemSlotData.ItemData.ItemId, 0, eNGUIRectKind.Small);

                                // The item id is kept on the handler for its indicator check.
                                m_ObjectHandler.ItemId_IndicatorCheck = itemSlotData.ItemData.ItemId;
                            }
                            else
                            {
                                m_ObjectHandler.DespawnObject();
                            }
                        }
                        else
                        {
                            m_ObjectHandler.DespawnObject();
                        }
                    }

                    // 크기 표시 여부.
                    if (itemSlotData.ShowSize)
                    {
                        // The size is shown from the item's PlaceWidth and PlaceHeight.
                        m_ItemSlotInfo.SetItemSize(itemSlotData.ItemData.PlaceWidth, itemSlotData.ItemData.PlaceHeight);
                    }
                }
            }

            // 도료.
            if (itemSlotData.UniqItem != null)
            {
                // This runs even when m_ItemSlotInfo is null. A unique item applies its own
                // colours A and B, and every other case resets them to 0,0 so the reused cell does
                // not keep earlier colours.
                RsUtil.SetCustomColor(m_CustomColor, itemSlotData.UniqItem.SkinColorIdA, itemSlotData.UniqItem.SkinColorIdB);
            }
            else
            {
                RsUtil.SetCustomColor(m_CustomColor, 0, 0);
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        // The preview and the indicator are cleared so the cell can be spawned again with other
        // data.
        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject();
        }

        if (m_ItemSlotInfo != null)
        {
            isShowIndicator = false;

            m_ItemSlotInfo.DespawnIndicator();
        }
    }

    /// <summary>
    /// Nothing is refreshed here. Redraws happen through OnSpawnedDrawItem or through explicit
    /// UpdateIndicator and UpdateDyeInfo calls.
    /// </summary>
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {

    }

    /// <summary>
    /// Passes the dye item, the target item and this slot's own item data to the slot info. It does
    /// nothing when there is no draw data or no slot info.
    /// </summary>
    public void UpdateDyeInfo(DBC_ItemData DyeItemData, DBC_ItemData TargetItemData)
    {
        ItemSlotData itemSlotData = OwnerItem.GetDrawData<ItemSlotData>();
        if (itemSlotData != null && m_ItemSlotInfo != null)
        {
            m_ItemSlotInfo.UpdateDyeInfo(DyeItemData, TargetItemData, itemSlotData.ItemData);
        }
    }

    /// <summary>
    /// Re-reads the indicator option from the current draw data. It spawns the indicator when the
    /// option is not None, and despawns it when the option is None or the cell has no owner.
    /// </summary>
    public void UpdateIndicator()
    {
        if (m_ItemSlotInfo != null)
        {
            if (OwnerItem != null)
            {
                ItemSlotData itemSlotData = OwnerItem.GetDrawData<ItemSlotData>();
                if (itemSlotData != null && itemSlotData.IndicatorOption != eRsIndicatorOption.None)
                {
                    m_ItemSlotInfo.SpawnIndicator(itemSlotData.IndicatorOption);
                    isShowIndicator = true;

                    if ((itemSlotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)  // 터치시 인디케이터 없애는 기능이 있으면, 현재 프레임에서만 보여주고 다음프레임부터는 없애기 해주기
                    {
                        // The option is cleared on the shared data object, so a later
                        // OnSpawnedDrawItem with the same data also sets isShowIndicator to false.
                        itemSlotData.IndicatorOption = eRsIndicatorOption.None;
                    }
                }
                else
                {
                    isShowIndicator = false;

                    m_ItemSlotInfo.DespawnIndicator();
                }
            }
            else
            {
                isShowIndicator = false;

                m_ItemSlotInfo.DespawnIndicator();
            }
        }
    }

    // --------------------------------------------------------------------------------------------------
    public void OnDrawItemClick()
    { // 클릭 처리.
        // During the tutorial a click is dropped while the tutorial locks UI opening, and is
        // otherwise accepted only on a slot showing an indicator. Outside the tutorial every click
        // goes through.
        if(Constants.IsStartTutorial) {
            if(RsTutorialManager.GET.Lock_UI_Open) {
                return;
            }

            if (isShowIndicator)
            {
                DrawItemClick();
            }
            else {
                return; 
            }
        }
        else {  
            DrawItemClick();
        }
    }

    void DrawItemClick()
    {
        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
            // Default processing opens info windows for stack items and selects unique items in
            // the dye window. Non-default slots are handled by the dye or zone-edit window
            // instead.
            if (itemSlotData.IsDefaultClickProcess)
            {
                CDInventoryStackItem stackItem = itemSlotData.Item;
                if (stackItem != null)
                {
                    if (!stackItem.IsEmpty) // 일반 아이템
                    {
                        // Recipe items take precedence over treasure items, and any other item
                        // opens the generic item info.
                        if (RsUtil.IsRecipeItem(stackItem.ItemData) == true)
                        {
                            RsUIMode.WindowRecipeInfo.ShowRecipeInfo(stackItem);
                        }
                        else if (RsUtil.IsTreasureItem(stackItem.ItemData) == true)
                        {
                            // Treasure contents are looked up by the item's BoxId.
                            DBC_BoxData boxItemInfo = DBC_BoxData.GetData(stackItem.ItemData.BoxId);
                            RsUIMode.WindowTreaseurBox.ShowTreasureBox(stackItem, boxItemInfo);
                        }
                        else
                        {
                            RsUIMode.WindowItemInfo.ShowItemInfo(stackItem);
                        }
                    }
                }

                if (itemSlotData.UniqItem != null)
                {
                    // 도료창 띄어있으면 아이템 선택.
                    if (RsUIMode.WindowDyeMain.IsShowWindow)
                    {
                        RsUIMode.WindowDyeMain.SelectItem(itemSlotData.UniqItem);
                    }
                }
            }
            else
            {
                // 도료창에서 쓰인다.
                if (RsUIMode.WindowDyeMain.IsShowWindow)
                {
                    CDInventoryStackItem stackItem = itemSlotData.Item;
                    if (stackItem != null)
                    {
                        // Clicking the dye item that is already selected clears the selection and
                        // hides the toggled objects. Any other dye item becomes the selection and
                        // shows its colour tooltip at this slot.
                        if (RsUIMode.WindowDyeMain.SelectDyeItem_ClientKey == stackItem.Item_ClientKey)                        
                        {
                            if (m_ToggledObjects != null)
                            {
                                m_ToggledObjects.SetActive(false, false);
                            }

                            RsUIMode.WindowDyeMain.SetDyeItem(null);
                        }
                        else
                        {
                            if (m_ToggledObjects != null)
                            {
                                m_ToggledObjects.SetActive(true, false);
                            }

                            RsUIMode.WindowDyeMain.SetDyeItem(stackItem);

                            RsUIMode.WindowTooltipDyeColor.ShowTooltipColor(stackItem.ItemData, transform.position, this.transform, true);
                        }
                    }
                }
                else if(RsUIMode.WindowZoneEdit.IsShowWindow) {
                    // 에디트 모드 창이 떠 있으면...

                    CDFieldObject fieldObject = itemSlotData.FieldObject;
                    // Runs only when the slot holds a field object and nothing is attached yet.
                    // The placed furniture is found by client key, the camera focuses on it, and
                    // OnReleaseObject(false) is called on it.
                    if(null != fieldObject && null == ObjectManager.instance.attachObject) {
                        RsPlacementObject placementObj = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey, true);
                        if(null != placementObj) {
                            CameraCtrl.instance.FocusTarget(placementObj.gameObject);
                            placementObj.OnReleaseObject(false);
                        }
                    }                    

                    // With the inventory expanded, the click also runs these three steps in order:
                    // switch to normal mode, close the expanded inventory, then focus edit mode.
                    if (RsUIMode.WindowZoneEdit.isExpandInven) {
                        RsUIMode.WindowZoneEdit.SetNormalMode();
                        RsUIMode.WindowZoneEdit.OnClick_ExpandInven_Close();
                        RsUIMode.WindowZoneEdit.SetFocusEditMode();
                    }
                }
            }
        }
    }

    // ----------------------------------------------------------------------------------------------
    public static RsUILayoutInventorySlot msDragSlot = null;
    /// <summary>
    /// Delegate type for click callbacks that receive the layout item.
    /// </summary>
    public delegate void _OnDrawItemClick(RsUILayoutItem item);

    // item slot data
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// Signature of the per-move drag callback, which receives the dragging draw item and this
        /// slot data.
        /// </summary>
        public delegate void _OnItemSlotDragging(RsUILayoutDrawItem drawItem, ItemSlotData slotData);
        /// <summary>
        /// When this is null, OnDragDropMove on the data does nothing.
        /// </summary>
        _OnItemSlotDragging OnItemSlotDragging = null;

        private CDInventoryStackItem m_Item = null;
        private CDInventoryUniqItem m_UniqItem = null;
        private CDFieldObject m_FieldObject = null;
        private DBC_ItemData m_ItemData = null;
        private int m_ItemCount = 0;
        private bool m_IsEmpty = false;
        private bool m_IsDefaultClickProcess = true;
        private bool m_IsCheckSelect = false;
        private eRsIndicatorOption m_IndicatorOption = eRsIndicatorOption.None;
        /// <summary>
        /// View_Only and Edit_Inven_Zone slots refuse drags in IsCanDragDrop. The constructors
        /// enable drag-drop only for Edit_Inven outside the tutorial.
        /// </summary>
        public InvenType invenType = InvenType.View_Only;
        private bool m_IsForceHideFree = false;
        /// <summary>
        /// Set by callers after construction. OnSpawnedDrawItem reads it to decide whether to show
        /// the place width and height.
        /// </summary>
        public bool ShowSize = false;
        private bool m_IsDragDrop = false;
        /// <summary>
        /// Set to true when this slot's drag clone is made, and reset to false by IsCanDragDrop.
        /// </summary>
        private bool m_IsClone = false;

        /// <summary>
        /// Stack-item slot. Item data, count and emptiness are read from the item once, here, so a
        /// changed count needs new slot data. The item must not be null, because its properties are
        /// read directly.
        /// </summary>
        public ItemSlotData(CDInventoryStackItem item, InvenType type, bool defaultClick = true, eRsIndicatorOption option = eRsIndicatorOption.None, bool IsForceHideFree = false)
        {
            m_Item = item;
            m_UniqItem = null;
            m_FieldObject = null;
            m_ItemData = item.ItemData;
            m_ItemCount = item.Item_Count;
            m_IsEmpty = item.IsEmpty;
            m_IsDefaultClickProcess = defaultClick;
            m_IndicatorOption = option;

            invenType = type;
            if (type == InvenType.Edit_Inven)
            {
                if(!Constants.IsStartTutorial) {
                    m_IsDragDrop = true;
                }
                else {
                    m_IsDragDrop = false;
                }
            }
            else
            {
                m_IsDragDrop = false;
            }

            // Only this constructor takes IsForceHideFree, so the other constructors leave it
            // false.
            this.IsForceHideFree = IsForceHideFree;
        }
        /// <summary>
        /// Unique-item slot. It starts with m_IsCheckSelect true and follows the same drag rule as
        /// the stack constructor.
        /// </summary>
        public ItemSlotData(CDInventoryUniqItem item, InvenType type, bool defaultClick = true, eRsIndicatorOption option = eRsIndicatorOption.None)
        {
            m_Item = null;
            m_UniqItem = item;
            m_FieldObject = null;
            m_ItemData = item.ItemData;
            m_ItemCount = item.Item_Count;
            m_IsEmpty = item.IsEmpty;
            m_IsDefaultClickProcess = defaultClick;
            m_IsCheckSelect = true;
            m_IndicatorOption = option;

            invenType = type;
            if (type == InvenType.Edit_Inven)
            {
                if(!Constants.IsStartTutorial) {
                    m_IsDragDrop = true;
                }
                else {
                    m_IsDragDrop = false;
                }
            }
            else
            {
                m_IsDragDrop = false;
            }
        }

        /// <summary>
        /// Field-object slot. It is never empty, always has a count of 1, and is never draggable,
        /// whatever the inventory type.
        /// </summary>
        public ItemSlotData(CDFieldObject item, InvenType type, bool defaultClick = true, eRsIndicatorOption option = eRsIndicatorOption.None)
        {
            m_Item = null;
            m_UniqItem = null;
            m_FieldObject = item;
            m_ItemData = item.ItemData;
            m_ItemCount = 1;
            m_IsEmpty = false;
            m_IsDefaultClickProcess = defaultClick;
            m_IsCheckSelect = true;
            m_IndicatorOption = option;
            m_IsDragDrop = false;

            invenType = type;
        }

        /// <summary>
        /// Slot with no item, count or item data. Only the empty flag, click mode, indicator and
        /// drag rule are set.
        /// </summary>
        public ItemSlotData(bool IsEmpty, InvenType type, bool defaultClick = true, eRsIndicatorOption option = eRsIndicatorOption.None)
        {
            m_IsEmpty = IsEmpty;
            m_IsDefaultClickProcess = defaultClick;
            m_IndicatorOption = option;

            invenType = type;

            if (type == InvenType.Edit_Inven)
            {
                if(!Constants.IsStartTutorial) {
                    m_IsDragDrop = true;
                }
                else {
                    m_IsDragDrop = false;
                }
            }
            else
            {
                m_IsDragDrop = false;
            }
        }

        public CDInventoryStackItem Item
        {
            get
            {
                return m_Item;
            }
        }

        public CDInventoryUniqItem UniqItem
        {
            get
            {
                return m_UniqItem;
            }
        }

        public CDFieldObject FieldObject
        {
            get
            {
                return m_FieldObject;
            }
        }

        public DBC_ItemData ItemData
        {
            get
            {
                return m_ItemData;
            }
        }

        public int ItemCount
        {
            get
            {
                return m_ItemCount;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return m_IsEmpty;
            }
        }

        public bool IsDefaultClickProcess
        {
            get
            {
                return m_IsDefaultClickProcess;
            }
        }

        /// <summary>
        /// The setter lets UpdateIndicator clear a DespawnByTouch indicator after one showing.
        /// </summary>
        public eRsIndicatorOption IndicatorOption
        {
            get
            {
                return m_IndicatorOption;
            }
            set
            {
                m_IndicatorOption = value;
            }
        }
        public bool IsForceHideFree
        {
            get
            {
                return m_IsForceHideFree;
            }
            set
            {
                m_IsForceHideFree = value;
            }
        } 
        public void OnDragDropMove(RsUILayoutDrawItem drawItem)
        {
            if (OnItemSlotDragging != null)
            {
                OnItemSlotDragging(drawItem, this);
            }
        }

        public bool IsDragDrop
        {
            get
            {
                return m_IsDragDrop;
            }
        } 

        public bool IsClone
        {
            get
            {
                return m_IsClone;
            }
            set
            {
                m_IsClone = value;
            }
        }
    }

    // --------------------------------------------------------------------------------------------------
    // ItemInfo Tooltip
    // --------------------------------------------------------------------------------------------------
    // UniqItem Check
    public void ItemCheckSelect(CDInventoryUniqItem UniqItem)
    {
        // Acts only while the dye main window is open: the toggle turns on when this unique key
        // matches the window's selected item and off otherwise. Outside that window the toggle is
        // left as it is.
        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Dye_Main))
        {
            if (UniqItem.Item_UniqueKey == RsUIMode.WindowDyeMain.SelectItem_UniqueKey)
            {
                m_Toggle.Set(true, true);
            }
            else
            {
                m_Toggle.Set(false, true);
            }
        }
    }
    // StackItem Check
    public void ItemCheckSelect(CDInventoryStackItem StackItem)
    {
        // Compares client keys with the selected dye item. A match also shows the toggled objects,
        // while a mismatch only turns the toggle off.
        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Dye_Main))
        {
            if (StackItem.Item_ClientKey == RsUIMode.WindowDyeMain.SelectDyeItem_ClientKey)
            {
                m_Toggle.Set(true, true);
                m_ToggledObjects.SetActive(true);
            }
            else
            {
                m_Toggle.Set(false, true);
            }
        }
    }

    // 장착중인 아이템 체크.
    private bool ItemCheckEquip(CDInventoryUniqItem UniqItem)
    {
        // Reports an equipped item only while the dye main window is open, and returns false in
        // every other case, even for equipped items.
        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Dye_Main))
        {
            if(RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(UniqItem))
            {
                return true;
            }

            return false;
        }

        return false;
    }
    // --------------------------------------------------------------------------------------------------

    public ItemSlotData MySlotData {
        get {
            return GetDrawData<ItemSlotData>();
        }
    }
    
    #region - Item Slot - Drag
    public override bool IsCanDragDrop()
    {
        ItemSlotData slotData = MySlotData;
        // Refuses empty slots and View_Only or Edit_Inven_Zone inventories. Otherwise it clears
        // IsClone so a new drag starts as the original slot.
        if (slotData.IsEmpty) {
            return false;           //현재 빈슬롯
        }
        if (slotData.invenType == InvenType.View_Only) {
            return false;           //보기전용
        }
        if(slotData.invenType == InvenType.Edit_Inven_Zone) {
            return false;  
        }
        slotData.IsClone = false;
        return true;
    }
    /// <summary>
    /// ClipRect In 상태에서 원본을 클론했을때 호출된다.
    /// </summary>
    public override void OnDragDropClone(GameObject original)
    {
        // Marks the slot data as a clone, applies the clone scale and hides each object in
        // DragDropInvisibleList.
        base.OnDragDropClone(original);
        ItemSlotData slotData = MySlotData;
        if(null != slotData) {
            slotData.IsClone = true;
        }

        transform.localScale = m_DragDropCloneLocalScale;

        for (int i = 0; i < DragDropInvisibleList.Count; i++)
        {
            GameObject invisibleObject = DragDropInvisibleList[i];
            RsUtil.SetActive(invisibleObject, false);
        }
    }
    
    public override void OnDragDropStart()
    { 
        // Resets the drop state and registers this slot as the current drag slot before the base
        // start logic runs.
        isDroped = false;
        msDragSlot = this;
        base.OnDragDropStart();
    }
    public override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);
        ItemSlotData slotData = MySlotData;
        // Every move marks the bottom edit window as dragging an item and stops its scroll view,
        // so the list does not scroll with the drag.
        RsUIMode.WindowRoomBottomEdit.OnItemDrag = true;
        RsUIMode.WindowRoomBottomEdit.ItemLayoutScrollView.SetStopDrag = true;
        if (null != slotData)
        {
            slotData.OnDragDropMove(this);
        }

        // Deltas reach ObjectManager only while the object this drag created is still attached and
        // is not a skin-type item.
        if (null != ObjectManager.instance.attachObject &&
            ObjectManager.instance.attachObject.ItemPlaceType != Type_ItemPlaceType.SKINTYPE &&
            null != ObjectManager.instance.attachObject &&
            null != dropedObject &&
            dropedObject == ObjectManager.instance.attachObject.gameObject)
        {
            ObjectManager.instance.OnDrag(delta);
        }
    }
    /// <summary>
    /// 드래그 종료.(ClipRect In 상태인 원본 위에서만 작동함 cloneOnDrag state)
    /// </summary>
    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        base.OnDragDropRelease(surface, cloneOnDrag);

        if (RsUIMode.WindowTooltipString.IsShowWindow == true)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
        }

        // Dropping on a named skin slot applies this slot's data to the enclosing
        // RsUIRoomSkinSlot. Any other surface, or none, clears the temporary skin item.
        if (null != surface && skinSlotNames.Contains(surface.gameObject.name))
        {
            var skinSlot = surface.gameObject.GetComponentInParent<RsUIRoomSkinSlot>();
            skinSlot.SetSkinByDrag(MySlotData);
        }
        else
        {
            RsFieldSkinManager.instance.ClearTempInvenItem();
        }

        // The shared drag slot is cleared only if this slot still owns it.
        if (msDragSlot == this)
        {
            msDragSlot = null;
        }
        if(null != dropedObject)
        {
            dropedObject = null;
        }
        isDroped = false;
    }
    /// <summary>
    /// 드래그 끝.
    /// </summary>
    public override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
        // Undoes the drag flag and the scroll stop that OnDragDropMove set.
        RsUIMode.WindowRoomBottomEdit.OnItemDrag = false;
        RsUIMode.WindowRoomBottomEdit.ItemLayoutScrollView.SetStopDrag = false;
    }
    /// <summary>
    /// ClipRect 이벤트 처리.
    /// </summary>
    public override void OnDragDropEvent(eDragDropEvent evt)
    {
        // Only the first ClipRectOut of a drag is handled, and only in room edit mode.
        if (!isDroped && evt == eDragDropEvent.ClipRectOut)
        {
            if (!ObjectManager.instance.UseRoomEditMode) {
                return;
            }
            // An object already attached has its position saved and reported as a field-object
            // move, then gets detached. If it sits on an impossible spot, the Room_Edit_Failed
            // message is shown instead.
            if (null != ObjectManager.instance.attachObject)    // 홈화면에서 물건을 가지고 있으면..
            {
                // 배치 불가로 보여진 오브젝트는 저장 및 원위치 하지 않음.
                if(!EditAreaCtrl.instance.isItemOnImpossible) { 
                    // 인벤에서 클릭 처리가 아님.
                    if(null != ObjectManager.instance.attachObject.contextData) {
                        // The client key is read before ClearAttatchObject drops the attached
                        // object.
                        Int64 FieldObject_ClientKey = ObjectManager.instance.attachObject.contextData.FieldObject_ClientKey;

                        ObjectManager.instance.SaveEditPosition();

                        RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectMove(FieldObject_ClientKey, ObjectManager.instance.attachObject.contextData);

                        // 저장 후에 아이템 배치할 오브젝트 삭제해줌.
                        ObjectManager.instance.ClearAttatchObject();
                    }
                }
                else {
                    RsString.MsgBox(Ref_MessageBox.Room_Edit_Failed);
                }
            }

            if (null == ObjectManager.instance.attachObject && null != MySlotData)    // 홈화면에서 물건을 가지고 있지 않으면..
            {
                if (MySlotData != null)
                {
                    dropedItemKey = MySlotData.Item.Item_ClientKey;
                }
                if (MySlotData.Item.ItemData.PlaceType != Type_ItemPlaceType.SKINTYPE)
                {
                    // A non-skin item starts as a field object at the tile under the mouse. On
                    // success the new attached object is stored as dropedObject and pressed down
                    // so later moves drag it, and every child of this slot is hidden.
                    TileCoord coord = RsFieldTileMgr.Get.GetTileCoordByScreenPos(Input.mousePosition);
                    
                    if(RsUIMode.WindowRoomBottomEdit.OnEdit_InvenToFieldObjectStart(MySlotData.Item.Item_ClientKey, coord))
                    {
                        if (null != ObjectManager.instance.attachObject)
                        {
                            dropedObject = ObjectManager.instance.attachObject.gameObject;
                            ObjectManager.instance.OnMouseDown();
                            if (Constants.IsStartTutorial)
                            {
                                // During the tutorial, the dropped item id is handed to the
                                // tutorial manager.
                                RsTutorialManager.GET.Drop_TargetId = ObjectManager.instance.attachObject.dbcItemData.ItemId;
                            }
                            for (int i = 0; i < transform.childCount; i++)
                            {
                                if (transform.GetChild(i) != null)
                                {
                                    transform.GetChild(i).gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
                else if(MySlotData.Item.ItemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
                {
                    // Skin items go to the skin manager instead of becoming field objects.
                    RsFieldSkinManager.instance.OnEdit_InvenToSkinSlot(MySlotData.Item.Item_ClientKey);
                }

                // 인벤에서 드래그 아이템 생성완료.
                isDroped = true;

                // isDroped has just been set whether or not the spawn succeeded, so a failed
                // attempt is not retried until the next release. Scrolling stays stopped.
                if (RsUIMode.WindowRoomBottomEdit != null)
                {
                    RsUIMode.WindowRoomBottomEdit.ItemLayoutScrollView.SetStopDrag = true;
                }
            }
        }
    }

    #endregion
}
