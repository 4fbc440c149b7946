/*
 * Draws one item of a shop set as a slot, with a count badge and, for some placeable items, a
 * spawned preview object, and runs the buy flow from that slot. OnSpawnedDrawItem fills the shared
 * RsUIShopSlotInfo from ItemSlotData. Its open and buyable state then steers both click handlers:
 * a click shows buy conditions, item info or open conditions. OnButton_ItemBuying checks that
 * state and the set buy window, prices the item with its discount and asks for confirmation.
 * Res_ItemBuying, the message box callback, checks the set window again before sending the buy
 * request.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUILayoutShopSetBonusSlot : RsUILayoutDrawItem
{
    public RsUIShopSlotInfo m_ShopSlotInfo;

    public RsObjectHandler m_ObjectHandler;

    public UILabel Widget_Badge_amount_info;


    public RsUILayoutShopSetBonusSlot()
    {
        
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // The badge is hidden first, so no badge shows when the draw data is null, is another
        // type, or m_ShopSlotInfo is missing.
        RsUtil.SetActive(Widget_Badge_amount_info, false);
        if (owner.mDrawData != null)
        {
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemData = owner.mDrawData as ItemSlotData;

                if (m_ShopSlotInfo != null)
                {
                    // This is the count of this item in the set. For example, an itemValue of 3
                    // shows the badge as "x3", while 1 or less leaves it hidden.
                    int nCnt = itemData.ShopSetItem.itemValue;

                    // The click handlers later read IsOpen, IsPossileBuying, ItemValue and
                    // BuyMethodType from this same slot info.
                    m_ShopSlotInfo.SetShopSlot(itemData.ItemData, nCnt, false, Type_BuyMethodType.BUYINVENADD);

                    RsUtil.SetActive(Widget_Badge_amount_info, false);

                    if(nCnt > 1)
                    {
                        RsUtil.SetActive(Widget_Badge_amount_info, true);
                        RsUtil.SetLabelText(Widget_Badge_amount_info, string.Format("x{0}", nCnt));
                    }

                }

                if (m_ObjectHandler != null)
                {
                    // Only PLACEITEM items whose place type is DEKOTEXTURE or PRODUCETYPE get a
                    // spawned preview object. Every other item, including a null ItemData,
                    // despawns whatever the handler holds.
                    if (itemData.ItemData != null && itemData.ItemData.ItemType == Ref_ItemType.PLACEITEM &&
                        (itemData.ItemData.PlaceType == Type_ItemPlaceType.DEKOTEXTURE ||
                        itemData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
                    {
                        RsUISortingOrderSetting sortingOrderSetting = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();

                        if (sortingOrderSetting != null)
                        {
                            // Ties the handler's sorting setting to the slot's item background
                            // sprite.
                            sortingOrderSetting.m_Widget = m_ShopSlotInfo.m_ItemBGSprite;
                        }

                        // Clipping uses the UIRect found on the parent of the owning layout's game
                        // object.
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

                // There are three cases, by slot state. Open but not buyable shows a buy-condition
                // tooltip at this slot's position. Open and buyable shows item info. Not open
                // shows the open-condition tooltip.
                if (m_ShopSlotInfo.IsOpen && !m_ShopSlotInfo.IsPossileBuying)
                {
                    // The owned count, the set's buy count, the level-based limit and the item's
                    // DecoPoint are gathered as inputs to the buy-condition check.
                    int nCurCnt = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_ShopSlotInfo.ItemData.ItemId, false, false, false);
                    int nBuyCnt = m_ShopSlotInfo.ItemValue;
                    int nCanBuyCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(m_ShopSlotInfo.ItemData.LimitCntLevelArray, m_ShopSlotInfo.ItemData.LimitCntArray);
                    int nCanBuyCountDeco = m_ShopSlotInfo.ItemData.DecoPoint;

                    CDUIOpenConditionRoot buyConditionRoot = new CDUIOpenConditionRoot();
                    // buyConditionRoot is passed to the check and then handed to the tooltip
                    // window. The check's return value is not used.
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
                // A slot that is not open and buyable, or a set buy window that reports no
                // available goods, ends the click with no message.
                if (!m_ShopSlotInfo.IsOpen || !m_ShopSlotInfo.IsPossileBuying)
                    return;

                if (!RsUIMode.WindowShopSetBuyInfo.IsAvailableSetGoods())
                    return;

                ItemSlotData itemData = OwnerDrawData as ItemSlotData;

                
                
                if (itemData.ShopSetItem != null)
                {
                    // The item row is looked up again from the set item's id. A missing item row
                    // or price type row ends the purchase silently.
                    DBC_ItemData item = DBC_ItemData.GetData(itemData.ShopSetItem.itemId);

                    if (item == null)
                        return;

                    DBC_PriceType price = DBC_PriceType.GetData((int)item.BuyPriceType);
                    if (price == null)
                        return;                    

                    Ref_PriceType priceType = item.BuyPriceType;
                    int nOrgMoney = item.BuyPriceValue;

                    int nSale = CDShop.Get.GetDisCountByItemId(item.ItemId);
                    // nPropMoney is the unit value GetPriceValue derives from the base price and
                    // this item's discount.
                    int nPropMoney = RsUtil.GetPriceValue(nOrgMoney, nSale);

                    // The amount checked and shown is the unit price times itemValue; for example,
                    // 100 with itemValue 3 gives 300. When PaymentPrice returns true, a
                    // confirmation box opens with Res_ItemBuying as its callback. Otherwise the
                    // not-enough message for the price type is shown.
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
    /// Callback of the confirmation box; any result other than OK ends here.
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
                    // Set availability is checked again at confirmation time, not only when the
                    // box was opened.
                    if (!RsUIMode.WindowShopSetBuyInfo.IsAvailableSetGoods())
                        return;

                    // The request uses the NormalShop_Inven place type, 0 as the second argument,
                    // and the set item's id, count and shop set id.
                    RsTask.Get.Request(RsRequest._Item_Buying(Goods_BuyPlaceType.NormalShop_Inven, 0, itemData.ShopSetItem.itemId, itemData.ShopSetItem.itemValue, itemData.ShopSetItem.shopSetId));
                }
            }
        }
    }

    /// <summary>
    /// Draw data for one set item. The constructor stores the set item and then looks up its set
    /// info and item data, in that order. If the set info is not found it returns early, so
    /// ItemData stays null as well.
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
