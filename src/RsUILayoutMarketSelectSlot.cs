/*
 * Shows one inventory item in the market's item selection list, and tapping it opens the sale
 * setup window for that item. OnSpawnedDrawItem writes the stack count, draws the icon through
 * m_ObjectHandler clipped to the layout's parent rect, and colours two background layers from the
 * unique item's skin colour ids. OnDespawnedDrawItem releases the spawned icon object so a reused
 * slot does not keep it.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutMarketSelectSlot : RsUILayoutDrawItem
{
    public RsObjectHandler m_ObjectHandler;
    // 아이템 아이콘 오브젝트 Static
    public UISprite m_ItemIconSprite;

    // 아이템의 배경 (출시 되지 않은 기능)
    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;
    // 아이템 수량 (출시 되지 않은 기능)
    public UILabel m_ItemCountLabel;

    /// <summary>
    /// Wraps one inventory item; cdInventoryUniqItem holds the same object when it is a
    /// CDInventoryUniqItem and null otherwise.
    /// </summary>
    public class MarketSelectSlotData : RsUILayoutItem.DrawData
    {
        public CDInventoryItem cdInventoryItem;
        public CDInventoryUniqItem cdInventoryUniqItem;

        public DBC_ItemData ItemData
        {
            get
            {
                if (cdInventoryItem == null)
                    return null;
                return cdInventoryItem.ItemData;
            }
        }

        public MarketSelectSlotData(CDInventoryItem cdInventoryItem)
        {
            this.cdInventoryItem = cdInventoryItem;
            cdInventoryUniqItem = cdInventoryItem as CDInventoryUniqItem;
        }

        /// <summary>
        /// Leaves both item fields null, so ItemData returns null.
        /// </summary>
        public MarketSelectSlotData()
        {

        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Item setting
        if (owner.mDrawData != null)
        {
            MarketSelectSlotData data = owner.mDrawData as MarketSelectSlotData;
            if (data != null)
            {
                RsUtil.SetLabelText(m_ItemCountLabel, data.cdInventoryItem.Item_Count.ToString());

                // 장비 인벤토리 스킨이 앞에 착용한 스킨으로 연출 되는 문제로 인해 예외 처리 추가
                if (m_ObjectHandler != null)
                {
                    bool isSkinApplied = false;

                    if (m_ItemIconSprite != null)
                    {
                        // The anchors are refreshed before the icon is spawned, so the icon is
                        // placed against the sprite's current bounds.
                        m_ItemIconSprite.UpdateAnchors();

                        // The spawned icon is clipped to the UIRect on the layout's parent, so it
                        // is cut off with the rest of the list.
                        m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                        RsUtil.SetTk2dSprite(m_ObjectHandler, data.ItemData, m_ItemIconSprite, out isSkinApplied);
                    }
                }
                // 아이템 배경 색 변경
                if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
                {
                    // Items that are not unique have no skin colours, so both layers get index 0.
                    int skinColorIndexA = data.cdInventoryUniqItem != null ? data.cdInventoryUniqItem.SkinColorIdA : 0;
                    int skinColorIndexB = data.cdInventoryUniqItem != null ? data.cdInventoryUniqItem.SkinColorIdB : 0;

                    RsUtil.SetIconSkinColorBGLayer(data.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, skinColorIndexA, skinColorIndexB);
                }
            }
        }

        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            // Removes the icon spawned in OnSpawnedDrawItem before the slot is reused.
            m_ObjectHandler.DespawnObject();
        }
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            MarketSelectSlotData data = OwnerDrawData as MarketSelectSlotData;
            if (data != null)
            {
                // The whole inventory item is handed to the ready window, not only its item data.
                RsUIMode.WindowMarketReady.ShowMarketReadyWindow(data.cdInventoryItem);
            }
        }
    }
}
