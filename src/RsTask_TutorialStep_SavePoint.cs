using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
	
[System.Serializable]
[RsTaskTitle("Save Point")]
public class RsTask_TutorialStep_SavePoint : RsTask_TutorialStep
{
	public bool isTutorialFinish = false; // 튜토리얼 완전 종료 여부
	public int Next_StepId;
	
	public RsTask_TutorialStep_SavePoint()
	{
	}
	
	/// <summary>
	/// The server is only asked to save when the point is not yet recorded as complete.
	/// </summary>
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		if (NeedSave) {
			// 서버의 튜토리얼 완료정보와 포함하고 있지 않을 경우에만 서버에 요청을 넣는다.
			if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(SavePointId) == false) {
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor) {
					// On Valrinor, finish handling runs before the save request; on other kinds,
					// isTutorialFinish is passed to SaveTutorial.
					if (isTutorialFinish) {
						// 튜토리얼 완료로 판별되었다.
						RsTutorialManager.GET.FinishTutorial();
						RsGlobalUserMgr.Get.MyData.Tutorial.AddTutorialBaseComplete(TutorialBaseId);
						RsTutorialManager.GET.CheckMainRoomComplete(TutorialBaseId);
					}

					yield return RsTask.Get.Request(RsRequest.Req_TutorialSave(SavePointId));
					// This waits frame by frame until IsSaveComplete is set.
					while (RsTutorialManager.GET.IsSaveComplete == false) {
						yield return new WaitForEndOfFrame();
					}
				}
				else {
					yield return RsTask.Get.Request( RsTutorialManager.GET.SaveTutorial(TutorialBaseId, SavePointId, isTutorialFinish) );
				}
			}

			// Reaching the save point ends skipping, also when it was already complete.
			if( RsTutorialManager.GET.ignoreUntilNextSavePoint ) {
				if( IgnoreNextSteps ) {
					RsTutorialManager.GET.ignoreUntilNextSavePoint = true;
				}
				else {
					RsTutorialManager.GET.ignoreUntilNextSavePoint = false;
				}
			}
		}

		// A Next_StepId of zero or less means no jump. A jump happens even when no save was made.
		if(Next_StepId > 0) {
			RsTutorialManager.GET.PlayNextStep( Next_StepId );
		}

		yield return new WaitForFixedUpdate();
	}
	
	public string GuiTitle()
	{
		return "Save Point";
	}
	
	public override string GuiDesc()
	{
		return string.Format("{0}", " ");
	}
}
