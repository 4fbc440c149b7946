/*
 * Custom formatter that string.Format uses when RsString.GetWithFormat passes it in. A lazily
 * created singleton indexes the string-format rows whose Enum starts with an underscore, keyed by
 * the name without it. Format hands underscore specifiers to HandleCustomStringFormats, which
 * applies the named rules in sequence. A rule can append a Korean particle chosen by the last
 * syllable's final consonant, apply a sign-dependent number template, or replace the value with
 * the player's nickname. Anything unhandled falls back to standard formatting.
 */
using UnityEngine;
using ZenteDex.GameData;
using System;
using System.Text;
using System.Collections.Generic;

public class RsStringFormat : IFormatProvider, ICustomFormatter
{

    /// <summary>
    /// Null until Get finds game data instancing or loaded; Clear resets it so that the next Get
    /// rebuilds the dictionary.
    /// </summary>
    private static RsStringFormat   m_instance;

    private Dictionary<string, DBC_StringFormat>    mDBCStringFormatDic = new Dictionary<string,DBC_StringFormat>();
    private StringBuilder   m_strBuilder = new StringBuilder(256);
    protected RsStringFormat()
    {
        List<DBC_StringFormat> DbList = DBC_StringFormat.GetAll();

        if (DbList != null)
        {
            mDBCStringFormatDic.Clear();

            for (int i = 0; i < DbList.Count; ++i)
            {
                DBC_StringFormat DB = DbList[i];

                // Only underscore-prefixed enums are indexed, minus the underscore; two rows with
                // the same remaining name would make Add throw.
                if (DB.Enum.StartsWith("_"))
                {
                    mDBCStringFormatDic.Add(DB.Enum.Remove(0, 1), DB);
                }
            }
        }
        else
        {
        }        
    }


    public static RsStringFormat    Get
    {
        get
        {
            if (m_instance == null)
            {
                // Returns null before the data manager is instancing or has loaded, so callers
                // must handle a null formatter.
                if (RsGameDataMgr.IsInstancing ||
                    RsGameDataMgr.m_IsDBCLoadComplete)
                {
                    m_instance = new RsStringFormat();
                }
            }
            
            return m_instance;
        }
    }

    public static void Clear()
    {
        m_instance = null;
    }

    public void Test()
    {
    }



    /// <summary>
    /// string.Format asks for ICustomFormatter; returning this routes every format item through
    /// Format.
    /// </summary>
    public object GetFormat(Type formatType)
    {
        if (formatType == typeof(ICustomFormatter))
        {
            return this;
        }

        return null;
    }


    public string DefaultFormat(string fmt, object arg)
    {
        string formattedString = string.Empty;

        // Builds "{0:fmt}" in the shared builder and formats without a provider, so
        // current-culture .NET rules apply; e.g. fmt N0 with 1234 gives 1,234 under en-US.
        m_strBuilder.Remove(0, m_strBuilder.Length);
        m_strBuilder.Append("{0:");
        m_strBuilder.Append(fmt);
        m_strBuilder.Append("}");

        formattedString = string.Format(m_strBuilder.ToString(), arg);

        return formattedString;
    }


    public string Format(string fmt, object arg, IFormatProvider formatProvider)
    {
        try
        {
            // An empty specifier, as in {0}, returns arg's ToString, or an empty string for null.
            if (!String.IsNullOrEmpty(fmt) )
            {
                string formattedString = string.Empty;

                if (this.HandleCustomStringFormats(fmt, arg, ref formattedString))
                {
                    return formattedString;
                }
            }
            else
            {
                return arg == null ? string.Empty : arg.ToString ();
            }
        }
        catch (FormatException e)
        {
            // Rethrown with the offending specifier; GetWithFormat catches it and returns an empty
            // string.
            throw new FormatException(String.Format("The format of '{0}' is invalid.", fmt), e);
        }
        // Reached when a non-empty specifier was not handled by the custom rules.
        return DefaultFormat(fmt, arg);
    }

    /// <summary>
    /// 해당 문자열의 마지막 글자의 종성 코드 값을 확인한다.
    /// </summary>
    /// <returns>&lt; 0 = 종성코드 확인 불가, 0 = 종성 없음, &gt; 0 = 종성 번호 </returns>
    /// <param name="text">Text.</param>
    private int IsLastJongCode(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return -1;
        }

        char   lastWord = text.ToCharArray()[text.Length - 1];
        int lastWordCharaticterCode = Convert.ToInt32(lastWord);

        // 가 = 44032 ~ 힣 = 55215

        // 가 1글자에 종성이 27글자가 있어 (가, 각, 갂...) 28글자 단위로 나눴다.
        if (44032 <= lastWordCharaticterCode && lastWordCharaticterCode <= 55215)
        {
            // Syllables are laid out from 44032 in blocks of 28 finals, so offset mod 28 is the
            // final index. Example: 각 is 44033, offset 1, result 1; 가 gives 0.
            UInt32 vowelCode = Convert.ToUInt32 (lastWord - 44032);     
            UInt32 vowelValue = vowelCode % 28;

            return (int)vowelValue;
        }

        // Non-Hangul last characters, such as digits or Latin letters, yield -1.
        return -1;
    }

    private bool HandleCustomStringFormats(string fmt, object arg, ref string result)
    {
        if (arg == null)
        {
            return false;
        }

        string workStr = arg.ToString();


        // The leading underscore makes the first split element empty, and that element is skipped
        // below.
        if (fmt.StartsWith("_"))
        {
            string[] fmtArray = fmt.Split('_');

            // tmpFormat carries the value through each rule in order, so each rule sees the
            // previous rule's output; unknown names are skipped.
            string tmpFormat = workStr;

            for( int i = 0; i < fmtArray.Length; ++i )
            {
                if (string.IsNullOrEmpty(fmtArray[i]))
                {
                    continue;
                }

                DBC_StringFormat setFormat = null;
                if (mDBCStringFormatDic.TryGetValue(fmtArray[i], out setFormat))
                {
                    if (setFormat.IsJongCheck == true)
                    {
                        // Example: a value ending in 가 gives 0, so Param0 is appended; one ending
                        // in 각 gives 1, so Param1; one ending in a digit gives -1 and the whole
                        // format is abandoned.
                        int jongLastNum = IsLastJongCode(tmpFormat);

                        // 종성이 없는 경우
                        if (jongLastNum == 0)
                        {
                            tmpFormat = string.Format("{0}{1}", tmpFormat, setFormat.Param0);
                        }
                        // 종성이 있는 경우
                        else if (jongLastNum > 0)
                        {
                            tmpFormat = string.Format("{0}{1}", tmpFormat, setFormat.Param1);
                        }
                        else
                        {
                            // 그냥 나오도록 false return 한다.
                            return false;
                        }
                    }
                    else if (setFormat.String_ID == Ref_StringFormat._PM || setFormat.String_ID == Ref_StringFormat._PMP ||
                             setFormat.String_ID == Ref_StringFormat._ICDC || setFormat.String_ID == Ref_StringFormat._ICDCP)
                    {
                        decimal tmpDecimal;
                        // Non-numeric text aborts; a negative value is negated before formatting,
                        // so Param1 receives the magnitude, e.g. -5 is formatted as 5.
                        if (Decimal.TryParse(tmpFormat, out tmpDecimal))
                        {
                            // 플러스인 경우
                            if (tmpDecimal >= 0)
                            {
                                tmpFormat = string.Format(setFormat.Param0, tmpDecimal);
                            }
                            // 마이너스인 경우
                            else if (tmpDecimal < 0)
                            {
                                tmpFormat = string.Format(setFormat.Param1, -tmpDecimal);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if( setFormat.String_ID == Ref_StringFormat._NICK )
                    {
                        // The argument's value is discarded and replaced by the nickname, taken
                        // from the prologue manager during the prologue and from the user's
                        // profile otherwise.
                        if( RsPrologueMgr.isPrologue )
                        {
                            tmpFormat = RsPrologueMgr.Get.NickName;
                        }
                        else
                        {
                            tmpFormat = RsGlobalUserMgr.Get.MyData.Profile.NickName;
                        }
                    }
                }
            }
            
            // An empty final result counts as unhandled and falls back to default formatting.
            if (!string.IsNullOrEmpty(tmpFormat))
            {
                result = tmpFormat;
                return true;
            }
        }

        return false;
    }
}
