// Stand-in for the NGUI plugin: UILabel, a text widget. It keeps its text, font, size and effect
// settings; the processed text is the text with its colour/style codes removed and its lines limited.
using System;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeHeight,
		ResizeFreely,
	}

	public enum Crispness
	{
		Never,
		OnDesktop,
		Always,
	}

	[SerializeField, Multiline(6)] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] bool mEncoding = true;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;

	string mProcessedText;

	public string text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;
			mText = value ?? "";
			mProcessedText = null;
			MarkAsChanged();
		}
	}

	/// <summary>
	/// The text as shown: colour and style codes removed (when encoding is on) and at most
	/// maxLineCount lines.
	/// </summary>
	public string processedText
	{
		get
		{
			if (mProcessedText == null) mProcessedText = ProcessText(mText);
			return mProcessedText;
		}
	}

	string ProcessText(string s)
	{
		if (string.IsNullOrEmpty(s)) return "";
		string result = mEncoding ? StripSymbols(s) : s;
		if (mMaxLineCount > 0)
		{
			string[] lines = result.Split('\n');
			if (lines.Length > mMaxLineCount) result = string.Join("\n", lines, 0, mMaxLineCount);
		}
		return result;
	}

	/// <summary>
	/// Removes [rrggbb], [rrggbbaa], [-], [b], [i], [u], [s], [sub], [sup], [c], [url=..] and their
	/// closing forms.
	/// </summary>
	static public string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '[')
			{
				int end = text.IndexOf(']', i + 1);
				if (end > i && IsSymbol(text.Substring(i + 1, end - i - 1)))
				{
					i = end + 1;
					continue;
				}
			}
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}

	static bool IsSymbol(string code)
	{
		switch (code)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url": case "/t":
				return true;
		}
		if (code.StartsWith("url=")) return true;
		if (code.Length == 6 || code.Length == 8)
		{
			for (int i = 0; i < code.Length; ++i)
				if (!Uri.IsHexDigit(code[i])) return false;
			return true;
		}
		return false;
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { if (mFont != value) { mFont = value; MarkAsChanged(); } }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { if (mTrueTypeFont != value) { mTrueTypeFont = value; MarkAsChanged(); } }
	}

	/// <summary>
	/// Whichever font is set: the bitmap one first.
	/// </summary>
	public UnityEngine.Object ambigiousFont
	{
		get { return mFont != null ? (UnityEngine.Object)mFont : mTrueTypeFont; }
		set
		{
			UIFont bf = value as UIFont;
			if (bf != null) { bitmapFont = bf; trueTypeFont = null; }
			else { trueTypeFont = value as Font; bitmapFont = null; }
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			value = Mathf.Clamp(value, 0, 256);
			if (mFontSize != value) { mFontSize = value; MarkAsChanged(); }
		}
	}

	public int defaultFontSize { get { return mFont != null ? mFont.defaultSize : mFontSize; } }

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { if (mFontStyle != value) { mFontStyle = value; MarkAsChanged(); } }
	}

	public bool supportEncoding
	{
		get { return mEncoding; }
		set { if (mEncoding != value) { mEncoding = value; mProcessedText = null; MarkAsChanged(); } }
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set
		{
			if (mMaxLineCount != value)
			{
				mMaxLineCount = Mathf.Max(value, 0);
				mProcessedText = null;
				MarkAsChanged();
			}
		}
	}

	public bool multiLine
	{
		get { return mMaxLineCount != 1; }
		set { maxLineCount = value ? 0 : 1; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { if (mEffectColor != value) { mEffectColor = value; if (mEffectStyle != Effect.None) MarkAsChanged(); } }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { if (mEffectDistance != value) { mEffectDistance = value; MarkAsChanged(); } }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; MarkAsChanged(); } }
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set { if (mApplyGradient != value) { mApplyGradient = value; MarkAsChanged(); } }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { if (mGradientTop != value) { mGradientTop = value; if (mApplyGradient) MarkAsChanged(); } }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { if (mGradientBottom != value) { mGradientBottom = value; if (mApplyGradient) MarkAsChanged(); } }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { if (mSpacingX != value) { mSpacingX = value; MarkAsChanged(); } }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { if (mSpacingY != value) { mSpacingY = value; MarkAsChanged(); } }
	}

	/// <summary>
	/// Size of the shown text, counting each character as half the font size wide and each line as
	/// one font size high (nothing is measured here).
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			string s = processedText;
			if (string.IsNullOrEmpty(s)) return Vector2.zero;
			string[] lines = s.Split('\n');
			int longest = 0;
			for (int i = 0; i < lines.Length; ++i) longest = Mathf.Max(longest, lines[i].Length);
			return new Vector2(longest * (mFontSize * 0.5f + mSpacingX), lines.Length * (mFontSize + mSpacingY));
		}
	}

	public override Material material
	{
		get
		{
			if (mFont != null && mFont.atlas != null) return mFont.atlas.spriteMaterial;
			return mTrueTypeFont != null ? mTrueTypeFont.material : null;
		}
		set { }
	}

	/// <summary>
	/// Resizes the label to its text when its overflow lets it.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely)
		{
			Vector2 size = printedSize;
			SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			SetDimensions(width, Mathf.CeilToInt(printedSize.y));
		}
	}

	public void AssumeNaturalSize()
	{
		MakePixelPerfect();
	}
}
