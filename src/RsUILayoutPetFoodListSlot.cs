/*
 * Shows one pet food in a draggable list. Spawning reads an ItemSlotData, sets the indicator, the
 * sprite and the inventory count, and stores the food's item ID. During a drag, the clone hides
 * the listed objects, each move calls back into the data's delegate, and release closes the
 * farming info window. Leaving the clip rect or clicking opens that window for the food.
 * UpdateIndicator reads the data's indicator option, which a DespawnByTouch option clears after
 * one use.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutPetFoodListSlot : RsUILayoutDrawItem
{
	public UISprite m_foodSprite;
    public UILabel m_countLabel;
    public RsUIBaseItemSlotInfo m_ItemSlotInfo;
    /// <summary>
    /// These objects are hidden on the drag clone only.
    /// </summary>
    public List<GameObject> DragDropInvisibleList = new List<GameObject>();

    /// <summary>
    /// Stays 0 when the slot has no food data.
    /// </summary>
    private int m_foodItemId;

    public int FoodItemId
    {
        get
        {
            return m_foodItemId;
        }
    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private _OnSlotDragging OnSlotDragging;

        public delegate void _OnSlotDragging(RsUILayoutDrawItem drawItem, ItemSlotData itemSlotData);

        private DBC_ItemData m_dbcItemData;
       
        /// <summary>
        /// An option of 0 means no indicator: UpdateIndicator despawns the indicator in that case.
        /// </summary>
        public ItemSlotData(DBC_ItemData dbcItemData, _OnSlotDragging onSlotDragging, eRsIndicatorOption option = 0)
        {
            OnSlotDragging = onSlotDragging;
            m_dbcItemData = dbcItemData;
            IndicatorOption = option;
        }

        public eRsIndicatorOption IndicatorOption { get; set; }

		public DBC_ItemData itemData
		{
            get
            {
                return m_dbcItemData;
            }
		}
       
        public void OnDragDropMove(RsUILayoutDrawItem drawItem)
        {
            if (OnSlotDragging != null)
            {
                OnSlotDragging(drawItem, this);
            }
        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem ownerItem)
    {
        base.OnSpawnedDrawItem(ownerItem);

        // Cleared before the type check so that a reused slot does not report the previous food.
        m_foodItemId = 0;

        if (ownerItem.mDrawData != null &&
            ownerItem.mDrawData.GetType() == typeof(ItemSlotData))
        {
            var data = ownerItem.mDrawData as ItemSlotData;
            if (data.itemData != null)
            {
                // Called with whatever option the data holds, including 0.
                m_ItemSlotInfo.SpawnIndicator(data.IndicatorOption);
                
                m_foodItemId = data.itemData.ItemId;
                
                if (m_foodSprite != null)
                {
                    RsUIAtlasManager.Get.SetSpriteInfo(m_foodSprite, data.itemData.AtlasType, data.itemData.IconId);
                }

                // The count comes from the player's inventory at spawn time, not from the draw
                // data.
                int cnt = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(data.itemData.ItemId);
                SetItemCount(cnt);
            }
        }

        return eRsLayoutSpawnResult.None;
    }
    
    public void SetItemCount(int count)
    {
        // The label appears only for counts above 1, so a count of 1 or 0 hides it; the text is
        // updated either way.
        RsUtil.SetActive(m_countLabel, count > 1);
        RsUtil.SetLabelText(m_countLabel, count.ToString());
    }

    public override void OnDragDropEvent(eDragDropEvent evt)
    {
        // Once the dragged item leaves the list's clip rect, every child of the slot is activated
        // and the info follows the drag.
        if (evt == eDragDropEvent.ClipRectOut)
        {
            RsUtil.SetActiveChilds(transform, true);
            ShowInfo(eRsUITooltipOption.Follow);
        }
    }

    public override void OnDragDropClone(GameObject original)
    {
        base.OnDragDropClone(original);

        for (int i = 0; i < DragDropInvisibleList.Count; i++)
        {
            var it = DragDropInvisibleList[i];
            RsUtil.SetActive(it, false);
        }
    }

    public override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        // The data's callback receives this draw item, so a listener can track where the food is
        // being dragged.
        var data = GetDrawData<ItemSlotData>();

        if (data != null)
        {
            data.OnDragDropMove(this);
        }
    }

    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        base.OnDragDropRelease(surface, cloneOnDrag);
		
        // Closes the info window that the drag's ClipRectOut or a click may have opened.
        if (RsUIMode.WindowFarmingInfo.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowFarmingInfo);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        ShowInfo(eRsUITooltipOption.TouchHider);
    }

    public void ShowInfo(eRsUITooltipOption option)
    {
        var data = GetDrawData<ItemSlotData>();

        if (data != null && data.itemData != null)
        {
            // The caller's option is combined with Pivot and RestrictInCamera, and the window is
            // pivoted at its top edge on this slot.
            RsUIMode.WindowFarmingInfo.ShowPetFoodInfo(data.itemData, transform,
                option | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
        }
    }

    public void UpdateIndicator()
    {
        if (OwnerItem != null)
        {
            var data = OwnerItem.GetDrawData<ItemSlotData>();

            if (data != null && data.IndicatorOption != 0)
            {
                m_ItemSlotInfo.SpawnIndicator(data.IndicatorOption);
                
                // A one-shot option: with DespawnByTouch set, the option is reset to 0, so the
                // next call takes the else branch and removes the indicator.
                if ((data.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                {
                    data.IndicatorOption = 0;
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
}
