/*
 * A pooled speech balloon for a character. Init records the prefab kind, hides the name, title,
 * emotion and tween objects, and caches the longest enable and disable tween durations.
 * SetDialogText moves CurrentDialogStatus through ShowAction to Show, or through HideAction to
 * Hide, and uses Invoke with those cached durations to reach the settled state once the tweens
 * have had time to play. Update counts time for an optional auto-hide. Colliders are turned on
 * only when a click callback is given, and OnClick_Dialog forwards clicks to it. On hide the
 * callback is cleared and the balloon goes back to the global dialog manager, while OnSpawned and
 * OnDespawned keep IsSpawned in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowBalloonDialog : RsUIWindow
{
	////////////////////////////////////
	// data
	////////////////////////////////////
	public enum eDialogStatus
	{
		None,
		ShowAction,
		Show,
		HideAction,
		Hide,
	}

	public delegate void _Dialog_OnClick();
	/// <summary>
	/// Replaced on every SetDialogText call and cleared in OnHideAfter, so a reused balloon never
	/// keeps an earlier owner's handler.
	/// </summary>
	protected _Dialog_OnClick OnClickFunc = null;

	public eDialogStatus	CurrentDialogStatus { get; protected set; }

	public bool				IsSpawned { get; set; }

	public UILabel			Label_Name;
	public UILabel			Label_Title;
	public UILabel			Label_Dialog;
	public RsUIChildWidgetAlign Align;
    public RsUISubState Dialog_SubState;

	public GameObject EmotionBalloon;
	public UISprite EmotionIcon;

	////////////////////////////////////
	// function protected
	protected List<UIPanel> PanelList;

	/// <summary>
	/// float.MaxValue means "never auto-hide"; SetDialogText tests for that exact value to set
	/// AutoHideDialog.
	/// </summary>
	protected float			AutoHideDialogDuration = float.MaxValue;
	protected bool			AutoHideDialog;
	protected float			ElapsedDailogSeconds;

	public List<RsUITweenAnimPlayer>	Dialog_TweenPlayerList = new List<RsUITweenAnimPlayer>();

	/// <summary>
	/// Longest self Enable and Disable tween duration across Dialog_TweenPlayerList, filled in by
	/// Init; each is used as the Invoke delay before the status settles on Show or Hide.
	/// </summary>
	protected float			Dialog_SelfEnableTween_Duration;
	protected float			Dialog_SelfDisableTween_Duration;

	protected Collider[]	MyColliders;
	protected Collider2D[]	MyCollider2Ds;
	////////////////////////////////////
	// function override

	protected override void OnAwakeUI()
	{
		// Passing true includes panels under inactive objects; sorting by ascending depth lets
		// SetPanelDepth renumber them without changing their relative order.
		var list = gameObject.GetComponentsInChildren<UIPanel>(true);
		PanelList = new List<UIPanel>(list);
		if (1 < PanelList.Count) {
			PanelList.Sort((left, right) =>
			{
				return left.depth.CompareTo(right.depth);
			});
		}

		// Cached once, inactive colliders included, so SettingCollider can toggle them without
		// searching the hierarchy again.
		MyColliders = GetComponentsInChildren<Collider>(true);
		MyCollider2Ds = GetComponentsInChildren<Collider2D>(true);

		CurrentDialogStatus = eDialogStatus.None;
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		// Clearing the callback stops a balloon taken from the pool from firing a handler set for
		// an earlier use.
		OnClickFunc = null;

		// Returning the balloon to the pool is skipped when no manager instance exists.
		if (null != RsUIGlobalDialogMgr.Get) {
			RsUIGlobalDialogMgr.Get.Despawn_Dialog(this);
		}
	}
	////////////////////////////////////

	[System.NonSerialized]
	[HideInInspector]
	public RsUIGlobalDialogMgr.ePrefabKind PrefabKind;
	/// <summary>
	/// Must run before SetDialogText, because it fills the cached tween durations; with an empty
	/// list both stay 0 and status changes happen at once.
	/// </summary>
	public void Init(RsUIGlobalDialogMgr.ePrefabKind kind)
	{
		PrefabKind = kind;

		Label_Name.gameObject.SetActive(false);
		Label_Title.gameObject.SetActive(false);

		RsUtil.SetActive(EmotionBalloon, false);

		if (null != Dialog_TweenPlayerList) {
			CurrentDialogStatus = eDialogStatus.None;
			float maxEnableTweenDuration = 0f;
			float maxDisableTweenDuration = 0f;
			for (int i = 0; i < Dialog_TweenPlayerList.Count; ++i) {
				RsUITweenAnimPlayer tweenPlayer = Dialog_TweenPlayerList[i];
				if (null != tweenPlayer) {
					tweenPlayer.gameObject.SetActive(false);

					maxEnableTweenDuration = Mathf.Max(maxEnableTweenDuration, tweenPlayer.GetTweenSelfDuration(RsUITweenAnimPlayer.eTweenSelfState.Enable));
					maxDisableTweenDuration = Mathf.Max(maxDisableTweenDuration, tweenPlayer.GetTweenSelfDuration(RsUITweenAnimPlayer.eTweenSelfState.Disable));
				}
			}
			Dialog_SelfEnableTween_Duration = maxEnableTweenDuration;
			Dialog_SelfDisableTween_Duration = maxDisableTweenDuration;
		}
	}
	
	public void SetName(string charName, string title, Color NameColor, bool withAlign = true)
	{
		// The name is hidden when it is empty, when the local DB manager is not instanced, or when
		// the Title_Show option is off; IsInstancing is tested before Get, so Get is only read
		// when an instance exists. The title follows the same rule.
		if (string.IsNullOrEmpty(charName) || !RsGlobalLocalDBMgr.IsInstancing || false == RsGlobalLocalDBMgr.Get.GameOption.Title_Show) {
			Label_Name.text = string.Empty;
			Label_Name.gameObject.SetActive(false);
		} else {
			Label_Name.gameObject.SetActive(true);
			Label_Name.text = charName;
			Label_Name.color = NameColor;
		}

		if (string.IsNullOrEmpty(title) || !RsGlobalLocalDBMgr.IsInstancing || !RsGlobalLocalDBMgr.Get.GameOption.Title_Show) {
			Label_Title.text = string.Empty;
			Label_Title.gameObject.SetActive(false);
		} else {
			Label_Title.gameObject.SetActive(true);
			Label_Title.text = title;
		}

		// Callers who change several parts can pass false and call ReAlign once at the end.
		if (withAlign) {
			Align.ReAlign();
		}
	}

	public void SetDialogStatus_Hide()
	{
		CurrentDialogStatus = eDialogStatus.Hide;
	}
	public void SetDialogStatus_Show()
	{
		CurrentDialogStatus = eDialogStatus.Show;
	}

	/// <summary>
	/// A null or empty msg starts hiding; any other text starts showing. With duration 3 the
	/// balloon auto-hides once Update has counted more than 3 seconds. The allowOverlap flags
	/// replay the tweens even when the balloon is already moving toward that state.
	/// </summary>
	public void SetDialogText(eRsUISubState subState, string msg, float duration = float.MaxValue, _Dialog_OnClick onClick = null, bool allowOverlapTweenEnable = false, bool allowOverlapTweenDisable = false)
	{
		OnClickFunc = onClick;

		RsUtil.SetActive(EmotionBalloon, false);

		// Without a callback the colliders are off, so the balloon does not catch clicks.
		SettingCollider(onClick != null ? true : false);

		if (null != Dialog_SubState) {
			Dialog_SubState.SetState(subState, false);
		}

		AutoHideDialogDuration = duration;
		if (AutoHideDialogDuration == float.MaxValue) {
			AutoHideDialog = false;
		} else {
			AutoHideDialog = true;
		}
		// Resetting the counter here means each new text restarts the auto-hide countdown.
		ElapsedDailogSeconds = 0f;
	    if (string.IsNullOrEmpty(msg))
	    {
            // The hide tween is not run again while the balloon is already hiding or hidden,
            // unless allowOverlapTweenDisable is set.
            if (allowOverlapTweenDisable ||
               (CurrentDialogStatus != eDialogStatus.HideAction && CurrentDialogStatus != eDialogStatus.Hide))
            {
                CurrentDialogStatus = eDialogStatus.HideAction;
                if (null != Dialog_TweenPlayerList)
                {
                    for (int i = 0; i < Dialog_TweenPlayerList.Count; ++i)
                    {
                        RsUITweenAnimPlayer tweenPlayer = Dialog_TweenPlayerList[i];
                        if (null != tweenPlayer)
                        {
                            tweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable);
                        }
                    }
                }

                if (0f < Dialog_SelfDisableTween_Duration)
                {
                    // CancelInvoke drops a pending SetDialogStatus_Show, so an earlier show cannot
                    // overwrite this hide when its timer fires.
                    CancelInvoke();
                    Invoke("SetDialogStatus_Hide", Dialog_SelfDisableTween_Duration);
                }
                else
                {
                    CurrentDialogStatus = eDialogStatus.Hide;
                }
            }
	    }
	    else
	    {
	        if (allowOverlapTweenEnable ||
	            (CurrentDialogStatus != eDialogStatus.ShowAction && CurrentDialogStatus != eDialogStatus.Show))
	        {
	            CurrentDialogStatus = eDialogStatus.ShowAction;
	            if (null != Dialog_TweenPlayerList)
	            {
	                for (int i = 0; i < Dialog_TweenPlayerList.Count; ++i)
	                {
	                    RsUITweenAnimPlayer tweenPlayer = Dialog_TweenPlayerList[i];
	                    if (null != tweenPlayer)
	                    {
	                        tweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable, true, true);
	                    }
	                }
	            }

	            Label_Dialog.text = msg;
	            Align.ReAlign();

	            // After ReAlign has laid out the new text, each player is set to Disable and then
	            // back to Enable, which replays the enable transition on the new layout.
	            if (null != Dialog_TweenPlayerList)
	            {
	                for (int i = 0; i < Dialog_TweenPlayerList.Count; ++i)
	                {
	                    RsUITweenAnimPlayer tweenPlayer = Dialog_TweenPlayerList[i];
	                    if (null != tweenPlayer)
	                    {
	                        tweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable, true, true);
	                        tweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable);
	                    }
	                }
	            }

	            if (0f < Dialog_SelfEnableTween_Duration)
	            {
	                CancelInvoke();
	                Invoke("SetDialogStatus_Show", Dialog_SelfEnableTween_Duration);
	            }
	            else
	            {
	                // Cancelling here too stops a pending SetDialogStatus_Hide from an earlier
	                // hide from switching the balloon back to Hide after it has been shown.
	                CancelInvoke();
	                CurrentDialogStatus = eDialogStatus.Show;
	            }
	        }
	        else
	        {
	            // The balloon is already showing or appearing, so only the text and layout change;
	            // status, tweens and timers stay as they are.
	            Label_Dialog.text = msg;
	            Align.ReAlign();
	        }
		}
	}

    /// <summary>
    /// Reuses the same sub-state and balloon, but leaves the dialog text, click callback,
    /// colliders, status and auto-hide timer untouched.
    /// </summary>
    public void SetDialogEmotion(eRsUISubState subState, string IconName, float duration = float.MaxValue)
    {
        if (null != Dialog_SubState)
        {
            Dialog_SubState.SetState(subState, false);
        }

        RsUtil.SetActive(EmotionBalloon, true);
        RsUtil.SetSpriteName(EmotionIcon, IconName);

        Align.ReAlign();
    }

	void SettingCollider(bool enable)
	{
		// Entries that compare equal to null, as destroyed Unity objects do, are skipped.
		for(int i = 0; i < MyColliders.Length; ++i) {
			if (null != MyColliders[i]) {
				MyColliders[i].enabled = enable;
			}
		}
		for(int i = 0; i < MyCollider2Ds.Length; ++i) {
			if (null != MyCollider2Ds[i]) {
				MyCollider2Ds[i].enabled = enable;
			}
		}
	}

	/// <summary>
	/// Panels get consecutive depths in sorted order, and depth is advanced for the caller.
	/// Example: three panels and depth = 100 give 100, 101 and 102, and depth comes back as 103.
	/// </summary>
	public void SetPanelDepth(ref int depth)
	{
		for (int i = 0; i < PanelList.Count; ++i) {
			UIPanel panel = PanelList[i];
			panel.depth = depth++;
		}
	}

    public void CloseBalloon(bool instant)
    {
        // Instant close calls OnHideAfter directly, so the callback is cleared and the balloon
        // despawned at once instead of going through CloseWindow.
        if(instant)
        {
            OnHideAfter();
        }
        else
        {
            CloseWindow(this);
        }
    }

    public void CloseEmotion()
    {
        RsUtil.SetActive(EmotionBalloon, false);
    }

	void Update()
	{
		if(AutoHideDialog) {
			ElapsedDailogSeconds += Time.deltaTime;
			// The comparison is strict, so with a duration of 2 the hide starts on the first frame
			// where more than 2 seconds have passed. AutoHideDialog is then cleared so the hide
			// runs only once per text.
			if(AutoHideDialogDuration < ElapsedDailogSeconds) {
				////////////////////////////////////////
				CurrentDialogStatus = eDialogStatus.HideAction;
				if (null != Dialog_TweenPlayerList) {
					for (int i = 0; i < Dialog_TweenPlayerList.Count; ++i) {
						RsUITweenAnimPlayer tweenPlayer = Dialog_TweenPlayerList[i];
						if (null != tweenPlayer) {
							tweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable);
						}
					}
				}
				////////////////////////////////////////
				ElapsedDailogSeconds = 0f;
				AutoHideDialog = false;

				if (0f < Dialog_SelfDisableTween_Duration) {
					CancelInvoke();
					Invoke("SetDialogStatus_Hide", Dialog_SelfDisableTween_Duration);
				} else {
					CurrentDialogStatus = eDialogStatus.Hide;
				}
			}
		}
	}

	void LateUpdate()
	{
	}

	public void OnSpawned()
	{
		IsSpawned = true;
	}

	public void OnDespawned()
	{
		IsSpawned = false;
	}

    public void OnClick_Dialog()
    {
        if (null != OnClickFunc)
        {
            OnClickFunc();
        }
	}
}
