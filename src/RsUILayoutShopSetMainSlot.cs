/*
 * Draws one shop set banner entry in a layout list: name, tag and sale labels, price, banner image
 * and, when the set has a bonus item, a reward icon with skin color layers. ItemSlotData resolves
 * the bonus item once, at construction, from the set id. OnSpawnedDrawItem combines that with the
 * UserShopSetInfo to fill the slot through SetShopSetMainSlot and the banner info component. A
 * click opens the set buy window for the set's id.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using UnityEngine;

public class RsUILayoutShopSetMainSlot : RsUILayoutDrawItem
{
    public UILabel m_ItemName;
    public UISprite m_SaleIconSprite;
    public UILabel m_SaleValueLabel;
    public UISprite m_TagIconSprite;
    public UILabel m_TagIconNameLabel;
    public UISprite m_PriceTypeIconSprite;
    public UILabel m_PriceValueLabel;
    public UISprite m_SaleLineSprite;
    public UILabel m_SalePriceValueLabel;
    public RsUIChildWidgetAlign m_PriceAlign;
    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_EmptyLoadingSprite;

    public RsUIShopSetBannerInfo m_SetBannerInfo;

    public UIWidget m_RewardWidget;
    public RsObjectHandler m_RewardObjectHandler;
    public UISprite m_RewardItemIconSprite;

    public UISprite m_RewardSkinColorBGLayerA;
    public UISprite m_RewardSkinColorBGLayerB;

    public RsUILayoutShopSetMainSlot()
    {
        
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemData = owner.mDrawData as ItemSlotData;
                if (itemData != null)
                {
                    if (itemData.ShopSetInfo != null)
                    {
                        SetShopSetMainSlot(itemData.ShopSetInfo);

                        if (m_SetBannerInfo != null)
                        {
                            // The banner info gets the same clipping rect as the reward preview:
                            // the UIRect on the parent of the owning layout.
                            m_SetBannerInfo.SettingSetBannerInfo(itemData.ShopSetInfo, owner.mLayout.gameObject.transform.parent.GetComponent<UIRect>());
                        }

                        // The reward widget is shown only when ItemSlotData found a bonus item
                        // row.
                        bool bHaveReward = (itemData.BonusItemData != null);

                        RsUtil.SetActive(m_RewardWidget, bHaveReward);
                        if (bHaveReward)
                        {
                            if (m_RewardObjectHandler != null)
                            {
                                if (m_RewardItemIconSprite != null)
                                {
                                    // The icon's anchors are refreshed before the preview is set
                                    // up against it.
                                    m_RewardItemIconSprite.UpdateAnchors();
                                    m_RewardObjectHandler.ClippingRectFirst = owner.mLayout.gameObject.transform.parent.GetComponent<UIRect>();

                                    bool bNull = false;
                                    RsUtil.SetTk2dSprite(m_RewardObjectHandler, itemData.BonusItemData, m_RewardItemIconSprite, out bNull);
                                }
                            }

                            if (m_RewardSkinColorBGLayerA != null && m_RewardSkinColorBGLayerB != null)
                            {
                                // A skin color id is passed only when its flag is set, and 0
                                // otherwise. For example, IsSkinColorA false gives nSkinColorA 0
                                // whatever SkinColorAId holds.
                                int nSkinColorA = itemData.BonusItemData.IsSkinColorA ? itemData.BonusItemData.SkinColorAId : 0;
                                int nSkinColorB = itemData.BonusItemData.IsSkinColorB ? itemData.BonusItemData.SkinColorBId : 0;

                                RsUtil.SetIconSkinColorBGLayer(itemData.BonusItemData, m_RewardSkinColorBGLayerA, m_RewardSkinColorBGLayerB, nSkinColorA, nSkinColorB);
                            }
                        }
                    }
                }

                // Reached whenever the draw data type matched, even if ShopSetInfo was null.
                EventExecuteUpdateInfo();
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public void SetShopSetMainSlot(UserShopSetInfo ShopSetInfo)
    {
        RsUtil.SetLabelText(m_ItemName,RsRequest.GetName(ShopSetInfo));

        // The set info stores the price type and icon tag as numbers, which are cast to their
        // enums here.
        Ref_PriceType priceType = (Ref_PriceType)ShopSetInfo.buyPriceType;
        int nMoney = ShopSetInfo.buyPriceValue;

        RsUtil.SetShopTagInfo((Ref_IconTagType)ShopSetInfo.iconTag, m_TagIconSprite, m_TagIconNameLabel, 
            ShopSetInfo.saleRate, m_SaleIconSprite, m_SaleValueLabel);

        // The tag, price and sale rate go together with both the normal price label and the sale
        // price label and line sprite.
        RsUtil.SetShopPriceInfo((Ref_IconTagType)ShopSetInfo.iconTag, priceType, nMoney, ShopSetInfo.saleRate,
            m_PriceValueLabel, m_PriceTypeIconSprite, m_PriceAlign, m_SalePriceValueLabel, m_SaleLineSprite);

        if(m_ItemName != null)
        {
            // GetComponentsInChildren includes the label itself, so the label and every widget
            // under it re-anchor after the name changes.
            UIWidget[] widgets = m_ItemName.GetComponentsInChildren<UIWidget>();

            foreach(UIWidget widget in widgets)
            {
                widget.UpdateAnchors();
            }
        }

        String strBannerImg = ShopSetInfo.bannerResName;

        if (m_UrlLoader != null)
        {
            // The banner image is loaded through the URL image loader, with the empty loading
            // sprite passed along and _OnLoadFinish as the callback.
            RsUtil.SetProfileImage(strBannerImg, m_UrlLoader, m_EmptyLoadingSprite, false, true, _OnLoadFinish);
        }
    }

    /// <summary>
    /// Scans all shop set rows in order and returns HasBonusItem of the first row whose ShopSetId
    /// matches, or false when none matches.
    /// </summary>
    private Boolean hasBonusItem(int setId)
    {
        var setInfos = DBC_ShopSetInfo.GetAll();
        for (int i = 0; i < setInfos.Count; i++)
        {
            if (setInfos[i].ShopSetId == setId)
                return setInfos[i].HasBonusItem;
        }
        return false;
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemData = OwnerDrawData as ItemSlotData;

                if (itemData.ShopSetInfo != null)
                {
                    // Opens the set buy window by shop set id; nothing happens when ShopSetInfo is
                    // null.
                    RsUIMode.WindowShopSetBuyInfo.OpenSetBuyInfo(itemData.ShopSetInfo.shopSetId);
                }
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }


    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    public void _OnLoadFinish(Texture2D tex)
    {
        
    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private UserShopSetInfo m_ShopSetInfo = null;
        private DBC_ItemData m_BonusItemData = null;

        /// <summary>
        /// The constructor reads shopSetId immediately, so shopSetInfoVO must not be null.
        /// </summary>
        public ItemSlotData(UserShopSetInfo shopSetInfoVO)
        {
            m_ShopSetInfo = shopSetInfoVO;

            SetBonusItemData(m_ShopSetInfo.shopSetId);
        }

        public UserShopSetInfo ShopSetInfo
        {
            get { return m_ShopSetInfo; }
        }

        public DBC_ItemData BonusItemData
        {
            get { return m_BonusItemData; }
        }

        private void SetBonusItemData(int shopSetId)
        {
            // An id of 0 means no bonus item. Any other id is looked up as an item row, which can
            // still be null and then hides the reward widget.
            int nItemId = RsNetGameData.Get.GetBonusItemIdByShopSetId(shopSetId);

            if (nItemId != 0)
            {
                m_BonusItemData = DBC_ItemData.GetData(nItemId);
            }
            else
            {
                m_BonusItemData = null;
            }
        }
    }
}
