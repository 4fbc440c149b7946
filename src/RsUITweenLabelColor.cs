/*
 * Tweens a UILabel's text colour and its effect colour together: OnUpdate lerps each pair by the
 * tween factor and writes them through the value and effectColor properties, which do nothing when
 * no UILabel is found.
 */
using UnityEngine;

/// <summary>
/// 라벨 색과 외곽(효과) 색을 함께 바꾸는 트윈
/// </summary>
public class RsUITweenLabelColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	public Color fromEffect = Color.black;
	public Color toEffect = Color.black;

	private UILabel mLabel;

	private UILabel Label
	{
		get
		{
			if (mLabel == null)
				mLabel = GetComponent<UILabel>();
			return mLabel;
		}
	}

	public Color value
	{
		get { return Label != null ? Label.color : Color.white; }
		set { if (Label != null) Label.color = value; }
	}

	public Color effectColor
	{
		get { return Label != null ? Label.effectColor : Color.black; }
		set { if (Label != null) Label.effectColor = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
		effectColor = Color.Lerp(fromEffect, toEffect, factor);
	}

	/// <summary>
	/// go 의 라벨 색을 color, 효과 색을 effect 로 duration 동안 바꾼다. 라벨이 없으면 null
	/// </summary>
	public static RsUITweenLabelColor Begin(GameObject go, float duration, Color color, Color effect)
	{
		if (go == null || go.GetComponent<UILabel>() == null)
			return null;

		RsUITweenLabelColor comp = UITweener.Begin<RsUITweenLabelColor>(go, duration);
		// The start colours are read from the label as it is now, so the tween continues from its
		// current look.
		comp.from = comp.value;
		comp.to = color;
		comp.fromEffect = comp.effectColor;
		comp.toEffect = effect;

		// With no duration, sampling at 1 sets both end colours at once, and disabling the
		// component stops further updates.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
