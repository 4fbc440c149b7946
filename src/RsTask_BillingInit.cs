/*
 * Shows the billing-init lock, runs the billing manager's initialisation coroutine to its end,
 * then clears the lock.
 */
using UnityEngine;
using System.Collections;

public class RsTask_BillingInit : RsTask_Base
{
	public RsTask_BillingInit() : base()
	{
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BillingInit, true);
		yield return StartCoroutine(RsBillingMgr.Get._InitBillingProcess());
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BillingInit, false);
	}

	/// <summary>
	/// Same steps without a progress print, for callers that run the coroutine directly.
	/// </summary>
	public IEnumerator _DoTask()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BillingInit, true);
		yield return StartCoroutine(RsBillingMgr.Get._InitBillingProcess());
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BillingInit, false);
	}
}
