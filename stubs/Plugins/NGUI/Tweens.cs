// Stand-in for the NGUI plugin: tweens (UITweener and TweenPosition, TweenScale, TweenAlpha,
// TweenColor) and TypewriterEffect. A tween moves its value from 'from' to 'to' over the engine's
// frames (Time), after its delay, once, looping or ping-ponging, and runs onFinished at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>
	/// The tween whose onFinished list is running.
	/// </summary>
	static public UITweener current;

	[HideInInspector] public Method method = Method.Linear;
	[HideInInspector] public Style style = Style.Once;
	[HideInInspector] public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	[HideInInspector] public bool ignoreTimeScale = true;
	[HideInInspector] public float delay = 0f;
	[HideInInspector] public float duration = 1f;
	[HideInInspector] public bool steeperCurves = false;
	[HideInInspector] public int tweenGroup = 0;
	[HideInInspector] public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected virtual void Start() { DoUpdate(); }

	protected virtual void Update() { DoUpdate(); }

	void DoUpdate()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}

		if (time < mStartTime) return;

		mFactor += (duration == 0f) ? 1f : amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if ((style == Style.Once) && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;

			if (current != this)
			{
				UITweener before = current;
				current = this;
				try
				{
					if (onFinished != null) EventDelegate.Execute(onFinished);
				}
				finally
				{
					current = before;
				}
			}
		}
		else Sample(mFactor, false);
	}

	void OnDisable() { mStarted = false; }

	/// <summary>
	/// Applies the value at factor (0..1) after the easing method and the curve.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		val = EvaluateByMethod(method, val, steeperCurves);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	static public float EvaluateByMethod(Method method, float val)
	{
		return EvaluateByMethod(method, val, false);
	}

	/// <summary>
	/// The eased value of val (0..1) for the method.
	/// </summary>
	static public float EvaluateByMethod(Method method, float val, bool steeperCurves)
	{
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
				if (steeperCurves) val *= val;
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * Mathf.PI * val);
				if (steeperCurves)
				{
					val = 1f - val;
					val = 1f - val * val;
				}
				break;
			case Method.EaseInOut:
				const float pi2 = Mathf.PI * 2f;
				val = val - Mathf.Sin(val * pi2) / pi2;
				if (steeperCurves)
				{
					val = val * 2f - 1f;
					float sign = Mathf.Sign(val);
					val = 1f - Mathf.Abs(val);
					val = 1f - val * val;
					val = sign * val * 0.5f + 0.5f;
				}
				break;
			case Method.BounceIn:
				val = BounceLogic(val);
				break;
			case Method.BounceOut:
				val = 1f - BounceLogic(1f - val);
				break;
		}
		return val;
	}

	static float BounceLogic(float val)
	{
		if (val < 0.363636f) val = 7.5685f * val * val;
		else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
		else if (val < 0.909090f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
		else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
		return val;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>
	/// Starts over from the beginning and plays forward.
	/// </summary>
	public void PlayForwardWithReset()
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		ResetToBeginning();
		Play(true);
	}

	/// <summary>
	/// Starts over from the end and plays backward.
	/// </summary>
	public void PlayReverseWithReset()
	{
		mAmountPerDelta = -Mathf.Abs(amountPerDelta);
		ResetToBeginning();
		Play(false);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Sample(mFactor, false);
	}

	/// <summary>
	/// Back to the start of the current direction (factor 0 forward, 1 backward), applied at once.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	abstract protected void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// The tween of type T on go (added when missing), reset to play forward once over duration.
	/// </summary>
	static public T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp != null && comp.tweenGroup != 0)
		{
			comp = null;
			T[] comps = go.GetComponents<T>();
			for (int i = 0, imax = comps.Length; i < imax; ++i)
			{
				comp = comps[i];
				if (comp != null && comp.tweenGroup == 0) break;
				comp = null;
			}
		}
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	/// <summary>
	/// A tween begun with no duration jumps to its end value and stops.
	/// </summary>
	protected void EndIfInstant(float duration)
	{
		if (duration <= 0f)
		{
			Sample(1f, true);
			enabled = false;
		}
	}

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	[HideInInspector] public bool worldSpace = false;

	Transform mTrans;
	UIRect mRect;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Vector3 value
	{
		get { return worldSpace ? cachedTransform.position : cachedTransform.localPosition; }
		set
		{
			if (mRect == null || !mRect.isAnchored || worldSpace)
			{
				if (worldSpace) cachedTransform.position = value;
				else cachedTransform.localPosition = value;
			}
			else
			{
				// An anchored rectangle keeps its anchors: they move by the same offset.
				Vector3 before = cachedTransform.localPosition;
				cachedTransform.localPosition = value;
				Vector3 diff = value - before;
				mRect.leftAnchor.absolute += Mathf.RoundToInt(diff.x);
				mRect.rightAnchor.absolute += Mathf.RoundToInt(diff.x);
				mRect.bottomAnchor.absolute += Mathf.RoundToInt(diff.y);
				mRect.topAnchor.absolute += Mathf.RoundToInt(diff.y);
			}
		}
	}

	void Awake() { mRect = GetComponent<UIRect>(); }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		comp.EndIfInstant(duration);
		return comp;
	}

	static public TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		comp.EndIfInstant(duration);
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Vector3 value
	{
		get { return cachedTransform.localScale; }
		set { cachedTransform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	static public TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		comp.EndIfInstant(duration);
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;

	bool mCached = false;
	UIRect mRect;

	void Cache()
	{
		mCached = true;
		mRect = GetComponent<UIRect>();
		if (mRect == null) mRect = GetComponentInChildren<UIRect>();
	}

	/// <summary>
	/// The alpha of the rectangle on this object (or below it); 1 without one.
	/// </summary>
	public float value
	{
		get
		{
			if (!mCached) Cache();
			return mRect != null ? mRect.alpha : 1f;
		}
		set
		{
			if (!mCached) Cache();
			if (mRect != null) mRect.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	static public TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndIfInstant(duration);
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	bool mCached = false;
	UIWidget mWidget;

	void Cache()
	{
		mCached = true;
		mWidget = GetComponent<UIWidget>();
	}

	/// <summary>
	/// The colour of the widget on this object (white without one).
	/// </summary>
	public Color value
	{
		get
		{
			if (!mCached) Cache();
			return mWidget != null ? mWidget.color : Color.white;
		}
		set
		{
			if (!mCached) Cache();
			if (mWidget != null) mWidget.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	/// <summary>
	/// Tweens go's colour to color over duration. Null when there is no object.
	/// </summary>
	static public TweenColor Begin(GameObject go, float duration, Color color)
	{
		if (go == null) return null;
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.EndIfInstant(duration);
		return comp;
	}

	/// <summary>
	/// Gives go's widget the colour at once, stopping a colour tween running on it.
	/// </summary>
	static public void SetColor(GameObject go, Color color)
	{
		if (go == null) return;
		TweenColor comp = go.GetComponent<TweenColor>();
		if (comp != null)
		{
			comp.to = color;
			comp.value = color;
			comp.enabled = false;
			return;
		}
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) w.color = color;
	}
}

/// <summary>
/// Shows the label's text a few characters at a time (charsPerSecond), then runs onFinished.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
	static public TypewriterEffect current;

	public int charsPerSecond = 20;
	public float delayOnPeriod = 0f;
	public float delayOnNewLine = 0f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	string mShown;
	int mCurrentOffset = 0;
	float mNextChar = 0f;
	bool mReset = true;
	bool mActive = false;

	public bool isActive { get { return mActive; } }

	/// <summary>
	/// Starts again from the first character with the label's current text.
	/// </summary>
	public void ResetToBeginning()
	{
		Finish();
		mReset = true;
		mActive = true;
		mNextChar = 0f;
		mCurrentOffset = 0;
		Update();
	}

	/// <summary>
	/// Shows the whole text at once and runs onFinished.
	/// </summary>
	public void Finish()
	{
		if (mActive)
		{
			mActive = false;
			if (!mReset)
			{
				mCurrentOffset = mFullText.Length;
				SetShown(mFullText);
			}
			RunFinished();
		}
	}

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	void OnDisable()
	{
		Finish();
	}

	void SetShown(string s)
	{
		mShown = s;
		if (mLabel != null) mLabel.text = s;
	}

	void RunFinished()
	{
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
		}
		finally
		{
			current = null;
		}
	}

	void Update()
	{
		if (!mActive) return;

		if (mReset)
		{
			mCurrentOffset = 0;
			mReset = false;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text ?? "" : "";
			mNextChar = Time.time;
			SetShown("");
		}
		else if (mLabel != null && mLabel.text != mShown)
		{
			// The text was changed from outside: type the new one.
			mFullText = mLabel.text ?? "";
			mCurrentOffset = 0;
			mNextChar = Time.time;
			SetShown("");
		}

		int cps = Mathf.Max(1, charsPerSecond);
		while (mCurrentOffset < mFullText.Length && mNextChar <= Time.time)
		{
			int last = mCurrentOffset;
			// A colour or style code is shown whole, with the character after it.
			while (mCurrentOffset < mFullText.Length && mFullText[mCurrentOffset] == '[')
			{
				int end = mFullText.IndexOf(']', mCurrentOffset + 1);
				if (end < 0) break;
				string inner = mFullText.Substring(mCurrentOffset, end - mCurrentOffset + 1);
				if (UILabel.StripSymbols(inner).Length != 0) break;
				mCurrentOffset = end + 1;
			}
			if (mCurrentOffset < mFullText.Length) ++mCurrentOffset;

			float delay = 1f / cps;
			char c = last < mFullText.Length ? mFullText[mCurrentOffset - 1] : '\n';
			if (c == '\n') delay += delayOnNewLine;
			else if (c == '.' || c == '!' || c == '?') delay += delayOnPeriod;
			mNextChar += delay;
		}

		if (mShown == null || mShown.Length != mCurrentOffset) SetShown(mFullText.Substring(0, mCurrentOffset));

		if (mCurrentOffset >= mFullText.Length)
		{
			mActive = false;
			RunFinished();
		}
	}
}
