/*
 * Shows one buff as a title label and a value label, copying both strings from the owner's
 * ItemSlotData each time the item spawns.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutBuffSlot : RsUILayoutDrawItem
{
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public string BuffTitle;
        public string BuffValue;

        public ItemSlotData(string title, string value)
        {
            this.BuffTitle = title;
            this.BuffValue = value;
        }

        public void Clear()
        {
            this.BuffTitle = string.Empty;
            this.BuffValue = string.Empty;
        }
    }

    public UILabel m_BuffTitle;
    public UILabel m_BuffValue;

    private ItemSlotData MyItemSlotData
    {
        get
        {
            return this.GetDrawData<ItemSlotData>();
        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Reads the data from the owner that is passed in; if no ItemSlotData comes back, both
        // labels keep whatever text they already had.
        ItemSlotData itemSlotData = owner.GetDrawData<ItemSlotData>();
        if (itemSlotData != null)
        {
            RsUtil.SetLabelText(this.m_BuffTitle, itemSlotData.BuffTitle);
            RsUtil.SetLabelText(this.m_BuffValue, itemSlotData.BuffValue);
        }

        return eRsLayoutSpawnResult.None;
    }
}
