/*
 * Draws one reward of an exchange as an item icon with an amount, and shows the item's name in a
 * tooltip when tapped. Spawning unwraps the CDExchangeReward from ItemSlotData and passes it to
 * UpdateSlotInfo. UpdateSlotInfo keeps it in m_data for the click handler, and despawning clears
 * it.
 */
using UnityEngine;
using ZenteDex.GameData;

// 교환기 시스템 - 슬롯
public class RsUILayoutExchangeRewardSlot : RsUILayoutDrawItem
{
    public RsUIItemIcon m_item;		        // 아이템 슬롯
    public RsUIItemAmount m_amount;			// 아이템 양

    private ZenteDex.GameContext.CDExchangeReward m_data;

    override public eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Draw data that is missing or of another type skips UpdateSlotInfo, so m_data keeps its
        // earlier value.
        if (owner.mDrawData != null)
        {
            ItemSlotData _data = owner.mDrawData as ItemSlotData;
            if (_data != null)
                UpdateSlotInfo(_data.m_RewardData);
        }
       
        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    // 슬롯 정보를 갱신
    public void UpdateSlotInfo( ZenteDex.GameContext.CDExchangeReward data )
    {
        // m_data is stored before the null check. Passing null therefore clears it, which makes
        // OnButton_Click do nothing, while the icon and amount keep their last drawing.
        m_data = data;
        if (data == null)
            return;

        if (null != m_item)
        {
            m_item.SetItem(m_data.ItemId, Ref_IconDataType.ITEM, null );
        }

        if( null != m_amount )
        {
            m_amount.SetAmount(m_data.ItemId, m_data.RewardValue);
        }
    }

    override public void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        m_data = null;
    }

    // 아이템 아이콘 클릭
    public void OnButton_Click()
    {
        if( m_data == null )
        {
            return;
        }

        DBC_ItemData itemData = DBC_ItemData.GetData(m_data.ItemId);
        // No tooltip appears when the item table has no row for the id or the icon has no Icon
        // object.
        if( itemData != null && null != m_item.Icon )
        {
            // The tooltip is anchored to the icon's transform with a zero offset.
            RsUIMode.WindowTooltipString.ShowTooltip(itemData.Name, Vector3.zero, m_item.Icon.transform);
        }
    }

    //------------- 뼈대 데이터 ----------
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public ZenteDex.GameContext.CDExchangeReward m_RewardData;

        public ItemSlotData(ZenteDex.GameContext.CDExchangeReward data )
        {
            m_RewardData = data;
        }
    }
}
