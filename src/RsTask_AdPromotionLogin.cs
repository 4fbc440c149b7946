/*
 * Waits until the monthly login bonus window is no longer shown. Only if the main-room tutorial is
 * complete, it raises the login-bonus lock. On the Valrinor network kind it then shows the ad
 * promotion window with the inducing images, and finally lowers the lock.
 */
using UnityEngine;
using System.Collections;
using ZenteDex;
using ZenteDex.Network;

public class RsTask_AdPromotionLogin : RsTask_Base
{
	public RsTask_AdPromotionLogin() : base()
	{
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		while(RsGlobalUserMgr.Get.MyData.LoginBonusMonthly.isShowMonthLoginBonusWindow)
		{
			yield return true;
		}
		if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._LoginBonus, true);
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				ZenteDex.Network.InducingImage[] inducingImage = ZenteDex.GameContext.CDInducingImage.Get.GetImageUrl();
				// With an empty image array no window opens, but the lock is still released below.
				if (inducingImage.Length > 0)
				{
					RsUIMode.WindowPopupAdPromotion.ShowAdPromotionWindow(inducingImage);
				}
			}
			else if (RsNetwork.Kind == eRsNetworkKind.Client)
			{
			}
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._LoginBonus, false);
		}
		yield return new WaitForEndOfFrame();
	}
}
