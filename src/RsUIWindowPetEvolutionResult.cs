/*
 * Plays the evolution result: SetInfo spawns the pet at its old step in a standing pose, then a
 * coroutine waits PetChangeDuration seconds and respawns it at the next step playing PetChangeAni.
 * The back button is blocked for the wait. Confirm closes both the result and ready modes
 * together.
 */
using ZenteDex.GameData;
using System.Collections;
using UnityEngine;

public class RsUIWindowPetEvolutionResult : RsUIWindow
{
	public RsObjectHandler PetObjectHandler;

	public float PetChangeDuration = 5f;

	public Ref_AnimationLists PetChangeAni = Ref_AnimationLists.Pet_happy01;

	private int mPetId;

	private int mPetEvolutionStep;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		// The same coroutine is also started from SetInfo.
		StartCoroutine(_CompleteEvolution());
	}

	protected override void OnHideActionStart()
	{
		base.OnHideActionStart();
		if (PetObjectHandler != null)
		{
			PetObjectHandler.DespawnObject();
		}
		// Reset so a later show starts from fresh ids.
		mPetId = 0;
		mPetEvolutionStep = 0;
	}

	public void SetInfo(int petId, int petEvolutionStep)
	{
		mPetId = petId;
		mPetEvolutionStep = petEvolutionStep;
		if (PetObjectHandler != null)
		{
			PetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
			PetObjectHandler.DisplayPetID = mPetId;
			PetObjectHandler.DisplayPetEvolutionLv = mPetEvolutionStep;
			PetObjectHandler.SpawnObject();
			PlayPetAnimation(Ref_AnimationLists.Pet_stand01, true);
		}
		StartCoroutine(_CompleteEvolution());
	}

	private IEnumerator _CompleteEvolution()
	{
		// Set for the whole wait so back cannot close the window mid-change; cleared only after
		// the swap.
		RsUIBackButtonHandler.BlockExecuteBackButtonHandler = true;
		yield return new WaitForSeconds(PetChangeDuration);
		if (PetObjectHandler != null)
		{
			PetObjectHandler.DespawnObject();
			PetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
			PetObjectHandler.DisplayPetID = mPetId;
			// With the default 5 seconds, a step 2 pet is shown as step 3 five seconds after
			// starting.
			PetObjectHandler.DisplayPetEvolutionLv = mPetEvolutionStep + 1;
			PetObjectHandler.SpawnObject();
			PlayPetAnimation(PetChangeAni, true);
		}
		RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
	}

	public void PlayPetAnimation(Ref_AnimationLists status, bool force = false)
	{
		// Skips when the model already plays that state by name; force is passed through to
		// SetAniState.
		if (PetObjectHandler != null && PetObjectHandler.SkelAnimControl != null && PetObjectHandler.SkelAnimControl.CurrentAniStateName != status.ToString())
		{
			PetObjectHandler.SkelAnimControl.SetAniState(status, RsSkelAnimControl.ePlayType.AutoSetting, true, force);
		}
	}

	public void OnButton_Confirm()
	{
		RsUIMode.EndList(RsUIMode.eOption.None, new eRsUIMode[2]
		{
			eRsUIMode.Pet_Evolution_Result,
			eRsUIMode.Pet_Evolution_Ready
		});
	}
}
