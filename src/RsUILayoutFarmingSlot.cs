/*
 * Draws one slot of the farming tray. Each slot holds one of three kinds of entry: a farm entry, a
 * farm entry that consumes a stocked item, or a cash item drawn through RsUIBaseItemSlotInfo. The
 * kind is fixed when SlotData is built, and it decides which widget group is active, what a tap
 * opens and whether dragging is allowed. A drag runs OnDragDropStart, OnDragDropClone,
 * OnDragDropMove and OnDragDropRelease in turn. Moves are forwarded to the callback held by
 * SlotData, a ClipRectOut event opens an info popup, and release closes it. The static msDragSlot
 * names the dragging slot between start and release.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

//==============================================================
// 팜 아이템 슬롯
//
//==============================================================

public class RsUILayoutFarmingSlot : RsUILayoutDrawItem
{
    //==============================================================
    // Const & Struct & Class 선언
    //==============================================================

    // 슬롯 데이터 클래스
    public class SlotData : RsUILayoutItem.DrawData
    {
        public delegate void _OnFarmingSlotDragging(RsUILayoutDrawItem drawItem, SlotData slotData);

        /// <summary>
        /// Supplied by whoever builds the slot data. It is called on every drag move with the
        /// dragged draw item and this data; a null callback makes moves do nothing.
        /// </summary>
        _OnFarmingSlotDragging OnFarmingSlotDragging = null;

        /// <summary>
        /// Indicator flags are kept on the draw data, so a view that spawns again for this entry
        /// reads the same flags. DespawnByTouch and DespawnByTargetInActive reset them to NONE
        /// after one use.
        /// </summary>
        eRsIndicatorOption m_IndicatorOption = eRsIndicatorOption.NONE;

        /// <summary>
        /// Builds a farm entry. A null farmData gives an empty slot that is unlocked, does not
        /// consume an item, and has UseItemId 0.
        /// </summary>
        public SlotData(ZenteDex.GameData.DBC_FarmData farmData, _OnFarmingSlotDragging onDragMove)
        {
            IsFarmingItem = true;
            OnFarmingSlotDragging = onDragMove;

            FarmData = farmData;
            ItemData = null;
            // farmData may be null for an empty slot, so it is tested before each use.
            IsLock = farmData != null && !ContextUtills.IsCheckOpenCondition(farmData.OpenDataIdArray, farmData.OpenValueArray);
            IsEmpty = farmData == null ? true : false;
            // Only RESERVEUSEITEMTYPE farms consume a stocked item. This flag picks the reserve
            // widget group at spawn, and it adds a stock check to dragging and tapping.
            IsReserveUseItemType = farmData != null && farmData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE;
            UseItemId = farmData != null ? farmData.UseItemId : 0;
        }

        /// <summary>
        /// Builds a cash item entry. It is never locked or empty, and ItemCount and UseItemId stay
        /// 0 unless they are set later.
        /// </summary>
        public SlotData(ZenteDex.GameData.DBC_ItemData dbcItemData, _OnFarmingSlotDragging onDragMove)
        {
            IsFarmingItem = false;
            OnFarmingSlotDragging = onDragMove;

            FarmData = null;
            ItemData = dbcItemData;
            IsLock = false;
            IsEmpty = false;
            IsReserveUseItemType = false;
        }

        public eRsIndicatorOption IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }

        public ZenteDex.GameData.DBC_FarmData FarmData { get; protected set; }
        public ZenteDex.GameData.DBC_ItemData ItemData { get; protected set; }
        public bool IsEmpty { get; protected set; }
        public bool IsLock { get; protected set; }
        public bool IsFarmingItem { get; protected set; }
        public bool IsReserveUseItemType { get; protected set; }
        /// <summary>
        /// Kept current only for consuming entries, by spawning, SetCount and UpdateCount.
        /// IsCanDragDrop and ItemClick read it.
        /// </summary>
        public int ItemCount { get; set; }      // 현재 보유 갯수
        public int UseItemId { get; protected set; }

        public void OnDragDropMove(RsUILayoutDrawItem drawItem)
        {
            // 슬롯 영역 벗어나면 활성화용 이벤트
            if (OnFarmingSlotDragging != null)
                OnFarmingSlotDragging(drawItem, this);
        }

        public void Clear()
        {

        }
    }

    //==============================================================
    // 변수 선언
    //==============================================================

    public UISprite m_ImageIcon;
    public UISprite m_ImageLock;

    public UISprite m_ImageCost;
    public UILabel m_TextCost;

    public UILabel m_HaveItemCount;

    // 재료 파밍에서 쓰임
    public UISprite m_ReservItemImageIcon;
    public UISprite m_ReservItemImageLock;
    public UILabel m_ReservItemHaveItemCount;

    public UIWidget m_FarmingItem;
    public UIWidget m_AmpouleItem;
    public UIWidget m_ReservUseItem;

    public RsUIBaseItemSlotInfo m_ItemSlotInfo;

    public UISprite m_ImageBuff;
    public UILabel m_TextBuffValue;
    public GameObject m_Tooltip;

    /// <summary>
    /// True while this slot's own indicator is spawned. During a tutorial, OnClick ignores taps
    /// unless it is set. It changes only when RsUIPanelIndicatorMgr.Get exists.
    /// </summary>
    private bool isShowIndicator;

    /// <summary>
    /// Scale given to the transform in OnDragDropClone.
    /// </summary>
    public Vector3 m_DragDropCloneLocalScale = new Vector3(1.0f, 1.0f, 1.0f);
    public Color IconColor_LockOn = new Color(1.0f, 1.0f, 1.0f, 0.5f);      // 잠김 상태일때 색
    public Color IconColor_LockOff = RsColor.white;                         // 잠가지지 않았을때 색(원상태)

    // 기본 파밍 슬롯에서 드래그 할때 숨겨줘야 될 오브젝트들의 리스트
    public List<GameObject> DragDropInvisibleList = new List<GameObject>();

    // 앰플 슬롯에서 드래그 할때 숨겨줘야될 오브젝트들리 리스트
    public List<GameObject> AmpouleDragDropInvisibleList = new List<GameObject>();

    // 재료 파밍 슬롯에서 드래그 할때 숨겨줘야될 오브젝트들의 리스트
    public List<GameObject> ReservItemDragDropInvisibleList = new List<GameObject>();

    //==============================================================
    // 프로그램 로직 선언
    //==============================================================

    // 슬롯 데이터
    public SlotData MySlotData {
        get { return GetDrawData<SlotData>(); }
    }

    /// <summary>
    /// Static, so all slots share one value. It is set in OnDragDropStart and cleared on release
    /// only by the slot that set it, so another slot's release does not wipe it.
    /// </summary>
    public static RsUILayoutFarmingSlot msDragSlot = null;

    override public eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        SlotData slotData = owner.GetDrawData<SlotData>();

        if (slotData != null)
        {
            // Exactly one of the three groups is active: the ampoule group for cash items, the
            // farming group for plain farm entries, and the reserve group for consuming farm
            // entries.
            RsUtil.SetActive(m_AmpouleItem,!slotData.IsFarmingItem);
            RsUtil.SetActive(m_FarmingItem, slotData.IsFarmingItem && !slotData.IsReserveUseItemType);
            RsUtil.SetActive(m_ReservUseItem, slotData.IsFarmingItem && slotData.IsReserveUseItemType);

            if (slotData.IsFarmingItem == true)
            {
                if( slotData.IsReserveUseItemType == false )
                {
                    // 팜 정보.
                    if (slotData.IsEmpty)
                    {
                        // Empty slots drop any indicator on m_ImageIcon and hide every farm
                        // widget.
                        DespawnIndicator();

                        RsUtil.SetActive(m_ImageIcon, false);
                        RsUtil.SetActive(m_ImageLock, false);
                        RsUtil.SetActive(m_ImageCost, false);
                        RsUtil.SetActive(m_TextCost, false);
                        RsUtil.SetActive(m_HaveItemCount, false);
                    }
                    else
                    {
                        // Non-empty farm slots spawn the indicator again from the flags stored on
                        // SlotData.
                        SpawnIndicator(slotData.IndicatorOption);

                        RsUtil.SetActive(m_ImageIcon, true);
                        RsUtil.SetActive(m_ImageLock, slotData.IsLock);
                        RsUtil.SetActive(m_ImageCost, true);
                        RsUtil.SetActive(m_TextCost, true);

                        RsUIAtlasManager.Get.SetSpriteInfo(
                            m_ImageIcon,
                            slotData.FarmData.AtlasType,
                            slotData.FarmData.IconId
                            );

                        // Locked slots show the lock sprite and also draw the icon in
                        // IconColor_LockOn, which has half alpha by default.
                        RsUtil.SetWidgetColor(m_ImageIcon, slotData.IsLock ? IconColor_LockOn : IconColor_LockOff);

                        RsUIAtlasManager.Get.SetBuyPriceSpriteInfo(m_ImageCost, slotData.FarmData.BuyPriceType);

                        RsUtil.SetLabelText(m_TextCost, slotData.FarmData.BuyPriceValue.ToString());

                        // The owned count is read only for ONETOMULTITYPE farms with MakeType CROP
                        // and a non-empty GetItemIdArray, and it counts the first id. Any other
                        // farm gets 0, which hides the label.
                        int itemCount = slotData.FarmData.FarmType == Type_FarmType.ONETOMULTITYPE &&
                                        slotData.FarmData.MakeType == Type_MakeType.CROP &&
                                        slotData.FarmData.GetItemIdArray != null &&
                                        slotData.FarmData.GetItemIdArray.Length > 0 ? RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slotData.FarmData.GetItemIdArray[0]) : 0;

                        RsUtil.SetActive(m_HaveItemCount, itemCount > 0);
                        // Counts above 999 are capped in the text: 1500 shows "999+", while 999
                        // shows "999".
                        RsUtil.SetLabelText(m_HaveItemCount, itemCount > 999 ? "999+" : itemCount.ToString());
                    }
                }
                else
                {
                    // 재료 파밍 정보.
                    SpawnIndicator(slotData.IndicatorOption);

                    RsUtil.SetActive(m_ReservItemImageIcon, true);
                    RsUtil.SetActive(m_ReservItemImageLock, slotData.IsLock);

                    DBC_ItemData useItemData = DBC_ItemData.GetData(slotData.UseItemId);
                    // The sprite name comes from the consumed item's row, while the atlas comes
                    // from the farm row.
                    RsUIAtlasManager.Get.SetSpriteInfo(m_ReservItemImageIcon, slotData.FarmData.AtlasType, useItemData.IconId);

                    // Here the lock tint covers the whole reserve group widget, whereas the plain
                    // farm branch tints only the icon.
                    RsUtil.SetWidgetColor(m_ReservUseItem, slotData.IsLock ? IconColor_LockOn : IconColor_LockOff);

                    // The stock is stored on SlotData because dragging and tapping check it later.
                    // Unlike the plain branch, this label stays visible at 0.
                    slotData.ItemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slotData.FarmData.UseItemId);
                    RsUtil.SetActive(m_ReservItemHaveItemCount, true);
                    RsUtil.SetLabelText(m_ReservItemHaveItemCount, slotData.ItemCount > 999 ? "999+" : slotData.ItemCount.ToString());
                }
            }
            else
            {
                // Cash items spawn the indicator on m_ItemSlotInfo, not through this slot's
                // SpawnIndicator, so this path does not set isShowIndicator.
                m_ItemSlotInfo.SpawnIndicator(slotData.IndicatorOption);
                // 캐시템 정보.
                int itemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slotData.ItemData.ItemId, isTotalCount: true, checkCashOwn: true);

                m_ItemSlotInfo.SetItemSlot(
                    slotData.ItemData,
                    itemCount, 
                    0, 
                    0, 
                    false); // 레벨 천장효과 제거

                // Only the first buff description and its value are shown.
                if (slotData.ItemData.BuffDescArray.Length > 0)
                {
                    Ref_BuffDesc buffDesc = slotData.ItemData.BuffDescArray[0];
                    // BuffDescValueArray is read at the same index 0 as BuffDescArray.
                    int buffValue = slotData.ItemData.BuffDescValueArray[0];

                    DBC_BuffDesc buffDescData = DBC_BuffDesc.GetData((int)buffDesc);

                    if (buffDescData != null)
                    {
                        // An empty sprite name leaves m_ImageBuff as it was.
                        if (string.IsNullOrEmpty(buffDescData.BuffIconSpriteName) != true)
                        {
                            RsUIAtlasManager.Get.SetSpriteInfo(
                                m_ImageBuff,
                                buffDescData.BuffIconAtlasType,
                                buffDescData.BuffIconSpriteName);
                        }

                        // A custom tooltip shows the table's text as it is. Otherwise the numeric
                        // buff value is formatted through the buff's ValueFormat row.
                        if (buffDescData.UseCustomIconTooltip == true)
                        {
                            if (string.IsNullOrEmpty(buffDescData.IconToolTipDesc) != true)
                            {
                                RsUtil.SetLabelText(m_TextBuffValue, buffDescData.IconToolTipDesc);
                                RsUtil.SetActive(m_Tooltip, true);
                            }
                            else
                            {
                                // A custom tooltip with no text hides the tooltip object.
                                RsUtil.SetActive(m_Tooltip, false);
                            }
                        }
                        else
                        {
                            DBC_ValueFormatType valueFormat = DBC_ValueFormatType.GetData((int)buffDescData.ValueFormat);
                            // With no ValueFormat row, the label and the tooltip keep their
                            // earlier state.
                            if (valueFormat != null)
                            {
                                RsUtil.SetLabelText(m_TextBuffValue, RsUtil.GetBuffValueFormat(valueFormat, buffValue));
                                RsUtil.SetActive(m_Tooltip, true);
                            }
                        }
                    }
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    override public void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (OwnerItem != null)
        {
            SlotData slotData = OwnerItem.GetDrawData<SlotData>();

            if (slotData != null)
            {
                if (slotData.IsFarmingItem == true)
                {
                    // Indicators flagged DespawnByTargetInActive last one showing. Despawning a
                    // farm slot clears the stored flags, so the next spawn shows no indicator.
                    if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTargetInActive) == eRsIndicatorOption.DespawnByTargetInActive)
                    {
                        slotData.IndicatorOption = eRsIndicatorOption.NONE;
                    }
                }
                else
                {
                    // 캐시템 정보.
                    if (m_ItemSlotInfo != null)
                    {
                        m_ItemSlotInfo.DespawnIndicator();
                    }
                }
            }
        }

        // DespawnIndicator runs on every despawn, after the base call, whatever the entry kind.
        DespawnIndicator();
    }

    /// <summary>
    /// 툴팁을 표현할 타겟을 주시.
    /// </summary>
    void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption tutoOption = null)
    {
        // Without an indicator manager, nothing is spawned and isShowIndicator keeps its value.
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            isShowIndicator = true;
            // A tutorial option is passed on when one is given. Both branches anchor the indicator
            // on m_ImageIcon.
            if (tutoOption == null)
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ImageIcon, option);
            }
            else
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ImageIcon, option, tutoOption);
            }
        }
    }

    /// <summary>
    /// 툴팁을 표현할 타겟에서 해제.
    /// </summary>
    void DespawnIndicator()
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            isShowIndicator = false;
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ImageIcon);
        }
    }

    /// <summary>
    /// Applies the stored indicator flags again. Farm entries spawn this slot's indicator, with the
    /// tutorial option if given, and cash entries spawn it on m_ItemSlotInfo. NONE flags, missing
    /// data or a missing owner remove both indicators. A DespawnByTouch flag is cleared right after
    /// spawning, so the next call removes the indicator.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption tutoOption = null)
    {
        // With no m_ImageIcon the method does nothing, even for cash entries.
        if (m_ImageIcon != null)
        {
            if (OwnerItem != null)
            {
                SlotData slotData = OwnerItem.GetDrawData<SlotData>();
                if (slotData != null && slotData.IndicatorOption != eRsIndicatorOption.NONE)
                {
                    if (slotData.IsFarmingItem == true)
                    {
                        SpawnIndicator(slotData.IndicatorOption, tutoOption);

                        if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                        {
                            slotData.IndicatorOption = eRsIndicatorOption.NONE;
                        }
                    }
                    else
                    {
                        m_ItemSlotInfo.SpawnIndicator(slotData.IndicatorOption);
                        if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                        {
                            slotData.IndicatorOption = eRsIndicatorOption.NONE;
                        }
                    }
                }
                else
                {
                    DespawnIndicator();
                    if (m_ItemSlotInfo != null)
                    {
                        m_ItemSlotInfo.DespawnIndicator();
                    }
                }

            }
            else
            {
                DespawnIndicator();
                if (m_ItemSlotInfo != null)
                {
                    m_ItemSlotInfo.DespawnIndicator();
                }
            }

        }

    }

    /// <summary>
    /// Left empty, so the slot is drawn only on spawn and through SetCount and UpdateCount.
    /// </summary>
    override public void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    #region 드래깅

    override public bool IsCanDragDrop()
    {
        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            if (slotData.IsReserveUseItemType == true)
            {
                // A consuming entry also needs stock: either a lock or 0 items blocks the drag.
                // Empty and cash entries are never locked, so they can be dragged.
                return slotData.IsLock == false && slotData.ItemCount > 0;
            }
            else
            {
                return slotData.IsLock == false;
            }
        }

        // No slot data means no drag.
        return false;
    }

    override public void OnDragDropStart()
    {
        // Recorded before the base call, so msDragSlot already names this slot while the base
        // start runs.
        msDragSlot = this;

        base.OnDragDropStart();
    }

    override public void OnDragDropClone(GameObject original) // 드래그 될 때 드래그 UI에 세팅된 정보
    {
        base.OnDragDropClone(original);

        transform.localScale = m_DragDropCloneLocalScale;

        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            // All three hide lists are applied whatever the entry kind. Then only the icon for
            // this kind is shown again: the farm icon, the reserve icon, or the item slot's icon
            // sprite for cash entries.
            for (int i = 0; i < DragDropInvisibleList.Count; i++)
            {
                GameObject target = DragDropInvisibleList[i];

                RsUtil.SetActive(target, false);
            }

            for (int i = 0; i < AmpouleDragDropInvisibleList.Count; i++)
            {
                GameObject target = AmpouleDragDropInvisibleList[i];

                RsUtil.SetActive(target, false);
            }

            for (int i = 0; i < ReservItemDragDropInvisibleList.Count; i++)
            {
                GameObject target = ReservItemDragDropInvisibleList[i];

                RsUtil.SetActive(target, false);
            }

            RsUtil.SetActive(m_ImageIcon, slotData.IsFarmingItem && !slotData.IsReserveUseItemType);
            RsUtil.SetActive(m_ReservItemImageIcon, slotData.IsFarmingItem && slotData.IsReserveUseItemType);

            if (m_ItemSlotInfo != null)
            {
                RsUtil.SetActive(m_ItemSlotInfo.m_ItemIconSprite, !slotData.IsFarmingItem);
            }
        }
    }

    override public void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            // Every move is forwarded to the callback given when the SlotData was built.
            slotData.OnDragDropMove(this);
        }
    }

    override public void OnDragDropRelease(GameObject surface, bool cloneOnDrag) // 드래그 끝나는 시점
    {
        base.OnDragDropRelease(surface, cloneOnDrag);

        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            // Release closes the info popup that matches the entry kind, which the ClipRectOut
            // event may have opened during the drag.
            if (slotData.IsFarmingItem == true)
            {
                if (RsUIMode.WindowFarmingInfo.IsShowWindow)
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowFarmingInfo);
                }
            }
            else
            {
                if (RsUIMode.WindowAmpouleInfo.IsShowWindow)
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowAmpouleInfo);
                }
            }
        }

        // WindowFarmingInfo is checked again after the kind-specific step, so it ends hidden for
        // any entry kind and also when there is no slot data.
        if (RsUIMode.WindowFarmingInfo.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowFarmingInfo);
        }

        // Cleared only when this slot started the current drag.
        if (msDragSlot == this)
        {
            msDragSlot = null;
        }
    }

    override public void OnDragDropEnd()
    {
        base.OnDragDropEnd();
    }

    /// <summary>
    /// 드래그 이벤트 접수.(clipping rect out 상태)
    /// </summary>
    override public void OnDragDropEvent(RsUILayoutDrawItem.eDragDropEvent evt)
    {
        // Once the drag leaves the clipping rect, all child objects are switched back on and an
        // info popup opens. The popup uses Follow to track this transform, while a tap opens a
        // TouchHider popup instead.
        if (evt == eDragDropEvent.ClipRectOut)
        {
            RsUtil.SetActiveChilds(transform, true);

            SlotData slotData = MySlotData;
            if (slotData != null)
            {
                if (slotData.IsFarmingItem == true)
                {
                    RsUIMode.WindowFarmingInfo.ShowFarmingInfo(slotData.FarmData, transform, eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
                }
                else
                {
                    RsUIMode.WindowAmpouleInfo.ShowAmpouleInfo(slotData.ItemData, transform, eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
                }
            }
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        // During a tutorial, a tap counts only on a slot whose own indicator is showing. Outside a
        // tutorial, every tap goes through.
        if (Constants.IsStartTutorial == true)
        {
            if (isShowIndicator == true)
            {
                ItemClick();
            }
            else
            {
                return;
            }
        }
        else
        {
            ItemClick();
        }
    }

    private void ItemClick()
    {
        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            if (slotData.IsFarmingItem == true)
            {
                // A locked farm entry shows its open conditions at the slot's position instead of
                // the farm info.
                if (slotData.IsLock == true)
                {
                    RsUIMode.WindowFarmingOpenCondition.ShowFarmingOpenCondition(slotData.FarmData, transform.position);
                }
                else
                {
                    // A consuming entry with no stock shows a stock-out message and opens the
                    // consumed item's info window. Otherwise the farm info popup and a drag guide
                    // are shown.
                    if (slotData.IsReserveUseItemType == true && slotData.ItemCount <= 0)
                    {
                        RsString.MsgBox(Ref_MessageBox.Farming_SelectItem_StockOut);
                        RsUIMode.WindowItemInfo.SetShowItemInfo(slotData.UseItemId, eItemState.IsGetItem, false, false, 0, default(DateTime), 0, 0, false, true, true, false);
                    }
                    else
                    {
                        RsUIMode.WindowFarmingInfo.ShowFarmingInfo(slotData.FarmData, transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);

                        if (slotData.IsReserveUseItemType)
                        {
                            // The guide for a consuming entry shows the consumed item rather than
                            // the farm.
                            RsUIMode.WindowFarmingDragGuide.ShowItemDragGuide(DBC_ItemData.GetData(slotData.UseItemId), this.transform.position, RsCamera.UICamera.transform.position);
                        }
                        else
                        {
                            RsUIMode.WindowFarmingDragGuide.ShowFarmingDragGuide(slotData.FarmData, this.transform.position, RsCamera.UICamera.transform.position);
                        }
                    }
                }
            }
            else
            {
                // A cash entry with no ItemData does nothing on tap.
                if (slotData.ItemData != null)
                {
                    RsUIMode.WindowAmpouleInfo.ShowAmpouleInfo(slotData.ItemData, transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
                }
            }
        }
    }

    #endregion //드래깅

    /// <summary>
    /// Sets the shown count without reading the inventory. Consuming entries also store it for the
    /// drag and tap checks and cap the text at "999+". Cash entries write the raw number, and plain
    /// farm entries ignore it.
    /// </summary>
    public void SetCount(int count)
    {
        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            if (slotData.IsFarmingItem == true)
            {
                if (slotData.IsReserveUseItemType == true)
                {
                    slotData.ItemCount = count;

                    RsUtil.SetLabelText(m_ReservItemHaveItemCount, count > 999 ? "999+" : count.ToString());
                }
            }
            else
            {
                m_ItemSlotInfo.m_ItemCountLabel.text = count.ToString();
            }
        }
    }

    /// <summary>
    /// Reads owned counts from RsGlobalUserMgr again. It returns false only for a cash entry whose
    /// total count is 0 or below, and then the label is left unchanged. Every other case returns
    /// true, including missing slot data.
    /// </summary>
    public bool UpdateCount()
    {
        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            if (slotData.IsFarmingItem == true)
            {
                if (slotData.IsReserveUseItemType == true)
                {
                    // Counts the consumed item (UseItemId), as spawning does.
                    slotData.ItemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slotData.UseItemId);

                    RsUtil.SetLabelText(m_ReservItemHaveItemCount, slotData.ItemCount > 999 ? "999+" : slotData.ItemCount.ToString());
                }
            }
            else
            {
                // 캐시템 정보.
                int count = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slotData.ItemData.ItemId, isTotalCount: true, checkCashOwn: true);

                if (count <= 0)
                {
                    return false;
                }
                else
                {
                    m_ItemSlotInfo.m_ItemCountLabel.text = count.ToString();
                }
            }
        }

        return true;
    }

    #region 앰플 전용

    /// <summary>
    /// 앰플 아이템 코드 가져오기.
    /// </summary>
    public int GetAmpouleId()
    {
        // Returns the ItemId of the cash item held in ItemData, or 0 when the slot has no draw
        // data.
        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            return slotData.ItemData.ItemId;
        }

        return 0;
    }
    #endregion // 앰플 전용
}
