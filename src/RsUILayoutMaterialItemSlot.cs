/*
 * Shows one item from a CDItemMaterialSlot as an icon plus base item info, and a click opens the
 * item info window for it. On spawn it clips the icon to the panel of the nearest
 * RsUILayoutScrollView, draws the icon, stores on the slot object whether a skin was applied, and
 * links that object as this view's context. Despawn releases the spawned icon.
 */
using UnityEngine;
using ZenteDex.GameContext;

[ContextLink(typeof(CDItemMaterialSlot))]
public class RsUILayoutMaterialItemSlot : RsUILayoutDrawItem
{
    public RsObjectHandler m_ObjectHandler;
    // 아이템 아이콘 오브젝트 
    public UISprite m_ItemIconSprite;

    public RsUIBaseItemSlotInfo m_BaseItemInfo;

    public RsUILayoutMaterialItemSlot()
    {

    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public CDItemMaterialSlot cdItemMaterialSlot { get; protected set; }

        public ItemSlotData(CDItemMaterialSlot slotData)
        {
            cdItemMaterialSlot = slotData;
        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // The scroll view search runs only while no clipping rect is set, so it happens at most
        // once per handler until the rect is cleared.
        if (m_ObjectHandler != null && m_ObjectHandler.ClippingRectFirst == null)
        {
            RsUILayoutScrollView parent = RsUtil.FindInParents<RsUILayoutScrollView>(gameObject);
            if (parent != null && parent.mPanel != null)
            {
                m_ObjectHandler.ClippingRectFirst = parent.mPanel;
            }
        }

        // The exact type comparison rejects subclasses of ItemSlotData, which a plain as cast
        // would accept.
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = owner.mDrawData as ItemSlotData;

            if (slotData != null)
            {
                bool isSkinApplied = false;
                RsUtil.SetTk2dSprite(m_ObjectHandler, slotData.cdItemMaterialSlot.ItemData, m_ItemIconSprite, out isSkinApplied);
                // Writes the result back onto the shared CDItemMaterialSlot, so code holding that
                // slot can read whether the icon shows a skin.
                slotData.cdItemMaterialSlot.IsShowItemIcon = isSkinApplied;

                if (m_BaseItemInfo != null)
                {
                    // The base info is always set up with a count of 1, whatever the slot holds.
                    m_BaseItemInfo.SetItemSlot(slotData.cdItemMaterialSlot.ItemData, 1);
                }

                    // 참조 걸기
                    SetContext(slotData.cdItemMaterialSlot);
            }
        }

        // Unlike the market slots, this spawn does not call EventExecuteUpdateInfo.
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject();
        }
    }

    /// <summary>
    /// Left empty, so an update after spawn changes nothing in this slot.
    /// </summary>
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    protected override void OnClick()
    {
        if (OwnerItem != null)
        {
            ItemSlotData data = OwnerItem.GetDrawData<ItemSlotData>();
            if (data != null)
            {
                if (data.cdItemMaterialSlot != null)
                {
                    // Opens the info window by ItemID with state IsGetItem, not from the cached
                    // ItemData.
                    RsUIMode.WindowItemInfo.SetShowItemInfo(data.cdItemMaterialSlot.ItemID, ZenteDex.Network.eItemState.IsGetItem);
                }
            }
        }
    }
}
