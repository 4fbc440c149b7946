/*
 * Shows one market listing and lets the player cancel or share it. A Show method fills the item
 * slot, icon, count and total-price labels from a UserMarketSale or a CDMarketItem and remembers
 * that object in a field. It then calls EventExecuteUpdateInfo and opens the window. The cancel
 * and share handlers later read those fields. Cancelling checks the gold fee (on the sale path
 * only) and dressing-room space before it sends a request to the server.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// Detail window for one market listing, filled either from a UserMarketSale (Valrinor network) or a
/// CDMarketItem (other networks); the cancel and share actions branch on which one was set.
/// </summary>
[ContextLink(typeof(CDMarketProductDetail))]
public class RsUIWindowMarketProductDetail : RsUIWindow
{
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public RsObjectHandler m_ItemObjectHandler;

    public UILabel m_CountLabel;
    public UILabel m_PriceLabel;

    /// <summary>
    /// Listing stored by the CDMarketItem overload of SetItemInfo; the cancel and share handlers
    /// read it on the non-Valrinor path.
    /// </summary>
    CDMarketItem CurrentMarketItem;
    /// <summary>
    /// Stored by the UserMarketSale overload; the cancel handler tests this field before
    /// CurrentMarketItem, so whenever it is set it is the one cancelled.
    /// </summary>
    private UserMarketSale CurrentValrinorSale = null;

    public UILabel m_CommisionRateMessageLabel;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // The rate is multiplied by 100 so the message shows a percentage; e.g. a rate of 0.05 is
        // shown as 5.
        string message = RsString.Get(Ref_GameString.Market_Sell_Item_Cancel, RsServerConstants.Get.MARKET_CANCEL_RATE * 100);
        RsUtil.SetLabelText(m_CommisionRateMessageLabel, message);
    }

    public void ShowMarketProductDetailWindow(UserMarketSale sale)
	{
        SetItemInfo(sale);
        EventExecuteUpdateInfo();

        this.ShowWindow();
	}

    public void ShowMarketProductDetailWindow(CDMarketItem MarketItem)
    {
        SetItemInfo(MarketItem);
        EventExecuteUpdateInfo();

        this.ShowWindow();
    }

    private void SetItemInfo(UserMarketSale sale)
    {
        // When the slot widget or the sale is missing, nothing is stored or displayed, and the
        // field keeps whatever it held before.
        if (m_BaseItemInfo != null && sale != null)
        {
            CurrentValrinorSale = sale;

            DBC_ItemData data = DBC_ItemData.GetData(sale.itemId);
            m_BaseItemInfo.SetItemSlot(data, sale.itemCount, sale.skinColorIdA, sale.skinColorIdB, false);
            bool IsDefault = false;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, data, m_BaseItemInfo.m_ItemIconSprite, out IsDefault);

            RsUtil.SetLabelText(m_CountLabel, string.Format("{0:#,0}", sale.itemCount));
            // The total is unit price times count; e.g. 4 items at 250 each shows 1,000. The #,0
            // format adds group separators and prints 0 rather than an empty string.
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", sale.itemPrice * sale.itemCount));
        }
    }

    private void SetItemInfo(CDMarketItem MarketItem)
    {
        if (m_BaseItemInfo != null && MarketItem != null)
        {
            CurrentMarketItem = MarketItem;

            DBC_ItemData data = DBC_ItemData.GetData(MarketItem.ItemId);
            m_BaseItemInfo.SetItemSlot(data, MarketItem.ItemCount, MarketItem.SkinColorIdA, MarketItem.SkinColorIdB, false);
            bool IsDefault = false;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, data, m_BaseItemInfo.m_ItemIconSprite, out IsDefault);

            RsUtil.SetLabelText(m_CountLabel, string.Format("{0:#,0}", MarketItem.ItemCount));
            // This path shows RewardAllValue as given instead of multiplying a unit price by the
            // count.
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", MarketItem.RewardAllValue));
        }
    }
        
    /// <summary>
    /// Takes the id, count and server key from whichever listing is set, checks gold, item data and
    /// dressing-room space, and only then sends the cancel request; any failed check returns
    /// without a request.
    /// </summary>
    public void OnButton_MarketProdectCancel()
    {
        int ItemID = 0;
        int ItemCount = 0;
        string saleId = string.Empty;

        long uniqueKey = 0;
        bool goldFlag = false;

        if (CurrentValrinorSale != null)
        {
            ItemID = CurrentValrinorSale.itemId;
            ItemCount = CurrentValrinorSale.itemCount;
            saleId = CurrentValrinorSale.saleId;

            // The fee is the listing's total value times MARKET_CANCEL_RATE; e.g. 4 items at 250
            // with a rate of 0.05 needs 50 gold.
            float lNeedGold = CurrentValrinorSale.itemCount * CurrentValrinorSale.itemPrice * RsServerConstants.Get.MARKET_CANCEL_RATE;
            goldFlag = RsGlobalUserMgr.Get.MyData.Profile.Gold >= lNeedGold;
        }
        else if (CurrentMarketItem != null)
        {
            ItemID = CurrentMarketItem.ItemId;
            ItemCount = CurrentMarketItem.ItemCount;
            uniqueKey = CurrentMarketItem.UniqueKey;
            // On the non-Valrinor path no fee is checked here, so the gold test always passes.
            goldFlag = true;
        }

        var ItemData = DBC_ItemData.GetData(ItemID);
        // With neither listing set, ItemID stays 0; if no item data is found, the method returns
        // without a message.
        if (ItemData == null) return;

        if (goldFlag == false)
        {
            RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.GOLD);
            return;
        }

        // A unique slot item needs a free dressing-room slot to come back into. When the room is
        // full, the slot-extend flow is offered and the cancel stops either way; the failure
        // message appears only when extending returns false.
        if (ItemData.UseSlot == true)
        {
            if (ItemData.IsUnique == true)
            {
                if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenFull == true)
                {
                    if (RsUIMode.WindowDressRoom.DressRoomSlotExtend() == false)
                    {
                        RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
                    }
                    return;
                }
            }
        }

        if (goldFlag)
        {
            // The Valrinor server cancels by sale id string, the other server by the listing's unique
            // key.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                RsTask.Get.Request(RsRequest._Valrinor_Market_Cancel(saleId));
            else
                RsTask.Get.Request(RsRequest._Market_Cancel(uniqueKey));
        }
    }

    public void OnClickShare()
    {
        // The object passed is chosen by network kind, not by which SetItemInfo overload ran.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Market_Valrinor(Ref_GameFeed.MARKET, CurrentValrinorSale);
        else
            RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Market(Ref_GameFeed.MARKET, CurrentMarketItem);
    }
}
