// Stand-in for the NGUI plugin: value controls (UIInput, UIProgressBar, UISlider, UIScrollBar). They
// keep their value, update the widgets that show it and run onChange / onSubmit when it changes.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A text field. Typing sets 'value' (onChange); Submit() runs onSubmit with UIInput.current set.
/// </summary>
public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password,
	}

	public enum Validation
	{
		None,
		Integer,
		Float,
		Alphanumeric,
		Username,
		Name,
		Filename,
	}

	public enum KeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	public enum OnReturnKey
	{
		Default,
		Submit,
		NewLine,
	}

	public delegate string OnCustomValidate(string text);

	static public UIInput current;
	static public UIInput selection;

	/// <summary>
	/// Applied to every value typed into any field (the game strips characters it cannot show).
	/// </summary>
	static public OnCustomValidate onCustomValidate;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public KeyboardType keyboardType = KeyboardType.Default;
	public Validation validation = Validation.None;
	public int characterLimit = 0;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	[NonSerialized] protected string mDefaultText = "";
	[NonSerialized] protected bool mDoInit = true;
	[NonSerialized] TouchScreenKeyboard mKeyboard;

	/// <summary>
	/// The on-screen keyboard opened for this field while it is selected (null otherwise).
	/// </summary>
	public TouchScreenKeyboard Keyboard { get { return mKeyboard; } }

	public string defaultText
	{
		get
		{
			if (mDoInit) Init();
			return mDefaultText;
		}
		set
		{
			if (mDoInit) Init();
			mDefaultText = value;
			UpdateLabel();
		}
	}

	public string value
	{
		get
		{
			if (mDoInit) Init();
			return mValue ?? "";
		}
		set
		{
			if (mDoInit) Init();
			string v = Validate(value);
			if (mKeyboard != null && mKeyboard.text != v) mKeyboard.text = v;
			if (mValue != v)
			{
				mValue = v;
				UpdateLabel();
				ExecuteOnChange();
			}
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (!value)
			{
				if (isSelected) UICamera.selectedObject = null;
			}
			else UICamera.selectedObject = gameObject;
		}
	}

	/// <summary>
	/// The value as it would be kept: each character checked against the validation, the limit
	/// applied, then the custom check.
	/// </summary>
	public string Validate(string val)
	{
		if (string.IsNullOrEmpty(val)) return "";
		StringBuilder sb = new StringBuilder(val.Length);
		for (int i = 0; i < val.Length; ++i)
		{
			char c = val[i];
			if (validation != Validation.None) c = Validate(sb.ToString(), sb.Length, c);
			if (c != 0) sb.Append(c);
		}
		string result = sb.ToString();
		if (characterLimit > 0 && result.Length > characterLimit) result = result.Substring(0, characterLimit);
		if (onCustomValidate != null) result = onCustomValidate(result) ?? "";
		return result;
	}

	protected char Validate(string text, int pos, char ch)
	{
		if (validation == Validation.None || !enabled) return ch;
		switch (validation)
		{
			case Validation.Integer:
				if (ch >= '0' && ch <= '9') return ch;
				if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
				return (char)0;
			case Validation.Float:
				if (ch >= '0' && ch <= '9') return ch;
				if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
				if (ch == '.' && !text.Contains(".")) return ch;
				return (char)0;
			case Validation.Alphanumeric:
				if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9')) return ch;
				return (char)0;
			case Validation.Username:
				if (ch >= 'A' && ch <= 'Z') return (char)(ch - 'A' + 'a');
				if ((ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9')) return ch;
				return (char)0;
			case Validation.Filename:
				if (ch == ':' || ch == '/' || ch == '\\' || ch == '<' || ch == '>' || ch == '|' || ch == '^' || ch == '*' || ch == ';' || ch == '"' || ch == '`' || ch == '\t' || ch == '\n') return (char)0;
				return ch;
			case Validation.Name:
				if (char.IsLetter(ch) || ch == '\'' || ch == ' ') return ch;
				return (char)0;
		}
		return ch;
	}

	protected void Init()
	{
		if (mDoInit && label != null)
		{
			mDoInit = false;
			mDefaultText = label.text;
			label.supportEncoding = false;
		}
		else if (mDoInit && label == null)
		{
			mDoInit = false;
		}
	}

	protected virtual void Start()
	{
		if (mDoInit) Init();
		UpdateLabel();
	}

	protected virtual void OnSelect(bool isSelected)
	{
		if (isSelected)
		{
			if (mDoInit) Init();
			selection = this;
			if (TouchScreenKeyboard.isSupported && mKeyboard == null)
			{
				mKeyboard = TouchScreenKeyboard.Open(mValue ?? "", (TouchScreenKeyboardType)(int)keyboardType,
					inputType == InputType.AutoCorrect, label != null && label.multiLine, inputType == InputType.Password);
			}
			UpdateLabel();
		}
		else if (selection == this)
		{
			selection = null;
			if (mKeyboard != null)
			{
				mKeyboard.active = false;
				mKeyboard = null;
			}
			UpdateLabel();
		}
	}

	protected virtual void OnDisable()
	{
		if (selection == this) isSelected = false;
	}

	/// <summary>
	/// While selected, takes the keyboard's text; when the keyboard is done the field is submitted
	/// (unless the return key makes a new line) and loses the focus.
	/// </summary>
	protected virtual void Update()
	{
		if (mKeyboard == null || selection != this) return;
		string text = mKeyboard.text ?? "";
		if (text != (mValue ?? "")) value = text;
		if (mKeyboard.done || mKeyboard.wasCanceled || !mKeyboard.active)
		{
			bool submit = mKeyboard.done && onReturnKey != OnReturnKey.NewLine;
			mKeyboard = null;
			if (submit) Submit();
			isSelected = false;
		}
	}

	/// <summary>
	/// Runs onSubmit with UIInput.current set to this field.
	/// </summary>
	public void Submit()
	{
		if (NGUITools.GetActive(this))
		{
			UIInput prev = current;
			current = this;
			try
			{
				EventDelegate.Execute(onSubmit);
			}
			finally
			{
				current = prev;
			}
		}
	}

	protected void ExecuteOnChange()
	{
		if (current == null && EventDelegate.IsValid(onChange))
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}

	/// <summary>
	/// Shows the value on the label (stars for a password), or the default text when empty and not
	/// selected.
	/// </summary>
	public void UpdateLabel()
	{
		if (label == null) return;
		if (mDoInit) Init();
		string fullText = mValue ?? "";
		if (string.IsNullOrEmpty(fullText) && !isSelected)
		{
			label.text = mDefaultText;
			return;
		}
		if (inputType == InputType.Password)
		{
			label.text = new string('*', fullText.Length);
		}
		else label.text = fullText;
	}
}

/// <summary>
/// A bar showing a value from 0 to 1 on its foreground widget.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	static public UIProgressBar current;

	public Transform thumb;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	[NonSerialized] protected bool mStarted = false;
	[NonSerialized] protected int mFullSize = -1;

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set { if (mFG != value) { mFG = value; mFullSize = -1; if (mStarted) ForceUpdate(); } }
	}

	/// <summary>
	/// The value, snapped to the steps when numberOfSteps > 1.
	/// </summary>
	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set { Set(value); }
	}

	public float alpha
	{
		get
		{
			if (mFG != null) return mFG.alpha;
			if (mBG != null) return mBG.alpha;
			return 1f;
		}
		set
		{
			if (mFG != null) mFG.alpha = value;
			if (mBG != null) mBG.alpha = value;
			if (thumb != null)
			{
				UIWidget w = thumb.GetComponent<UIWidget>();
				if (w != null) w.alpha = value;
			}
		}
	}

	protected bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }
	protected bool isInverted { get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; } }

	/// <summary>
	/// Sets the value; onChange runs (with current set) when it changed and notify is true.
	/// </summary>
	public void Set(float val, bool notify = true)
	{
		val = Mathf.Clamp01(val);
		if (mValue != val)
		{
			float before = value;
			mValue = val;
			if (mStarted && before != value)
			{
				if (notify && current == null && EventDelegate.IsValid(onChange))
				{
					current = this;
					try
					{
						EventDelegate.Execute(onChange);
					}
					finally
					{
						current = null;
					}
				}
			}
			ForceUpdate();
		}
	}

	protected virtual void Start()
	{
		if (mStarted) return;
		mStarted = true;
		ForceUpdate();
	}

	/// <summary>
	/// Shows the value: the foreground's fill amount for a filled sprite, else its length along
	/// the bar; the thumb is put at the value's point.
	/// </summary>
	public virtual void ForceUpdate()
	{
		float v = value;
		if (mFG != null)
		{
			UIBasicSprite sprite = mFG as UIBasicSprite;
			if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
			{
				sprite.fillAmount = v;
			}
			else
			{
				if (mFullSize < 0) mFullSize = isHorizontal ? mFG.width : mFG.height;
				int size = Mathf.Max(Mathf.RoundToInt(mFullSize * v), 0);
				if (size > 0 && mFG.enabled == false) mFG.enabled = true;
				if (isHorizontal) mFG.width = Mathf.Max(size, mFG.minWidth);
				else mFG.height = Mathf.Max(size, mFG.minHeight);
				mFG.enabled = size > 0 || mBG == null;
			}
		}

		if (thumb != null && (mFG != null || mBG != null))
		{
			UIWidget w = mBG != null ? mBG : mFG;
			Vector3[] corners = w.worldCorners;
			Vector3 start, end;
			if (isHorizontal)
			{
				start = Vector3.Lerp(corners[0], corners[1], 0.5f);
				end = Vector3.Lerp(corners[2], corners[3], 0.5f);
			}
			else
			{
				start = Vector3.Lerp(corners[0], corners[3], 0.5f);
				end = Vector3.Lerp(corners[1], corners[2], 0.5f);
			}
			if (isInverted) { Vector3 t = start; start = end; end = t; }
			thumb.position = Vector3.Lerp(start, end, mBG != null ? v : 1f);
		}
	}
}

/// <summary>
/// A progress bar the player can drag.
/// </summary>
public class UISlider : UIProgressBar
{
	/// <summary>
	/// The same as value.
	/// </summary>
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}

	/// <summary>
	/// A drag on the slider moves its value by the drag's share of the bar's length.
	/// </summary>
	protected virtual void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		UIWidget w = mBG != null ? mBG : mFG;
		if (w == null) return;
		float length = isHorizontal ? w.width : w.height;
		if (length <= 0f) return;
		float d = (isHorizontal ? delta.x : delta.y) / length;
		if (isInverted) d = -d;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (root != null) d *= root.pixelSizeAdjustment;
		value = mValue + d;
	}
}

/// <summary>
/// A scroll bar: the value is the scroll position, barSize the share of the content in view.
/// </summary>
public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mSize != val)
			{
				mSize = val;
				mIsDirty = true;
				if (NGUITools.GetActive(this))
				{
					if (current == null && EventDelegate.IsValid(onChange))
					{
						current = this;
						try
						{
							EventDelegate.Execute(onChange);
						}
						finally
						{
							current = null;
						}
					}
					ForceUpdate();
				}
			}
		}
	}

	[NonSerialized] bool mIsDirty = false;

	/// <summary>
	/// The foreground covers barSize of the background, placed at the value's point.
	/// </summary>
	public override void ForceUpdate()
	{
		mIsDirty = false;
		if (mFG != null && mBG != null)
		{
			float v = value;
			if (isHorizontal) mFG.width = Mathf.Max(Mathf.RoundToInt(mBG.width * mSize), mFG.minWidth);
			else mFG.height = Mathf.Max(Mathf.RoundToInt(mBG.height * mSize), mFG.minHeight);
			Vector3[] bc = mBG.worldCorners;
			Transform p = mFG.transform.parent;
			Vector3 bl = p != null ? p.InverseTransformPoint(bc[0]) : bc[0];
			Vector3 tr = p != null ? p.InverseTransformPoint(bc[2]) : bc[2];
			float free = isHorizontal ? (tr.x - bl.x) - mFG.width : (tr.y - bl.y) - mFG.height;
			float share = isInverted ? 1f - v : v;
			Vector3 pos = mFG.transform.localPosition;
			Vector2 po = mFG.pivotOffset;
			if (isHorizontal) pos.x = bl.x + free * share + mFG.width * po.x;
			else pos.y = bl.y + free * share + mFG.height * po.y;
			mFG.transform.localPosition = pos;
		}
		else base.ForceUpdate();
	}
}
