/*
 * Shows a character speech bubble in edit mode that reacts to the current decoration penalty rate,
 * then hides it after a timer. OnShowBefore starts with the bubble off, and OnShowAfter binds the
 * window to the edit-mode context. ShowTalk picks an animation and text from the rate, shows the
 * bubble and restarts the timer. OnUpdateUI counts shown time and tweens the bubble out once
 * AutoHideSeconds is reached.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using GameData = ZenteDex.GameData;

//============================================================
// 에디트 — 데코 페널티 (RsUIWindowRoomEditDecoPenalty)
//============================================================
[ContextLinkAttribute(typeof(CDEditMode))]
public class RsUIWindowRoomEditDecoPenalty : RsUIWindow
{
	public RsObjectHandler ObjectHandler;
	public RsUITweenAnimPlayer TalkTweenGroup;
	public UILabel TalkText;

	/// <summary>
	/// The comparison uses a strict less-than, so a rate equal to this value already counts as past
	/// the warning.
	/// </summary>
	public float DecoPenaltyRate_WarningValue = 90;
	public float AutoHideSeconds = 4.5f;

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		if (TalkTweenGroup != null)
			TalkTweenGroup.SetActiveWithTween(false, true, false);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		SetContext(CDEditMode.Get);
	}

	/// <summary>
	/// Returns without showing anything when the current field is a Room. isLimit forces the angry
	/// reaction. Otherwise there are three bands: below 90 gives talk01 with Dsc_Deco_Wolf_01, from
	/// 90 up to and including the profile's DecoPenaltyRateMax gives sad01 with Dsc_Deco_Wolf_02,
	/// and above that max gives angry01 with Dsc_Deco_Wolf_03. For example, with a max of 100, a
	/// rate of 95 gives the sad reaction and 101 gives the angry one.
	/// </summary>
	public void ShowTalk(bool isLimit)
	{
		if (ObjectManager.instance.CurFieldType == FieldType.Room)
			return;

		ShowWindow();

		if (TalkTweenGroup != null)
			TalkTweenGroup.SetActiveWithTween(true, true, false);

		if (isLimit == true)
		{
			if (ObjectHandler != null)
			{
				ObjectHandler.SettingStartAnimInfo
					(GameData.Ref_AnimationLists.angry01,
					string.Empty,
					RsSkelAnimControl.ePlayType.AutoSetting,
					true,
					GameData.Ref_AnimationLists.Max);
			}
			RsUtil.SetLabelText(TalkText, RsString.Get(GameData.Ref_GameString.Dsc_Deco_Wolf_03));
		}
		else
		{
			if (CDEditMode.Get.EditProfile.DecoPenaltyRate < DecoPenaltyRate_WarningValue)
			{
				if (ObjectHandler != null)
				{
					ObjectHandler.SettingStartAnimInfo
						(GameData.Ref_AnimationLists.talk01,
						string.Empty,
						RsSkelAnimControl.ePlayType.AutoSetting,
						true,
						GameData.Ref_AnimationLists.Max);
				}
				RsUtil.SetLabelText(TalkText, RsString.Get(GameData.Ref_GameString.Dsc_Deco_Wolf_01));
			}
			else if (CDEditMode.Get.EditProfile.DecoPenaltyRate <= RsGlobalUserMgr.Get.MyData.Profile.DecoPenaltyRateMax)
			{
				if (ObjectHandler != null)
				{
					ObjectHandler.SettingStartAnimInfo
						(GameData.Ref_AnimationLists.sad01,
						string.Empty,
						RsSkelAnimControl.ePlayType.AutoSetting,
						true,
						GameData.Ref_AnimationLists.Max);
				}
				RsUtil.SetLabelText(TalkText, RsString.Get(GameData.Ref_GameString.Dsc_Deco_Wolf_02));
			}
			else
			{
				if (ObjectHandler != null)
				{
					ObjectHandler.SettingStartAnimInfo
						(GameData.Ref_AnimationLists.angry01,
						string.Empty,
						RsSkelAnimControl.ePlayType.AutoSetting,
						true,
						GameData.Ref_AnimationLists.Max);
				}
				RsUtil.SetLabelText(TalkText, RsString.Get(GameData.Ref_GameString.Dsc_Deco_Wolf_03));
			}
		}

		// After the text and animation are chosen, the bubble is switched off and then on again,
		// and the second call uses different flags than the activation above.
		if (TalkTweenGroup != null)
			TalkTweenGroup.SetActiveWithTween(false, true, false);

		if (TalkTweenGroup != null)
			TalkTweenGroup.SetActiveWithTween(true, false, false);

		// Restarting the count here makes the auto-hide delay run from the latest ShowTalk, not
		// from the first.
		mElapedSeconds = 0.0f;
	}

	/// <summary>
	/// Runs only while the window is shown. It adds frame time until the total reaches
	/// AutoHideSeconds, then deactivates the bubble on every later update. The window itself stays
	/// shown, and the count stops growing until ShowTalk resets it.
	/// </summary>
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		if (IsShowState == true)
		{
			if(mElapedSeconds >= AutoHideSeconds)
			{
				if (TalkTweenGroup != null)
					TalkTweenGroup.SetActiveWithTween(false, false, false);

            }
			else
			{
				mElapedSeconds += UnityEngine.Time.deltaTime;
			}
		}
	}
	protected float mElapedSeconds = 0.0f;
}
