/*
 * Draws one opened-content entry in a layout list. When the layout spawns this item with an
 * ItemSlotData, the icon is set from the content's ID and type and clipped by the rect on the
 * layout's parent. Despawning releases the icon's spawned object. The name button shows the
 * content's name in a tooltip anchored to a set transform, taken from the zone, farm or item table
 * according to the content type.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUILayoutOpenContentsSlot : RsUILayoutDrawItem
{
    public RsUIItemIcon OpenContentsIcon;
    public GameObject m_ToolTipStringTrans;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        var layout = owner.mLayout;

        // The exact type match turns away subclasses of ItemSlotData as well as other draw data,
        // so the icon is left as it was.
        if (owner.mDrawData != null &&
            owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            var data = owner.mDrawData as ItemSlotData;

            if (data != null &&
                OpenContentsIcon != null)
            {
                // The UIRect on the layout's parent is passed to the icon as its clipping area.
                OpenContentsIcon.SetItem(data.contentInfo.ID, data.contentInfo.Type, layout.transform.parent.GetComponent<UIRect>());
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (OpenContentsIcon != null && OpenContentsIcon.ObjectHandler != null)
        {
            OpenContentsIcon.ObjectHandler.DespawnObject();
        }
    }

    public void OnButton_ShowItemNamePopup()
    {
        // Without a tooltip anchor the button does nothing.
        if (null == m_ToolTipStringTrans)
        {
            return;
        }

        if (OwnerDrawData != null &&
            OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            var data = OwnerDrawData as ItemSlotData;

            if (data != null && data.contentInfo != null)
            {
                var name = GetItemName(data.contentInfo.ID, data.contentInfo.Type);
                RsUIMode.WindowTooltipString.ShowTooltip(name, Vector3.zero, m_ToolTipStringTrans.transform);
            }
        }
    }

    string GetItemName(int ID, Ref_OpenContentType Type)
    {
        // ZONEOPEN reads the zone list and FARM reads the farm table. Every other type, not only
        // items, falls through to the item table with the same ID.
        switch (Type)
        {
            case Ref_OpenContentType.ZONEOPEN:
                var zoneData = DBC_ZoneList.GetData(ID);

                return zoneData.Name;

            case Ref_OpenContentType.FARM:
                var farmData = DBC_FarmData.GetData(ID);

                return farmData.Name;

            default:
                var itemData = DBC_ItemData.GetData(ID);

                return itemData.Name;
        }
    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public ContentInfo contentInfo;

        public ItemSlotData(ContentInfo contentInfo)
        {
            this.contentInfo = contentInfo;

        }
    }
}
