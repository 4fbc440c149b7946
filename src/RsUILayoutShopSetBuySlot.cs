/*
 * Shows one item of a shop set with a buy button, a preview object for some placeable items, and
 * runs the purchase from that slot. OnSpawnedDrawItem loads the shared RsUIShopSlotInfo from
 * ItemSlotData and enables the buy button by that slot info's state. Clicks on the slot show buy
 * conditions, item info or open conditions, driven by the same state. The buy button path checks
 * the state and set availability, computes the total with the item's discount and asks for
 * confirmation. Res_ItemBuying sends the request after a second availability check.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUILayoutShopSetBuySlot : RsUILayoutDrawItem
{
    public RsUIShopSlotInfo m_ShopSlotInfo;
    public RsObjectHandler m_ObjectHandler;
    public RsUIButton m_BuyButton;

    public RsUILayoutShopSetBuySlot()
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

                if (m_ShopSlotInfo != null)
                {
                    // The set item's itemValue is passed as the slot count, with false and
                    // BUYINVENADD as the remaining arguments. No count badge is drawn here.
                    m_ShopSlotInfo.SetShopSlot(itemData.ItemData, itemData.ShopSetItem.itemValue, false, Type_BuyMethodType.BUYINVENADD);

                    // The button is enabled only when both IsOpen and IsPossileBuying hold.
                    // OnButton_ItemBuying checks the same condition before buying.
                    RsUtil.SetEnable(m_BuyButton, m_ShopSlotInfo.IsOpen && m_ShopSlotInfo.IsPossileBuying);
                }

                if (m_ObjectHandler != null)
                {
                    // A preview object is spawned only for PLACEITEM items of DEKOTEXTURE or
                    // PRODUCETYPE place type. Any other item, or a null ItemData, despawns the
                    // handler's current object.
                    if (itemData.ItemData != null && itemData.ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                        (itemData.ItemData.PlaceType == Type_ItemPlaceType.DEKOTEXTURE ||
                        itemData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
                    {
                        RsUISortingOrderSetting sortingOrderSetting = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();

                        if (sortingOrderSetting != null)
                        {
                            sortingOrderSetting.m_Widget = m_ShopSlotInfo.m_ItemBGSprite;
                        }

                        // The preview is clipped by the UIRect on the parent of the owning
                        // layout's game object.
                        m_ObjectHandler.ClippingRectFirst = owner.mLayout.gameObject.transform.parent.GetComponent<UIRect>();

                        m_ObjectHandler.SpawnFieldObjectInUI(itemData.ItemData.ItemId);
                    }
                    else
                    {
                        m_ObjectHandler.DespawnObject();
                    }
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemData = OwnerDrawData as ItemSlotData;

                // Open but not buyable shows the buy-condition tooltip at this slot's position.
                // Open and buyable shows item info. Not open shows the open-condition tooltip.
                if (m_ShopSlotInfo.IsOpen && !m_ShopSlotInfo.IsPossileBuying)
                {
                    // Current owned count, the set's buy count, the level-based limit and
                    // DecoPoint are the inputs to the buy-condition check.
                    int nCurCnt = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_ShopSlotInfo.ItemData.ItemId, false, false, false);
                    int nBuyCnt = m_ShopSlotInfo.ItemValue;
                    int nCanBuyCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(m_ShopSlotInfo.ItemData.LimitCntLevelArray, m_ShopSlotInfo.ItemData.LimitCntArray);
                    int nCanBuyCountDeco = m_ShopSlotInfo.ItemData.DecoPoint;

                    CDUIOpenConditionRoot buyConditionRoot = new CDUIOpenConditionRoot();
                    // The check fills buyConditionRoot, which the tooltip window then displays.
                    ContextUtills.IsCheckBuyCondition(m_ShopSlotInfo.ItemData, nCurCnt, nBuyCnt, nCanBuyCount, nCanBuyCountDeco, m_ShopSlotInfo.BuyMethodType, buyConditionRoot);
                    RsUIMode.WindowOpenCondition.SetOpenCondition(gameObject.transform.position, buyConditionRoot, Ref_OpenTooltipType.BUYCONDITION);
                }
                else if (m_ShopSlotInfo.IsOpen && m_ShopSlotInfo.IsPossileBuying)
                {
                    RsUIMode.WindowItemInfo.SetShowItemInfo(itemData.ItemData.ItemId);
                }
                else if (!m_ShopSlotInfo.IsOpen)
                {
                    CDUIOpenConditionRoot openConditionRoot = new CDUIOpenConditionRoot();
                    ContextUtills.IsCheckOpenCondition(m_ShopSlotInfo.OpenDataIdArray, m_ShopSlotInfo.OpenValueArray, openConditionRoot);
                    RsUIMode.WindowOpenCondition.SetOpenCondition(gameObject.transform.position, openConditionRoot, Ref_OpenTooltipType.OPENCONDITION);
                }
            }
        }
    }

    public void OnButton_ItemBuying()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                // Leaves quietly unless the slot is open and buyable and the set buy window
                // reports available goods.
                if (!m_ShopSlotInfo.IsOpen || !m_ShopSlotInfo.IsPossileBuying)
                    return;

                if (!RsUIMode.WindowShopSetBuyInfo.IsAvailableSetGoods())
                    return;

                ItemSlotData itemData = OwnerDrawData as ItemSlotData;



                if (itemData.ShopSetItem != null)
                {
                    // The item and its price type row are read fresh by id; a missing row stops
                    // the purchase with no message.
                    DBC_ItemData item = DBC_ItemData.GetData(itemData.ShopSetItem.itemId);

                    if (item == null)
                        return;

                    DBC_PriceType price = DBC_PriceType.GetData((int)item.BuyPriceType);
                    if (price == null)
                        return;

                    Ref_PriceType priceType = item.BuyPriceType;
                    int nOrgMoney = item.BuyPriceValue;

                    int nSale = CDShop.Get.GetDisCountByItemId(item.ItemId);
                    // nPropMoney is the discounted unit value from GetPriceValue. The total is
                    // that value times itemValue; for example, 250 with itemValue 2 gives 500.
                    int nPropMoney = RsUtil.GetPriceValue(nOrgMoney, nSale);

                    // A true result from PaymentPrice for that total leads to the confirmation
                    // box. A false result leads to the not-enough message for the price type.
                    if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, nPropMoney * itemData.ShopSetItem.itemValue))
                    {

                        RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_ItemBuying, nPropMoney * itemData.ShopSetItem.itemValue, price.Name);

                    }
                    else
                    {
                        RsUtil.ShowNotEnoughValueMsgBox(priceType);
                    }
                }                
            }
        }

    }

    /// <summary>
    /// Runs when the confirmation box closes; only an OK result continues to the request.
    /// </summary>
    private void Res_ItemBuying(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.OK)
            return;

        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemData = OwnerDrawData as ItemSlotData;
                if (itemData.ShopSetItem != null)
                {
                    // Availability is checked again here, at confirmation time.
                    if (!RsUIMode.WindowShopSetBuyInfo.IsAvailableSetGoods())
                        return;

                    // Sends the item id, count and shop set id with the NormalShop_Inven place
                    // type and 0 as the second argument.
                    RsTask.Get.Request(RsRequest._Item_Buying(Goods_BuyPlaceType.NormalShop_Inven, 0, itemData.ShopSetItem.itemId, itemData.ShopSetItem.itemValue, itemData.ShopSetItem.shopSetId));
                }
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    /// <summary>
    /// This slot changes its display only in OnSpawnedDrawItem, since this update handler does
    /// nothing.
    /// </summary>
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    /// <summary>
    /// Draw data for one set item. If the set info lookup fails, the constructor returns before
    /// loading item data, so ItemData is null in that case too.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private UserShopSetItem m_ShopSetItem = null;
        private UserShopSetInfo m_ShopSetInfo = null;
        private DBC_ItemData    m_ItemData = null;

        public ItemSlotData(UserShopSetItem shopSetItem)
        {
            m_ShopSetItem = shopSetItem;

            m_ShopSetInfo = CDShop.Get.GetSetInfoByShopSetId(shopSetItem.shopSetId);
            if (m_ShopSetInfo == null)
                return;

            m_ItemData = DBC_ItemData.GetData(shopSetItem.itemId);

            if (m_ItemData == null)
                return;
        }

        public UserShopSetItem ShopSetItem
        {
            get { return m_ShopSetItem; }
        }

        public UserShopSetInfo ShopSetInfo
        {
            get { return m_ShopSetInfo; }
        }

        public DBC_ItemData ItemData
        {
            get { return m_ItemData; }
        }
    }
}
