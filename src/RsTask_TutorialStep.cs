/*
 * Abstract base for tutorial steps that run as tasks. It holds tutorial, step and save-point ids
 * with save and skip flags, and its default coroutine only waits for one frame end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;

public abstract class RsTask_TutorialStep : RsTask_Base
{
	public bool NeedSave = false;
	public bool IgnoreNextSteps = false;

	public int SavePointId_Index;
	public int TutorialBaseId;
	public int SavePointId;
	public int TutorialStepId;
	public int TutorialId;

	public string TutorialType;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		yield return new UnityEngine.WaitForEndOfFrame();
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Each concrete step supplies its own description text.
	/// </summary>
	public abstract string GuiDesc();
}
