/*
 * Runs a full-screen fade in or out through RsUIGlobalCommon, then waits the same duration again
 * before the step ends. Only FADE_OUT passes the color; FADE_IN uses the duration alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 스크린 Fade 추가
/// </summary>
[RsTaskTitle("Fade In Out")]
[System.Serializable]
public class RsTask_TutorialStep_FadeInOut : RsTask_TutorialStep
{
	public TFadeType FadeType = default;
    public float duration = RsUIGlobalCommon.Get.FadeInOut_DefaultDuration;
    public Color color = Color.black;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        else
        {
            if (FadeType == TFadeType.FADE_IN)
            {
                yield return StartCoroutine(RsUIGlobalCommon.Get._FadeIn(duration));
            }
            else if (FadeType == TFadeType.FADE_OUT)
            {
                yield return StartCoroutine(RsUIGlobalCommon.Get._FadeOut(duration, color));
            }

            // This wait starts after the fade coroutine returns, so a duration of 1 second gives
            // the fade time plus one more second. Any other FadeType only waits.
            yield return new UnityEngine.WaitForSeconds(duration);
        }
    }

	public string GuiTitle()
	{
		return "Fade In Out";
	}

	override public string GuiDesc()
	{
		return string.Format("{0}", new object[] { " " });
	}
}
