/*
 * Displays one farming-select slot in a layout list and lets the player drag it. On spawn it reads
 * its SlotData, fills the shared item slot display, and refreshes the count from the user's
 * inventory. When the farm's open condition is not met, it dims the icon and shows the lock image.
 * Dragging is allowed only for unlocked slots with a positive count. Each drag move is forwarded
 * to the callback stored in SlotData, release closes the farming info window, and a ClipRectOut
 * event reopens it anchored to this slot.
 */
using System.Collections.Generic;
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutItemFarmingSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Dereferenced without a null check in OnSpawnedDrawItem, SetCount and UpdateIndicator, so it
    /// has to be assigned on the prefab.
    /// </summary>
    public RsUIBaseItemSlotInfo m_ItemSlotInfo;

    public UISprite m_ImageLock;
    /// <summary>
    /// Half-transparent white applied to the item icon while the slot is locked; IconColor_LockOff
    /// restores the icon when it is not.
    /// </summary>
    public Color IconColor_LockOn = new Color(1f, 1f, 1f, 0.5f);
    public Color IconColor_LockOff = RsColor.white;
    /// <summary>
    /// Objects switched off in OnDragDropClone, so they are hidden on the copy made for dragging.
    /// </summary>
    public List<GameObject> DragDropInvisibleList = new List<GameObject>();

    /// <summary>
    /// Draw data of the owning layout item read as SlotData; every reader below checks it for null.
    /// </summary>
    private SlotData MySlotData {
        get { return GetDrawData<SlotData>(); }
    }

    /// <summary>
    /// Returns 0 both when there is no slot data and when the item id did not resolve to an item
    /// row.
    /// </summary>
    public int ItemId {
        get {
            var slot = MySlotData;
            return slot == null || slot.UseItemData == null ? 0 : slot.UseItemData.ItemId;
        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        var slot = MySlotData;
        if (slot != null)
        {
            m_ItemSlotInfo.SpawnIndicator(slot.IndicatorOption);
            m_ItemSlotInfo.SetItemSlot(slot.UseItemData);
            // The count label is shown even at zero; UpdateCount then writes the inventory count
            // into it and into SlotData.ItemCount, which IsCanDragDrop reads.
            RsUtil.SetActive(m_ItemSlotInfo.m_ItemCountLabel, true);
            UpdateCount();
            RsUtil.SetActive(m_ImageLock, slot.IsLock);
            RsUtil.SetWidgetColor(m_ItemSlotInfo.m_ItemIconSprite, slot.IsLock ? IconColor_LockOn : IconColor_LockOff);
        }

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

    public override bool IsCanDragDrop()
    {
        var slot = MySlotData;
        // For example, an unlocked slot whose inventory count is 0 cannot be dragged, and a locked
        // slot cannot be dragged at any count.
        return slot != null && !slot.IsLock && slot.ItemCount > 0;
    }

    public override void OnDragDropClone(GameObject original)
    {
        base.OnDragDropClone(original);

        for (var i = 0; i < DragDropInvisibleList.Count; ++i)
        {
            var targetObj = DragDropInvisibleList[i];
            RsUtil.SetActive(targetObj, false);
        }
    }

    public override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        var slot = MySlotData;
        if (slot != null)
        {
            // Hands this draw item to the callback given to the SlotData constructor, together
            // with the slot data itself.
            slot.OnDragDropMove(this);
        }
    }

    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag) 
    {
        base.OnDragDropRelease(surface, cloneOnDrag);
        if (RsUIMode.WindowFarmingInfo.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowFarmingInfo);
        }
    }

    public override void OnDragDropEvent(eDragDropEvent evt)
    {
        // Only ClipRectOut is handled here; every other drag event is ignored.
        if (evt == eDragDropEvent.ClipRectOut)
        {
            ShowUseItemInfo();
        }
    }

    public void ShowUseItemInfo()
    {
        // Sets the children of this slot active before the info tooltip opens.
        RsUtil.SetActiveChilds(this.transform, true);

        var slot = MySlotData;
        if (slot != null)
        {
            // The tooltip follows this transform, is pivoted on its top edge and kept inside the
            // camera view.
            RsUIMode.WindowFarmingInfo.ShowFarmingInfo(slot.FarmData, this.transform, eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
        }
    }

    public void SetCount(int count)
    {
        var slot = MySlotData;
        if (slot != null)
        {
            // Keeps SlotData.ItemCount and the label in step, since IsCanDragDrop decides from the
            // stored count.
            slot.ItemCount = count;
            m_ItemSlotInfo.m_ItemCountLabel.text = count.ToString();
        }
    }

    public void UpdateCount()
    {
        var slot = MySlotData;
        if (slot != null)
        {
            // A slot built from an unknown item id has no UseItemData and counts as zero.
            int count = slot.UseItemData == null ? 0 : RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(slot.UseItemData.ItemId);
            SetCount(count);
        }
    }

    public void UpdateIndicator()
    {
        // Reads the draw data through OwnerItem; with no owner, no data or an option of None, the
        // indicator is removed.
        if(OwnerItem != null)
        {
            var myDrawData = OwnerItem.GetDrawData<SlotData>();
            if(myDrawData != null && myDrawData.IndicatorOption != eRsIndicatorOption.None)
            {
                m_ItemSlotInfo.SpawnIndicator(myDrawData.IndicatorOption);
                // A DespawnByTouch flag makes the indicator one-shot: the option is cleared after
                // spawning, so the next UpdateIndicator call despawns it.
                if((myDrawData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                {
                    myDrawData.IndicatorOption = eRsIndicatorOption.None;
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

    /// <summary>
    /// Resolves the farm and item rows from their ids and fixes IsLock at construction, so a later
    /// change to the open condition only shows on a new SlotData.
    /// </summary>
    public class SlotData : RsUILayoutItem.DrawData
    {
        public SlotData(int farmId, int useItemId, _OnFarmingSelectSlotDragging onDragMove, eRsIndicatorOption option = eRsIndicatorOption.None)
        {
            FarmData = DBC_FarmData.GetData(farmId);
            UseItemData = DBC_ItemData.GetData(useItemId);
            OnFarmingSelectSlotDragging = onDragMove;
            IndicatorOption = option;

            // With an unknown farm id, FarmData stays null and IsLock keeps its default of false.
            if(FarmData != null)
            {
                // Locked when the open-condition check fails for the id and value arrays listed on
                // the farm row.
                IsLock = !ContextUtills.IsCheckOpenCondition(FarmData.OpenDataIdArray, FarmData.OpenValueArray);
            }
        }
        public DBC_FarmData FarmData { get; protected set; }
        public DBC_ItemData UseItemData { get; protected set; }
        public bool IsLock { get; protected set; }

        public int ItemCount { get; set; }
        public eRsIndicatorOption IndicatorOption { get; set; }

        public delegate void _OnFarmingSelectSlotDragging(RsUILayoutDrawItem drawItem, SlotData slotData);
        _OnFarmingSelectSlotDragging OnFarmingSelectSlotDragging;

        public void OnDragDropMove(RsUILayoutDrawItem drawItem)
        {
            if(OnFarmingSelectSlotDragging != null)
            {
                OnFarmingSelectSlotDragging(drawItem, this);
            }
        }

        /// <summary>
        /// Drops the drag callback, after which OnDragDropMove does nothing.
        /// </summary>
        public void Clear()
        {
            OnFarmingSelectSlotDragging = null;
        }
    }
}
