/*
 * Shows one pet buff item in a layout list. Spawning fills the item slot view from SlotData's ID
 * and count, tints the count label when there is an added amount and toggles the new badge. It
 * also stores the item ID so that the info button can show the item's name in a tooltip centred on
 * the slot.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutPetBuffSlot : RsUILayoutDrawItem
{
    public class SlotData : RsUILayoutItem.DrawData
    {
        public int  ItemId;
        public int  ItemCnt;
        public int  ItemAddCnt;
        public bool IsNewBadge;
		
        public SlotData(int itemId, int itemCnt = 1, int itemAddCount = 0, bool isNewBadge = false)
        {
            ItemId 	   = itemId;
            ItemCnt    = itemCnt;
            ItemAddCnt = itemAddCount;
            IsNewBadge = isNewBadge;
        }
    }

    private SlotData MySlotData
    {
        get
        {
            return GetDrawData<SlotData>();
        }
    }

    public RsUIBaseItemSlotInfo m_ItemSlotInfo;
    public GameObject NewBadge;
    public Color AddCountColor;
    private int m_itemId;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        var data = owner.GetDrawData<SlotData>();

        // Reset to -1 first, so a reused slot spawned without data leaves the info button inert,
        // because OnButton_Info needs a positive ID.
        m_itemId = -1;

        if (data != null)
        {
            m_ItemSlotInfo.SetItemSlot(data.ItemId, data.ItemCnt);
            // Any positive ItemAddCnt, such as 3, colours the count label with AddCountColor; zero
            // or a negative value leaves it white.
            RsUtil.SetLabelColor(m_ItemSlotInfo.m_ItemCountLabel, data.ItemAddCnt > 0 ? AddCountColor : Color.white);
            NewBadge.SetActive(data.IsNewBadge);
            m_itemId = data.ItemId;
        }

        return eRsLayoutSpawnResult.None;
    }

    public void OnButton_Info()
    {
        if( m_itemId > 0)
        {
            var itemdata = DBC_ItemData.GetData(m_itemId); 
            if( itemdata != null && m_ItemSlotInfo != null)
            {
                RsUIMode.WindowTooltipString.ShowTooltip(
                    itemdata.Name,
                    Vector3.zero,
                    m_ItemSlotInfo.transform,
                    UIWidget.Pivot.Center);
            }
        }
    }
}
