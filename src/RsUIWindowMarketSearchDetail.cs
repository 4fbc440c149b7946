/*
 * Shows one market listing in detail and handles buying it. The listing can come from a
 * UserMarketSale or from a CDMarketItem, and each overload fills the seller name, profile image,
 * item slot, icon and count and price labels. The purchase button checks the market limit, then
 * gold, then inventory room, and sends the network-specific purchase request. When both stored
 * listings are set, the purchase uses CurrentSale.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(CDMarketSearchDetail))]
public class RsUIWindowMarketSearchDetail : RsUIWindow
{
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public RsObjectHandler m_ItemObjectHandler;
    public UILabel m_NickNameLabel;
    public UILabel m_CountLabel;
    public UILabel m_UnitPriceLabel;
    public UILabel m_PriceLabel;

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;

    /// <summary>
    /// Each of these is set only by its own SetItemInfo overload, and only when that overload's
    /// inputs pass its null check.
    /// </summary>
    CDMarketItem CurrentMarketItem;
    UserMarketSale CurrentSale;

    public void ShowMarketSearchDetailWindow(string NickName, string ProfileUrl, UserMarketSale sale)
    {
        RsUtil.SetLabelText(m_NickNameLabel, string.Format("{0}", NickName));
        RsUtil.SetProfileImage(ProfileUrl, m_UrlLoader, m_DefaultProfileSprite);

        SetItemInfo(sale);

        // The purchase info is set before the context is linked and the window shown, and the info
        // refresh runs last.
        ZenteDex.GameContext.CDMarketSearchDetail.Get.SetPurchaseInfo();

        SetContext(CDMarketSearchDetail.Get);
        ShowWindow();

        EventExecuteUpdateInfo();
    }

    public void ShowMarketSearchDetailWindow(string NickName, string ProfileUrl, CDMarketItem MarketItem)
    {
        RsUtil.SetLabelText(m_NickNameLabel, string.Format("{0}", NickName));
        RsUtil.SetProfileImage(MarketItem.PurchaseUserProfileUrl, m_UrlLoader, m_DefaultProfileSprite);

        SetItemInfo(MarketItem);

        ZenteDex.GameContext.CDMarketSearchDetail.Get.SetPurchaseInfo();

        SetContext(CDMarketSearchDetail.Get);
        ShowWindow();

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// If m_BaseItemInfo or the sale is null, nothing is updated, including CurrentSale.
    /// </summary>
    void SetItemInfo(UserMarketSale sale)
    {
        if (m_BaseItemInfo != null && sale != null)
        {
            CurrentSale = sale;

            DBC_ItemData DBItemData = DBC_ItemData.GetData(sale.itemId);
            m_BaseItemInfo.SetItemSlot(DBItemData, sale.itemCount, sale.skinColorIdA, sale.skinColorIdB);

            bool spr = false;
            if (m_ItemObjectHandler != null)
            {
                if (m_BaseItemInfo.m_ItemIconSprite != null)
                {
                    RsUtil.SetTk2dSprite(m_ItemObjectHandler, DBItemData, m_BaseItemInfo.m_ItemIconSprite, out spr);
                }
            }

            // The "#,0" format adds group separators: a count of 3 at a price of 1500 shows "3",
            // "1,500" and a total of "4,500".
            RsUtil.SetLabelText(m_CountLabel, (CurrentSale.itemCount).ToString("#,0"));
            RsUtil.SetLabelText(m_UnitPriceLabel, (CurrentSale.itemPrice).ToString("#,0"));
            RsUtil.SetLabelText(m_PriceLabel, (CurrentSale.itemCount * CurrentSale.itemPrice).ToString("#,0"));
        }
    }

    void SetItemInfo(CDMarketItem MarketItem)
    {
        if (m_BaseItemInfo != null && MarketItem != null)
        {
            CurrentMarketItem = MarketItem;

            DBC_ItemData DBItemData = DBC_ItemData.GetData(MarketItem.ItemId);
            m_BaseItemInfo.SetItemSlot(DBItemData, MarketItem.ItemCount, MarketItem.SkinColorIdA, MarketItem.SkinColorIdB);

            bool spr = false;
            if (m_ItemObjectHandler != null)
            {
                if (m_BaseItemInfo.m_ItemIconSprite != null)
                {
                    RsUtil.SetTk2dSprite(m_ItemObjectHandler, DBItemData, m_BaseItemInfo.m_ItemIconSprite, out spr);
                }
            }

            RsUtil.SetLabelText(m_CountLabel, (MarketItem.ItemCount).ToString("#,0"));
            // Unlike the sale overload, the unit and total prices are read from the item rather
            // than computed here.
            RsUtil.SetLabelText(m_UnitPriceLabel, (MarketItem.RewardUnitValue).ToString("#,0"));
            RsUtil.SetLabelText(m_PriceLabel, (MarketItem.RewardAllValue).ToString("#,0"));
        }
    }

    public void OnButton_MarketProdectPurchase()
    {
        // Inventory Check
        if(!CDMarket.Get.IsPossiblePurchase)
        {
            RsString.MsgBox(Ref_MessageBox.Market_UseLimit);
            return;
        }

        // These defaults stay in place if neither listing is set, and ItemId 0 then goes to the
        // item lookup below.
        int ItemId = 0;
        int ItemCount = 0;
        long UniqueKey = 0;
        string SaleId = string.Empty;
        int Price = 0;
        if (CurrentSale != null)
        {
            ItemId = CurrentSale.itemId;
            ItemCount = CurrentSale.itemCount;
            SaleId = CurrentSale.saleId;
            // The total is computed in long and capped at int.MaxValue for the gold check.
            Price = (int)System.Math.Min(int.MaxValue, CurrentSale.itemCount * CurrentSale.itemPrice);
        }
        else if (CurrentMarketItem != null)
        {
            ItemId = CurrentMarketItem.ItemId;
            ItemCount = CurrentMarketItem.ItemCount;
            UniqueKey = CurrentMarketItem.UniqueKey;
            Price = CurrentMarketItem.RewardAllValue;
        }

        DBC_ItemData DBItemData = DBC_ItemData.GetData(ItemId);
        if (DBItemData == null)
        {
            return;
        }

        Ref_PriceType paymentType = Ref_PriceType.GOLD;
        // Gold is the only currency used. If the check fails, the shortage message for gold is
        // shown and nothing is requested.
        bool bUse = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(paymentType, Price, true);
        if (!bUse)
        {
            RsUtil.ShowNotEnoughValueMsgBox(paymentType);
            return;
        }
        else
        {
            bool bAvailableInvenCount = false;
            // Items that use no slot always fit. Unique items need a dress room that is not full,
            // and other items need enough slots for ItemCount.
            if (!DBItemData.UseSlot)
            {
                bAvailableInvenCount = true;
            }
            else
            {
                if (DBItemData.IsUnique)
                {
                    bAvailableInvenCount = !RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenFull;
                }
                else
                {
                    bAvailableInvenCount = RsGlobalUserMgr.Get.MyData.IsEnoughInventorySlotCount(ItemId, ItemCount);
                }
            }

            // On the Valrinor network, a unique item with no room triggers an attempt to extend
            // the dress room, with a message if that fails, and the purchase is not sent either
            // way. Other networks buy by seller id and unique key.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                if (!bAvailableInvenCount && DBItemData.IsUnique)
                {
                    if (!RsUIMode.WindowDressRoom.DressRoomSlotExtend())
                    {
                        RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
                    }
                    return;
                }

                RsTask.Get.Request(RsRequest._Valrinor_Market_Purchase(SaleId));
            }
            else
            {
                RsTask.Get.Request(RsRequest._Market_Purchase(CurrentMarketItem.UserID, UniqueKey));
            }
        }
    }

    /// <summary>
    /// The profile request exists only for sale-based listings; CDMarketItem listings do nothing
    /// here.
    /// </summary>
    public void OnButton_ShowProfilePopup()
    {
        // Profile 정보 갱신 Request
        if (CurrentSale != null)
        {
            RsTask.Get.Request(RsRequest._GetUserProfile(CurrentSale.sellerId));
        }
    }
}
