/*
 * Counts down to the daily reset from a server time plus a millisecond offset. When it fires, it
 * clears its armed flag and asks the server to reset daily data and refresh daily missions.
 */
using System;
using ZenteDex.GameContext;

public class CDDailyResetTimer : CDTimer 
{
	protected bool isUpdateTimer = false;
	
	public void SetDailyResetTimer(DateTime currentServerTime, long remainMiliseconds)
	{
		isUpdateTimer = true;
		base.InitTimer(currentServerTime, RsUtil.AddedDateTime(currentServerTime, remainMiliseconds));
	}
	
	public override void UpdateTimer()
	{
		if (isUpdateTimer == false)
		{
			return;
		}
		
		base.UpdateTimer();
	}
	
	protected override void OnCompleteTimer()
	{
		base.OnCompleteTimer();
		
		// Disarming first makes later ticks return early until SetDailyResetTimer arms the timer
		// again.
		isUpdateTimer = false;

		RsRequest.Do_ResetDailyGameData();
		RsRequest.Do_RefreshDailyMission();
		
		if (RsGlobalUserMgr.IsInstancing == true)
		{
			RsGlobalUserMgr.Get.MyData.LoginBonus.dailyReset = true;
		}
	}
}
