/*
 * Draws one lucky-box shop slot from an ItemSlotData that wraps RsLuckyBoxData. On spawn the data
 * goes through UpdateSlotInfo, which fills the title, end date, product icon, the price block
 * chosen by price type, the free remaining time and the ticket count, then re-aligns child
 * widgets. m_lbData is the shared state: UpdateTagInfo and SetRemainTime read it, so
 * UpdateSlotInfo stores it before calling them. While the remaining free time is shown, Update
 * refreshes it every frame. UpdateIndicator spawns or removes an indicator on m_IndicatorWidget,
 * and despawning the slot always removes it.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;

public class RsUILayoutLuckyBoxSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// IsEqualLBId returns false when no lucky box data is held.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public RsLuckyBoxData m_LBData;

        private eRsIndicatorOption m_IndicatorOption;

        public ItemSlotData(RsLuckyBoxData data)
        {
            m_LBData = data;
        }

        /// <summary>
        /// Read and cleared by UpdateIndicator, so a DespawnByTouch option survives only one spawn
        /// of the indicator.
        /// </summary>
        public eRsIndicatorOption IndicatorOption { get { return m_IndicatorOption; } set { m_IndicatorOption = value; } }

        public bool IsEqualLBId(int LBId)
        {
            if (m_LBData != null && m_LBData.LBId == LBId)
                return true;
            return false;
        }
    }

    public RsUIChildWidgetAlign[] m_ReAlignList;

    public RsUISubState m_substate;

    public UILabel m_TitleLabel;

    public GameObject m_Price01_RootObj;
    public UISprite m_PriceIcon01;
    public UILabel m_PriceLabel01;
    public UILabel m_SalePriceLabel01;

    public GameObject m_Price10_RootObj;
    public UISprite m_PriceIcon10;
    public UILabel m_PriceLabel10;
    public UILabel m_SalePriceLabel10;

    public GameObject m_PriceFree_RootObj;
    public GameObject m_FreeAble_RootObj;
    public GameObject m_FreeUnAble_RootObj;
    public UILabel m_PriceLabelFree;

    public GameObject m_PriceItem01_RootObj;
    public RsUIItemIcon m_PriceItem01;
    public UILabel m_PriceLabelItem01;

    public GameObject m_PriceItem10_RootObj;
    public RsUIItemIcon m_PriceItem10;
    public UILabel m_PriceLabelItem10;

    public UISprite m_ProductSprite;

    public GameObject m_DiscountRateRootObj;
    public UILabel m_DiscountRateLabel;

    public GameObject m_RemainTimeRootObj;
    public UILabel m_RemainTimeLabel;

    public UISprite m_IconTagSprite;
    public UILabel m_IconTagLabel;

    public GameObject m_LimitEndDateRootObj;
    public UILabel m_LimitEndDateLabel;

    public Color m_FreeLabelColor;
    public Color m_FreeLabelDisableColor;

    public UIWidget m_IndicatorWidget;

    public GameObject m_TicketRootObj;
    public UISprite m_IconTicket;
    public UILabel m_TicketLabel;
    public GameObject[] m_TicketBlankList;

    /// <summary>
    /// Set by UpdateSlotInfo and cleared on despawn; UpdateTagInfo and SetRemainTime do nothing
    /// while it is null.
    /// </summary>
    private RsLuckyBoxData m_lbData = null;

    /// <summary>
    /// True only while the remaining free time is on screen; Update polls SetRemainTime every frame
    /// while it is set.
    /// </summary>
    private bool m_bNeedUpdate = false;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        // Draw data of another type skips UpdateSlotInfo, so the widgets keep whatever they last
        // showed.
        if (owner.mDrawData != null)
        {
            ItemSlotData slotData = owner.mDrawData as ItemSlotData;
            if (slotData != null)
                UpdateSlotInfo(slotData.m_LBData);
        }
        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        // If m_bNeedUpdate is still set, Update keeps calling SetRemainTime, which returns at once
        // while this is null.
        m_lbData = null;

        if (RsUIPanelIndicatorMgr.Get != null)
        {
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_IndicatorWidget);
        }
    }

    public void UpdateSlotInfo(RsLuckyBoxData data)
    {
        // Stored before the null check, so passing null clears the slot's data without touching
        // any widget.
        m_lbData = data;

        if (data == null)
            return;

        if (null != m_substate)
        {
            m_substate.SetState(data.substate, false);
        }

        UpdateTagInfo();
        RsUtil.SetLabelText(m_TitleLabel, data.title);

        RsUtil.SetActive(m_LimitEndDateRootObj, data.useDate);
        RsUtil.SetLabelText(m_LimitEndDateLabel, data.endDateString);

        RsUIAtlasManager.Get.SetSpriteInfo(m_ProductSprite, data.LBIconAtlasType, data.LBIcon);

        // Every price root and the remaining-time root are hidden first, so only the block for the
        // current price type is shown; a price type outside the listed ones shows no price block.
        RsUtil.SetActive(m_Price01_RootObj, false);
        RsUtil.SetActive(m_Price10_RootObj, false);
        RsUtil.SetActive(m_PriceFree_RootObj, false);
        RsUtil.SetActive(m_PriceItem01_RootObj, false);
        RsUtil.SetActive(m_PriceItem10_RootObj, false);
        RsUtil.SetActive(m_RemainTimeRootObj, false);

        // These three price types share the currency layout with a single price and a 10x price.
        if (data.priceType == Type_LBBuyPriceType.NONE
            || data.priceType == Type_LBBuyPriceType.CASH
            || data.priceType == Type_LBBuyPriceType.HEART)
        {
            RsUtil.SetActive(m_Price01_RootObj, true);
            RsUtil.SetActive(m_Price10_RootObj, true);

            // With a discount the sale labels show priceValue_1 and priceValue_10; "n0" groups
            // thousands with no decimals, so 12000 shows as 12,000 in an en-US culture.
            if (data.hasDiscount)
            {
                RsUtil.SetActive(m_DiscountRateRootObj, true);
                RsUtil.SetActive(m_SalePriceLabel01, true);
                RsUtil.SetActive(m_SalePriceLabel10, true);
                // A discountRate of 30 shows as "30%".
                RsUtil.SetLabelText(m_DiscountRateLabel, string.Format("{0}%", data.discountRate));
                RsUtil.SetLabelText(m_SalePriceLabel01, data.priceValue_1.ToString("n0"));
                RsUtil.SetLabelText(m_SalePriceLabel10, data.priceValue_10.ToString("n0"));
            }
            else
            {
                RsUtil.SetActive(m_DiscountRateRootObj, false);
                RsUtil.SetActive(m_SalePriceLabel01, false);
                RsUtil.SetActive(m_SalePriceLabel10, false);
            }

            // The main price labels show discountValue_1 and discountValue_10 whether or not a
            // discount is active.
            RsUtil.SetLabelText(m_PriceLabel01, data.discountValue_1.ToString("n0"));
            RsUtil.SetLabelText(m_PriceLabel10, data.discountValue_10.ToString("n0"));
            RsUIAtlasManager.Get.SetSpriteInfo(m_PriceIcon01, data.priceIconAtlas, data.priceIconName);
            RsUIAtlasManager.Get.SetSpriteInfo(m_PriceIcon10, data.priceIconAtlas, data.priceIconName);
        }
        else if (data.priceType == Type_LBBuyPriceType.FREE)
        {
            RsUtil.SetActive(m_PriceFree_RootObj, true);
            RsUtil.SetActive(m_DiscountRateRootObj, false);

            // With 2 of 3 free uses left the label reads "2/3" in the enabled color; a freeCount
            // of 0 reads "0/3" in the disable color.
            RsUtil.SetLabelText(m_PriceLabelFree, string.Format("{0}/{1}", data.freeCount, data.freeMaxCount));
            RsUtil.SetLabelColor(m_PriceLabelFree, 0 < data.freeCount ? m_FreeLabelColor : m_FreeLabelDisableColor);
        }
        else if (data.priceType == Type_LBBuyPriceType.MATERIAL)
        {
            // For material prices only the two item roots are shown and the discount rate is
            // hidden.
            RsUtil.SetActive(m_PriceItem01_RootObj, true);
            RsUtil.SetActive(m_PriceItem10_RootObj, true);
            RsUtil.SetActive(m_DiscountRateRootObj, false);
        }
        // SetRemainTime also sets the free-able and free-unable roots, whatever the price type.
        SetRemainTime();

        // 티켓 보여줘야되나?!!
        int currentTicketCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(data.ticketId);
        int ticketReqAmount = data.ticketAmount;
        // The ticket is shown only when the box names a ticket, needs a positive amount and the
        // user holds at least that many; the positive amount also keeps the division below from
        // dividing by zero.
        bool showTicket = data.ticketId != 0 && data.ticketAmount > 0 && (ticketReqAmount <= currentTicketCount);
        if (showTicket)
        {
            // Integer division gives the number of whole uses: holding 7 tickets with 3 needed per
            // use shows "2".
            RsUtil.SetLabelText(m_TicketLabel, (currentTicketCount / ticketReqAmount).ToString());
            RsUIAtlasManager.Get.SetSpriteInfo(m_IconTicket, data.ticketIconAtlas, data.ticketIconName);
        }
        RsUtil.SetActive(m_TicketRootObj, showTicket);

        // Each blank placeholder is shown exactly when the ticket block is hidden.
        if (m_TicketBlankList != null)
        {
            foreach (GameObject item in m_TicketBlankList)
            {
                RsUtil.SetActive(item, !showTicket);
            }
        }

        ReAlignAll();
    }

    /// <summary>
    /// A box that RsLuckyBoxMgr reports as new shows the NEW tag in place of its own tag type.
    /// </summary>
    public void UpdateTagInfo()
    {
        if (m_lbData == null)
            return;

        bool isNew = RsLuckyBoxMgr.Get.HasNewLuckyBox(m_lbData.LBId);
        if (isNew)
        {
            RsUtil.SetShopTagInfo(Ref_IconTagType.NEW, m_IconTagSprite, m_IconTagLabel);
        }
        else
        {
            RsUtil.SetShopTagInfo(m_lbData.iconTagType, m_IconTagSprite, m_IconTagLabel);
        }
    }

    private void ReAlignAll()
    {
        if (m_ReAlignList == null)
            return;

        foreach (RsUIChildWidgetAlign align in m_ReAlignList)
        {
            if (null != align)
                align.ReAlign();
        }
    }

    /// <summary>
    /// Reads the owner's draw data rather than m_lbData, so it works only while the slot holds an
    /// ItemSlotData.
    /// </summary>
    public void OnButton_ShowPopupLuckyBoxInfo()
    {
        if (OwnerDrawData == null) return;

        var drawData = OwnerDrawData as ItemSlotData;
        if (drawData != null)
        {
            RsLuckyBoxMgr.Get.ShowLuckyBoxInfo(drawData.m_LBData);
        }
    }

    private void SetRemainTime()
    {
        // hasPackage is fixed at true, so the free-able root follows IsAvailableFree directly.
        const bool hasPackage = true;

        if (m_lbData == null)
            return;

        // When the box is not FREE or has no free count left, the remaining time is hidden and the
        // method returns without changing m_bNeedUpdate.
        if (m_lbData.freeCount <= 0 || (int)m_lbData.priceType != (int)Type_LBBuyPriceType.FREE)
        {
            RsUtil.SetActive(m_RemainTimeRootObj, false);
            RsUtil.SetActive(m_FreeAble_RootObj, hasPackage == m_lbData.IsAvailableFree);
            RsUtil.SetActive(m_FreeUnAble_RootObj, !m_lbData.IsAvailableFree);
            return;
        }

        // The previous flag is kept so child widgets re-align only when the remaining-time display
        // turns on or off, not on every per-frame refresh.
        bool changeDnrOnOff = m_bNeedUpdate;

        if (m_lbData.IsShowRemainTime)
        {
            m_bNeedUpdate = true;
            RsUtil.SetLabelText(m_RemainTimeLabel, m_lbData.freeRemainDateString);
        }
        else
        {
            m_bNeedUpdate = false;
        }

        RsUtil.SetActive(m_RemainTimeRootObj, m_lbData.IsShowRemainTime);
        RsUtil.SetActive(m_FreeAble_RootObj, hasPackage == m_lbData.IsAvailableFree);
        RsUtil.SetActive(m_FreeUnAble_RootObj, !m_lbData.IsAvailableFree);

        if (changeDnrOnOff != m_bNeedUpdate)
        {
            ReAlignAll();
        }
    }

    /// <summary>
    /// Called by Unity every frame; it refreshes the label only while the remaining time is shown.
    /// </summary>
    void Update()
    {
        if (!m_bNeedUpdate)
            return;

        SetRemainTime();
    }

    /// <summary>
    /// Spawns the indicator when the slot's option is not None and removes it otherwise, including
    /// when there is no owner item.
    /// </summary>
    public void UpdateIndicator()
    {
        if (OwnerItem != null)
        {
            ItemSlotData slotData = OwnerItem.GetDrawData<RsUILayoutLuckyBoxSlot.ItemSlotData>();
            if (slotData != null && slotData.IndicatorOption != eRsIndicatorOption.None)
            {
                if (RsUIPanelIndicatorMgr.Get != null)
                {
                    RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_IndicatorWidget, slotData.IndicatorOption);
                }

                // 터치시 제거하는 옵션이 켜져 있으면 옵션 제거시켜주자.
                if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                {
                    slotData.IndicatorOption = eRsIndicatorOption.None;
                }
            }
            else if (RsUIPanelIndicatorMgr.Get != null)
            {
                RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_IndicatorWidget);
            }
        }
        else if (RsUIPanelIndicatorMgr.Get != null)
        {
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_IndicatorWidget);
        }
    }
}
