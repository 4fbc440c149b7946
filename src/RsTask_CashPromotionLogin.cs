/*
 * Waits out the monthly login bonus window. Then, under the cash-promotion lock, it sends the
 * login request when the network kind is Client. A successful response is handed to the cash
 * promotion manager. Afterwards the cash promotion is shown, but only if that manager is already
 * instanced.
 */
using UnityEngine;
using System.Collections;
using System;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsTask_CashPromotionLogin : RsTask_Base
{
	public RsTask_CashPromotionLogin() : base()
	{
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		while (RsGlobalUserMgr.Get.MyData.LoginBonusMonthly.isShowMonthLoginBonusWindow)
		{
			yield return true;
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotion, true);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			REQ_CASHPROMOTION_LOGIN req = new REQ_CASHPROMOTION_LOGIN();

			// Only the Client network kind sends a request. For Valrinor, the lock is just shown
			// and cleared.
			yield return RsNetwork.Get.Request<RES_CASHPROMOTION_LOGIN>(req, Res_CashPromotionLogin_Client, 0);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotion, false);

		if (RsCashPromotionMgr.IsInstancing)
			yield return StartCoroutine(RsCashPromotionMgr.Get._ShowCashPromotion());
	}

	/// <summary>
	/// Only a SUCCESS result updates the manager; PassThrough is returned in every case.
	/// </summary>
	public eCommonResponse Res_CashPromotionLogin_Client(Ref_CmdResult cmdResult, RES_CASHPROMOTION_LOGIN res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsCashPromotionMgr.Get.SetLogin_Client(res);
		}
		return eCommonResponse.PassThrough;
	}
}
