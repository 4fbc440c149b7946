/*
 * Static facade for localized text and message boxes. The MsgBox, MsgBoxAddString and _MsgBox
 * overloads forward to RsUIGlobalCommon, with one overload per string-table enum. The Get
 * overloads cast the enum value to an int key, look it up in its data table, and run the stored
 * text through GetWithFormat. That method uses RsStringFormat as a custom provider when one
 * exists. Lookup and formatting failures are swallowed and come back as null or an empty string.
 */
using UnityEngine;
using ZenteDex.GameData;
using System;
using System.Text;
using System.Collections;
public static class RsString
{

    /// <summary>
    /// Always true, so the table-backed Get overloads always perform their lookup.
    /// </summary>
    public static bool IsAssetBundleLoadAfter
    {
        get { return true; }
    }


    /// <summary>
    /// Returns whatever RsUIGlobalCommon produces; insertStrings are passed through unchanged.
    /// </summary>
    public static RsUIMessageBox MsgBox(Ref_MessageBox stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }


    /// <summary>
    /// Like MsgBox, but addString is also handed to the global UI object.
    /// </summary>
    public static RsUIMessageBox MsgBoxAddString(Ref_MessageBox stringID, string addString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBoxAddString(stringID, addString, ReceiveFun, insertStrings);

    }

    /*에러 메시지 or UI*/
    public static RsUIMessageBox MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }


    /*서버에러메시지 */
    public static RsUIMessageBox MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }

    public static RsUIMessageBox MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }


    public static RsUIMessageBox MsgBoxAddString(Ref_FreeBundleString stringID, string addString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBoxAddString(stringID, addString, ReceiveFun, insertStrings);

    }

    /*에러 메시지 or UI*/
    public static IEnumerator _MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        // Hands back RsUIGlobalCommon's enumerator so the caller can yield on it, for example
        // inside a coroutine.
        return RsUIGlobalCommon.Get._MsgBox(stringID, ReceiveFun, insertStrings);
    }


    /*서버에러메시지 */
    public static IEnumerator _MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get._MsgBox(stringID, ReceiveFun, insertStrings);
    }

    /*free bundle */
    public static IEnumerator _MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get._MsgBox(stringID, ReceiveFun, insertStrings);
    }

    /// <summary>
    /// Resolves a message-box text: the enum value becomes its int key, the row's Name is formatted
    /// with insertStrings, and null is returned if the row is missing or any step throws.
    /// </summary>
    public static string Get(Ref_MessageBox stringID, params object[] insertStrings)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                int key = (int)stringID;

                DBC_MessageBox DB = DBC_MessageBox.GetData(key);

                if (DB != null)
                {
                    return GetWithFormat(DB, DB.Name, insertStrings);
                }
            }
            else
            {
            }
        }

        catch (Exception)
        {
        }
        // Reached when the row is missing or an exception was swallowed.
        return null;
    }


    /// <summary>
    /// Same lookup pattern against the game string table.
    /// </summary>
    public static string Get(Ref_GameString stringID, params object[] insertStrings)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                int key = (int)stringID;
                DBC_GameString DB = DBC_GameString.GetData(key);

                if (DB != null)
                {
                    return GetWithFormat(DB, DB.Name, insertStrings);
                }
            }
            else
            {
            }

        }
        catch (Exception)
        {
        }

        return null;
    }
    /// <summary>
    /// Same lookup pattern against the command result table.
    /// </summary>
    public static string Get(Ref_CmdResult stringID, params object[] insertStrings)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                int key = (int)stringID;
                DBC_CmdResult DB = DBC_CmdResult.GetData(key);

                if (DB != null)
                {
                    return GetWithFormat(DB, DB.Name, insertStrings);
                }
            }
            else
            {
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// Returns the stored Name with no formatting step, so braces in it are left untouched.
    /// </summary>
    public static string Get(Ref_UIString stringID)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                int key = (int)stringID;
                DBC_UIString DB = DBC_UIString.GetData(key);

                if (DB != null)
                {
                    return DB.Name;
                }
            }
            else
            {
            }

        }
        catch (Exception)
        {
        }

        return null;
    }

    public static string Get(Ref_FreeBundleString stringID, params object[] insertStrings)
    {
        try
        {

            // Unlike the other Get overloads, the row comes from RsFreeBundleDataManager by enum
            // rather than from a static table by int key, and IsAssetBundleLoadAfter is not
            // consulted.
            DBC_FreeBundleString DB = RsFreeBundleDataManager.Get.GetStringData(stringID);

            if (DB != null)
            {
                return GetWithFormat(DB, DB.Name, insertStrings);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static string GetWithFormat(string text)
    {
        // Passes six empty strings so the text always goes through string.Format: placeholders {0}
        // to {5} become empty and doubled braces are unescaped, while {6} or a stray brace throws
        // and yields an empty string.
        return GetWithFormat(null, text, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
    }
    public static string GetWithFormat(object owner, string text, params object[] param)
    {
        try
        {
            // A null or empty param returns the text raw, so literal braces in unformatted strings
            // stay as they are.
            if (param == null || param.Length <= 0)
            {
                return text;
            }

            // RsStringFormat.Get is null until game data is instancing or loaded; without it,
            // format items use standard .NET formatting.
            if (RsStringFormat.Get != null)
            {
                // Each format item is routed to RsStringFormat.Format as the ICustomFormatter,
                // which handles specifiers that start with an underscore.
                return string.Format(RsStringFormat.Get, text, param);
            }
            else
            {
                return string.Format(text, param);
            }
        }
        catch (Exception)
        {
            string paramString = string.Empty;

            if (param != null && param.Length > 0)
            {
                for (int i = 0; i < param.Length; i++)
                {
                    paramString += param[i];
                    paramString += ",";
                }
            }
        }
        // Reached only after a formatting exception, so a malformed template yields an empty
        // string rather than the raw text.
        return string.Empty;
    }


    /// <summary>
    /// Reports only whether a box object was created, not the user's choice; that choice arrives
    /// through ReceiveFun.
    /// </summary>
    public static bool MsgBoxOk(string outputString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return (RsUIGlobalCommon.Get.MsgBox(Type_MessageBoxKind.Ok, outputString, true, null, ReceiveFun, insertStrings) != null);
    }

    public static bool MsgBoxOkCancel(string outputString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return (RsUIGlobalCommon.Get.MsgBox(Type_MessageBoxKind.OkCancel, outputString, true, null, ReceiveFun, insertStrings) != null);
    }

    // 메시지 박스가 None 타입이 되면 메시지 박스는 3초 이후 자동으로 삭제 된다.
    public static bool Notice(string outputString, params object[] insertStrings)
    {
        return (RsUIGlobalCommon.Get.MsgBox(Type_MessageBoxKind.None, outputString, true, null, null, insertStrings) != null);
    }


    /// <summary>
    /// Concatenates the strings in order; null entries append nothing. Example: ("Lv.", "10") gives
    /// "Lv.10".
    /// </summary>
    public static string GetAppendsString(params string[] param)
    {
        if (param == null || param.Length <= 0)
        {
            return string.Empty;
        }

        StringBuilder strBuilder = new StringBuilder();

        for (int i = 0; i < param.Length; ++i)
        {
            strBuilder.Append(param[i]);

        }

        return strBuilder.ToString();
    }

}
