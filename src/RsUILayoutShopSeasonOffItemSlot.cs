/*
 * Shows one item in a season-off sale set and lets the player select it for purchase. ItemSlotData
 * computes the discounted price from the item's buy price and a sale-rate percentage. It also
 * keeps the selection state, which OnSpawnedDrawItem copies back to the toggle. Spawning shows the
 * price, the icon sprite and the skin color layers. OnToggleSeasonOffItem flips the stored state
 * and reports the set index with the original and discounted prices to the season-off window.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

public class RsUILayoutShopSeasonOffItemSlot : RsUILayoutDrawItem
{
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        #region Private
        DBC_SeasonShopSetItem m_SeasonShopSetItem;
        DBC_ItemData m_ItemData;
        #endregion

        #region Public
        /// <summary>
        /// Selection state kept on the draw data; OnSpawnedDrawItem copies it to the toggle widget.
        /// </summary>
        public bool IsToggle;
        public int CurrentPrice;

        /// <summary>
        /// SaleRate is a percentage, and integer division drops the fraction of the discount. For
        /// example, BuyPriceValue 250 at SaleRate 15 gives 3750 / 100 = 37, so CurrentPrice is 213.
        /// A null set item leaves both rows null and CurrentPrice at 0.
        /// </summary>
        public ItemSlotData(DBC_SeasonShopSetItem seasonShopSetItem, int SaleRate)
        {
            IsToggle = false;

            if (seasonShopSetItem != null)
            {
                m_SeasonShopSetItem = seasonShopSetItem;
                m_ItemData = DBC_ItemData.GetData(m_SeasonShopSetItem.ItemId);

                int discount = (m_ItemData.BuyPriceValue * SaleRate) / 100;
                CurrentPrice = (int)Mathf.Ceil(m_ItemData.BuyPriceValue - discount); // 할인 가격 계산
            }
        }
        public DBC_SeasonShopSetItem SeasonShopSetItem
        {
            get { return m_SeasonShopSetItem; }
        }
        public DBC_ItemData ItemData
        {
            get { return m_ItemData; }
        }
        #endregion
    }

    public RsObjectHandler m_ObjectHandler;
    public UISprite m_ItemIconSprite;

    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;

    public UILabel m_PriceLabel;
    public UIToggle m_SelectToggle;

    /// <summary>
    /// Price, icon and skin colors are drawn only when both rows exist, and the toggle is restored
    /// whenever the set item exists. The icon goes through the object handler only when the icon
    /// sprite is present, after re-anchoring it, and is clipped by the layout parent's UIRect. Skin
    /// color IDs fall back to 0 when the item has no A or B skin color.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = owner.mDrawData as ItemSlotData;

                if (TempDrawData != null)
                {
                    if (TempDrawData.SeasonShopSetItem != null)
                    {
                        if (TempDrawData.ItemData != null)
                        {
                            RsUtil.SetLabelText(m_PriceLabel, TempDrawData.CurrentPrice.ToString());

                            if (m_ObjectHandler != null)
                            {
                                bool TempResult = false;

                                if (m_ItemIconSprite != null)
                                {
                                    m_ItemIconSprite.UpdateAnchors();

                                    m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                                    RsUtil.SetTk2dSprite(m_ObjectHandler, TempDrawData.ItemData, m_ItemIconSprite, out TempResult);
                                }
                            }

                            if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
                            {
                                int TempSkinColorAId = TempDrawData.ItemData.IsSkinColorA ? TempDrawData.ItemData.SkinColorAId : 0;
                                int TempSkinColorBId = TempDrawData.ItemData.IsSkinColorB ? TempDrawData.ItemData.SkinColorBId : 0;

                                RsUtil.SetIconSkinColorBGLayer(TempDrawData.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, TempSkinColorAId, TempSkinColorBId);
                            }
                        }

                        if (m_SelectToggle != null)
                        {
                            m_SelectToggle.value = TempDrawData.IsToggle;
                        }
                    }
                }
                // Runs for every ItemSlotData, even when it has no set item.
                EventExecuteUpdateInfo();
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    /// <summary>
    /// Flips the stored state instead of reading the widget. The window receives the new state, the
    /// set index, the original buy price and the discounted price.
    /// </summary>
    public void OnToggleSeasonOffItem()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (TempDrawData != null)
                {
                    if (TempDrawData.ItemData != null)
                    {
                        TempDrawData.IsToggle = !TempDrawData.IsToggle;

                        RsUIMode.WindowShopSeasonOffInfo.OnToggleSeasonOffItem(
                            TempDrawData.IsToggle, 
                            TempDrawData.SeasonShopSetItem.SetItemIndex,
                            TempDrawData.ItemData.BuyPriceValue,
                            TempDrawData.CurrentPrice);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only sets the widget; IsToggle on the draw data is left unchanged here.
    /// </summary>
    public void OnToggleSelectAll(bool IsToggle)
    {
        if (m_SelectToggle != null)
        {
            m_SelectToggle.value = IsToggle;
        }
    }
    /// <summary>
    /// Opens the item info window for this item with quantity 1 and shop ID 0.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (TempDrawData.ItemData != null)
                {
                    RsUIMode.WindowItemInfo.SetShowItemInfo(TempDrawData.ItemData.ItemId, ZenteDex.Network.eItemState.None, false, false, 1, default(System.DateTime), 0);
                }
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }
}
