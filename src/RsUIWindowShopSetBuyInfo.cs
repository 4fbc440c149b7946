/*
 * Shows a window describing one purchasable shop set and handles buying it. OpenSetBuyInfo looks
 * up the set and fills the tag, sale and price widgets. It then hands the set to the CDShopSetBuy
 * context and builds a vertical scroll list, with bonus items placed before regular items. The buy
 * button computes the discounted price, checks whether the player can pay and asks for
 * confirmation; only that confirmation sends the purchase request. Both the click and the
 * confirmation re-check that the set has not expired. The cached ShopSetInfo is read by the later
 * calls, so OpenSetBuyInfo must run first.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using UnityEngine;

[ContextLink(typeof(CDShopSetBuy))]
public class RsUIWindowShopSetBuyInfo : RsUIWindow
{
    public RsUILayoutScrollView ShopSetItemLayout = null;
    public RsUIUrlImageLoader   m_UrlLoader = null;
    public UISprite             m_SaleIconSprite = null;
    public UILabel              m_SaleValueLabel = null;
    public UISprite             m_TagIconSprite = null;
    public UILabel              m_TagIconNameLabel = null;
    public UISprite             m_PriceTypeIconSprite = null;
    public UILabel              m_PriceValueLabel = null;
    public UISprite             m_SaleLineSprite = null;
    public UILabel              m_SalePriceValueLabel = null;
    public RsUIChildWidgetAlign m_PriceAlign = null;
    public UIButton             m_BuyAllButton = null;

    /// <summary>
    /// Slot items attached to the scroll view; InitLayoutScroll appends to this list and does not
    /// clear it, so entries are dropped only in OnHideAfter.
    /// </summary>
    List<RsUILayoutItem> LayoutItemDatas = new List<RsUILayoutItem>();
    /// <summary>
    /// Set chosen by the last successful OpenSetBuyInfo; it stays null until then, and the buy,
    /// preview and availability paths return early while it is null.
    /// </summary>
    ZenteDex.Network.UserShopSetInfo ShopSetInfo = null;
    RsUILayoutGroup VerticalGroup = null;

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // Cached slots and the scroll layout survive a hide as long as the shop main mode still
        // exists, and are cleared only once it is gone.
        if (RsUtil.IsExistModeNow(eRsUIMode.Shop_Main) == false)
        {
            if (LayoutItemDatas != null)
                LayoutItemDatas.Clear();

            if (ShopSetItemLayout != null)
                ShopSetItemLayout.ClearLayout(false);
        }
    }
    
    public void OpenSetBuyInfo(int ShopSetId)
    {
        ZenteDex.Network.UserShopSetInfo ShopSetInfo = ZenteDex.GameContext.CDShop.Get.GetSetInfoByShopSetId(ShopSetId);
        // An unknown set id leaves the window unopened and the previously cached set untouched.
        if (ShopSetInfo == null) return;
        this.ShopSetInfo = ShopSetInfo;

        // The icon tag and sale rate together drive both the tag badge and the sale badge.
        RsUtil.SetShopTagInfo((Ref_IconTagType)ShopSetInfo.iconTag, m_TagIconSprite, m_TagIconNameLabel, ShopSetInfo.saleRate, m_SaleIconSprite, m_SaleValueLabel);

        Ref_PriceType priceType = (Ref_PriceType)ShopSetInfo.buyPriceType;
        int buyPriceValue = ShopSetInfo.buyPriceValue;
        // The sale rate is passed so the helper can fill the discounted price label and strike
        // line; the realign afterwards repositions the price widgets once their contents have
        // changed.
        RsUtil.SetShopPriceInfo((Ref_IconTagType)ShopSetInfo.iconTag, priceType, buyPriceValue, ShopSetInfo.saleRate,
                                 m_PriceValueLabel, m_PriceTypeIconSprite, m_PriceAlign, m_SalePriceValueLabel, m_SaleLineSprite);
        if (m_PriceAlign != null)
            m_PriceAlign.ReAlign();

        string iconResName = ShopSetInfo.iconResName;        

        if (m_UrlLoader != null)
            RsUtil.SetProfileImage(iconResName, m_UrlLoader, null, false);

        // Context Setting
        ZenteDex.GameContext.CDShopSetBuy.Get.SetBuyInfo(ShopSetInfo);
        // The set is stored in the context before SetContext binds that context to this window.
        SetContext(ZenteDex.GameContext.CDShopSetBuy.Get);

        // Detail Layout Scroll
        SetBuyItem_UpdateLayoutScroll();

        // Show Info Window 
        ShowWindow();
    }

    public void SetBuyItem_UpdateLayoutScroll()
    {
        // 스크롤 레이아웃 세팅
        if (ShopSetItemLayout != null)
        {
            // This reads ShopSetInfo.shopSetId, so it must follow OpenSetBuyInfo; if the item list
            // is null, the previous layout and buy-all button state stay as they were.
            List<ZenteDex.Network.UserShopSetItem> ShopSetItems = ZenteDex.GameContext.CDShop.Get.GetSetGoodsByShopSetId(ShopSetInfo.shopSetId);
            if (ShopSetItems == null) return;

            List<RsUILayoutItem.DrawData> DrawList = new List<RsUILayoutItem.DrawData>();

            // Bonus items are added first so they sit at the top of the list; their indices are
            // remembered so the second pass does not draw them again as regular slots.
            List<int> BonusList = new List<int>();
            for (int i = 0; i < ShopSetItems.Count; i++)
            {
                ZenteDex.Network.UserShopSetItem ShopSetItem = ShopSetItems[i];
                // Items with no reference data are treated as regular items.
                ZenteDex.GameData.DBC_ShopSetItem RefShopSetItem = ZenteDex.GameData.DBC_ShopSetItem.GetData(ShopSetItem.shopSetItemIndex, true);
                
                if (RefShopSetItem != null && RefShopSetItem.IsBonusItem)
                {
                    BonusList.Add(ShopSetItem.shopSetItemIndex);
                    DrawList.Add(new RsUILayoutShopSetBonusSlot.ItemSlotData(ShopSetItem));
                }
            }

            // This counts the items whose limit check passes. The buy-all button shows only if
            // every item passes: with 3 of 4 passing it is hidden, and an empty list (0 == 0)
            // shows it.
            int count = 0;
            for (int i = 0; i < ShopSetItems.Count; i++)
            {
                ZenteDex.Network.UserShopSetItem ShopSetItem = ShopSetItems[i];

                if (BonusList.Contains(ShopSetItem.shopSetItemIndex) == false)
                    DrawList.Add(new RsUILayoutShopSetBuySlot.ItemSlotData(ShopSetItem));

                if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(ShopSetItem.itemId, ShopSetItem.itemValue))
                    count += 1;
            }

            var window = RsUIMode.WindowShopSetBuyInfo;
            RsUtil.SetActive(window.m_BuyAllButton, count == ShopSetItems.Count);

            InitLayoutScroll(DrawList);
        }
    }
    
    /// <summary>
    /// Rebuilds the list as one vertical group with one horizontal row per draw entry, adding side
    /// spaces from the layout's margins when they are positive. When bShowPosSave is true, the view
    /// is first moved to its start position.
    /// </summary>
    private void InitLayoutScroll(List<RsUILayoutItem.DrawData> ItemDatas, bool bShowPosSave = false)
    {
        if (ShopSetItemLayout != null)
        {
            if (bShowPosSave) ShopSetItemLayout.ShowPositionToStartPosition();

            ShopSetItemLayout.ClearStartPosition();
            ShopSetItemLayout.BeginLayoutScroll(eRsLayoutDir.Vertical);
            if (ShopSetItemLayout.MainTopSpace > 0) ShopSetItemLayout.AddSpace(1, ShopSetItemLayout.MainTopSpace);
            VerticalGroup = ShopSetItemLayout.BeginVertical("ShopSetItemInfo_Slot_BeginVertical");
            if (ShopSetItemLayout.MainBottomSpace > 0) ShopSetItemLayout.AddSpace(1, ShopSetItemLayout.MainBottomSpace);
            for (int i = 0; i < ItemDatas.Count; i++)
            {
                var group = ShopSetItemLayout.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
                {
                    if (ShopSetItemLayout.MainLeftSpace > 0) ShopSetItemLayout.AttachSpace(group, ShopSetItemLayout.MainLeftSpace);

                    var drawData = ItemDatas[i];
                    var prefabType = GetPrefabType(drawData);
                    if (prefabType == null) return;

                    var item = ShopSetItemLayout.AttachItem(group, prefabType, drawData);
                    if (item != null)
                        LayoutItemDatas.Add(item);

                    if (ShopSetItemLayout.MainRightSpace > 0) ShopSetItemLayout.AttachSpace(group, ShopSetItemLayout.MainRightSpace);
                }
            }

            ShopSetItemLayout.EndVertical();
            ShopSetItemLayout.EndLayoutScroll();
            ShopSetItemLayout.RefreshScrollView(true, false);
            ShopSetItemLayout.ApplyStartPosition();
        }
    }

    /// <summary>
    /// Picks the slot prefab class from the runtime type of the draw data; null or any other type
    /// yields null.
    /// </summary>
    private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutShopSetBuySlot.ItemSlotData slotData = drawData as RsUILayoutShopSetBuySlot.ItemSlotData;
            if (slotData != null) return typeof(RsUILayoutShopSetBuySlot);

            RsUILayoutShopSetBonusSlot.ItemSlotData slotData2 = drawData as RsUILayoutShopSetBonusSlot.ItemSlotData;
            if (slotData2 != null) return typeof(RsUILayoutShopSetBonusSlot);
        }

        return null;
    }

    /// <summary>
    /// Checks that a set is loaded and still available, computes the final price and opens a
    /// confirmation box; the purchase request is sent only from the box callback.
    /// </summary>
    public void OnButton_SetItemBuy()
    {
        if (ShopSetInfo == null) return;
        if (!IsAvailableSetGoods())
        {
            return;
        }

        var priceData = DBC_PriceType.GetData(ShopSetInfo.buyPriceType, true);
        if (priceData == null) return;

        Int32 basePrice = ShopSetInfo.buyPriceValue;
        Int32 saleRate = ShopSetInfo.saleRate;
        // The sale rate is a percentage: a base of 1000 at rate 15 takes 150 off, leaving 850.
        // Fractional results round up, so 999 at 15% (849.15) becomes 850.
        float saleValue = basePrice * (saleRate * 0.01f);
        float resultPrice = basePrice - saleValue;

        Int32 resultValue = (Int32)Math.Ceiling((double)resultPrice);
        
        // The confirmation box, showing the amount and currency name, appears only when
        // PaymentPrice returns true; otherwise the not-enough message for that price type is
        // shown.
        if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)ShopSetInfo.buyPriceType, resultValue))
        {
            RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_ItemBuying, resultValue, priceData.Name);
        }
        else
        {
            RsUtil.ShowNotEnoughValueMsgBox((Ref_PriceType)ShopSetInfo.buyPriceType);
        }
    }

    /// <summary>
    /// Anything but OK cancels. Expiry is checked again because the box may have stayed open past
    /// the set's end date.
    /// </summary>
    private void Res_ItemBuying(RsUIMessageBox msgBox,Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.OK)
            return;

        if (ShopSetInfo == null) return;

        if (!IsAvailableSetGoods())
        {
            return;
        }
        
        // Only the set id is sent; the computed price is not part of the request.
        RsTask.Get.Request(RsRequest._Set_Item_Buying(ShopSetInfo.shopSetId),false,null,100,0);
    }

    public void OnButton_ShowPreviewWindow()
    {
        if (ShopSetInfo != null && RsUIMode.WindowShopSetPreview != null)
        {
            RsUIMode.WindowShopSetPreview.SetPreviewWindow(ShopSetInfo.previewResName);
        }
    }

    public void CloseShopSetBuyInfoWindow()
    {
        if (IsShowWindow)
            CloseWindow();
    }

    /// <summary>
    /// True only when the set's Unix end timestamp lies after the server-adjusted current UTC time.
    /// When false, it also shows the time-over box, and pressing OK there reloads the set goods.
    /// </summary>
    public bool IsAvailableSetGoods()
    {
        bool isAvailable = false;
        if (ShopSetInfo != null)
        {
            DateTime EndDate = RsUtil.UnixTimeStampToDateTime(ShopSetInfo.endDate);
            isAvailable = (EndDate > RsNetwork.CalculateServerUtcNow);
        }
        else
        {
            isAvailable = false;
        }

        if (!isAvailable)
            RsString.MsgBox(Ref_MessageBox.Shop_Set_Timeover, Res_Update_Get_SetGoods);

        return isAvailable;
    }
    
    /// <summary>
    /// Requests fresh set goods after the player confirms the expiry message.
    /// </summary>
    private void Res_Update_Get_SetGoods(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.OK)
            return;

        RsTask.Get.Request(RsRequest._Update_Get_SetGoods(), false, null, 100, 0);
    }

    /// <summary>
    /// Shows the limit-failure box at most once, for the first item in the current set whose limit
    /// check fails.
    /// </summary>
    public void ShowLimitedPopup(int itemId)
    {
        List<ZenteDex.Network.UserShopSetItem> ShopSetItems = ZenteDex.GameContext.CDShop.Get.GetSetGoodsByShopSetId(ShopSetInfo.shopSetId);
        if (ShopSetItems == null) return;

        for (int i = 0; i < ShopSetItems.Count; i++)
        {
            ZenteDex.Network.UserShopSetItem ShopSetItem = ShopSetItems[i];
            if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(ShopSetItem.itemId, ShopSetItem.itemValue) == false)
            {
                RsString.MsgBox(Ref_MessageBox.Item_Get_Failed_Limit, null);
                break;
            }
        }
    }

    public bool IsUpdateLayoutScroll(ZenteDex.GameData.DBC_ItemData ItemData)
    {
        return ItemData.IsLimit;
    }

    /// <summary>
    /// True if any item in the current set refers to item data flagged IsLimit; false when the set
    /// has no item list.
    /// </summary>
    public bool IsSUpdateLayoutScroll()
    {
        List<ZenteDex.Network.UserShopSetItem> ShopSetItems = ZenteDex.GameContext.CDShop.Get.GetSetGoodsByShopSetId(ShopSetInfo.shopSetId);
        if (ShopSetItems == null) return false;

        foreach (ZenteDex.Network.UserShopSetItem item in ShopSetItems)
        {
            if (ZenteDex.GameData.DBC_ItemData.GetData(item.itemId, true).IsLimit == true)
            {
                return true;
            }
        }

        return false;
    }
}
