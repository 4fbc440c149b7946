/*
 * Tutorial step that only sets the manager's IsTutorialReady flag, then waits for the end of the
 * frame before it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

	[System.Serializable]
	[RsTaskTitle("Ready To Start")]
	public class RsTask_TutorialStep_Ready : RsTask_TutorialStep
	{
		public RsTask_TutorialStep_Ready()
		{
		}
		
		public override IEnumerator _DoTask(RsProgressPrint print)
		{
			RsTutorialManager.GET.IsTutorialReady = true;
			
			yield return new WaitForEndOfFrame();
			
			yield break;			
		}
		
		public string GuiTitle()
		{
			return "Ready To Start";
		}	
		
		public override string GuiDesc()
		{
			return string.Format("{0}", " ");
		}	
		
	}
