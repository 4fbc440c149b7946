/*
 * Retries billing setup under the billing-init lock. It initialises billing again only if it has
 * not succeeded yet. It refreshes the cash sale groups when the last refresh is at least 30
 * seconds old or an error was flagged. Then it refreshes the open window that matches the purchase
 * type.
 */
using UnityEngine;
using System.Collections;

public class RsTask_BillingInitRetry : RsTask_Base
{
	private eBillingPurhcaseType m_type;
    private bool m_bError;

    public RsTask_BillingInitRetry(eBillingPurhcaseType purchaseType, bool bError=false) : base()
	{
		m_type = purchaseType;
        m_bError = bError;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BillingInit, true);
		if (RsBillingMgr.Get.IsInitSuccess() == false)
			yield return StartCoroutine(RsBillingMgr.Get._InitBillingProcess());

		// For example, a last refresh at 100 s and now 125 s gives 25 < 30, so there is no refresh
		// unless m_bError is set.
		if (30f <= Time.realtimeSinceStartup - RsBillingMgr.Get.LastSaleGroupRefreshTime || m_bError)
		{
			yield return StartCoroutine(RsRequest._Cash_GetSaleGroup());
		}

		// Each window is refreshed only if it exists and is shown; other purchase types refresh
		// nothing.
		if(m_type == eBillingPurhcaseType.Cash)
		{
			RsUIWindowShopCash shopCashItem = RsUIMode.WindowShopCash;
			if (null != shopCashItem && shopCashItem.IsShowWindow)
				shopCashItem.UpdateLayoutScroll();
		}
		else if(m_type == eBillingPurhcaseType.LimitedTime)
		{
			RsUIWindowCashPromotion ui = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCashPromotion>(eRsWindowType.Popup_Event_sale);
			if (null != ui && ui.IsShowWindow)
				ui.RefreshCashData();
		}
		else if (m_type == eBillingPurhcaseType.Present)
		{
			RsUIWindowGiftShop ui = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGiftShop>(eRsWindowType.Shop_Gift);
			if (null != ui && ui.IsShowWindow)
				ui.UpdateLayoutScroll();
		}
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BillingInit, false);
    }
}
