/// <summary>
/// ---------------------+
///  Enum Util
/// ---------------------+
/// </summary>

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches name-to-value and value-to-name maps for a set of enums. Each region has the same shape:
/// a flag, two static dictionaries, a lazy Init, a GetValue from name to member and a GetName from
/// member to name. Every lookup calls its Init first, so callers need no setup. Init can also be
/// called ahead of time to pay the reflection cost early.
/// </summary>
public static class RsEnum
{		
	#region Ref_AnimationLists
    /// <summary>
    /// Guards Init so the maps are filled once. It is set only after both maps are complete.
    /// </summary>
    static bool isInit_Ref_AnimationLists = false;
	/// <summary>
	/// Keys are member identifiers exactly as declared.
	/// </summary>
	static Dictionary<string, ZenteDex.GameData.Ref_AnimationLists> Ref_AnimationLists_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_AnimationLists>();
    /// <summary>
    /// Reverse map from member to identifier.
    /// </summary>
    static Dictionary<ZenteDex.GameData.Ref_AnimationLists, string> Ref_AnimationLists_EnumToString = new Dictionary<ZenteDex.GameData.Ref_AnimationLists, string>();
    /// <summary>
    /// Enum.GetNames and Enum.GetValues return entries in the same order, so names[i] and values[i]
    /// belong to the same member. Every member must have a distinct value, because two names
    /// sharing a value make the second Add to the reverse map throw. That would leave the flag
    /// false and the maps partly filled.
    /// </summary>
    public static void Init_Ref_AnimationLists()
    {
        if (isInit_Ref_AnimationLists) return;

        string[] names          = Enum.GetNames(typeof(ZenteDex.GameData.Ref_AnimationLists));
        ZenteDex.GameData.Ref_AnimationLists[] values = Enum.GetValues(typeof(ZenteDex.GameData.Ref_AnimationLists)) as ZenteDex.GameData.Ref_AnimationLists[];
        for (int i = 0; i < names.Length; i++)
        {
            Ref_AnimationLists_StringToEnum.Add(names[i], values[i]);
            Ref_AnimationLists_EnumToString.Add(values[i], names[i]);
        }

        isInit_Ref_AnimationLists = true;
    }
    /// <summary>
    /// Matching is exact and case-sensitive because the dictionary uses the default string
    /// comparer. A null name throws from ContainsKey. An unknown name returns Max, so a caller
    /// cannot tell a miss from the string "Max" by the result alone.
    /// </summary>
    public static ZenteDex.GameData.Ref_AnimationLists Ref_AnimationLists_GetValue(string name)
    {
        Init_Ref_AnimationLists();
        if (Ref_AnimationLists_StringToEnum.ContainsKey(name)) return Ref_AnimationLists_StringToEnum[name];
        else return ZenteDex.GameData.Ref_AnimationLists.Max;
    }
    /// <summary>
    /// Indexing throws KeyNotFoundException for a value that is not a declared member, such as an
    /// integer cast outside the enum's range.
    /// </summary>
    public static string Ref_AnimationLists_GetName(ZenteDex.GameData.Ref_AnimationLists value)
    {
        Init_Ref_AnimationLists();
        return Ref_AnimationLists_EnumToString[value];
    }
	#endregion

	#region eBundleType
    /// <summary>
    /// Same fill-once pattern as the animation list maps, here for eBundleNameType.
    /// </summary>
    static bool isInit_eBundleNameType = false;
	static Dictionary<string, eBundleNameType> eBundleNameType_StringToEnum = new Dictionary<string, eBundleNameType>();
    static Dictionary<eBundleNameType, string> eBundleNameType_EnumToString = new Dictionary<eBundleNameType, string>();
    /// <summary>
    /// The first call fills both maps from reflection; later calls return at once because of the
    /// flag check.
    /// </summary>
    public static void Init_eBundleNameType()
    {
        if (isInit_eBundleNameType) return;

        string[] names          = Enum.GetNames(typeof(eBundleNameType));
        eBundleNameType[] values = Enum.GetValues(typeof(eBundleNameType)) as eBundleNameType[];
        for (int i = 0; i < names.Length; i++)
        {
            eBundleNameType_StringToEnum.Add(names[i], values[i]);
            eBundleNameType_EnumToString.Add(values[i], names[i]);
        }

        isInit_eBundleNameType = true;
    }
    /// <summary>
    /// Unknown names fall back to None, so "None" and a misspelt name give the same result.
    /// </summary>
    public static eBundleNameType eBundleNameType_GetValue(string name)
    {
        Init_eBundleNameType();
        if (eBundleNameType_StringToEnum.ContainsKey(name)) return eBundleNameType_StringToEnum[name];
        else return eBundleNameType.None;
    }
    /// <summary>
    /// Throws KeyNotFoundException for any value outside the declared members.
    /// </summary>
    public static string eBundleNameType_GetName(eBundleNameType value)
    {
        Init_eBundleNameType();
        return eBundleNameType_EnumToString[value];
    }
	#endregion

	#region eRsSortingLayer
    /// <summary>
    /// Like every flag here, it is never reset, so the maps reflect the enum as compiled.
    /// </summary>
    static bool isInit_eRsSortingLayer = false;
	static Dictionary<string, eRsSortingLayer> eRsSortingLayer_StringToEnum = new Dictionary<string, eRsSortingLayer>();
    static Dictionary<eRsSortingLayer, string> eRsSortingLayer_EnumToString = new Dictionary<eRsSortingLayer, string>();
    public static void Init_eRsSortingLayer()
    {
        if (isInit_eRsSortingLayer) return;

        string[] names          = Enum.GetNames(typeof(eRsSortingLayer));
        eRsSortingLayer[] values = Enum.GetValues(typeof(eRsSortingLayer)) as eRsSortingLayer[];
        for (int i = 0; i < names.Length; i++)
        {
            eRsSortingLayer_StringToEnum.Add(names[i], values[i]);
            eRsSortingLayer_EnumToString.Add(values[i], names[i]);
        }

        isInit_eRsSortingLayer = true;
    }
    /// <summary>
    /// Unmatched names map to Default rather than None, unlike most regions here.
    /// </summary>
    public static eRsSortingLayer eRsSortingLayer_GetValue(string name)
    {
        Init_eRsSortingLayer();
        if (eRsSortingLayer_StringToEnum.ContainsKey(name)) return eRsSortingLayer_StringToEnum[name];
        else return eRsSortingLayer.Default;
    }
    /// <summary>
    /// Reads from the reverse map built by Init_eRsSortingLayer.
    /// </summary>
    public static string eRsSortingLayer_GetName(eRsSortingLayer value)
    {
        Init_eRsSortingLayer();
        return eRsSortingLayer_EnumToString[value];
    }
	#endregion

	#region Ref_MessageBox
    static bool isInit_Ref_MessageBox = false;
	static Dictionary<string, ZenteDex.GameData.Ref_MessageBox> Ref_MessageBox_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_MessageBox>();
    static Dictionary<ZenteDex.GameData.Ref_MessageBox, string> Ref_MessageBox_EnumToString = new Dictionary<ZenteDex.GameData.Ref_MessageBox, string>();
    /// <summary>
    /// Fills the message box maps once, pairing each identifier with its value by array position.
    /// </summary>
    public static void Init_Ref_MessageBox()
    {
        if (isInit_Ref_MessageBox) return;

        string[] names          = Enum.GetNames(typeof(ZenteDex.GameData.Ref_MessageBox));
        ZenteDex.GameData.Ref_MessageBox[] values = Enum.GetValues(typeof(ZenteDex.GameData.Ref_MessageBox)) as ZenteDex.GameData.Ref_MessageBox[];
        for (int i = 0; i < names.Length; i++)
        {
            Ref_MessageBox_StringToEnum.Add(names[i], values[i]);
            Ref_MessageBox_EnumToString.Add(values[i], names[i]);
        }

        isInit_Ref_MessageBox = true;
    }
    /// <summary>
    /// Uses Max as its miss value, the same convention as every ZenteDex.GameData enum in this
    /// class.
    /// </summary>
    public static ZenteDex.GameData.Ref_MessageBox Ref_MessageBox_GetValue(string name)
    {
        Init_Ref_MessageBox();
        if (Ref_MessageBox_StringToEnum.ContainsKey(name)) return Ref_MessageBox_StringToEnum[name];
        else return ZenteDex.GameData.Ref_MessageBox.Max;
    }
    public static string Ref_MessageBox_GetName(ZenteDex.GameData.Ref_MessageBox value)
    {
        Init_Ref_MessageBox();
        return Ref_MessageBox_EnumToString[value];
    }
	#endregion

	#region eNGUIRectKind
    /// <summary>
    /// Flag for the rect kind maps.
    /// </summary>
    static bool isInit_eNGUIRectKind = false;
	static Dictionary<string, eNGUIRectKind> eNGUIRectKind_StringToEnum = new Dictionary<string, eNGUIRectKind>();
    static Dictionary<eNGUIRectKind, string> eNGUIRectKind_EnumToString = new Dictionary<eNGUIRectKind, string>();
    public static void Init_eNGUIRectKind()
    {
        if (isInit_eNGUIRectKind) return;

        string[] names          = Enum.GetNames(typeof(eNGUIRectKind));
        eNGUIRectKind[] values = Enum.GetValues(typeof(eNGUIRectKind)) as eNGUIRectKind[];
        for (int i = 0; i < names.Length; i++)
        {
            eNGUIRectKind_StringToEnum.Add(names[i], values[i]);
            eNGUIRectKind_EnumToString.Add(values[i], names[i]);
        }

        isInit_eNGUIRectKind = true;
    }
    /// <summary>
    /// Also falls back to Max, even though this enum is not one of the ZenteDex.GameData ones.
    /// </summary>
    public static eNGUIRectKind eNGUIRectKind_GetValue(string name)
    {
        Init_eNGUIRectKind();
        if (eNGUIRectKind_StringToEnum.ContainsKey(name)) return eNGUIRectKind_StringToEnum[name];
        else return eNGUIRectKind.Max;
    }
    public static string eNGUIRectKind_GetName(eNGUIRectKind value)
    {
        Init_eNGUIRectKind();
        return eNGUIRectKind_EnumToString[value];
    }
	#endregion

	#region eRsSceneType
    static bool isInit_eRsSceneType = false;
	static Dictionary<string, eRsSceneType> eRsSceneType_StringToEnum = new Dictionary<string, eRsSceneType>();
    static Dictionary<eRsSceneType, string> eRsSceneType_EnumToString = new Dictionary<eRsSceneType, string>();
    /// <summary>
    /// Fills the scene type maps on first use.
    /// </summary>
    public static void Init_eRsSceneType()
    {
        if (isInit_eRsSceneType) return;

        string[] names          = Enum.GetNames(typeof(eRsSceneType));
        eRsSceneType[] values = Enum.GetValues(typeof(eRsSceneType)) as eRsSceneType[];
        for (int i = 0; i < names.Length; i++)
        {
            eRsSceneType_StringToEnum.Add(names[i], values[i]);
            eRsSceneType_EnumToString.Add(values[i], names[i]);
        }

        isInit_eRsSceneType = true;
    }
    /// <summary>
    /// An unknown or mistyped scene name returns None, which makes None the value to check for
    /// after parsing a name from text.
    /// </summary>
    public static eRsSceneType eRsSceneType_GetValue(string name)
    {
        Init_eRsSceneType();
        if (eRsSceneType_StringToEnum.ContainsKey(name)) return eRsSceneType_StringToEnum[name];
        else return eRsSceneType.None;
    }
    public static string eRsSceneType_GetName(eRsSceneType value)
    {
        Init_eRsSceneType();
        return eRsSceneType_EnumToString[value];
    }
	#endregion

	#region eRsUISound
    static bool isInit_eRsUISound = false;
	static Dictionary<string, eRsUISound> eRsUISound_StringToEnum = new Dictionary<string, eRsUISound>();
    static Dictionary<eRsUISound, string> eRsUISound_EnumToString = new Dictionary<eRsUISound, string>();
    /// <summary>
    /// Fills the UI sound maps on first use.
    /// </summary>
    public static void Init_eRsUISound()
    {
        if (isInit_eRsUISound) return;

        string[] names          = Enum.GetNames(typeof(eRsUISound));
        eRsUISound[] values = Enum.GetValues(typeof(eRsUISound)) as eRsUISound[];
        for (int i = 0; i < names.Length; i++)
        {
            eRsUISound_StringToEnum.Add(names[i], values[i]);
            eRsUISound_EnumToString.Add(values[i], names[i]);
        }

        isInit_eRsUISound = true;
    }
    /// <summary>
    /// Misses return None; a lookup of "None" itself returns the same member.
    /// </summary>
    public static eRsUISound eRsUISound_GetValue(string name)
    {
        Init_eRsUISound();
        if (eRsUISound_StringToEnum.ContainsKey(name)) return eRsUISound_StringToEnum[name];
        else return eRsUISound.None;
    }
    public static string eRsUISound_GetName(eRsUISound value)
    {
        Init_eRsUISound();
        return eRsUISound_EnumToString[value];
    }
	#endregion

	#region eRsUITweenButton
    static bool isInit_eRsUITweenButton = false;
	static Dictionary<string, eRsUITweenButton> eRsUITweenButton_StringToEnum = new Dictionary<string, eRsUITweenButton>();
    static Dictionary<eRsUITweenButton, string> eRsUITweenButton_EnumToString = new Dictionary<eRsUITweenButton, string>();
    /// <summary>
    /// Fills the tween button maps on first use; each of the three tween regions keeps its own flag
    /// and maps.
    /// </summary>
    public static void Init_eRsUITweenButton()
    {
        if (isInit_eRsUITweenButton) return;

        string[] names          = Enum.GetNames(typeof(eRsUITweenButton));
        eRsUITweenButton[] values = Enum.GetValues(typeof(eRsUITweenButton)) as eRsUITweenButton[];
        for (int i = 0; i < names.Length; i++)
        {
            eRsUITweenButton_StringToEnum.Add(names[i], values[i]);
            eRsUITweenButton_EnumToString.Add(values[i], names[i]);
        }

        isInit_eRsUITweenButton = true;
    }
    /// <summary>
    /// Misses return None.
    /// </summary>
    public static eRsUITweenButton eRsUITweenButton_GetValue(string name)
    {
        Init_eRsUITweenButton();
        if (eRsUITweenButton_StringToEnum.ContainsKey(name)) return eRsUITweenButton_StringToEnum[name];
        else return eRsUITweenButton.None;
    }
    public static string eRsUITweenButton_GetName(eRsUITweenButton value)
    {
        Init_eRsUITweenButton();
        return eRsUITweenButton_EnumToString[value];
    }
	#endregion

	#region eRsUITweenWidget
    static bool isInit_eRsUITweenWidget = false;
	static Dictionary<string, eRsUITweenWidget> eRsUITweenWidget_StringToEnum = new Dictionary<string, eRsUITweenWidget>();
    static Dictionary<eRsUITweenWidget, string> eRsUITweenWidget_EnumToString = new Dictionary<eRsUITweenWidget, string>();
    /// <summary>
    /// Fills the tween widget maps on first use.
    /// </summary>
    public static void Init_eRsUITweenWidget()
    {
        if (isInit_eRsUITweenWidget) return;

        string[] names          = Enum.GetNames(typeof(eRsUITweenWidget));
        eRsUITweenWidget[] values = Enum.GetValues(typeof(eRsUITweenWidget)) as eRsUITweenWidget[];
        for (int i = 0; i < names.Length; i++)
        {
            eRsUITweenWidget_StringToEnum.Add(names[i], values[i]);
            eRsUITweenWidget_EnumToString.Add(values[i], names[i]);
        }

        isInit_eRsUITweenWidget = true;
    }
    /// <summary>
    /// Misses return None.
    /// </summary>
    public static eRsUITweenWidget eRsUITweenWidget_GetValue(string name)
    {
        Init_eRsUITweenWidget();
        if (eRsUITweenWidget_StringToEnum.ContainsKey(name)) return eRsUITweenWidget_StringToEnum[name];
        else return eRsUITweenWidget.None;
    }
    public static string eRsUITweenWidget_GetName(eRsUITweenWidget value)
    {
        Init_eRsUITweenWidget();
        return eRsUITweenWidget_EnumToString[value];
    }
	#endregion

	#region eRsUITweenSelf
    static bool isInit_eRsUITweenSelf = false;
	static Dictionary<string, eRsUITweenSelf> eRsUITweenSelf_StringToEnum = new Dictionary<string, eRsUITweenSelf>();
    static Dictionary<eRsUITweenSelf, string> eRsUITweenSelf_EnumToString = new Dictionary<eRsUITweenSelf, string>();
    /// <summary>
    /// Fills the tween self maps on first use.
    /// </summary>
    public static void Init_eRsUITweenSelf()
    {
        if (isInit_eRsUITweenSelf) return;

        string[] names          = Enum.GetNames(typeof(eRsUITweenSelf));
        eRsUITweenSelf[] values = Enum.GetValues(typeof(eRsUITweenSelf)) as eRsUITweenSelf[];
        for (int i = 0; i < names.Length; i++)
        {
            eRsUITweenSelf_StringToEnum.Add(names[i], values[i]);
            eRsUITweenSelf_EnumToString.Add(values[i], names[i]);
        }

        isInit_eRsUITweenSelf = true;
    }
    /// <summary>
    /// Misses return None.
    /// </summary>
    public static eRsUITweenSelf eRsUITweenSelf_GetValue(string name)
    {
        Init_eRsUITweenSelf();
        if (eRsUITweenSelf_StringToEnum.ContainsKey(name)) return eRsUITweenSelf_StringToEnum[name];
        else return eRsUITweenSelf.None;
    }
    public static string eRsUITweenSelf_GetName(eRsUITweenSelf value)
    {
        Init_eRsUITweenSelf();
        return eRsUITweenSelf_EnumToString[value];
    }
	#endregion

	#region Ref_PushData
    static bool isInit_Ref_PushData = false;
	static Dictionary<string, ZenteDex.GameData.Ref_PushData> Ref_PushData_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_PushData>();
    static Dictionary<ZenteDex.GameData.Ref_PushData, string> Ref_PushData_EnumToString = new Dictionary<ZenteDex.GameData.Ref_PushData, string>();
    /// <summary>
    /// Fills the push data maps on first use.
    /// </summary>
    public static void Init_Ref_PushData()
    {
        if (isInit_Ref_PushData) return;

        string[] names          = Enum.GetNames(typeof(ZenteDex.GameData.Ref_PushData));
        ZenteDex.GameData.Ref_PushData[] values = Enum.GetValues(typeof(ZenteDex.GameData.Ref_PushData)) as ZenteDex.GameData.Ref_PushData[];
        for (int i = 0; i < names.Length; i++)
        {
            Ref_PushData_StringToEnum.Add(names[i], values[i]);
            Ref_PushData_EnumToString.Add(values[i], names[i]);
        }

        isInit_Ref_PushData = true;
    }
    /// <summary>
    /// Misses return Max, as with the other ZenteDex.GameData enums.
    /// </summary>
    public static ZenteDex.GameData.Ref_PushData Ref_PushData_GetValue(string name)
    {
        Init_Ref_PushData();
        if (Ref_PushData_StringToEnum.ContainsKey(name)) return Ref_PushData_StringToEnum[name];
        else return ZenteDex.GameData.Ref_PushData.Max;
    }
    public static string Ref_PushData_GetName(ZenteDex.GameData.Ref_PushData value)
    {
        Init_Ref_PushData();
        return Ref_PushData_EnumToString[value];
    }
	#endregion

	#region eRsDebug
    static bool isInit_eRsDebug = false;
	static Dictionary<string, eRsDebug> eRsDebug_StringToEnum = new Dictionary<string, eRsDebug>();
    static Dictionary<eRsDebug, string> eRsDebug_EnumToString = new Dictionary<eRsDebug, string>();
    /// <summary>
    /// Fills the debug enum maps on first use.
    /// </summary>
    public static void Init_eRsDebug()
    {
        if (isInit_eRsDebug) return;

        string[] names          = Enum.GetNames(typeof(eRsDebug));
        eRsDebug[] values = Enum.GetValues(typeof(eRsDebug)) as eRsDebug[];
        for (int i = 0; i < names.Length; i++)
        {
            eRsDebug_StringToEnum.Add(names[i], values[i]);
            eRsDebug_EnumToString.Add(values[i], names[i]);
        }

        isInit_eRsDebug = true;
    }
    /// <summary>
    /// A miss returns the literal 0, which converts to whichever member has value 0. If no member
    /// has that value, the result is an unnamed value, and passing it to eRsDebug_GetName throws
    /// KeyNotFoundException.
    /// </summary>
    public static eRsDebug eRsDebug_GetValue(string name)
    {
        Init_eRsDebug();
        if (eRsDebug_StringToEnum.ContainsKey(name)) return eRsDebug_StringToEnum[name];
        else return 0;
    }
    public static string eRsDebug_GetName(eRsDebug value)
    {
        Init_eRsDebug();
        return eRsDebug_EnumToString[value];
    }
	#endregion

	#region Ref_GameString
    static bool isInit_Ref_GameString = false;
	static Dictionary<string, ZenteDex.GameData.Ref_GameString> Ref_GameString_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_GameString>();
    static Dictionary<ZenteDex.GameData.Ref_GameString, string> Ref_GameString_EnumToString = new Dictionary<ZenteDex.GameData.Ref_GameString, string>();
    /// <summary>
    /// Fills the game string maps on first use. For a large enum, this first call carries most of
    /// the cost.
    /// </summary>
    public static void Init_Ref_GameString()
    {
        if (isInit_Ref_GameString) return;

        string[] names          = Enum.GetNames(typeof(ZenteDex.GameData.Ref_GameString));
        ZenteDex.GameData.Ref_GameString[] values = Enum.GetValues(typeof(ZenteDex.GameData.Ref_GameString)) as ZenteDex.GameData.Ref_GameString[];
        for (int i = 0; i < names.Length; i++)
        {
            Ref_GameString_StringToEnum.Add(names[i], values[i]);
            Ref_GameString_EnumToString.Add(values[i], names[i]);
        }

        isInit_Ref_GameString = true;
    }
    /// <summary>
    /// Misses return Max.
    /// </summary>
    public static ZenteDex.GameData.Ref_GameString Ref_GameString_GetValue(string name)
    {
        Init_Ref_GameString();
        if (Ref_GameString_StringToEnum.ContainsKey(name)) return Ref_GameString_StringToEnum[name];
        else return ZenteDex.GameData.Ref_GameString.Max;
    }
    public static string Ref_GameString_GetName(ZenteDex.GameData.Ref_GameString value)
    {
        Init_Ref_GameString();
        return Ref_GameString_EnumToString[value];
    }
	#endregion

	#region SkeletonRenderer_eParts
    /// <summary>
    /// Flag for the maps of the enum nested inside SkeletonRenderer.
    /// </summary>
    static bool isInit_SkeletonRenderer_eParts = false;
	static Dictionary<string, SkeletonRenderer.eParts> SkeletonRenderer_eParts_StringToEnum = new Dictionary<string, SkeletonRenderer.eParts>();
    static Dictionary<SkeletonRenderer.eParts, string> SkeletonRenderer_eParts_EnumToString = new Dictionary<SkeletonRenderer.eParts, string>();
    public static void Init_SkeletonRenderer_eParts()
    {
        if (isInit_SkeletonRenderer_eParts) return;

        string[] names          = Enum.GetNames(typeof(SkeletonRenderer.eParts));
        SkeletonRenderer.eParts[] values = Enum.GetValues(typeof(SkeletonRenderer.eParts)) as SkeletonRenderer.eParts[];
        for (int i = 0; i < names.Length; i++)
        {
            SkeletonRenderer_eParts_StringToEnum.Add(names[i], values[i]);
            SkeletonRenderer_eParts_EnumToString.Add(values[i], names[i]);
        }

        isInit_SkeletonRenderer_eParts = true;
    }
    /// <summary>
    /// Misses return None.
    /// </summary>
    public static SkeletonRenderer.eParts SkeletonRenderer_eParts_GetValue(string name)
    {
        Init_SkeletonRenderer_eParts();
        if (SkeletonRenderer_eParts_StringToEnum.ContainsKey(name)) return SkeletonRenderer_eParts_StringToEnum[name];
        else return SkeletonRenderer.eParts.None;
    }
    /// <summary>
    /// Returns the bare member identifier, without the enclosing type's name.
    /// </summary>
    public static string SkeletonRenderer_eParts_GetName(SkeletonRenderer.eParts value)
    {
        Init_SkeletonRenderer_eParts();
        return SkeletonRenderer_eParts_EnumToString[value];
    }
	#endregion

}
