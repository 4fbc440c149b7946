/*
 * Prepares an inventory item for listing on the market. ShowMarketReadyWindow copies the item into
 * the shared CDMarketReady context, sizes a count slider and a price slider, and asks the server
 * for recent sale data. The slider handlers, the plus/minus buttons and the price-unit buttons
 * write count and price back through SetCountInfo or SetPriceInfo and then call UpdatePriceInfo.
 * As a result, CDMarketReady holds the values that OnButton_Market_Signup finally sends.
 * CurrentItemId ties the window to the item; while it is 0, the recent-price request, the
 * item-info button and the inventory refresh do nothing.
 */
using System;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDMarketReady))]
public class RsUIWindowMarketReady : RsUIWindow
{
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public RsObjectHandler m_ItemObjectHandler;

    public UILabel m_ItemCountLabel;

    public UISlider m_CountSlider;
    public UISlider m_PriceSlider;

    public UILabel m_CommisionRateMessageLabel;

    public RsUIToggledObjects m_1UnitToggledObject;
    public RsUIToggledObjects m_10UnitToggledObject;
    public RsUIToggledObjects m_100UnitToggledObject;
    public RsUIToggledObjects m_1000UnitToggledObject;
    public RsUIToggledObjects m_10000UnitToggledObject;

    /// <summary>
    /// Id of the item being listed; 0 means no item has been set yet.
    /// </summary>
    int CurrentItemId = 0;
    public UIWidget    m_CurrentSalePriceWidget;

    public bool IsMoveMarketSearch;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // The commission rate is multiplied by 100 for display as a percentage; e.g. 0.1 is shown
        // as 10.
        string message = RsString.Get(Ref_GameString.Market_Sell_Item_Adjust, RsServerConstants.Get.MARKET_COMMISION_RATE * 100);
        RsUtil.SetLabelText(m_CommisionRateMessageLabel, message);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        SetActiveCurrentSalePriceWidget(false);

        // When the window was reached from the market search, hiding it also ends the
        // Market_Select mode if that mode is still open. It then clears the flag, so a later hide
        // does not end the mode again.
        if (RsUIMode.WindowMarketSearch.IsMoveMarketReady)
        {
            if (RsUtil.IsExistModeNow(eRsUIMode.Market_Select))
                RsUIMode.End(eRsUIMode.Market_Select, RsUIMode.eOption.useWindowTask);

            RsUIMode.WindowMarketSearch.IsMoveMarketReady = false;
        }
    }

    public void ShowMarketReadyWindow(CDInventoryItem cdInventoryItem)
    {        
        // SetItemInfo fills CDMarketReady first, so the context bound by SetContext and refreshed
        // by EventExecuteUpdateInfo already holds the item. The recent-price request comes last
        // because it resets RecentSalePrice.
        SetItemInfo(cdInventoryItem);
        SetContext(CDMarketReady.Get);

        this.ShowWindow();
        EventExecuteUpdateInfo();

        RequestRecentMarketSaleSummary();
    }

    public void RequestRecentMarketSaleSummary()
    {
        // Reset to 0 so OnButton_SetRecentPrice does nothing until a new price is stored; with no
        // item id no request is made and the value stays 0.
        CDMarketReady.Get.RecentSalePrice = 0;
        if(0 != CurrentItemId)
        {
            RsTask.Get.Request(RsRequest._Get_RecentMarketSaleSummary(CurrentItemId));
        }
    }

    private void SetItemInfo(CDInventoryItem cdInventoryItem)
    {
        CDInventoryItem item = cdInventoryItem;
        // Only unique items carry skin colours and a unique key; for other items the cast yields
        // null and 0 is used for both colours.
        CDInventoryUniqItem uniqItem = cdInventoryItem as CDInventoryUniqItem;

        if (m_BaseItemInfo != null && item != null && item.ItemData != null)
        {
            CurrentItemId = item.ItemData.ItemId;

            int SkinColorIdA = uniqItem != null ?  uniqItem.SkinColorIdA : 0;
            int SkinColorIdB = uniqItem != null ?  uniqItem.SkinColorIdB : 0;
            m_BaseItemInfo.SetItemSlot(item.ItemData, item.Item_Count, SkinColorIdA, SkinColorIdB, false);
            bool IsDefault = false;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, item.ItemData, m_BaseItemInfo.m_ItemIconSprite, out IsDefault);

            RsUtil.SetLabelText(m_ItemCountLabel, item.Item_Count.ToString());

            CDMarketReady.Get.PriceChangeUnit = 1;

            CDMarketReady.Get.CurrentInventoryItem = item;
            CDMarketReady.Get.IsMarketSearchItem = true;

            if (m_CountSlider != null)
            {
                // The slider starts at 0 before its steps change; SetCountSlider may then move it
                // to 1 when only a single item can be listed.
                m_CountSlider.value = 0;
                SetCountSlider(item);
            }

            int CurrentSalePrice = 0;
            if (item.ItemData != null)
                CurrentSalePrice = RsUtil.GetEtcCurrentPrice(eEtcDataType.MarketKeyword, item.ItemData.ItemId);

            SetActiveCurrentSalePriceWidget(CurrentSalePrice > 0);

            if (m_PriceSlider != null)
            {
                // SetPriceSlider must run first, because converting a price to a slider position
                // uses the PriceMinValue and PriceMaxValue it stores.
                SetPriceSlider(item, CurrentSalePrice);                
                m_PriceSlider.value = CurrentSalePrice != 0 ? RsUtil.GetPriceSliderValueByPrice(CurrentSalePrice,
                                                                    CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue) : 0;
            }            

            CheckSalesCount();
            // Resets the price step to 1 and activates the matching toggle, so each newly shown
            // item starts at the smallest price step.
            OnButton_PriceChangeUnit_One();
            CDMarketReady.Get.UpdatePriceInfo();
        }
    }

    private int CheckSalesCount()
    {
        int myCurrentCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(CurrentItemId);
        // Counts above 999 are shown as "999+"; the true count is still returned for callers.
        CDMarketReady.Get.HaveItemCount = myCurrentCount > 999 ? "999+" : myCurrentCount.ToString();

        return myCurrentCount;
    }

    private void SetCountSlider(CDInventoryItem InventoryItem)
    {
        SetCountSlider(InventoryItem.ItemData, InventoryItem.Item_Count);
    }

    private void SetCountSlider(DBC_ItemData ItemData, int Item_Count)
    {
        if (m_CountSlider != null)
        {
            var MaxStack = RsUtil.GetItemMaxStack(ItemData);
            // Steps are the item's max stack when it exceeds 10, otherwise 10, and then capped at
            // the owned count. E.g. a max stack of 99 with 30 owned gives 30 steps, and a max
            // stack of 1 with 5 owned gives 5. Missing item data also uses 10.
            var steps = ItemData != null && MaxStack > 10 ? MaxStack : 10;

            steps = (Item_Count > steps) ? steps : Item_Count;

            m_CountSlider.numberOfSteps = steps;            
            CDMarketReady.Get.SetCountInfo(1, steps);

            // When the context's maximum count is 1, the slider is pinned to its end instead of
            // staying at 0.
            if (CDMarketReady.Get.CountMaxValue == 1)
            {
                if (null == m_CountSlider)
                {
                    return;
                }

                m_CountSlider.value = 1.0f;
                return;
            }
        }
    }

    private void SetPriceSlider(CDInventoryItem InventoryItem, int CurrentSalePrice)
    {
        if (m_PriceSlider != null)
        {
            int CurrentMarketCount = GetCurrentMarketCount();
            // The minimum is the sell price times MARKET_MIN_SELL_PRICE_RATE, and the maximum is
            // that minimum times MARKET_MAX_SELL_PRICE_RATE, each rounded up. E.g. a sell price of
            // 100 with rates 1.5 and 10 gives a range of 150 to 1,500.
            int iMinPrice = (int)Mathf.Ceil(InventoryItem.ItemData.SellPriceValue * RsServerConstants.Get.MARKET_MIN_SELL_PRICE_RATE) ;
            int iMaxPrice = (int)Mathf.Ceil(iMinPrice * RsServerConstants.Get.MARKET_MAX_SELL_PRICE_RATE);

            // One slider step per whole price in the range, so a range of 150 to 1,500 gives 1,351
            // steps.
            m_PriceSlider.numberOfSteps = iMaxPrice - iMinPrice + 1;

            // The listing starts at the current market price when one exists, otherwise at the
            // minimum.
            var priceValue = CurrentSalePrice != 0 ? CurrentSalePrice : iMinPrice;
            CDMarketReady.Get.SetPriceInfo(priceValue, iMinPrice, iMaxPrice);            
        }
    }

    public void OnButton_Market_Signup()
    {
        CDInventoryUniqItem uniqItem = CDMarketReady.Get.CurrentInventoryItem as CDInventoryUniqItem;

        // Unique items send their own key and skin colours; stacked items send 0 for all three.
        long itemUniqueKey = uniqItem != null ? uniqItem.Item_UniqueKey : 0;
        int SkinColorIdA   = uniqItem != null ? uniqItem.SkinColorIdA : 0;
        int SkinColorIdB   = uniqItem != null ? uniqItem.SkinColorIdB : 0;

        RsTask.Get.Request(RsRequest._Market_SignUp(    CDMarketReady.Get.CurrentInventoryItem.Item_ID,
                                                        CDMarketReady.Get.CountValue,
                                                        CDMarketReady.Get.PriceValue,
                                                        itemUniqueKey,
                                                        SkinColorIdA,
                                                        SkinColorIdB));
    }

    /// <summary>
    /// Turns the slider position into a count from 1 to numberOfSteps. Both ends are matched
    /// exactly; otherwise the count is value times steps, truncated, plus 1. E.g. 30 steps at 0.5
    /// gives 15 + 1 = 16. Without a slider the count is 1.
    /// </summary>
    public int GetCurrentMarketCount()
    {
        if (null == m_CountSlider)
        {
            return 1;
        }

        if (m_CountSlider.value == 0.0f)
        {
            return 1;           
        }
        else if (m_CountSlider.value == 1.0f)
        {
            return m_CountSlider.numberOfSteps;
        }
        else
        {
            int count = (int)(m_CountSlider.value * m_CountSlider.numberOfSteps);
            return count + 1;
        }
    }

    /// <summary>
    /// Positions 0 and 1 map to the stored minimum and maximum. In between, the price is value
    /// times steps, truncated, plus the minimum; e.g. 1,351 steps at 0.5 gives 675 + 150 = 825.
    /// Without a slider the price is 1.
    /// </summary>
    public int GetCurrentMarketPrice()
    {
        if (null == m_PriceSlider)
        {
            return 1;
        }

        if (m_PriceSlider.value == 0.0f)
        {
            return CDMarketReady.Get.PriceMinValue;         
        }
        else if (m_PriceSlider.value == 1.0f)
        {
            return CDMarketReady.Get.PriceMaxValue;
        }
        else
        {
            int value = (int)(m_PriceSlider.value * m_PriceSlider.numberOfSteps);
            return value + CDMarketReady.Get.PriceMinValue;
        }
    }

    public void OnButton_ShowItemInfo()
    {
        if (0 != CurrentItemId)
        {
            CDInventoryUniqItem uniqItem = CDMarketReady.Get.CurrentInventoryItem as CDInventoryUniqItem;

            long itemUniqueKey = uniqItem != null ? uniqItem.Item_UniqueKey : 0;
            int SkinColorIdA = uniqItem != null ? uniqItem.SkinColorIdA : 0;
            int SkinColorIdB = uniqItem != null ? uniqItem.SkinColorIdB : 0;

            // A unique item opens its own instance; otherwise the info window is opened by id with
            // the owned count.
            if (uniqItem != null)
            {
                RsUIMode.WindowItemInfo.ShowItemInfo(uniqItem, false);
            }
            else
            {
                RsUIMode.WindowItemInfo.SetShowItemInfo(CurrentItemId, eItemState.None, false, false, RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(CurrentItemId, true, true), new DateTime(), 0, 0, false, true, true, false);
            }
        }
    }

    /// <summary>
    /// The five unit buttons set how far the plus/minus price buttons move the price; each one
    /// activates only its own toggled object.
    /// </summary>
    public void OnButton_PriceChangeUnit_One()
    {
        CDMarketReady.Get.PriceChangeUnit = 1;

        if (m_1UnitToggledObject != null)
        {
            m_1UnitToggledObject.SetActive(true);
        }
    }

    public void OnButton_PriceChangeUnit_Ten()
    {
        CDMarketReady.Get.PriceChangeUnit = 10;

        if (m_10UnitToggledObject != null)
        {
            m_10UnitToggledObject.SetActive(true);
        }
    }

    public void OnButton_PriceChangeUnit_Hundred()
    {
        CDMarketReady.Get.PriceChangeUnit = 100;

        if (m_100UnitToggledObject != null)
        {
            m_100UnitToggledObject.SetActive(true);
        }
    }

    public void OnButton_PriceChangeUnit_Thousand()
    {
        CDMarketReady.Get.PriceChangeUnit = 1000;

        if (m_1000UnitToggledObject != null)
        {
            m_1000UnitToggledObject.SetActive(true);
        }
    }

    public void OnButton_PriceChangeUnit_TenThousand()
    {
        CDMarketReady.Get.PriceChangeUnit = 10000;

        if (m_10000UnitToggledObject != null)
        {
            m_10000UnitToggledObject.SetActive(true);
        }
    }

    public void UpdateByChangeCount()
    {
        CDMarketReady.Get.UpdatePriceInfo();
    }

    public void OnChange_CountValue()
    {
        // A single-item listing keeps the slider pinned at its end instead of reading a count from
        // it.
        if (CDMarketReady.Get.CountMaxValue == 1)
        {
            if (null == m_CountSlider)
            {
                return;
            }

            m_CountSlider.value = 1.0f;
        }
        else
        {
            CDMarketReady.Get.SetCountInfo(GetCurrentMarketCount(), CDMarketReady.Get.CountMaxValue);
            UpdateByChangeCount();
        }
    }

    public void OnChange_PriceValue()
    {
        CDMarketReady.Get.SetPriceInfo(GetCurrentMarketPrice(), CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        CDMarketReady.Get.UpdatePriceInfo();
    }

	public void OnButton_AddCountValue()
    {
        if (null == m_CountSlider)
        {
            return;
        }

        // The count moves by 1 within 1 to CountMaxValue. The slider moves by one step of
        // 1/(numberOfSteps-1), clamped to the range 0 to 1; e.g. 11 steps moves it by 0.1.
        int value = Mathf.Min(CDMarketReady.Get.CountValue + 1, CDMarketReady.Get.CountMaxValue);
        float number = (1.0f / (m_CountSlider.numberOfSteps - 1));
        m_CountSlider.value = Mathf.Min(1.0f, m_CountSlider.value + number);

        CDMarketReady.Get.SetCountInfo(value, CDMarketReady.Get.CountMaxValue);
        UpdateByChangeCount();
	}

    public void OnButton_MinusCountValue()
    {
        if (null == m_CountSlider)
        {
            return;
        }

        int value = Mathf.Max(CDMarketReady.Get.CountValue - 1, 1);
        float number = (1.0f / (m_CountSlider.numberOfSteps - 1));
        m_CountSlider.value = Mathf.Max(0.0f, m_CountSlider.value - number);

		CDMarketReady.Get.SetCountInfo(value, CDMarketReady.Get.CountMaxValue);
        UpdateByChangeCount();
    }

	public void OnButton_AddPriceValue()
    {
        if (null == m_PriceSlider)
        {
            return;
        }

        // The price rises by PriceChangeUnit up to the maximum, and the slider moves by that many
        // steps; e.g. a unit of 10 on 1,351 steps moves it by 10/1,350.
        int value = Mathf.Min(CDMarketReady.Get.PriceValue + CDMarketReady.Get.PriceChangeUnit, CDMarketReady.Get.PriceMaxValue);
        float number = 1.0f / (m_PriceSlider.numberOfSteps - 1);
		m_PriceSlider.value = Mathf.Min(1.0f, m_PriceSlider.value + number * CDMarketReady.Get.PriceChangeUnit);

        CDMarketReady.Get.SetPriceInfo(value, CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        CDMarketReady.Get.UpdatePriceInfo();
    }

    public void OnButton_MinusPriceValue()
    {
        if (null == m_PriceSlider)
        {
            return;
        }

        // The price falls by PriceChangeUnit but never below the minimum, and the slider moves by
        // the same number of steps, clamped at 0.
        int value = Mathf.Max(CDMarketReady.Get.PriceValue - CDMarketReady.Get.PriceChangeUnit, CDMarketReady.Get.PriceMinValue);
        float number = 1.0f / (m_PriceSlider.numberOfSteps - 1);
        m_PriceSlider.value = Mathf.Max(0.0f, m_PriceSlider.value - number * CDMarketReady.Get.PriceChangeUnit);

        CDMarketReady.Get.SetPriceInfo(value, CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        CDMarketReady.Get.UpdatePriceInfo();
    }

    public void SetActiveCurrentSalePriceWidget(bool IsActive)
    {
        if (m_CurrentSalePriceWidget != null)
        {
            RsUtil.SetActiveWithTweenPlayer(m_CurrentSalePriceWidget.gameObject, IsActive);
        }
    }
    
    public void OnButton_SetRecentPrice()
    {
        // Does nothing until a recent sale price has been stored, since 0 marks "none known".
        if (CDMarketReady.Get.RecentSalePrice == 0)
        {
            return;
        }

        if (null == m_PriceSlider)
        {
            return;
        }

        // The price is converted to a slider position using the stored range before it is written
        // into the context.
        m_PriceSlider.value = RsUtil.GetPriceSliderValueByPrice(CDMarketReady.Get.RecentSalePrice, 
                                                                CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        
        CDMarketReady.Get.SetPriceInfo(CDMarketReady.Get.RecentSalePrice, CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        CDMarketReady.Get.UpdatePriceInfo();
    }

    public void OnButton_MarketSearch()
    {
        // Resets the search's minimum count to 1 before requesting the market listings for this
        // item.
        CDMarketSearch.Get.CurrentMinSearchCount = 1;
        RsTask.Get.Request(RsRequest._Market_Product_Detail_Direct(CurrentItemId));
    }

    public void UpdateUIByItemChange()
    {
        // Refreshes the owned count and rebuilds the count slider, using the owned count as the
        // new cap, whenever an item is set.
        if (CurrentItemId != 0)
        {
            int myCurrentCount = CheckSalesCount();
            DBC_ItemData ItemData = DBC_ItemData.GetData(CurrentItemId);
            if (m_CountSlider != null && ItemData != null)
            {
                m_CountSlider.value = 0;
                SetCountSlider(ItemData, myCurrentCount);
            }
        }
    }
}
