/*
 * Yields one frame at a time until the owner group reports that CheckFlagList holds under
 * CalculateKind. GuiDesc gives a one-line description listing the flags.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[RsTaskTitle("완료 조건체크")]
[Serializable]
public class RsTask_CheckFlag : RsTask_Base, ITaskTutorial
{
	/// <summary>
	/// CheckFlag의 계산 방법
	/// </summary>
	public eTaskCheckFlag CalculateKind = eTaskCheckFlag.And;

	/// <summary>
	/// Check 단계 필요한 flag 리스트 
	/// </summary>
	public List<string> CheckFlagList = new List<string>();

	public RsTask_CheckFlag() : base()
	{
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		// OwnerGroup must be set before the task runs; it reads a weak reference and gives null
		// once the group is gone.
		while (!OwnerGroup.IsCheckFlag(CalculateKind, CheckFlagList))
		{
			yield return null;
		}
	}

	public string GuiDesc()
	{
		return string.Format("{0} 조건이 모두 참일때까지 대기", RsUtil.MergeStrings(", ", CheckFlagList.ToArray()));
	}
}
