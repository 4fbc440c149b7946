/*
 * Runs the cash shop window. Tab toggles choose between the CASH tab, whose goods come from the
 * billing manager's selected sale group, and other tabs, whose goods come from network game data
 * by tab id. UpdateLayoutScroll rebuilds the single ShopItemLayout for the current tab, then
 * applies a focus request stored by FocusIndicatorByItemID. On show the CASH tab is not drawn
 * directly; a billing init retry task is queued instead, while other tabs draw at once. Each hide
 * returns the window to the CASH tab with no focus.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDShop))]
public class RsUIWindowShopCash : RsUIWindow
{
    public RsUILayoutScrollView ShopItemLayout;

    private eRsIndicatorOption FocusIndicatorOption;

    /// <summary>
    /// Replaced in OnAwakeUI by the layout's own overlay space when the layout exists. It is
    /// applied on every tab except CASH, which uses 0.
    /// </summary>
    private int OverlaySpaveValue = 90;
    private List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();
    public UIWidget m_CashMsgWidget;
    private Type_ShopTapType m_CurrentTabType = Type_ShopTapType.CASH;
    /// <summary>
    /// -1 means no focus request; any other value is compared with slot item ids.
    /// </summary>
    private int FocusItemId = -1;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (ShopItemLayout != null)
        {
            OverlaySpaveValue = ShopItemLayout.OverlaySpace;
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetCashShopTab(m_CurrentTabType);

        // The CASH tab waits for the billing task instead of drawing here.
        if (m_CurrentTabType == Type_ShopTapType.CASH)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_BillingInitRetry(eBillingPurhcaseType.Cash));
        }
        else
        {
            UpdateLayoutScroll();
        }

        CDShop.Get.SetShopTagTab();
        SetContext(CDShop.Get);
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        m_CurrentTabType = Type_ShopTapType.CASH;
        FocusItemId = -1;

        // Layout data is cleared only when no Shop_Cash mode remains.
        if (RsUtil.IsExistModeNow(eRsUIMode.Shop_Cash) == false)
        {
            LayoutItemList.Clear();

            if (ShopItemLayout != null)
                ShopItemLayout.ClearLayout();
        }
    }

    public void SetCashShopTab(Type_ShopTapType ShopTabType = Type_ShopTapType.CASH)
    {
        RsUIToggledObjects[] toggles = GetComponentsInChildren<RsUIToggledObjects>();

        foreach (RsUIToggledObjects t in toggles)
        {
            RsUIShopTabHandler tabHandler = t.GetComponent<RsUIShopTabHandler>();

            if (tabHandler != null)
            {
                // Each toggle that has a tab handler is made active only when its TabType equals
                // the requested tab.
                t.SetActive(ShopTabType == tabHandler.TabType);
            }
        }

        m_CurrentTabType = ShopTabType;

        CDShop.Get.ChangeShopNewTagTab(m_CurrentTabType, false);

        RsUtil.SetActive(m_CashMsgWidget, false);
    }

    public void OnItemShopTabSlotClick(Type_ShopTapType ShopTabType)
    {
        // Clicking the current tab does nothing, so the list is not rebuilt.
        if (Type_ShopTapType.NONE != ShopTabType && m_CurrentTabType != ShopTabType)
        {
            SetCashShopTab(ShopTabType);
            UpdateLayoutScroll();
        }
    }

    public void UpdateLayoutScroll()
    {
        if (null == ShopItemLayout)
        {
            return;
        }

        // A Max tab leaves the layout untouched.
        if (m_CurrentTabType == Type_ShopTapType.Max)
        {
            return;
        }

        List<RsUILayoutItem.DrawData> drawDatas = new List<RsUILayoutItem.DrawData>();

        if (m_CurrentTabType == Type_ShopTapType.CASH)
        {
            ShopItemLayout.OverlaySpace = 0;

            List<DBC_CashGoodsInfo> cashShopGoodsData = RsBillingMgr.Get.GetSelectedSaleGroup();
            if (cashShopGoodsData != null)
            {
                for (int i = 0; i < cashShopGoodsData.Count; ++i)
                {
                    DBC_CashGoodsInfo cashGoodsInfo = cashShopGoodsData[i];
                    drawDatas.Add(new RsUILayoutShopCashSlot.ItemSlotData(cashGoodsInfo));
                }
            }
        }
        else
        {
            List<DBC_ShopGoods> shopGoodsData = RsNetGameData.Get.GetCashShopGoodsDataByTabID((int)(m_CurrentTabType));
            if (shopGoodsData != null)
            {
                for (int i = 0; i < shopGoodsData.Count; ++i)
                {
                    DBC_ShopGoods shopGoods = shopGoodsData[i];
                    drawDatas.Add(new RsUILayoutShopCashSlot.ItemSlotData(shopGoods));
                }
            }

            ShopItemLayout.OverlaySpace = OverlaySpaveValue;
        }

        // The returned items are what SettingIndicator searches.
        LayoutItemList = ShopItemLayout.AutoSettingLayout(false, drawDatas.Count, drawDatas);
        SettingIndicator();
    }

    public void FocusIndicatorByItemID(int itemID, eRsIndicatorOption option)
    {
        this.FocusItemId = itemID;
        this.FocusIndicatorOption = option;
    }

    /// <summary>
    /// Gives the focus option to slot data whose item id matches FocusItemId and clears the option
    /// on the rest. It then refreshes drawn slots and scrolls to the first match, MiddleLeft for
    /// several matches and MiddleCenter for one. The request is not cleared here; it lasts until
    /// OnHideAfter resets it to -1.
    /// </summary>
    private void SettingIndicator()
    {
        if (FocusItemId != -1)
        {
            List<RsUILayoutItem> focsuLayoutItem = new List<RsUILayoutItem>();

            for (int i = 0; i < LayoutItemList.Count; i++)
            {
                RsUILayoutItem layoutItem = LayoutItemList[i];
                RsUILayoutShopCashSlot.ItemSlotData slotData = layoutItem.GetDrawData<RsUILayoutShopCashSlot.ItemSlotData>();

                if (slotData != null)
                {
                    slotData.IndicatorOption = 0;

                    if (slotData.ItemData != null && slotData.ItemData.ItemId == FocusItemId)
                    {
                        slotData.IndicatorOption = FocusIndicatorOption;
                        focsuLayoutItem.Add(layoutItem);
                    }
                }
            }

            List<RsUILayoutItem> CurrentLayoutItems = ShopItemLayout.GetLayoutItems();
            for (int i = 0; i < CurrentLayoutItems.Count; i++)
            {
                RsUILayoutItem layoutItem = CurrentLayoutItems[i];
                RsUILayoutShopCashSlot shopSlot = layoutItem.GetDrawItem<RsUILayoutShopCashSlot>();

                if (shopSlot != null)
                {
                    shopSlot.UpdateIndicator();
                }
            }

            if (focsuLayoutItem.Count > 0)
            {
                ShopItemLayout.FocusLayoutRect(focsuLayoutItem[0], (focsuLayoutItem.Count > 1) ? eRsLayoutAlign.MiddleLeft : eRsLayoutAlign.MiddleCenter);
            }
        }
    }


    public void OnButton_ShowTermsWebPage()
    {
        RsPlatformMgr.Get.ShowTermsWebPage();
    }
} //end of RsUIWindowShopCash
