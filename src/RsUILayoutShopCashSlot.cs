/*
 * Shows one cash-shop entry and starts its purchase. ItemSlotData wraps either a shop-goods row or
 * a cash-goods row and resolves the matching item row. OnSpawnedDrawItem hands that data to the
 * shared slot widget, using an in-app-purchase display for cash goods. A click either starts a
 * store purchase for real-cash items or checks that the player can pay the discounted price and
 * asks for confirmation, after which Res_GoodsBuy sends the buy request with the shop ID.
 * UpdateIndicator shows or hides the slot's indicator from the option stored on the draw data.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUILayoutShopCashSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Draw data for one cash-shop slot; each constructor sets only its own goods field, and
    /// m_isCashGoods records which one ran.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        #region Private

        ZenteDex.GameData.DBC_ShopGoods m_ShopGoodsData;
        ZenteDex.GameData.DBC_CashGoodsInfo m_CashGoodsInfo;

        DBC_ItemData m_ItemData;
        eRsIndicatorOption m_IndicatorOption;
        bool m_isCashGoods;
        #endregion
        #region Public
        /// <summary>
        /// Used for goods bought with in-game currency; m_CashGoodsInfo stays null.
        /// </summary>
        public ItemSlotData(ZenteDex.GameData.DBC_ShopGoods ShopGoodsData)
        {
            m_ShopGoodsData = ShopGoodsData;
            m_isCashGoods = false;

            SetItemData(m_ShopGoodsData.ItemId);
        }
        /// <summary>
        /// Used for in-app-purchase goods; m_ShopGoodsData stays null for these.
        /// </summary>
        public ItemSlotData(ZenteDex.GameData.DBC_CashGoodsInfo CashGoodsInfo)
        {
            m_isCashGoods = true;
            m_CashGoodsInfo = CashGoodsInfo;

            SetItemData(m_CashGoodsInfo.ItemId);
        }

        /// <summary>
        /// Looks up the item row by ID. When none exists, m_ItemData keeps its previous value,
        /// which is null right after construction, and OnDrawItemClick returns early on that null.
        /// </summary>
        private void SetItemData(int itemid)
        {
            DBC_ItemData TempItemInfo = DBC_ItemData.GetData(itemid);

            if (TempItemInfo == null)
            {
                return;
            }

            m_ItemData = TempItemInfo;
        }
        public bool isCashGoods
        {
            get { return m_isCashGoods; }
        }
        public ZenteDex.GameData.DBC_ShopGoods ShopGoodsData
        {
            get { return m_ShopGoodsData; }
        }
        public DBC_ItemData ItemData
        {
            get { return m_ItemData; }
        }
        /// <summary>
        /// Set from outside; UpdateIndicator reads it and resets it to None once an option carrying
        /// DespawnByTouch has been shown.
        /// </summary>
        public eRsIndicatorOption IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }
        #endregion
    }

    #region Inspector
    /// <summary>
    /// Shared slot widget that receives the goods data and hosts the indicator.
    /// </summary>
    public RsUIShopSlotInfo m_ShopSlotInfo;

    public UILabel m_NameLabel;
    public UILabel m_DescLabel;
    public UISprite m_IconSprite;
    #endregion

    bool isShowIndicator = false;
    #region Draw Item
    /// <summary>
    /// Fills the slot when the layout spawns it. The exact type check means a subclass of
    /// ItemSlotData would not be drawn. Cash goods are shown by item row with a quantity of 1 and
    /// the in-app-purchase buy method, while other goods pass the whole shop-goods row.
    /// EventExecuteUpdateInfo runs even when no data matched.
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
                    if (null != m_ShopSlotInfo)
                    {
                        if (TempDrawData.isCashGoods)
                        {
                            m_ShopSlotInfo.SetShopSlot(TempDrawData.ItemData, 1, false, Type_BuyMethodType.BUYIAP);
                        }
                        else
                        {
                            m_ShopSlotInfo.SetShopSlot(TempDrawData.ShopGoodsData);
                        }
                    }
                }
            }
        }
        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }
    /// <summary>
    /// Clears the indicator so it does not remain after the slot is despawned.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ShopSlotInfo != null)
        {
            isShowIndicator = false;
            m_ShopSlotInfo.DespawnIndicator();
        }
    }

    public override void OnUpdateDrawItem(RsUILayoutItem owner)
    {
        base.OnUpdateDrawItem(owner);
    }
    #endregion
    #region Callback Function
    /// <summary>
    /// Handles a tap by spawning the indicator and then branching on the item's price type. The
    /// price-type row must exist for either branch, although only the currency branch uses its
    /// name.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (TempDrawData != null)
                {
                    if (TempDrawData.ItemData == null)
                    {
                        return;
                    }

                    DBC_PriceType TempData = DBC_PriceType.GetData((int)TempDrawData.ItemData.BuyPriceType);

                    if (TempData == null) return;

                    if (m_ShopSlotInfo != null)
                    {
                        m_ShopSlotInfo.SpawnIndicator(TempDrawData.IndicatorOption, null);
                        isShowIndicator = true;
                    }


                    // Real-cash items go to the billing manager, which is given the purchase type
                    // first and then the item ID.
                    if (TempDrawData.ItemData.BuyPriceType == Ref_PriceType.REALCASH)
                    {
                        // IAP 상품 결제
                        RsBillingMgr.Get.SetPurchaseType(eBillingPurhcaseType.Cash, 0, string.Empty, string.Empty);
                        RsBillingMgr.Get.PurchaseProduct(TempDrawData.ItemData.ItemId);
                    }
                    else
                    {
                        // Currency purchase: the item's discount is applied by
                        // RsUtil.GetPriceValue, and PaymentPrice checks the single price
                        // FinalPriceValue. The confirmation box shows FinalPriceValue times the
                        // goods' ItemValue, so a price of 100 with ItemValue 3 shows 300.
                        Ref_PriceType PriceType = TempDrawData.ItemData.BuyPriceType;

                        int PriceValue = TempDrawData.ItemData.BuyPriceValue;
                        int DisCountValue = CDShop.Get.GetDisCountByItemId(TempDrawData.ItemData.ItemId);
                        int FinalPriceValue = RsUtil.GetPriceValue(PriceValue, DisCountValue);

                        if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(PriceType, FinalPriceValue))
                        {
                            RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_GoodsBuy, FinalPriceValue * TempDrawData.ShopGoodsData.ItemValue, TempData.Name);
                        }
                        else
                        {
                            RsUtil.ShowNotEnoughValueMsgBox(PriceType);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// A non-None option spawns the indicator, and an option containing the DespawnByTouch flag is
    /// reset to None so the next call despawns it. A missing owner or missing draw data also
    /// despawns it.
    /// </summary>
    public void UpdateIndicator()
    {
        if (OwnerItem != null)
        {
            ItemSlotData drawItemSlot = OwnerItem.GetDrawData<ItemSlotData>();

            if (drawItemSlot != null)
            {
                if (drawItemSlot.IndicatorOption != eRsIndicatorOption.None)
                {
                    m_ShopSlotInfo.SpawnIndicator(drawItemSlot.IndicatorOption, null);
                    isShowIndicator = true;

                    if ((drawItemSlot.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                    {
                        drawItemSlot.IndicatorOption = eRsIndicatorOption.None;
                    }
                }
                else
                {
                    isShowIndicator = false;
                    m_ShopSlotInfo.DespawnIndicator();
                }
            }
            else
            {
                isShowIndicator = false;
                m_ShopSlotInfo.DespawnIndicator();
            }
        }
        else
        {
            isShowIndicator = false;
            m_ShopSlotInfo.DespawnIndicator();
        }
    }

    /// <summary>
    /// Confirmation callback for the box opened in OnDrawItemClick. Any result other than OK does
    /// nothing; otherwise a buy request carrying the shop ID is queued on RsTask.
    /// </summary>
    private void Res_GoodsBuy(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.OK) return;

        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData TempDrawData = OwnerDrawData as ItemSlotData;

                if (TempDrawData != null)
                {
                    RsTask.Get.Request(RsRequest._Item_Buying_ShopCash(TempDrawData.ShopGoodsData.ShopID));
                }
            }
        }
    }
    #endregion
}
