/*
 * Fills an inventory slot from a stacked or unique inventory entry by resolving its item data and
 * forwarding it, with a count, to m_ItemSlotInfo; empty entries clear the slot instead.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDOutGameItemSlot))]
public class RsUIInventoryItemSlot : RsUIListViewItem
{
    public bool IsEmpty = false;

    public RsUIBaseItemSlotInfo m_ItemSlotInfo;


    public void SetItemSlot(ZenteDex.GameContext.CDInventoryStackItem item)
    {
        if (item == null) return;

        IsEmpty = item.IsEmpty;
        if (IsEmpty)
        {
            EmptySlot();
            return;
        }

        // Uses the entry's own data and falls back to a table lookup by Item_ID; if both fail the
        // slot keeps its previous display although IsEmpty has already been updated.
        DBC_ItemData data = item.ItemData;
        if (data == null)
        {
            data = DBC_ItemData.GetData(item.Item_ID);
            if(data == null)
            {
                return;
            }
        }

        SetItemSlot(data, item.Item_Count);
    }

    public void SetItemSlot(ZenteDex.GameContext.CDInventoryUniqItem item)
    {

        if (item == null) return;

        IsEmpty = item.IsEmpty;
        if (IsEmpty)
        {
            EmptySlot();
            return;
        }

        DBC_ItemData data = item.ItemData;
        if(data == null)
        {
            data = DBC_ItemData.GetData(item.Item_ID);
            if(data == null)
            {
                return;
            }
        }

        // Unique items always show a count of 1.
        SetItemSlot(data, 1);
    }

    public void SetItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1)
    {
        if (m_ItemSlotInfo != null)
        {
            m_ItemSlotInfo.SetItemSlot(dbcItemData, Item_Count, 0, 0, false, null);
        }
    }

    public void EmptySlot()
    {
        if (m_ItemSlotInfo != null)
        {
            m_ItemSlotInfo.EmptySlot();
        }
    }
}
