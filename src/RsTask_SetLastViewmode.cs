/*
 * Coroutine loading task that waits for the end of the frame, then reapplies the field's current
 * view mode through the view-mode window.
 */
using System.Collections;
using UnityEngine;
public class RsTask_SetLastViewmode : RsTask_Base
{
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsFieldLoadingDebug.Log("SetLastViewmode._DoTask", "Begin", true);
		yield return new WaitForEndOfFrame();
		RsUIWindowViewmode.Get.SetViewMode();
		yield return null;
		RsFieldLoadingDebug.Log("SetLastViewmode._DoTask", "End", true);
		yield break;
	}
}
