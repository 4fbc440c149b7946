/*
 * Under the cash-promotion lock, sends the level-up request when the network kind is Client and
 * stores a successful response in the cash promotion manager. It then shows the cash promotion
 * unconditionally.
 */
using UnityEngine;
using System.Collections;
using System;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsTask_CashPromotionLvUp : RsTask_Base
{
	public RsTask_CashPromotionLvUp() : base()
	{
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotion, true);
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			REQ_CASHPROMOTION_LVUP req = new REQ_CASHPROMOTION_LVUP();

			yield return RsNetwork.Get.Request<RES_CASHPROMOTION_LVUP>(req, Res_CashPromotionLvUp_Client, 0);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._CashPromotion, false);

		yield return StartCoroutine(RsCashPromotionMgr.Get._ShowCashPromotion());
	}

	/// <summary>
	/// Whatever the result, PassThrough is returned; only SUCCESS reaches SetLvUp_Client.
	/// </summary>
	public eCommonResponse Res_CashPromotionLvUp_Client(Ref_CmdResult cmdResult, RES_CASHPROMOTION_LVUP res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsCashPromotionMgr.Get.SetLvUp_Client(res);
		}
		return eCommonResponse.PassThrough;
	}
}
