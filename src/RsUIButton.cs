/*
 * A button that adds tutorial click gating, per-state label effect-color tweening, atlas swaps on
 * disable, and configurable click and state tweens. OnInit caches the label on tweenTarget and its
 * effect color, and collects every RsUIButtonColor on this GameObject. SetState then forwards each
 * state change to those components. OnClick funnels every allowed click into OnClickEvent. While
 * its handlers run, OnClickEvent marks this button as current, then plays the configured sound and
 * transform tween.
 */
using UnityEngine;
using System;

using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ExecuteInEditMode]
public class RsUIButton : UIButton
{
	/// <summary>
	/// Found only on tweenTarget during OnInit; while null, UpdateColor defers to the base class.
	/// </summary>
	[NonSerialized]
	protected UILabel mLabel;

	/// <summary>
	/// Captured once at init so ResetDefaultColor can undo later changes made through
	/// defaultEffectColor.
	/// </summary>
	[NonSerialized]
	protected UnityEngine.Color mStartingEffectColor;

	/// <summary>
	/// Effect color for the Normal state and any state not listed in UpdateColor's switch.
	/// </summary>
	[NonSerialized]
	protected UnityEngine.Color mDefaultEffectColor;

	/// <summary>
	/// Takes effect only when mLabel exists; otherwise the base color logic runs.
	/// </summary>
	public bool               useTweenEffectColor = true;
	public UnityEngine.Color  hoverEffectColor    = UnityEngine.Color.black;
	public UnityEngine.Color  pressedEffectColor  = UnityEngine.Color.black;
	public UnityEngine.Color  disableEffectColor  = UnityEngine.Color.black;
	public bool               clearOtherButtonTouch = true;

	/// <summary>
	/// Passed to the sound manager on every click that reaches OnClickEvent.
	/// </summary>
	[RsEnumString(typeof(eRsUISound), true, 0, "")]
	public string soundTypeName = "Default";

	/// <summary>
	/// Key for the tween data looked up both on click and on every UpdateColor.
	/// </summary>
	[RsEnumString(typeof(eRsUITweenButton), true, 1, "")]
	public string buttonTypeName = "Default";

	/// <summary>
	/// Applied only when the state enters or leaves Disabled, as checked in SetState.
	/// </summary>
	public bool useGrayScaleAtlasByDisable = false;

	public bool useShineAtlasByEnable = false;

	/// <summary>
	/// Unity returns an empty array when none exist, so SetState's loop then does nothing.
	/// </summary>
	protected RsUIButtonColor[] mButtonColors;

	// Cache the default color
	public new UnityEngine.Color defaultEffectColor
	{
		// Initialising first keeps a value set before init from being overwritten later, when
		// OnInit copies the label's effect color.
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultEffectColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultEffectColor = value;
		}
	}

	protected override void OnDragOver()
	{
		// During the tutorial, drags into or out of the button leave its hover state unchanged.
		if (Constants.IsStartTutorial)
			return;

		base.OnDragOver();
	}

	protected override void OnDragOut()
	{
		if (Constants.IsStartTutorial)
			return;

		base.OnDragOut();
	}

	public override void ResetDefaultColor()
	{
		// Restores both the base color and the label effect color captured at init.
		defaultColor       = mStartingColor;
		defaultEffectColor = mStartingEffectColor;
	}

	protected override void OnInit ()
	{
		base.OnInit ();

		// If tweenTarget is unset, mLabel stays null and the effect-color features stay off.
		if (tweenTarget != null)
		{
			mLabel = tweenTarget.GetComponent<UILabel>();
		}

		if (null != mLabel)
		{
			mDefaultEffectColor  = mLabel.effectColor;
			// A separate starting copy lets defaultEffectColor change freely while
			// ResetDefaultColor can still restore the original.
			mStartingEffectColor = mDefaultEffectColor;
		}

		mButtonColors = gameObject.GetComponents<RsUIButtonColor>();
	}

	protected override void OnClick()
	{
		// During the tutorial a click passes only through one of the returns below; falling off
		// the end of this block drops it silently.
		if (Constants.IsStartTutorial && RsTutorialManager.IsInstancing)
		{
			if (RsTutorialManager.GET.OnCameraMoving)
				return;

			//두손가락 터치 발생하면 튜토리얼 처리 안함.
			if (Input.touchCount > 1)
				return;

			// 인터페이스쪽은 바로 본다
			if (gameObject.layer == LayerMask.NameToLayer("UI_Common") || RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.LoginBonus_Result))
			{
				// isEnabled is forced true so OnClickEvent's enabled check passes even if the
				// tutorial disabled the button.
				isEnabled = true;
				OnClickEvent();
				return;
			}

			// 컷씬
			if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Cut_Scene_main))
			{
				// In the cut scene only these two names pass; other buttons go on to the checks
				// below.
				if (name == "Btn_Next" || name == "Sprite_btn_bg")
				{
					isEnabled = true;
					OnClickEvent();
					return;
				}
			}
			// While the tutorial is not stopping clicks, any button passes and its name is
			// reported.
			if (RsTutorialManager.GET.IsStopClick == false)
			{
				isEnabled = true;
				OnClickEvent();

				RsTutorialManager.GET.CheckTutorial_ButtonClick(gameObject.name);
				return;
			}
			
			// Resolves the clicked item id from the field or farm object id. A FarmObject whose
			// DisplayFarmObjectID is 0 falls back to ItemId_IndicatorCheck.
			int nItemTemplate = 0;
			RsObjectHandler ohHandler = GetComponent<RsObjectHandler>();
			if (ohHandler != null)
			{
				if (ohHandler.DisplayType == RsObjectHandler.eDisplay.FieldObject)
				{
					nItemTemplate = ohHandler.DisplayFieldObjectID;
				}

				else if (ohHandler.DisplayType == RsObjectHandler.eDisplay.FarmObject)
				{
					nItemTemplate = ohHandler.DisplayFarmObjectID;
				}

				if (nItemTemplate == 0)
				{
					nItemTemplate = ohHandler.ItemId_IndicatorCheck;
				}
			}
			else
			{
				// With no object handler, the farming slot's FarmId is used instead.
				RsUILayoutFarmingSlot uiFarmingSlot = GetComponent<RsUILayoutFarmingSlot>();
				if (uiFarmingSlot != null)
				{
					RsUILayoutFarmingSlot.SlotData d = uiFarmingSlot.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
					nItemTemplate = d.FarmData.FarmId;
				}
			}

			// An id of 0 never passes, even if the target id is also 0.
			if (nItemTemplate > 0 && Constants.TUTO_TargetItemId == nItemTemplate)
			{
				isEnabled = true;
				OnClickEvent();

				RsTutorialManager.GET.CheckTutorial_ButtonClick(gameObject.name);
				return;
			}

			// Passes when the name matches either the constant target or the manager's target.
			if (Constants.TUTO_Target_ButtonName.Equals(name) || 
			    RsTutorialManager.GET.Click_Target_Button_Name.Equals(name))
			{
				isEnabled = true;
				OnClickEvent();

				RsTutorialManager.GET.CheckTutorial_ButtonClick(gameObject.name);
				
				RsUISubStateHandler subState = gameObject.GetComponent<RsUISubStateHandler>();
				RsUIRoomEditHandler roomEdit = gameObject.GetComponent<RsUIRoomEditHandler>();
				UIToggle toggle              = gameObject.GetComponent<UIToggle>();;

				// Targets are cleared only for buttons with none of these three components, and
				// only when the complete type is not None or a slider type. Otherwise the name
				// stays set and keeps passing later clicks.
				if(null == subState && null == roomEdit && null == toggle)
				{
					if(RsTutorialManager.GET.CurrentCompleteType != TCompleteType.None &&
					   RsTutorialManager.GET.CurrentCompleteType != TCompleteType.CRAFTING_SLIDER_AMOUNT &&
					   RsTutorialManager.GET.CurrentCompleteType != TCompleteType.INVEN_SELL_SLIDER_AMOUNT)
					{
						Constants.TUTO_Target_ButtonName       = string.Empty;
						RsTutorialManager.GET.Click_Target_Button_Name = string.Empty;
					}
				}

				return;
			}
		}
		else
		{
			OnClickEvent();
		}
	}

	void OnClickEvent()
	{
		// Runs only while no other click is in progress and the button is enabled.
		if (current == null && isEnabled)
		{
			try
			{
				// Handlers invoked next can read the clicked button through current.
				current = this;
				EventDelegate.Execute(onClick);

				if(RsUISoundManager.IsInstancing)
				{
					RsUISoundManager.Get.PlaySound(this.soundTypeName);
				}

			
				if(RsUITweenAnimManager.IsInstancing)
				{
					// The click tween and sound play only when data exists for buttonTypeName and
					// UseData is set.
					RsUITweenButtonData buttonData = RsUITweenAnimManager.Get.GetButtonData(this.buttonTypeName);
					if(null != buttonData && null != buttonData.clickData && true == buttonData.clickData.UseData)
					{
						buttonData.clickData.PlaySound();

						RsUITweenTransform.Begin(gameObject, buttonData.clickData, false);
					}
				}

				current = null;
			}
			catch (Exception ex)
			{
				// current is also cleared on failure; otherwise the null check above would block
				// every later click.
				current = null;

				RsDebug.Fabric_Critical_Exception(ex.ToString());
			}
		}
	}


	public override void SetState (State state, bool immediate)
	{
		// Atlases change only on a real transition or an immediate call. Normal to Hover leaves
		// them alone, while Hover to Disabled turns grayscale on.
		if (mState != state || immediate)
		{
			if (mState == State.Disabled || state == State.Disabled)
			{
				// With both flags set, disabling removes shine before adding grayscale, and
				// enabling reverses that order.
				if (this.useGrayScaleAtlasByDisable && this.useShineAtlasByEnable)
				{
					if (state == State.Disabled)
					{
						RsUtil.SetShineAtlas(gameObject, false);
						RsUtil.SetGrayScale (gameObject, true);						
					}
					else
					{
						RsUtil.SetGrayScale(gameObject, false);
						RsUtil.SetShineAtlas (gameObject, true);	
					}					
				}
				else if (this.useGrayScaleAtlasByDisable)
				{
					RsUtil.SetGrayScale (gameObject, (state == State.Disabled)? true:false);
				}
				else if (this.useShineAtlasByEnable)
				{
					RsUtil.SetShineAtlas (gameObject, (state == State.Disabled)? false:true);
				}
			}
		}

		// The base state change and color forwarding run even when the state is unchanged.
		base.SetState(state, immediate);

		if (null != this.mButtonColors)
		{
			for (int i = 0; i < this.mButtonColors.Length; ++i)
			{
				// Each extra color component gets the same state, this button's duration and the
				// immediate flag.
				this.mButtonColors[i].SetState(state, this.duration, immediate);
			}
		}
	}

	public override void UpdateColor (bool instant)
	{
		// Tweens the label's color and effect color together, so base UpdateColor is skipped in
		// this branch.
		if (useTweenEffectColor && null != mLabel)
		{
			RsUITweenLabelColor tween;
			
			switch (mState)
			{
			case UIButtonColor.State.Hover:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, hover, hoverEffectColor);
				break;
			case UIButtonColor.State.Pressed:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, pressed, pressedEffectColor);
				break;
			case UIButtonColor.State.Disabled:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, disabledColor, disableEffectColor);
				break;
			default:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, mDefaultColor, mDefaultEffectColor);
				break;
			}

			// Instant jumps the tween to its end and stops it; if Begin returned no tween, the
			// label is set directly.
			if (instant)
			{
				if (tween != null)
				{
					tween.value = tween.to;
					tween.effectColor = tween.toEffect;
					tween.enabled = false;
				}
				else
				{
					switch (mState)
					{
					case UIButtonColor.State.Hover:
						mLabel.color       = hover;
						mLabel.effectColor = hoverEffectColor;
						break;
					case UIButtonColor.State.Pressed:
						mLabel.color       = pressed;
						mLabel.effectColor = pressedEffectColor;
						break;
					case UIButtonColor.State.Disabled:
						mLabel.color       = disabledColor;
						mLabel.effectColor = disableEffectColor;
						break;
					default:
						mLabel.color       = mDefaultColor;
						mLabel.effectColor = mDefaultEffectColor;
						break;
					}
				}
			}
		}
		else
			base.UpdateColor(instant);

		// Transform tweens and sounds run only in play mode, since ExecuteInEditMode also calls
		// this in the editor.
		if (Application.isPlaying)
		{
			// The transform tween falls back to this GameObject when no tweenTarget is set.
			GameObject targetObject = (tweenTarget != null) ? tweenTarget : gameObject;

			if(RsUITweenAnimManager.IsInstancing)
			{
				RsUITweenButtonData buttonData = RsUITweenAnimManager.Get.GetButtonData(this.buttonTypeName);
				if(null != buttonData)
				{
					switch (mState)
					{
					case UIButtonColor.State.Normal:
						if(null != buttonData.normalData && true == buttonData.normalData.UseData)
						{
							buttonData.normalData.PlaySound();

							RsUITweenTransform.Begin(targetObject, buttonData.normalData, instant, false);
						}
						break;
					case UIButtonColor.State.Hover:
						if(null != buttonData.hoverData && true == buttonData.hoverData.UseData)
						{
							buttonData.hoverData.PlaySound();

							RsUITweenTransform.Begin(targetObject, buttonData.hoverData, instant, false);
						}
						else if(null != buttonData.normalData && true == buttonData.normalData.UseData)
						{
							// Hover with no usable hover data falls back to the normal data.
							buttonData.normalData.PlaySound();

							RsUITweenTransform.Begin(targetObject, buttonData.normalData, instant, false);
						}
						break;
					case UIButtonColor.State.Pressed:
						if(null != buttonData.pressedData && true == buttonData.pressedData.UseData)
						{
							buttonData.pressedData.PlaySound();

							RsUITweenTransform.Begin(targetObject, buttonData.pressedData, instant, false);
						}
						break;
					case UIButtonColor.State.Disabled:
						if(null != buttonData.disableData && true == buttonData.disableData.UseData)
						{
							buttonData.disableData.PlaySound();

							RsUITweenTransform.Begin(targetObject, buttonData.disableData, instant, false);
						}
						break;
					}
				}
			}
		}
	}
}
