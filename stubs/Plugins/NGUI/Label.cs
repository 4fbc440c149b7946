// Stand-in for the NGUI plugin: UILabel, a text widget. It keeps its text, font and effect settings;
// StripSymbols gives a text without its colour/style codes.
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

	[SerializeField, Multiline(6)] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] bool mEncoding = true;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;
			mText = value ?? "";
			// This only marks the widget changed, whereas NGUI's UILabel also reprocesses the text
			// when it is set.
			MarkAsChanged();
		}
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
		// Assigning a bitmap font here leaves any TrueType font in place, whereas NGUI's UILabel
		// clears the TrueType font when a bitmap font is assigned.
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
		get { return mFont != null ? mFont : mTrueTypeFont; }
		set
		{
			UIFont bf = value as UIFont;
			if (bf != null) { bitmapFont = bf; trueTypeFont = null; }
			else { trueTypeFont = value as Font; bitmapFont = null; }
		}
	}

	public bool supportEncoding
	{
		get { return mEncoding; }
		set { if (mEncoding != value) { mEncoding = value; MarkAsChanged(); } }
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set
		{
			if (mMaxLineCount != value)
			{
				mMaxLineCount = Mathf.Max(value, 0);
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
}
