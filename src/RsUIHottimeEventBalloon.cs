/*
 * Fills a progress bar with the elapsed share of the current event each frame while the event is
 * enabled.
 */
using UnityEngine;


public class RsUIHottimeEventBalloon : RsUIFieldBalloon
{
	public UIProgressBar ProgressBar;

	public RsUIHottimeEventBalloon()
	{
	}

	void Update()
	{
		if (ZenteDex.GameContext.CDRequest.Get.EnableEvent == true)
		{
			if (ProgressBar != null)
			{
				float dt = ZenteDex.GameContext.CDRequest.Get.EventRemainTime;

				// Example: 30 seconds left of 120 gives remain 0.25 and bar 0.75. At zero or
				// below, the bar keeps its last value.
				if (dt > 0)
				{ 
					float remain = dt / ZenteDex.GameContext.CDRequest.Get.EventTotalTime;
					ProgressBar.value = 1 - remain;
				}
			}
		}
	}
}
