/*
 * Tutorial step that plays a named animation on either the user's room character or a tutorial NPC
 * found by id, then waits waitDelay seconds. An unknown NPC id or an empty animation name skips
 * the animation but still waits.
 */
using System;
using ZenteDex;
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;
using System.Collections.Generic;

[Serializable]
[RsTaskTitleAttribute("아바타 애니메이션")]
public class RsTask_TutorialStep_AvartarAnim : RsTask_TutorialStep
{
	public TTargetType TargetType;
	public string AnimName = string.Empty;
	public int NPC_Id = 0 ;
	public float waitDelay = 0.0f;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		// While skipping to the next save point, only one frame end passes and waitDelay is
		// ignored.
		if ( RsTutorialManager.GET.ignoreUntilNextSavePoint )
		{
			yield return new UnityEngine.WaitForEndOfFrame();
			yield break;
		}
		RsObjectHandler objHandler = null;
		// UserCharHandler
		if( TargetType == TTargetType.USER_CHARACTER)
		{
			objHandler = RsObjectHandler.UniqueRoomCharHandler;
		}
		else if(TargetType == TTargetType.NPC)
		{
			RsNPCAICtrl targetNpc;
			if( RsTutorialManager.GET.TutorialNPCList.TryGetValue(NPC_Id, out targetNpc) == true)
			{
				objHandler = targetNpc.objHandler;
			}
		}
		if( objHandler != null && string.IsNullOrEmpty(AnimName) == false)
		{
			objHandler.SettingStartAnimInfo(AnimName);
		}
		yield return new UnityEngine.WaitForSeconds(waitDelay);
	}

	public string GuiTitle()
	{
		return "아바타 애니메이션";
	}

	public override string GuiDesc()
	{
		return string.Format("{0}", " ");
	}
}
