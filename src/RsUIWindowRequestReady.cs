/*
 * Drives the request setup for one item. It fills the item slot, then sizes a count slider and a
 * price slider and keeps both in step with the shared CDRequestReady context, which holds count,
 * price, their bounds and the price step. ShowRequestReadyWindow must run first, because
 * SetItemInfo seeds CurrentItemId and the context's ItemData, which later handlers read. Slider
 * callbacks and plus/minus buttons write their new value into the context and have it recompute
 * its price info. A count change also rebuilds the price range, because the upper price bound
 * depends on the count. Submitting checks gold, asks for confirmation, then sends the context's
 * values.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(CDRequestReady))]
public class RsUIWindowRequestReady : RsUIWindow
{
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public RsObjectHandler m_ItemObjectHandler;
    public UILabel m_ItemCountLabel;
    public UISlider m_CountSlider;
    public UISlider m_PriceSlider;
    /// <summary>
    /// Highlight objects for the five price-step buttons; each OnButton_PriceChangeUnit_* handler
    /// activates only its own one.
    /// </summary>
    public RsUIToggledObjects m_1UnitToggledObject;
    public RsUIToggledObjects m_10UnitToggledObject;
    public RsUIToggledObjects m_100UnitToggledObject;
    public RsUIToggledObjects m_1000UnitToggledObject;
    public RsUIToggledObjects m_10000UnitToggledObject;
    
    /// <summary>
    /// Item currently shown; 0 until SetItemInfo accepts an item, and a later rejected call keeps
    /// the previous one. Read by the sale-summary request, the held-count text and the item-info
    /// button.
    /// </summary>
    private int CurrentItemId;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }
    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    #region 신청하기
    public void ShowRequestReadyWindow(DBC_ItemData ItemData)
    {
        // 튜토리얼
        if (RsTutorialManager.GET != null && RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial == false)
        {
            RsTutorialManager.GET.CheckTutorial_OpenUI(eRsWindowType.Request_Ready.ToString());
        }

        // Item setup runs before SetContext and ShowWindow, so the context's ItemData and count
        // and price bounds are already filled when the window binds to it and draws.
        SetItemInfo(ItemData);
        SetContext(CDRequestReady.Get);
        this.ShowWindow();

        EventExecuteUpdateInfo();

        // Fetched last; the recent price arrives asynchronously, and until it does
        // RecentRequestPrice stays 0, which OnButton_SetRecentPrice treats as nothing to apply.
        RequestRecentRequestSaleSummary();
    }

    public void RequestRecentRequestSaleSummary()
    {
        // Cleared before asking, so a price left from the previously shown item cannot be applied
        // to this one; with item id 0 nothing is requested and the value stays 0.
        CDRequestReady.Get.RecentRequestPrice = 0;
        if (this.CurrentItemId != 0)
        {
            RsTask.Get.Request(RsRequest._Get_RecentRequestSaleSummary(this.CurrentItemId));
        }
    }

    private void SetItemInfo(DBC_ItemData ItemData)
    {
        // Null data or item id 0 skips all setup, leaving the sliders, context and CurrentItemId
        // as they were.
        if (m_BaseItemInfo != null && ItemData != null && ItemData.ItemId != 0)
        {
            
            this.CurrentItemId = ItemData.ItemId;

            bool hasItem = false;
            m_BaseItemInfo.SetItemSlot(ItemData, 1);
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
            {
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, ItemData, m_BaseItemInfo.m_ItemIconSprite, out hasItem);
            }
            RsUtil.SetLabelText(m_ItemCountLabel, RsGlobalUserMgr.Get.MyData.GetItemCountText(ItemData));
            if (m_ItemCountLabel != null)
            {
                m_ItemCountLabel.UpdateAnchors();
            }

            // The price step returns to 1 for each new item; OnButton_PriceChangeUnit_One below
            // also highlights its button.
            CDRequestReady.Get.PriceChangeUnit = 1;
            CDRequestReady.Get.ItemData = ItemData;
            // The count slider is configured before the price slider because SetPriceSlider reads
            // the count back from this slider through GetCurrentRequestCount.
            if (m_CountSlider != null)
            {
                m_CountSlider.value = 0f;
                SetCountSlider(ItemData);
            }
            if (m_PriceSlider != null)
            {
                m_PriceSlider.value = 0f;
                SetPriceSlider(ItemData);
            }
            CheckSalesCount();

            OnButton_PriceChangeUnit_One();

            CDRequestReady.Get.UpdatePriceInfo();
        }
    }

    private void CheckSalesCount()
    {
        int SalesCount =  RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(CurrentItemId, true);
        // The text is capped for display: 1000 held shows as "999+", while 999 shows as "999".
        CDRequestReady.Get.HaveItemCount = SalesCount > 999 ? "999+" : SalesCount.ToString();
    }

    private void SetCountSlider(DBC_ItemData ItemData)
    {
        if (m_CountSlider != null)
        {
            // The count's upper bound starts at the server's per-request maximum.
            int MaxRequestMyCount = RsServerConstants.Get.REQUEST_MAX_COUNT;

            if (ItemData.IsLimit == true)
            {
                int LEVEL_LIMIT_CNT = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(ItemData.LimitCntLevelArray, ItemData.LimitCntArray);
                int CURRENT_CNT = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemData.ItemId);

                // For limited items the bound drops to what the player may still obtain: a level
                // limit of 50 with 45 held gives Remain 5, so the slider max becomes 5 when
                // REQUEST_MAX_COUNT is larger.
                int Remain = LEVEL_LIMIT_CNT - CURRENT_CNT;

                if (Remain < MaxRequestMyCount)
                {
                    MaxRequestMyCount = Remain;
                }
            }

            // One slider step per unit of count, so GetCurrentRequestCount can turn the slider
            // fraction back into a whole count.
            m_CountSlider.numberOfSteps = MaxRequestMyCount;
            
            // The count starts at REQUEST_MY_LIMIT_COUNT, the same value GetCurrentRequestCount
            // returns while the slider sits at 0.
            CDRequestReady.Get.SetCountInfo(RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT, MaxRequestMyCount);

            // With only one possible count the slider is parked at the right end, and
            // OnChange_CountValue keeps it there.
            if (CDRequestReady.Get.CountMaxValue == 1)
            {
                if(null == m_CountSlider)
                {
                    return;
                }
                m_CountSlider.value = 1f;
            }
        }
    }

    private void SetPriceSlider(DBC_ItemData ItemData, bool IsUpdate = false)
    {
        if (m_PriceSlider != null)
        {
            int MyRequestCount = GetCurrentRequestCount();
            // Minimum is the sell price times REQUEST_MIN_PRICE_RATE, rounded up; maximum is
            // floor((count × sell + rate × gold) / (count × (rate + 1))) with rate =
            // REQUEST_COMMISION_RATE. Example: count 2, sell 100, rate 0.1, gold 1000 gives 300 /
            // 2.2 = 136.36, so max 136; a min rate of 0.5 gives min 50.
            int MinRequestPrice = (int)System.Math.Ceiling(ItemData.SellPriceValue * RsServerConstants.Get.REQUEST_MIN_PRICE_RATE);
            double MaxRequestPrice_Temp = ((MyRequestCount * ItemData.SellPriceValue) + (RsServerConstants.Get.REQUEST_COMMISION_RATE * RsGlobalUserMgr.Get.MyData.Profile.Gold)) / (MyRequestCount * (RsServerConstants.Get.REQUEST_COMMISION_RATE + 1f));
            int MaxRequestPrice = (int)System.Math.Floor(MaxRequestPrice_Temp);
            // With little gold the computed maximum can fall under the minimum, so the range
            // collapses to a single price.
            if (MaxRequestPrice < MinRequestPrice)
            {
                MaxRequestPrice = MinRequestPrice;
            }

            // One step per whole price: min 50 and max 136 give 87 steps, which
            // GetCurrentRequestPrice relies on.
            m_PriceSlider.numberOfSteps = (MaxRequestPrice - MinRequestPrice) + 1;

            int CurrentPrice = MinRequestPrice;
            // On an update the price chosen so far is kept instead of resetting to the minimum;
            // UpdateByChangeCount then clamps it to the new range.
            if (IsUpdate == true)
            {
                CurrentPrice = CDRequestReady.Get.PriceValue;
            }

            CDRequestReady.Get.SetPriceInfo(CurrentPrice, MinRequestPrice, MaxRequestPrice);

            // If even the minimum price reaches the player's gold, the slider is pinned at the
            // right end; OnChange_PriceValue keeps it there.
            if (CDRequestReady.Get.PriceMinValue >= RsGlobalUserMgr.Get.MyData.Profile.Gold)
            {
                if (null == m_PriceSlider)
                {
                    return;
                }
                m_PriceSlider.value = 1f;
            }
        }
    }
    #endregion
    #region Input
    //  아이템 보기
    public void OnButton_ShowItemInfo()
    {
        if (CurrentItemId != 0)
        {
            eItemState ItemState = eItemState.None;
            RsUIMode.WindowItemInfo.SetShowItemInfo(CurrentItemId, ItemState,
                Item_Count: RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(CurrentItemId, true, true));
        }
    }

    // 신청하기
    public void OnButton_Request_Signup()
    {
        // AllPriceValue, the total from the context, is checked against gold before any
        // confirmation is shown.
        if (CDRequestReady.Get.AllPriceValue > RsGlobalUserMgr.Get.MyData.Profile.Gold)
        {
            RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.GOLD);
            return;
        }

        // The gold price type only supplies the currency name for the message; if it is missing,
        // no confirmation appears and nothing is sent.
        DBC_PriceType PriceType = DBC_PriceType.GetData((int)Ref_PriceType.GOLD);
        if (PriceType == null)
        {
            return;
        }

        RsString.MsgBox(Ref_MessageBox.Request_Add_Ask, Res_Request_Signup, CDRequestReady.Get.AllPriceValue, PriceType.Name);
    }

    private void Res_Request_Signup(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result != Type_MessageBoxResult.OK)
            return;

        // Item, count, price and commission are read from the context at confirmation time, so
        // they reflect the last slider or button change.
        RsTask.Get.Request(RsRequest._Signup_Request(CDRequestReady.Get.ItemData.ItemId, CDRequestReady.Get.CountValue, CDRequestReady.Get.PriceValue, CDRequestReady.Get.CommissionValue));
    }

    // 수량 변경
    public int GetCurrentRequestCount()
    {
        // A missing slider or a slider at 0 yields REQUEST_MY_LIMIT_COUNT, the right end yields
        // the maximum (numberOfSteps), and values between yield the truncated product plus one:
        // with 10 steps, 0.5 gives 5 + 1 = 6.
        if (null == m_CountSlider)
        {
            return RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT;
        }
        if (m_CountSlider.value == 0)
        {
            return RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT;
        }
        if (m_CountSlider.value == 1)
        {
            return m_CountSlider.numberOfSteps;
        }

        int sliderValue = (int)(m_CountSlider.value * m_CountSlider.numberOfSteps);
        return sliderValue + 1;
    }

    // 가격 변경
    public int GetCurrentRequestPrice()
    {
        // Same mapping offset by the minimum: min 50 with 87 steps at 0.5 gives (int)43.5 + 50 =
        // 93. The ends return the exact bounds so truncation cannot miss them; with no slider the
        // price is 1.
        if (null == m_PriceSlider)
        {
            return 1;
        }
        if (m_PriceSlider.value == 0)
        {
            return CDRequestReady.Get.PriceMinValue;
        }
        if (m_PriceSlider.value == 1)
        {
            return CDRequestReady.Get.PriceMaxValue;
        }

        int sliderValue = (int)(m_PriceSlider.value * m_PriceSlider.numberOfSteps);
        return sliderValue + CDRequestReady.Get.PriceMinValue;
    }

    // 가격 변경단위 버튼
    public void OnButton_PriceChangeUnit_One()
    {
        // Step size used by OnButton_AddPriceValue and OnButton_MinusPriceValue.
        CDRequestReady.Get.PriceChangeUnit = 1;

        if (m_1UnitToggledObject != null)
        {
            m_1UnitToggledObject.SetActive(true, false);
        }
    }

    public void OnButton_PriceChangeUnit_Ten()
    {
        CDRequestReady.Get.PriceChangeUnit = 10;

        if (m_10UnitToggledObject != null)
        {
            m_10UnitToggledObject.SetActive(true, false);
        }
    }

    public void OnButton_PriceChangeUnit_Hundred()
    {
        CDRequestReady.Get.PriceChangeUnit = 100;

        if (m_100UnitToggledObject != null)
        {
            m_100UnitToggledObject.SetActive(true, false);
        }
    }

    public void OnButton_PriceChangeUnit_Thousand()
    {
        CDRequestReady.Get.PriceChangeUnit = 1000;

        if (m_1000UnitToggledObject != null)
        {
            m_1000UnitToggledObject.SetActive(true, false);
        }
    }

    public void OnButton_PriceChangeUnit_TenThousand()
    {
        CDRequestReady.Get.PriceChangeUnit = 10000;

        if (m_10000UnitToggledObject != null)
        {
            m_10000UnitToggledObject.SetActive(true, false);
        }
    }

    // 업데이트 하기
    public void UpdateByChangeCount()
    {
        // The old price is saved first because SetPriceSlider may change the bounds it is compared
        // against.
        int CurrentPrice = CDRequestReady.Get.PriceValue;
        SetPriceSlider(CDRequestReady.Get.ItemData, true);
        // A price at or above the new maximum is clamped to it and the slider pinned at the end.
        if (CurrentPrice >= CDRequestReady.Get.PriceMaxValue)
        {
            if (m_PriceSlider != null)
            {
                m_PriceSlider.value = 1f;
                CDRequestReady.Get.PriceValue = CDRequestReady.Get.PriceMaxValue;
            }
        }
        else
        {
            if (m_PriceSlider != null)
            {
                // Otherwise the slider is placed by the price's share of the range: min 50, max
                // 150 and price 100 give 0.5.
                m_PriceSlider.value = (CurrentPrice - CDRequestReady.Get.PriceMinValue) / (float)(CDRequestReady.Get.PriceMaxValue - CDRequestReady.Get.PriceMinValue);
                CDRequestReady.Get.PriceValue = CurrentPrice;
            }
        }
        CDRequestReady.Get.UpdatePriceInfo();
    }

	// 물품 수량 변경
	public void OnChange_CountValue()
	{
		// With only one possible count the slider is forced back to the end and nothing is
		// recomputed.
		if (CDRequestReady.Get.CountMaxValue == 1)
		{
			if (null == this.m_CountSlider)
			{
				return;
			}
			this.m_CountSlider.value = 1f;
			return;
		}
		else
		{
			// The count read from the slider is stored, then the price range follows, because its
			// maximum depends on the count.
			CDRequestReady.Get.SetCountInfo(this.GetCurrentRequestCount(), CDRequestReady.Get.CountMaxValue);
			this.UpdateByChangeCount();
		}
	}

	// 물품 가격 변경
	public void OnChange_PriceValue()
	{
		// While the minimum price reaches the player's gold the slider stays pinned and the stored
		// price is left unchanged.
		if (CDRequestReady.Get.PriceMinValue >= RsGlobalUserMgr.Get.MyData.Profile.Gold)
		{
			if (null == this.m_PriceSlider)
			{
				return;
			}
			this.m_PriceSlider.value = 1f;
		}
		else
		{
			CDRequestReady.Get.SetPriceInfo(this.GetCurrentRequestPrice(), CDRequestReady.Get.PriceMinValue, CDRequestReady.Get.PriceMaxValue);
			CDRequestReady.Get.UpdatePriceInfo();
		}
	}

	// 물품 수량 Plus 버튼
	public void OnButton_AddCountValue()
	{
		if (null == this.m_CountSlider)
		{
			return;
		}
		// Count and slider are stepped separately: the count by one, capped at the maximum, and
		// the slider by one step of 1 / (steps − 1), e.g. 0.1 with 11 steps, capped at 1.
		int countValue = Mathf.Min(CDRequestReady.Get.CountValue + 1, CDRequestReady.Get.CountMaxValue);
		float shift = 1f / (this.m_CountSlider.numberOfSteps - 1);
		this.m_CountSlider.value = Mathf.Min(1f, this.m_CountSlider.value + shift);
		CDRequestReady.Get.SetCountInfo(countValue, CDRequestReady.Get.CountMaxValue);
		this.UpdateByChangeCount();
	}

	// 물품 수량 Minus 버튼
	public void OnButton_MinusCountValue()
	{
		if (null == this.m_CountSlider)
		{
			return;
		}
		// The lower bound here is 1, not REQUEST_MY_LIMIT_COUNT; the slider moves back one step
		// and stops at 0.
		int countValue = Mathf.Max(CDRequestReady.Get.CountValue - 1, 1);
		float shift = 1f / (this.m_CountSlider.numberOfSteps - 1);
		this.m_CountSlider.value = Mathf.Max(0f, this.m_CountSlider.value - shift);
		CDRequestReady.Get.SetCountInfo(countValue, CDRequestReady.Get.CountMaxValue);
		this.UpdateByChangeCount();
	}

	// 물품 가격 Plus 버튼
	public void OnButton_AddPriceValue()
	{
		if (null == this.m_PriceSlider)
		{
			return;
		}
		// Price moves by PriceChangeUnit, capped at the maximum, and the slider moves that many
		// steps: with 87 steps and a unit of 10 it advances 10/86.
		int priceValue = Mathf.Min(CDRequestReady.Get.PriceValue + CDRequestReady.Get.PriceChangeUnit, CDRequestReady.Get.PriceMaxValue);
		float shift = 1f / (this.m_PriceSlider.numberOfSteps - 1);
		this.m_PriceSlider.value = Mathf.Min(1f, this.m_PriceSlider.value + (shift * CDRequestReady.Get.PriceChangeUnit));
		CDRequestReady.Get.SetPriceInfo(priceValue, CDRequestReady.Get.PriceMinValue, CDRequestReady.Get.PriceMaxValue);
		CDRequestReady.Get.UpdatePriceInfo();
	}

	// 물품 가격 Minus 버튼
	public void OnButton_MinusPriceValue()
	{
		if (null == this.m_PriceSlider)
		{
			return;
		}
		// Mirror of the plus button, clamped at the minimum price and at slider 0.
		int priceValue = Mathf.Max(CDRequestReady.Get.PriceValue - CDRequestReady.Get.PriceChangeUnit, CDRequestReady.Get.PriceMinValue);
		float shift = 1f / (this.m_PriceSlider.numberOfSteps - 1);
		this.m_PriceSlider.value = Mathf.Max(0f, this.m_PriceSlider.value - (shift * CDRequestReady.Get.PriceChangeUnit));
		CDRequestReady.Get.SetPriceInfo(priceValue, CDRequestReady.Get.PriceMinValue, CDRequestReady.Get.PriceMaxValue);
		CDRequestReady.Get.UpdatePriceInfo();
	}

    public void OnButton_SetRecentPrice()
    {
        // 0 means no recent price has arrived for this item, since RequestRecentRequestSaleSummary
        // resets it on each show.
        if (CDRequestReady.Get.RecentRequestPrice == 0)
        {
            return;
        }

        if (null == this.m_PriceSlider)
        {
            return;
        }

        // RsUtil derives the slider position from the recent price; the price itself is then
        // stored with the current bounds.
        this.m_PriceSlider.value = RsUtil.GetPriceSliderValueByPrice(CDRequestReady.Get.RecentRequestPrice, CDRequestReady.Get.PriceMinValue, CDRequestReady.Get.PriceMaxValue);
        CDRequestReady.Get.SetPriceInfo(CDRequestReady.Get.RecentRequestPrice, CDRequestReady.Get.PriceMinValue, CDRequestReady.Get.PriceMaxValue);
        CDRequestReady.Get.UpdatePriceInfo();
    }
    #endregion
}
