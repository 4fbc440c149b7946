/*
 * Filters strings by code point. A lazily built singleton keeps a list of allowed code-point
 * ranges, filled with Latin, Hangul, kana and CJK ideograph blocks, and a list of single banned
 * codes. RemoveInvalidUnicode keeps a character only if it is not banned and lies in some range,
 * reading a surrogate pair as one code point. RemoveSurrogatePair drops every pair. Both lists can
 * be cleared or extended at runtime, and later calls see the change.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class RsUnicode {

	private static RsUnicode m_instance = null;
	/// <summary>
	/// The first access builds the instance and registers the default ranges. The Miscellaneous
	/// Symbols, Hangul Jamo Extended A/B and halfwidth Hangul constants are declared but not
	/// registered, so characters there are removed.
	/// </summary>
	public static RsUnicode Get {
		get {
			if (m_instance == null) {
				m_instance = new RsUnicode();

				m_instance.AddValidUnicodeRange(RsUnicode.Basic_Latin_Start, RsUnicode.Basic_Latin_End);
				m_instance.AddValidUnicodeRange(RsUnicode.Latin_1_Supplement_Start, RsUnicode.Latin_1_Supplement_End);

				m_instance.AddValidUnicodeRange(RsUnicode.Hangul_Jamo_Start, RsUnicode.Hangul_Jamo_End);
				m_instance.AddValidUnicodeRange(RsUnicode.Hangul_Compatibility_Jamo_Start, RsUnicode.Hangul_Compatibility_Jamo_End);
				m_instance.AddValidUnicodeRange(RsUnicode.Hangul_Syllables_Start, RsUnicode.Hangul_Syllables_End);

				m_instance.AddValidUnicodeRange(RsUnicode.Hiragana_Start, RsUnicode.Hiragana_End);
				m_instance.AddValidUnicodeRange(RsUnicode.Katakana_Start, RsUnicode.Katakana_End);
				m_instance.AddValidUnicodeRange(RsUnicode.Half_Katakana_Start, RsUnicode.Half_Katakana_End);

				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Unified_Ideographs_Start, RsUnicode.CJK_Unified_Ideographs_End);
				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Compatibility_Ideographs_Start, RsUnicode.CJK_Compatibility_Ideographs_End);
				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Unified_Ideographs_Extension_A_Start, RsUnicode.CJK_Unified_Ideographs_Extension_A_End);
				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Unified_Ideographs_Extension_B_Start, RsUnicode.CJK_Unified_Ideographs_Extension_B_End);
				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Unified_Ideographs_Extension_C_Start, RsUnicode.CJK_Unified_Ideographs_Extension_C_End);
				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Unified_Ideographs_Extension_D_Start, RsUnicode.CJK_Unified_Ideographs_Extension_D_End);
				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Unified_Ideographs_Extension_E_Start, RsUnicode.CJK_Unified_Ideographs_Extension_E_End);
				m_instance.AddValidUnicodeRange(RsUnicode.CJK_Compatibility_Ideographs_Supplement_Start, RsUnicode.CJK_Compatibility_Ideographs_Supplement_End);
			}

			return RsUnicode.m_instance;
		}
	}

	/// <summary>
	/// CL, LF and TAB hold the code values 13, 10 and 9; all three lie in Basic Latin, so they are
	/// kept by default.
	/// </summary>
	public const int CL = 13;
	public const int LF = 10;
	public const int TAB = 9;

	/// <summary>
	/// Each block is an inclusive start and end code point, with its hex form in the trailing
	/// comment.
	/// </summary>
	public const int Basic_Latin_Start = 0000;					// 0x0000
	public const int Basic_Latin_End = 127;                     // 0x007F, ASCII  (0030 ~ 0039 숫자)|(0061 ~ 007A)소문자|(0041 ~ 005A)대문자

	public const int Latin_1_Supplement_Start = 128;			// 0x0080
	public const int Latin_1_Supplement_End = 255;			    // 0x00FF

	public const int Hangul_Jamo_Start = 4352;					// 0x1100
	public const int Hangul_Jamo_End = 4607;					// 0x11FF

	public const int Miscellaneous_Symbols_Start = 9728;		// 0x2600
	public const int Miscellaneous_Symbols_End = 9983;			// 0x26FF

	public const int Hiragana_Start = 12352;						// 0x3040
	public const int Hiragana_End = 12447;						// 0x309F

	public const int Katakana_Start = 12448;						// 0x30A0
	public const int Katakana_End = 12543;						// 0x30FF

	public const int Hangul_Compatibility_Jamo_Start = 12592;		// 0x3130
	public const int Hangul_Compatibility_Jamo_End = 12687;		// 0x318F

	public const int CJK_Unified_Ideographs_Extension_A_Start = 13312;	// 0x3400
	public const int CJK_Unified_Ideographs_Extension_A_End = 19903;		// 0x4DBF

	public const int CJK_Unified_Ideographs_Start = 19968;		// 0x4E00
	public const int CJK_Unified_Ideographs_End = 40917;			// 0x9FD5

	public const int Hangul_Jamo_Extended_A_Start = 43360;		// 0xA960
	public const int Hangul_Jamo_Extended_A_End = 43391;			// 0xA97F

	public const int Hangul_Syllables_Start = 44032;				// 0xAC00
	public const int Hangul_Syllables_End = 55215;				// 0xD7AF

	/// <summary>
	/// This block overlaps Hangul Syllables: 55168 to 55215 lies in both.
	/// </summary>
	public const int Hangul_Jamo_Extended_B_Start = 55168;		// 0xD780
	public const int Hangul_Jamo_Extended_B_End = 55295;			// 0xD7FF

	public const int CJK_Compatibility_Ideographs_Start = 63744;	// 0xF900
	public const int CJK_Compatibility_Ideographs_End = 64255;	// 0xFAFF

	public const int Half_Hangul_Jamo_Start = 65441;			// 0xFFA1
	public const int Half_Hangul_Jamo_End = 65503;				// 0xFFDF

	public const int Half_Katakana_Start = 65377;				// 0xFF61
	public const int Half_Katakana_End = 65439;					// 0xFF9F

	/// <summary>
	/// These blocks lie above 0xFFFF, so in a C# string they appear only as surrogate pairs.
	/// </summary>
	public const int CJK_Unified_Ideographs_Extension_B_Start = 131072;	// 0x20000
	public const int CJK_Unified_Ideographs_Extension_B_End = 173791;		// 0x2A6DF

	public const int CJK_Unified_Ideographs_Extension_C_Start = 173824;	// 0x2A700
	public const int CJK_Unified_Ideographs_Extension_C_End = 177983;		// 0x2B73F

	public const int CJK_Unified_Ideographs_Extension_D_Start = 177984;	// 0x2B740
	public const int CJK_Unified_Ideographs_Extension_D_End = 178207;		// 0x2B81F

	public const int CJK_Unified_Ideographs_Extension_E_Start = 178208;	// 0x2B820
	public const int CJK_Unified_Ideographs_Extension_E_End = 183983;		// 0x2CEAF

	public const int CJK_Compatibility_Ideographs_Supplement_Start = 194560;	// 0x2F800
	public const int CJK_Compatibility_Ideographs_Supplement_End = 195103;	// 0x2FA1F

	/// <summary>
	/// Checked first: a code listed here is rejected even when a valid range contains it.
	/// </summary>
	private List<int> InvalidUnicodeList = new List<int>();
	/// <summary>
	/// Ranges are scanned in insertion order and may overlap; an empty list rejects every
	/// character.
	/// </summary>
	private List<UnicodeRangeData> ValidUnicodeRangeList = new List<UnicodeRangeData>();

	public void AddInvalidUnicode(int code) {
		InvalidUnicodeList.Add(code);
	}

	/// <summary>
	/// min and max are not checked; a range with min above max matches nothing.
	/// </summary>
	public void AddValidUnicodeRange(int min, int max) {
		ValidUnicodeRangeList.Add(new UnicodeRangeData(min, max));
	}

	/// <summary>
	/// Once both lists are cleared, RemoveInvalidUnicode returns an empty string until ranges are
	/// added again.
	/// </summary>
	public void ClearValidateData() {
		InvalidUnicodeList.Clear();
		ValidUnicodeRangeList.Clear();
	}

	public string RemoveInvalidUnicode(string str) {
		// str must not be null; its Length is read before the loop.
		StringBuilder sb = new StringBuilder(str.Length);

		for (int i = 0 ; i < str.Length ; i++) {
			// IsSurrogatePair tests str[i] and str[i+1] as a high/low pair. A lone surrogate falls
			// to the else branch and is tested by itself, and no default range contains it.
			if (Char.IsSurrogatePair(str, i)) {
				int c = Char.ConvertToUtf32(str, i);
				// Skips the low half already read. For example, U+20000 is two chars; it becomes
				// 131072, falls in Extension B, and is appended back as the same pair.
				i++;

				if (IsAllowUnicode(c))
					sb.Append(Char.ConvertFromUtf32(c));
			}
			else if (IsAllowUnicode(str[i]))
				sb.Append(str[i]);
		}

		return sb.ToString();
	}

	public string RemoveSurrogatePair(string str) {
		StringBuilder sb = new StringBuilder(str.Length);

		for (int i = 0 ; i < str.Length ; i++) {
			if (Char.IsSurrogatePair(str, i)) {
				// Both halves of a pair are dropped; lone surrogates are not pairs and are kept.
				i++;
			}
			else
				sb.Append(str[i]);
		}

		return sb.ToString();
	}

	/// <summary>
	/// Each call scans both lists in full, so the work per string is its length times the list
	/// sizes.
	/// </summary>
	private bool IsAllowUnicode(int code) {
		for (int i = 0 ; i < InvalidUnicodeList.Count ; i++) {
			int check = InvalidUnicodeList[i];
			if (check == code) {
				return false;
			}
		}

		for (int i = 0 ; i < ValidUnicodeRangeList.Count ; i++) {
			UnicodeRangeData range = ValidUnicodeRangeList[i];
			if (range.min <= code && code <= range.max) {
				return true;
			}
		}

		return false;
	}
}



/// <summary>
/// Inclusive min and max bounds, compared against code points in IsAllowUnicode.
/// </summary>
public class UnicodeRangeData {

	public int min;
	public int max;

	public UnicodeRangeData(int min, int max) {
		this.min = min;
		this.max = max;
	}
}
