/*
 * Fills an item info panel from one item data row: the slot icon through RsUIBaseItemSlotInfo, the
 * name label, the formatted description label, and a size label. Any unassigned label or widget is
 * skipped.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsUIBaseItemInfo : MonoBehaviour
{
    public RsUIBaseItemSlotInfo m_ItemSlot;

    public UILabel m_ItemNameLabel;
    public UILabel m_ItemDescLabel;

    public UIWidget m_SizeInfoWidget;
    public UILabel m_SizeLabel;

    public void SetBaseItemInfo(DBC_ItemData dbcItemData, int Item_Count = 1)
    {
        if (dbcItemData == null)
            return;

        // A null item returns before this point, so the slot keeps its previous contents.
        SetItemSlot(dbcItemData, Item_Count);

        if (m_ItemNameLabel != null)
        {
            m_ItemNameLabel.text = dbcItemData.Name;
        }

        if (m_ItemDescLabel != null)
        {
            m_ItemDescLabel.text = RsString.GetWithFormat(dbcItemData.Desc);
        }

        if (m_SizeInfoWidget != null)
        {
            // Example: PlaceWidth 2 and PlaceHeight 3 show the widget with "2X3"; a zero in either
            // dimension hides the widget.
            if (0 < dbcItemData.PlaceWidth && 0 < dbcItemData.PlaceHeight)
            {
                RsUtil.SetActive(m_SizeInfoWidget, true);
                if (m_SizeLabel != null)
                {
                    m_SizeLabel.text = string.Format("{0}X{1}", dbcItemData.PlaceWidth, dbcItemData.PlaceHeight);
                }
            }
            else
            {
                RsUtil.SetActive(m_SizeInfoWidget, false);
            }
        }
    }

    public void SetItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1)
    {
        if (m_ItemSlot != null)
        {
            m_ItemSlot.SetItemSlot(dbcItemData, Item_Count);
        }
    }
}
