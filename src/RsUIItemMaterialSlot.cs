/*
 * Material slot whose two click handlers open the item info window for the slot's context item,
 * differing only in the state passed: IsGetItem or None. Clicks on an empty slot or one with no
 * context do nothing.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDItemMaterialSlot))]
public class RsUIItemMaterialSlot : RsUIListViewItem
{
    public RsObjectHandler m_ObjectHandler;
    public UISprite m_ItemIconSprite;
    public RsUIBaseItemSlotInfo m_BaseItemInfo;

    public void OnClick_ItemMaterialSlot()
    {
        var context = this.GetContext<CDItemMaterialSlot>();
        if (context != null && context.IsEmptyMaterialSlot == false)
        {
            RsUIMode.WindowItemInfo.SetShowItemInfo(context.ItemID, eItemState.IsGetItem);
        }
    }

    public void OnClick_ShowItemInfo()
    {
        var context = this.GetContext<CDItemMaterialSlot>();
        if (context != null && context.IsEmptyMaterialSlot == false)
        {
            RsUIMode.WindowItemInfo.SetShowItemInfo(context.ItemID, eItemState.None);
        }
    }
}
