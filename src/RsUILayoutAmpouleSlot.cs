/*
 * Shows an ampoule item in a draggable slot. On spawn, it reads SlotData and fills the item slot
 * with the player's current count. It then shows the first buff's icon with either a custom
 * tooltip text or a formatted buff value. While the slot is dragged, the clone hides listed
 * children, each move is forwarded through SlotData to a callback passed in when the data was
 * built, and release closes the ampoule info window. A clip-rect-out event opens that window
 * instead. Indicators go through m_ItemSlotInfo, and UpdateIndicator clears a DespawnByTouch
 * option after showing it.
 */
using System.Collections.Generic;

using UnityEngine;

using ZenteDex.GameData;

public class RsUILayoutAmpouleSlot : RsUILayoutDrawItem
{
    #region declare

    /// <summary>
    /// Carries the item row, the indicator option and the drag callback for one slot. After Clear,
    /// drag moves no longer reach any callback.
    /// </summary>
    public class SlotData : RsUILayoutItem.DrawData
    {
        private _OnAmpouleSlotDragging OnAmpouleSlotDragging;

        public SlotData(DBC_ItemData ampouleData, _OnAmpouleSlotDragging onDragMove, eRsIndicatorOption option = eRsIndicatorOption.None)
        {
            OnAmpouleSlotDragging = onDragMove;
            AmpouleData = ampouleData;
            IndicatorOption = option;
        }
        /// <summary>
        /// Used below without null checks, so a SlotData must be built with a non-null item.
        /// </summary>
        public DBC_ItemData AmpouleData { get; protected set; }
        public eRsIndicatorOption IndicatorOption { get; set; }

        public void OnDragDropMove(RsUILayoutDrawItem drawItem)
        {
            if (OnAmpouleSlotDragging != null)
                OnAmpouleSlotDragging.Invoke(drawItem, this);
        }

        public void Clear()
        {
            OnAmpouleSlotDragging = null;
        }

        public delegate void _OnAmpouleSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutAmpouleSlot.SlotData slotData);
    }

    #endregion

    #region components

    public RsUIBaseItemSlotInfo m_ItemSlotInfo;

    public UISprite m_ImageBuff;
    public UILabel m_TextBuffValue;

    public GameObject m_Tooltip;

    public List<GameObject> DragDropInvisibleList = new List<GameObject>();

    #endregion

    /// <summary>
    /// Calls GetDrawData on each read instead of caching, so it reflects the owner's current draw
    /// data.
    /// </summary>
    private SlotData MySlotData { get { return GetDrawData<SlotData>(); } }

    #region from RsUILayoutDrawItem

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        SlotData slotData = owner.GetDrawData<SlotData>();
        if (slotData != null)
        {
            // Passes the option even when it is None, whereas UpdateIndicator despawns in that
            // case.
            m_ItemSlotInfo.SpawnIndicator(slotData.IndicatorOption);

            // 아이템 정보 셋팅
            int content = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slotData.AmpouleData.ItemId);
            m_ItemSlotInfo.SetItemSlot(slotData.AmpouleData, content);
            // Only the first buff is displayed. Its value comes from the same index of
            // BuffDescValueArray, so that array needs at least one element too.
            if (slotData.AmpouleData.BuffDescArray.Length > 0)
            {
                Ref_BuffDesc ampouleRefBuffDesc = slotData.AmpouleData.BuffDescArray[0];
                int ampouleBuffValue = slotData.AmpouleData.BuffDescValueArray[0];

                DBC_BuffDesc dbBuffDesc = DBC_BuffDesc.GetData((int)ampouleRefBuffDesc);
                if (dbBuffDesc != null)
                {
                    // 버프 아이콘
                    if (!string.IsNullOrEmpty(dbBuffDesc.BuffIconSpriteName))
                        RsUIAtlasManager.Get.SetSpriteInfo(m_ImageBuff, dbBuffDesc.BuffIconAtlasType, dbBuffDesc.BuffIconSpriteName);

                    // 버프 정보
                    if (dbBuffDesc.UseCustomIconTooltip)
                    {
                        // The table's tooltip text replaces the numeric value, and an empty text
                        // hides the tooltip.
                        if (!string.IsNullOrEmpty(dbBuffDesc.IconToolTipDesc))
                        {
                            RsUtil.SetLabelText(m_TextBuffValue, dbBuffDesc.IconToolTipDesc);
                            RsUtil.SetActive(m_Tooltip, true);
                        }
                        else
                        {
                            RsUtil.SetActive(m_Tooltip, false);
                        }
                    }
                    else
                    {
                        // If the format row is missing, the tooltip's active state is left as it
                        // was.
                        DBC_ValueFormatType dbValueFormat = DBC_ValueFormatType.GetData((int)dbBuffDesc.ValueFormat);
                        if (dbValueFormat != null)
                        {
                            RsUtil.SetLabelText(m_TextBuffValue, RsUtil.GetBuffValueFormat(dbValueFormat, ampouleBuffValue));
                            RsUtil.SetActive(m_Tooltip, true);
                        }
                    }
                }
            }
        }
        // Returns None even when the slot was filled, unlike the achievement slot, which reports
        // UpdateRect.
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ItemSlotInfo != null)
        {
            m_ItemSlotInfo.DespawnIndicator();
        }
    }

    #endregion

    #region implement IRsUIDragDrop

    /// <summary>
    /// True exactly when the owner holds SlotData.
    /// </summary>
    public override bool IsCanDragDrop()
    {
        SlotData slotData = MySlotData;
        if (slotData != null)
            return true;
        else
            return false;
    }

    public override void OnDragDropClone(GameObject original)
    {
        base.OnDragDropClone(original);

        // These objects stay hidden until ShowAmpouleInfo reactivates every child of its
        // transform.
        for (int i = 0; i < DragDropInvisibleList.Count; i++)
        {
            GameObject go = DragDropInvisibleList[i];
            RsUtil.SetActive(go, false);
        }
    }

    public override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        SlotData slotData = MySlotData;
        if (slotData != null)
        {
            slotData.OnDragDropMove(this);
        }
    }

    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        base.OnDragDropRelease(surface, cloneOnDrag);
        if (RsUIMode.WindowAmpouleInfo.IsShowWindow)
            RsUIWindow.CloseWindow(RsUIMode.WindowAmpouleInfo);
    }

    public override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
    }

    /// <summary>
    /// Only ClipRectOut is handled. Other events are ignored, and the base method is not called.
    /// </summary>
    public override void OnDragDropEvent(eDragDropEvent evt)
    {
        if (evt == eDragDropEvent.ClipRectOut)
            ShowAmpouleInfo();
    }

    #endregion

    #region exported function

    /// <summary>
    /// Restores the children hidden for dragging, then opens the info tooltip following this
    /// transform, pivoted at the top and kept inside the camera. If the farming progress window is
    /// showing, it is closed.
    /// </summary>
    public void ShowAmpouleInfo()
    {
        // 숨긴것 풀기
        RsUtil.SetActiveChilds(transform, true);

        SlotData slotData = MySlotData;
        if (slotData != null)
        {
            RsUIMode.WindowAmpouleInfo.ShowAmpouleInfo(slotData.AmpouleData, transform, eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
            if (RsUIMode.WindowFarmingProgress.IsShowWindow)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowFarmingProgress);
            }
        }
    }

    /// <summary>
    /// Returns 0 when no SlotData is attached.
    /// </summary>
    public int GetAmpouleId()
    {
        SlotData slotData = MySlotData;
        if (slotData != null)
        {
            return slotData.AmpouleData.ItemId;
        }

        return 0;
    }

    /// <summary>
    /// Writes the label directly without reading the player's stock. Nothing happens when no
    /// SlotData is attached.
    /// </summary>
    public void SetCount(int count)
    {
        SlotData slotData = MySlotData;
        if (slotData != null)
        {
            m_ItemSlotInfo.m_ItemCountLabel.text = count.ToString();
        }
    }

    /// <summary>
    /// 개수가 0이면 false 그외 정상 처리시 true
    /// </summary>
    public bool UpdateSlot()
    {
        // With no SlotData, it also returns true and leaves the label unchanged. A count of 0 or
        // less returns false before the label is touched.
        SlotData slotData = MySlotData;
        if (slotData != null)
        {
            int content = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slotData.AmpouleData.ItemId);
            if (content <= 0)
                return false;

            m_ItemSlotInfo.m_ItemCountLabel.text = content.ToString();
        }

        return true;
    }

    public void UpdateIndicator()
    {
        if (OwnerItem != null)
        {
            SlotData slotData = OwnerItem.GetDrawData<SlotData>();
            if (slotData != null && slotData.IndicatorOption != eRsIndicatorOption.None)
            {
                m_ItemSlotInfo.SpawnIndicator(slotData.IndicatorOption);

                // DespawnByTouch is tested as a flag. The option is reset to None after this
                // spawn, so the next UpdateIndicator call despawns the indicator.
                if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                {
                    slotData.IndicatorOption = eRsIndicatorOption.None;
                }
            }
            else
            {
                m_ItemSlotInfo.DespawnIndicator();
            }
        }
        else
        {
            m_ItemSlotInfo.DespawnIndicator();
        }
    }

    #endregion
}
