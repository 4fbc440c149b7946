// Stand-in for the NGUI plugin: buttons and toggles (UIButtonColor, UIButton, UIButtonScale, UIToggle,
// UIToggledObjects). They react to the OnHover/OnPress/OnClick/OnDragOver/OnDragOut messages that
// UICamera sends, change their state colours and sprites, and run their EventDelegate lists.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints the tween target's widget per state (normal, hover, pressed, disabled).
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	[NonSerialized] protected Color mStartingColor;
	[NonSerialized] protected Color mDefaultColor;
	[NonSerialized] protected bool mInitDone = false;
	[NonSerialized] protected UIWidget mWidget;
	[NonSerialized] protected State mState = State.Normal;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			State st = mState;
			mState = State.Disabled;
			SetState(st, false);
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	public virtual void ResetDefaultColor()
	{
		defaultColor = mStartingColor;
	}

	protected virtual void Start()
	{
		if (!mInitDone) OnInit();
		if (!isEnabled) SetState(State.Disabled, true);
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null)
		{
			mDefaultColor = mWidget.color;
			mStartingColor = mDefaultColor;
		}
		else
		{
			// With no UIWidget on the target, this stub falls back to white; NGUI instead reads
			// the colour of a Renderer's material or of a Light on the target, and with neither it
			// drops the target.
			mDefaultColor = Color.white;
			mStartingColor = mDefaultColor;
		}
	}

	protected virtual void OnEnable()
	{
		if (mInitDone && UICamera.hoveredObject == gameObject && UICamera.currentScheme == UICamera.ControlScheme.Mouse)
			OnHover(true);
	}

	protected virtual void OnDisable()
	{
		if (mInitDone && mState != State.Normal && tweenTarget != null)
		{
			SetState(State.Normal, true);
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			if (!mInitDone) OnInit();
			if (tweenTarget != null) SetState(isOver ? State.Hover : State.Normal, false);
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled && UICamera.currentTouch != null)
		{
			if (!mInitDone) OnInit();
			if (tweenTarget != null)
			{
				if (isPressed)
				{
					SetState(State.Pressed, false);
				}
				else if (UICamera.currentTouch.current == gameObject && UICamera.currentScheme == UICamera.ControlScheme.Mouse)
				{
					SetState(State.Hover, false);
				}
				else
				{
					SetState(State.Normal, false);
				}
			}
		}
	}

	protected virtual void OnDragOver()
	{
		if (isEnabled)
		{
			if (!mInitDone) OnInit();
			if (tweenTarget != null) SetState(State.Pressed, false);
		}
	}

	protected virtual void OnDragOut()
	{
		if (isEnabled)
		{
			if (!mInitDone) OnInit();
			if (tweenTarget != null) SetState(State.Normal, false);
		}
	}

	public virtual void SetState(State state, bool immediate)
	{
		if (!mInitDone)
		{
			mInitDone = true;
			OnInit();
		}
		if (mState != state || immediate)
		{
			mState = state;
			UpdateColor(immediate);
		}
	}

	/// <summary>
	/// Tweens the target's colour to the colour of the current state (at once when instant).
	/// </summary>
	public virtual void UpdateColor(bool instant)
	{
		if (tweenTarget == null) return;
		Color c;
		switch (mState)
		{
			case State.Hover: c = hover; break;
			case State.Pressed: c = pressed; break;
			case State.Disabled: c = disabledColor; break;
			default: c = mDefaultColor; break;
		}
		TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
		if (instant && tc != null)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}
}

/// <summary>
/// A clickable button: runs its onClick list when clicked while enabled, and swaps sprites per state.
/// </summary>
public class UIButton : UIButtonColor
{
	/// <summary>
	/// The button whose onClick list is running.
	/// </summary>
	static public UIButton current;

	public bool dragHighlight = false;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public Sprite hoverSprite2D;
	public Sprite pressedSprite2D;
	public Sprite disabledSprite2D;
	public bool pixelSnap = false;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[NonSerialized] UISprite mSprite;
	[NonSerialized] UI2DSprite mSprite2D;
	[NonSerialized] string mNormalSprite;
	[NonSerialized] Sprite mNormalSprite2D;
	[NonSerialized] bool mEnabledWithoutCollider = true;

	/// <summary>
	/// Enabled and clickable: the button's collider is enabled (a button without a collider keeps
	/// its own switch).
	/// </summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			if (col != null) return col.enabled;
			Collider2D c2d = GetComponent<Collider2D>();
			if (c2d != null) return c2d.enabled;
			// When the button has no collider of either kind, this stub treats it as enabled
			// through its own flag, which starts true. NGUI reports such a button as not enabled,
			// and setting isEnabled there switches the component's enabled flag instead.
			return mEnabledWithoutCollider;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			Collider2D c2d = GetComponent<Collider2D>();
			if (col != null) col.enabled = value;
			else if (c2d != null) c2d.enabled = value;
			else mEnabledWithoutCollider = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			if (mSprite != null && !string.IsNullOrEmpty(mNormalSprite) && mNormalSprite == mSprite.spriteName)
			{
				mNormalSprite = value;
				SetSprite(value);
			}
			else
			{
				mNormalSprite = value;
				if (mState == State.Normal) SetSprite(value);
			}
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		mSprite2D = mWidget as UI2DSprite;
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
		if (mSprite2D != null) mNormalSprite2D = mSprite2D.sprite2D;
	}

	protected override void OnEnable()
	{
		if (isEnabled)
		{
			if (mInitDone) base.OnEnable();
		}
		else SetState(State.Disabled, true);
	}

	protected override void OnDragOver()
	{
		if (isEnabled && (dragHighlight || UICamera.currentTouch == null || UICamera.currentTouch.pressed == gameObject))
			base.OnDragOver();
	}

	protected override void OnDragOut()
	{
		if (isEnabled && (dragHighlight || UICamera.currentTouch == null || UICamera.currentTouch.pressed == gameObject))
			base.OnDragOut();
	}

	/// <summary>
	/// Runs the onClick list, one button at a time.
	/// </summary>
	protected virtual void OnClick()
	{
		// This stub runs onClick for any touch or mouse button. NGUI skips touch IDs -2 and -3,
		// which are right and middle clicks.
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		if (mSprite != null)
		{
			switch (state)
			{
				case State.Normal: SetSprite(mNormalSprite); break;
				case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
				case State.Pressed: SetSprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite); break;
				case State.Disabled: SetSprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite); break;
			}
		}
		else if (mSprite2D != null)
		{
			switch (state)
			{
				case State.Normal: SetSprite(mNormalSprite2D); break;
				case State.Hover: SetSprite(hoverSprite2D == null ? mNormalSprite2D : hoverSprite2D); break;
				case State.Pressed: SetSprite(pressedSprite2D == null ? mNormalSprite2D : pressedSprite2D); break;
				case State.Disabled: SetSprite(disabledSprite2D == null ? mNormalSprite2D : disabledSprite2D); break;
			}
		}
	}

	protected void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp)
		{
			mSprite.spriteName = sp;
			if (pixelSnap) mSprite.MakePixelPerfect();
		}
	}

	protected void SetSprite(Sprite sp)
	{
		if (sp != null && mSprite2D != null && mSprite2D.sprite2D != sp)
		{
			mSprite2D.sprite2D = sp;
			if (pixelSnap) mSprite2D.MakePixelPerfect();
		}
	}
}

/// <summary>
/// Scales the tween target per state: 'hover' when hovered, 'pressed' while pressed.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted = false;

	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			mScale = tweenTarget.localScale;
		}
	}

	void OnEnable() { if (mStarted && UICamera.hoveredObject == gameObject) OnHover(true); }

	void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScale tc = tweenTarget.GetComponent<TweenScale>();
			if (tc != null)
			{
				tc.value = mScale;
				tc.enabled = false;
			}
		}
	}

	void OnPress(bool isPressed)
	{
		if (enabled)
		{
			if (!mStarted) Start();
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) :
				(UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;
		}
	}

	void OnHover(bool isOver)
	{
		if (enabled)
		{
			if (!mStarted) Start();
			TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
		}
	}

	void OnSelect(bool isSelected)
	{
		if (enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}

	/// <summary>
	/// Puts the target back to its normal scale at once.
	/// </summary>
	public void OnNormal()
	{
		if (!mStarted) Start();
		if (tweenTarget == null) return;
		TweenScale tc = tweenTarget.GetComponent<TweenScale>();
		if (tc != null)
		{
			tc.value = mScale;
			tc.enabled = false;
		}
		else tweenTarget.localScale = mScale;
	}
}

/// <summary>
/// An on/off switch. Toggles of one group (group != 0) act as radio buttons. onChange runs on each
/// change with UIToggle.current set.
/// </summary>
public class UIToggle : UIWidgetContainer
{
	static public BetterList<UIToggle> list = new BetterList<UIToggle>();
	static public UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public bool instantTween = false;
	public bool optionCanBeNone = false;
	public bool ignoreOnClick = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[NonSerialized] bool mIsActive = true;
	[NonSerialized] bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
		}
	}

	public bool isColliderEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			if (c != null) return c.enabled;
			Collider2D b = GetComponent<Collider2D>();
			return b == null || b.enabled;
		}
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		bool instant = instantTween;
		instantTween = true;
		try
		{
			Set(startsActive, true);
		}
		finally
		{
			instantTween = instant;
		}
	}

	/// <summary>
	/// A click flips the toggle (a grouped toggle only turns on, unless the group may be empty).
	/// </summary>
	protected virtual void OnClick()
	{
		if (enabled && isColliderEnabled && !ignoreOnClick && UICamera.currentTouchID != -2)
			value = !value;
	}

	/// <summary>
	/// Sets the state. Turning on a grouped toggle turns the others of its group off. With
	/// forceUpdate the sprite and onChange run even when the state does not change.
	/// </summary>
	public void Set(bool state, bool forceUpdate = false)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		}
		else if (mIsActive != state || forceUpdate)
		{
			if (group != 0 && state)
			{
				for (int i = 0, imax = list.size; i < imax; )
				{
					UIToggle cb = list[i];
					if (cb != this && cb != null && cb.group == group) cb.Set(false);
					if (list.size != imax)
					{
						imax = list.size;
						i = 0;
					}
					else ++i;
				}
			}

			mIsActive = state;

			if (activeSprite != null)
			{
				float target = mIsActive ? 1f : 0f;
				if (instantTween || !NGUITools.GetActive(this))
				{
					activeSprite.alpha = target;
				}
				else
				{
					TweenAlpha.Begin(activeSprite.gameObject, 0.15f, target);
				}
			}

			if (current == null)
			{
				UIToggle tog = current;
				current = this;
				try
				{
					if (EventDelegate.IsValid(onChange))
					{
						EventDelegate.Execute(onChange);
					}
				}
				finally
				{
					current = tog;
				}
			}
		}
	}
}

/// <summary>
/// Shows the 'activate' objects and hides the 'deactivate' ones while the toggle on the same object is on.
/// </summary>
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	protected virtual void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	public virtual void Toggle()
	{
		UIToggle toggle = UIToggle.current;
		if (toggle == null) toggle = GetComponent<UIToggle>();
		if (enabled && toggle != null)
		{
			bool val = toggle.value;
			for (int i = 0; i < activate.Count; ++i) Set(activate[i], val, false);
			for (int i = 0; i < deactivate.Count; ++i) Set(deactivate[i], !val, false);
		}
	}

	protected virtual void Set(GameObject go, bool state, bool instant)
	{
		if (go != null) NGUITools.SetActive(go, state);
	}

	/// <summary>
	/// Shows the 'activate' objects and hides the 'deactivate' ones (the reverse when active is false);
	/// bToggle is passed on to Set as its 'instant' switch.
	/// </summary>
	public virtual void SetActive(bool active, bool bToggle = false)
	{
		for (int i = 0; i < activate.Count; ++i) Set(activate[i], active, bToggle);
		for (int i = 0; i < deactivate.Count; ++i) Set(deactivate[i], !active, bToggle);
	}
}
