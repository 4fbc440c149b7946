/*
 * Tutorial step that passes ShowResultPopup to the manager and asks for reward Reward_Id, except
 * on the Valrinor network kind. If NeedSave is set, it then saves the save point, unless the
 * user's data already marks that point complete. Skipping mode is left on only when
 * IgnoreNextSteps is set. The step ends after a fixed-update wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
	
	[System.Serializable]
	[RsTaskTitle("보상 아이템 지급")]
	public class RsTask_TutorialStep_RewardItem : RsTask_TutorialStep
	{
		public int  					Reward_Id;
		public int						SelectIndex;
		public bool						ShowResultPopup = true;
		
		public RsTask_TutorialStep_RewardItem()
		{
		}

		public override IEnumerator _DoTask(RsProgressPrint print)
		{
			RsTutorialManager.GET.ShowResultPopup = ShowResultPopup;

			// On the Valrinor network kind no reward request is made.
			if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
			{
				// DoNothing
			}
			else {
				yield return StartCoroutine( RsTutorialManager.GET.RequestRewardItem(Reward_Id) );
			}

			if (NeedSave) {
				if( RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(SavePointId) == false ) {
					if( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
						yield return StartCoroutine( RsRequest.Req_TutorialSave(SavePointId) );

						// The Valrinor save is confirmed by polling IsSaveComplete once per frame,
						// so this step cannot finish until that flag becomes true.
						while ( RsTutorialManager.GET.IsSaveComplete == false ) {
							yield return new WaitForEndOfFrame();
						}
					}
					else {
						yield return StartCoroutine( RsTutorialManager.GET.SaveTutorial(TutorialBaseId, SavePointId) );
					}
				}
				
				// The flag is only changed when skipping is already on. A save point that was
				// already complete still ends skipping here, unless IgnoreNextSteps keeps it on.
				if( RsTutorialManager.GET.ignoreUntilNextSavePoint ) {
					if( IgnoreNextSteps ) {
						RsTutorialManager.GET.ignoreUntilNextSavePoint = true;
					}
					else {
						RsTutorialManager.GET.ignoreUntilNextSavePoint = false;
					}
				}
			}

			yield return new WaitForFixedUpdate();
		}

		public string GuiTitle()
		{
			return "보상 아이템 지급";
		}
		
		public override string GuiDesc()
		{
			return string.Format("{0}", " ");
		}
	}
