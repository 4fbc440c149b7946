/*
 * Recolors a secondary widget whenever an RsUIButton passes down a state, duration and instant
 * flag through SetState. On its first call, Init looks up the UIWidget and UILabel on tweenTarget
 * once. With no widget, every call returns without effect. If UseTweenEffectColor is set and a
 * label exists, the label's color and effect color tween together; otherwise only the widget color
 * tweens.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsUIButtonColor : MonoBehaviour
{
	public GameObject		tweenTarget;
	public bool				UseTweenEffectColor = false;

	/// <summary>
	/// Normal and Hover share one default color, while Pressed is darker at 183, 163 and 123 out of
	/// 255.
	/// </summary>
	public Color		Target_Normal	= new Color(225 / 255.0f, 200 / 255.0f, 150 / 255.0f, 1.0f);
	public Color		Target_Hover	= new Color(225 / 255.0f, 200 / 255.0f, 150 / 255.0f, 1.0f);
	public Color		Target_Pressed	= new Color(183 / 255.0f, 163 / 255.0f, 123 / 255.0f, 1.0f);
	public Color		Target_Disabled	= Color.grey;

	[RsDisplay("UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal)]
	public Color		Effect_Normal	= new Color(225 / 255.0f, 200 / 255.0f, 150 / 255.0f, 1.0f);

	[RsDisplay("UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal)]
	public Color		Effect_Hover	= new Color(225 / 255.0f, 200 / 255.0f, 150 / 255.0f, 1.0f);

	[RsDisplay("UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal)]
	public Color		Effect_Pressed	= new Color(225 / 255.0f, 200 / 255.0f, 150 / 255.0f, 1.0f);

	[RsDisplay("UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal)]
	public Color		Effect_Disabled	= new Color(225 / 255.0f, 200 / 255.0f, 150 / 255.0f, 1.0f);

	/// <summary>
	/// Guards Init so the lookup runs once; a tweenTarget assigned after the first SetState is
	/// never looked up.
	/// </summary>
	protected bool		isInit			= false;
	protected UIWidget	mWidget;

	protected UILabel		    mLabel;

	protected UnityEngine.Color		targetColor = new UnityEngine.Color();
	protected UnityEngine.Color		effectColor = new UnityEngine.Color();

	//	Editor
	protected UnityEngine.Color		Editor_Target_Current = RsColor.black;
	protected UnityEngine.Color		Editor_Effect_Current = RsColor.black;

	void Awake()
	{
	}

	private void Init()
	{
		if (false == isInit)
		{
			if (null != tweenTarget)
			{
				mWidget = tweenTarget.GetComponent<UIWidget>();	
				mLabel  = tweenTarget.GetComponent<UILabel>();	
			}

			isInit = true;
		}
	}

	public void SetState (UIButtonColor.State state, float duration, bool instant)
	{
		Init();

		// Without a UIWidget on tweenTarget, nothing happens, including in the plain TweenColor
		// branch.
		if (null == mWidget)
		{
			return;
		}

		// The effect-color path needs both the flag and a UILabel on the target.
		if (UseTweenEffectColor == true && null != mLabel)
		{
			RsUITweenLabelColor tween;
			
			switch (state)
			{
			case UIButtonColor.State.Hover:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, Target_Hover, Effect_Hover);
				break;
			case UIButtonColor.State.Pressed:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, Target_Pressed, Effect_Pressed);
				break;
			case UIButtonColor.State.Disabled:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, Target_Disabled, Effect_Disabled);
				break;
			default:
				tween = RsUITweenLabelColor.Begin(tweenTarget, duration, Target_Normal, Effect_Normal);
				break;
			}

			// Instant snaps the tween to its end color and effect color and stops it; if none was
			// returned, the label is set directly.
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
					switch (state)
					{
					case UIButtonColor.State.Hover:
						mLabel.color       = Target_Hover;
						mLabel.effectColor = Effect_Hover;
						break;
					case UIButtonColor.State.Pressed:
						mLabel.color       = Target_Pressed;
						mLabel.effectColor = Effect_Pressed;
						break;
					case UIButtonColor.State.Disabled:
						mLabel.color       = Target_Disabled;
						mLabel.effectColor = Effect_Disabled;
						break;
					default:
						mLabel.color       = Target_Normal;
						mLabel.effectColor = Effect_Normal;
						break;
					}
				}
			}
		}
		else
		{
			// Used when effect tweening is off or the target has no label, and it changes only the
			// main color.
			TweenColor tween;
				
			switch (state)
			{
			case UIButtonColor.State.Hover:
				tween = TweenColor.Begin(tweenTarget, duration, Target_Hover);
				break;
			case UIButtonColor.State.Pressed:
				tween = TweenColor.Begin(tweenTarget, duration, Target_Pressed);
				break;
			case UIButtonColor.State.Disabled:
				tween = TweenColor.Begin(tweenTarget, duration, Target_Disabled);
				break;
			default:
				tween = TweenColor.Begin(tweenTarget, duration, Target_Normal);
				break;
			}

			if (instant)
			{
				if (tween != null)
				{
					tween.value   = tween.to;
					tween.enabled = false;
				}
				else
				{
					// Fallback for when TweenColor.Begin returned null: the color is set directly
					// without a tween.
					switch (state)
					{
					case UIButtonColor.State.Hover:     TweenColor.SetColor(tweenTarget, Target_Hover);     break;
					case UIButtonColor.State.Pressed:   TweenColor.SetColor(tweenTarget, Target_Pressed);   break;
					case UIButtonColor.State.Disabled:  TweenColor.SetColor(tweenTarget, Target_Disabled);  break;
					default:                            TweenColor.SetColor(tweenTarget, Target_Normal);    break;
					}
				}
			}
		}
	}
}
