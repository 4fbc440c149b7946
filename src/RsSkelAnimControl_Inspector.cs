#define USE_SHARE_MATERIAL

using System;
using System.Collections.Generic;

using UnityEngine;


using ZenteDex.Network;

/// <summary>
/// Stores an enum type so an editor drawer can show the field as a bit mask of that type.
/// </summary>
public class RsBitMaskAttribute : PropertyAttribute
{
    public System.Type propType;
    public RsBitMaskAttribute(System.Type aType)
    {
        propType = aType;
    }
}


/// <summary>
/// Shows the field in the inspector only when the named property passes the check; several may be
/// put on one field.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class RsDisplayAttribute : PropertyAttribute
{
    public enum eOperatorKind { Equal, NotEqual, Less, LessEqual, Greater, GreaterEqual }
    /// <summary>
    /// Enum, EnumOr and EnumAnd are only set by the enum constructors; UnDefined marks a rejected
    /// kind.
    /// </summary>
    public enum eValueKind { Bool, Int, Float, String, ObjectRef, Component , Enum, EnumOr,EnumAnd, UnDefined}

    /// <summary>
    /// 변수명
    /// </summary>
    public string CheckPropertyName;

    public string CheckStringValue = string.Empty;
    public bool CheckBoolValue;
    public int CheckIntValue;
    public float CheckFloatValue;
    public System.Type CheckSystemType;

    public eValueKind CheckValueKind;
    public eOperatorKind CheckOperatorKind;

    public int[] CheckEnumValues;

    /// <summary>
    /// Enum 표시시 숨기지는 않지만 보이지 않게 뺄것
    /// </summary>
    public int[] MyEnumToStringIgnores;
    /// <summary>
    /// The EnumToString values, when set, draw the field as an enum name popup with these ignored
    /// values and defaults.
    /// </summary>
    public System.Type MyEnumToStringType;
    public int MyEnumToStringDefaultValue;
    public bool MyAllowInvalidValue = true;

    /// <summary>
    /// None means no game data ID popup is drawn.
    /// </summary>
    public eRsEditorPopup MyGameDataIDPopupKind = eRsEditorPopup.None;
    public bool MyGameDataIDDrawReloadButton = false;

    /// <summary>
    /// bool CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="boolValue"></param>
    public RsDisplayAttribute(string propName, bool boolValue, eOperatorKind operatorKind)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Bool;
        CheckOperatorKind = operatorKind;
        CheckBoolValue = boolValue;

        if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
        }
    }

    /// <summary>
    /// bool CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// EnumToString에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="boolValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="enumToStringType"></param>
    /// <param name="allowInvalidValue">allow InvalidValue</param>
    /// <param name="defaultValue">if invalid value, set default.</param>
    /// <param name="ignores"></param>
    public RsDisplayAttribute(string propName, bool boolValue, eOperatorKind operatorKind, System.Type enumToStringType, 
        bool allowInvalidValue, int defaultValue, params int[] ignores)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Bool;
        CheckOperatorKind = operatorKind;
        CheckBoolValue = boolValue;

        MyEnumToStringType = enumToStringType;
        MyEnumToStringDefaultValue = defaultValue;
        MyEnumToStringIgnores = ignores;
        MyAllowInvalidValue = allowInvalidValue;

        if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
        }
    }

    /// <summary>
    /// bool CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// GameDataIDPopup에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="boolValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="myPopupKind"></param>
    /// <param name="allowInvlidValue"></param>
    public RsDisplayAttribute(string propName, bool boolValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, 
        bool allowInvlidValue, bool drawReloadButton)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Bool;
        CheckOperatorKind = operatorKind;
        CheckBoolValue = boolValue;

        MyGameDataIDPopupKind = myPopupKind;
        MyAllowInvalidValue = allowInvlidValue;
        MyGameDataIDDrawReloadButton = drawReloadButton;

        if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
        }
    }

    /// <summary>
    /// int CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="intValue"></param>
    /// <param name="operatorKind"></param>
    public RsDisplayAttribute(string propName, int intValue, eOperatorKind operatorKind)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Int;
        CheckOperatorKind = operatorKind;
        CheckIntValue = intValue;
    }

    /// <summary>
    /// int CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// EnumToString에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="intValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="enumToStringType"></param>
    /// <param name="allowInvalidValue">allow InvalidValue</param>
    /// <param name="defaultValue">if invalid value, set default.</param>
    /// <param name="ignores"></param>
    public RsDisplayAttribute(string propName, int intValue, eOperatorKind operatorKind, System.Type enumToStringType,
        bool allowInvalidValue, int defaultValue, params int[] ignores)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Int;
        CheckOperatorKind = operatorKind;
        CheckIntValue = intValue;
             
        MyEnumToStringType = enumToStringType;
        MyEnumToStringDefaultValue = defaultValue;
        MyEnumToStringIgnores = ignores;
        MyAllowInvalidValue = allowInvalidValue;
    }

    /// <summary>
    /// int CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// GameDataIDPopup에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="intValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="myPopupKind"></param>
    /// <param name="allowInvlidValue"></param>
    public RsDisplayAttribute(string propName, int intValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, 
        bool allowInvlidValue = true, bool drawReloadButton = false)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Int;
        CheckOperatorKind = operatorKind;
        CheckIntValue = intValue;

        MyGameDataIDPopupKind = myPopupKind;
        MyAllowInvalidValue = allowInvlidValue;
        MyGameDataIDDrawReloadButton = drawReloadButton;
    }

    /// <summary>
    /// float CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="floatValue"></param>
    /// <param name="operatorKind"></param>
    public RsDisplayAttribute(string propName, float floatValue, eOperatorKind operatorKind)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Float;
        CheckOperatorKind = operatorKind;
        CheckFloatValue = floatValue;
    }

    /// <summary>
    /// float CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// EnumToString에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="floatValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="enumToStringType"></param>
    /// <param name="allowInvalidValue">allow InvalidValue</param>
    /// <param name="defaultValue">if invalid value, set default.</param>
    /// <param name="ignores"></param>
    public RsDisplayAttribute(string propName, float floatValue, eOperatorKind operatorKind, System.Type enumToStringType, 
        bool allowInvalidValue, int defaultValue, params int[] ignores)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Float;
        CheckOperatorKind = operatorKind;
        CheckFloatValue = floatValue;
        
        MyEnumToStringType = enumToStringType;
        MyEnumToStringDefaultValue = defaultValue;
        MyEnumToStringIgnores = ignores;
        MyAllowInvalidValue = allowInvalidValue;
    }

    /// <summary>
    /// float CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// GameDataIDPopup에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="floatValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="myPopupKind"></param>
    /// <param name="allowInvlidValue"></param>
    public RsDisplayAttribute(string propName, float floatValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, 
        bool allowInvlidValue, bool drawReloadButton)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Float;
        CheckOperatorKind = operatorKind;
        CheckFloatValue = floatValue;

        MyGameDataIDPopupKind = myPopupKind;
        MyAllowInvalidValue = allowInvlidValue;
        MyGameDataIDDrawReloadButton = drawReloadButton;
    }

    /// <summary>
    /// string CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="stringValue"></param>
    /// <param name="operatorKind"></param>
    public RsDisplayAttribute(string propName, string stringValue, eOperatorKind operatorKind)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.String;
        CheckOperatorKind = operatorKind;
        CheckStringValue = stringValue;

        if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
        }
    }

    /// <summary>
    /// string CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// EnumToString에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="stringValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="enumToStringType"></param>
    /// <param name="allowInvalidValue">allow InvalidValue</param>
    /// <param name="defaultValue">if invalid value, set default.</param>
    /// <param name="ignores"></param>
    public RsDisplayAttribute(string propName, string stringValue, eOperatorKind operatorKind, System.Type enumToStringType, 
        bool allowInvalidValue, int defaultValue, params int[] ignores)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.String;
        CheckOperatorKind = operatorKind;
        CheckStringValue = stringValue;
        
        MyEnumToStringType = enumToStringType;
        MyEnumToStringDefaultValue = defaultValue;
        MyEnumToStringIgnores = ignores;
        MyAllowInvalidValue = allowInvalidValue;

        if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
        }
    }

    /// <summary>
    /// string CheckValue와 해당 프로퍼티의 값이 일치할때 Inspector를 그린다
    /// GameDataIDPopup에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="stringValue"></param>
    /// <param name="operatorKind"></param>
    /// <param name="myPopupKind"></param>
    /// <param name="allowInvlidValue"></param>
    public RsDisplayAttribute(string propName, string stringValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, 
        bool allowInvlidValue, bool drawReloadButton)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.String;
        CheckOperatorKind = operatorKind;
        CheckStringValue = stringValue;

        MyGameDataIDPopupKind = myPopupKind;
        MyAllowInvalidValue = allowInvlidValue;
        MyGameDataIDDrawReloadButton = drawReloadButton;

        if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
        }
    }

    /// <summary>
    /// 컴포넌트를 가지고 있을시 
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="componentType"></param>
    /// <param name="hasComponent"></param>
    public RsDisplayAttribute(string propName, System.Type componentType, bool hasComponent)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Component;
        CheckSystemType = componentType;
        CheckBoolValue = hasComponent;
    }

    /// <summary>
    /// 컴포넌트를 가지고 있을시 
    /// EnumToString에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="componentType"></param>
    /// <param name="hasComponent"></param>
    /// <param name="enumToStringType"></param>
    /// <param name="allowInvalidValue">allow InvalidValue</param>
    /// <param name="defaultValue">if invalid value, set default.</param>
    /// <param name="ignores"></param>
    public RsDisplayAttribute(string propName, System.Type componentType, bool hasComponent, System.Type enumToStringType,
        bool allowInvalidValue, int defaultValue, params int[] ignores)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Component;
        CheckSystemType = componentType;
        CheckBoolValue = hasComponent;
        
        MyEnumToStringType = enumToStringType;
        MyEnumToStringDefaultValue = defaultValue;
        MyEnumToStringIgnores = ignores;
        MyAllowInvalidValue = allowInvalidValue;
    }

    /// <summary>
    /// 컴포넌트를 가지고 있을시 
    /// GameDataIDPopup에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="componentType"></param>
    /// <param name="hasComponent"></param>
    /// <param name="allowInvlidValue"></param>
    public RsDisplayAttribute(string propName, System.Type componentType, bool hasComponent, eRsEditorPopup myPopupKind, 
        bool allowInvlidValue, bool drawReloadButton)
    {
        CheckPropertyName = propName;
        CheckValueKind = eValueKind.Component;
        CheckSystemType = componentType;
        CheckBoolValue = hasComponent;

        MyGameDataIDPopupKind = myPopupKind;
        MyAllowInvalidValue = allowInvlidValue;
        MyGameDataIDDrawReloadButton = drawReloadButton;
    }

    /// <summary>
    /// 추후 유니티 에디터를 포함한 모든 Enum Flag들을 그리기위해 추가됨
    /// intValues에 해당하는값과 체크 조건에 만족하면 Inspector를 출력한다
    /// 체크조건 kind (Enum / EnumOr / EnumAnd)
    /// false일시 해당하는 값에(Enum ? 일치 / Or ? Or / And ? And) intValues를 제외하고 출력
    /// 
    /// 사용예 :: 
    /// Enum ::     값이 일치하면 그림
    /// Or :: (try or check)    값이 포함되면 그림
    /// And :: (try and check)  값이 포함되면서, intValues의 Flag에 맞게 And 연산됨 그림 (ex, value = 3, intValues = 6, 3 & 6 = 2)
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="enumType"></param>
    /// <param name="valueKind"></param>
    /// <param name="isDraw"></param>
    /// <param name="intValues"></param>
    public RsDisplayAttribute(string propName, System.Type enumType, eValueKind valueKind, bool isDraw, params int[] intValues)
    {
        CheckPropertyName = propName;
        CheckValueKind = valueKind;
        CheckSystemType = enumType;
        CheckEnumValues = intValues;
        CheckBoolValue = isDraw;

        // A non-enum kind is replaced by UnDefined after the warning, unlike the bool and string
        // overloads that keep a bad operator.
        if (valueKind != eValueKind.Enum && valueKind != eValueKind.EnumOr && valueKind != eValueKind.EnumAnd)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < enum ValueKind does not allow {0} >", CheckValueKind));
            CheckValueKind = eValueKind.UnDefined;
        }
    }

    /// <summary>
    /// 추후 유니티 에디터를 포함한 모든 Enum Flag들을 그리기위해 추가됨
    /// intValues에 해당하는값과 체크 조건에 만족하면 Inspector를 출력한다
    /// 체크조건 kind (Enum / EnumOr / EnumAnd)
    /// false일시 해당하는 값에(Enum ? 일치 / Or ? Or / And ? And) intValues를 제외하고 출력
    /// 
    /// 사용예 :: 
    /// Enum ::     값이 일치하면 그림
    /// Or :: (try or check)    값이 포함되면 그림
    /// And :: (try and check)  값이 포함되면서, intValues의 Flag에 맞게 And 연산됨 그림 (ex, value = 3, intValues = 6, 3 & 6 = 2)
    /// EnumToString에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="enumType"></param>
    /// <param name="valueKind"></param>
    /// <param name="isDraw"></param>
    /// <param name="enumToStringType"></param>
    /// <param name="allowInvalidValue">allow InvalidValue</param>
    /// <param name="defaultValue">if invalid value, set default.</param>
    /// <param name="intValues"></param>
    public RsDisplayAttribute(string propName, System.Type enumType, eValueKind valueKind, bool isDraw, 
        System.Type enumToStringType, bool allowInvalidValue, int defaultValue, int ignore, params int[] intValues)
    {
        CheckPropertyName = propName;
        CheckValueKind = valueKind;
        CheckSystemType = enumType;
        CheckEnumValues = intValues;
        CheckBoolValue = isDraw;
        
        MyEnumToStringType = enumToStringType;
        MyEnumToStringDefaultValue = defaultValue;
        MyEnumToStringIgnores = new int[] { ignore };
        MyAllowInvalidValue = allowInvalidValue;

        if (valueKind != eValueKind.Enum && valueKind != eValueKind.EnumOr && valueKind != eValueKind.EnumAnd)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < enum ValueKind does not allow {0} >", CheckValueKind));
            CheckValueKind = eValueKind.UnDefined;
        }
    }

    /// <summary>
    /// 추후 유니티 에디터를 포함한 모든 Enum Flag들을 그리기위해 추가됨
    /// intValues에 해당하는값과 체크 조건에 만족하면 Inspector를 출력한다
    /// 체크조건 kind (Enum / EnumOr / EnumAnd)
    /// false일시 해당하는 값에(Enum ? 일치 / Or ? Or / And ? And) intValues를 제외하고 출력
    /// 
    /// 사용예 :: 
    /// Enum ::     값이 일치하면 그림
    /// Or :: (try or check)    값이 포함되면 그림
    /// And :: (try and check)  값이 포함되면서, intValues의 Flag에 맞게 And 연산됨 그림 (ex, value = 3, intValues = 6, 3 & 6 = 2)
    /// GameDataIDPopup에 추가 효과
    /// </summary>
    /// <param name="propName"></param>
    /// <param name="enumType"></param>
    /// <param name="valueKind"></param>
    /// <param name="isDraw"></param>
    /// <param name="allowInvlidValue"></param>
    /// <param name="drawReloadButton"></param>
    /// <param name="intValues"></param>
    public RsDisplayAttribute(string propName, System.Type enumType, eValueKind valueKind, bool isDraw, eRsEditorPopup myPopupKind, 
        bool allowInvlidValue, bool drawReloadButton, params int[] intValues)
    {
        CheckPropertyName = propName;
        CheckValueKind = valueKind;
        CheckSystemType = enumType;
        CheckEnumValues = intValues;
        CheckBoolValue = isDraw;
        
        MyGameDataIDPopupKind = myPopupKind;
        MyAllowInvalidValue = allowInvlidValue;
        MyGameDataIDDrawReloadButton = drawReloadButton;

        if (valueKind != eValueKind.Enum && valueKind != eValueKind.EnumOr && valueKind != eValueKind.EnumAnd)
        {
            Debug.LogWarning(string.Format("RsDisplayAttribute Error! < enum ValueKind does not allow {0} >", CheckValueKind));
            CheckValueKind = eValueKind.UnDefined;
        }
    }
}
/// <summary>
/// Draws an int field as a popup of names from the given enum type; ignores hides those values, and
/// an invalid value falls back to defaultValue unless allowed.
/// </summary>
public class RsEnumStringAttribute : PropertyAttribute
{
    public System.Type propType;
    public RsEnumStringAttribute(System.Type aType, bool allowInvalidValue = true, int defaultValue = 0, string filterKeyName = "", params int[] ignores)
    {
        propType = aType;
        ignoreValues = ignores;
        AllowInvalidValue = allowInvalidValue;
        ValidDefaultValue = defaultValue;
        FilterKeyName = filterKeyName;
    }
    public RsEnumStringAttribute(System.Type aType, bool allowInvalidValue, int defaultValue, int anyDefValue) : this(aType, allowInvalidValue, defaultValue) { AnyDefValue = anyDefValue; }
    public int AnyDefValue;

    public int[] ignoreValues;
    public int ValidDefaultValue;
    public bool AllowInvalidValue = true;
    public string FilterKeyName = string.Empty;
}
/// <summary>
/// Draws the field as a game data ID picker of the given popup kind, with an optional reload
/// button.
/// </summary>
public class RsGameDataIDAttribute : PropertyAttribute
{
    public RsGameDataIDAttribute(eRsEditorPopup aType, bool allowInvalidValue = true, bool drawReload = true)
    {
        popupKind = aType;
        AllowInvalidValue = allowInvalidValue;
        DrawReloadButton = drawReload;
    }

    public eRsEditorPopup popupKind = eRsEditorPopup.dbcItemData;
    public bool AllowInvalidValue = true;
    public bool DrawReloadButton = true;
}
/// <summary>
/// Maps layers to the cameras that render them and converts positions between those cameras via
/// viewport space.
/// </summary>
internal static class RsCamera
{
    public static Camera mHudCamera = null;

    /// <summary>
    /// srcObject의 World 좌표를 , srcLayer 와newLayer 카메라의 World 좌표로 변환 함.
    /// ZIsZero 가 true일 경우 , Z 좌표는 0으로 설정.
    /// 2D Camera의 경우 Z-Axis가 의미 없기 때문에 주요 기능은 ZIsZero 사용.
    /// 2D->3D 관련 기능이라면 false인 상태로 사용할 수 있음
    /// </summary>
    /// <param name="srcObject"></param>
    /// <param name="newLayer"></param>
    /// <param name="ZIsZero"></param>
    /// <returns></returns>
    public static Vector3 NewCameraWorldPos(GameObject srcObject, int newLayer, bool ZIsZero)
    {
        // Throws if either layer has no camera, since FindCameraForLayer can return null.
        var srcActiveCameraForCurrentPosition = FindCameraForLayer(srcObject.layer);
        var newActiveCameraForNewPos = FindCameraForLayer(newLayer);
        // Goes through viewport space so a point keeps the same screen place. Example: a field
        // point at viewport (0.5, 0.5) maps to the UI camera's screen centre.
        var pos = newActiveCameraForNewPos.ViewportToWorldPoint(srcActiveCameraForCurrentPosition.WorldToViewportPoint(srcObject.transform.position));
        if (ZIsZero) pos.z = 0.0f;
        return pos;
    }
    public static Camera FieldCamera
    {
        get { return FindCameraForLayer(RsGameLayer.Field); }
    }
    public static Camera UICamera
    {
        get { return FindCameraForLayer(RsGameLayer.UI); }
    }
    /// <summary>
    /// Cache of resolved cameras; a destroyed cached camera compares equal to null and is searched
    /// for again.
    /// </summary>
    public static Dictionary<int, Camera> LayerToCameraDic = new Dictionary<int, Camera>();
    /// <summary>
    /// layer에 해당하는 카메라 찾아 반환.
    /// </summary>
    /// <param name="layer"> 카메라의 layer을 확인함</param>
    /// <returns> 찾아진 카메라 , 찾았으 못했으면 null을 반환 </returns>
    public static Camera FindCameraForLayer(int layer)
    {
        Camera cam;
        LayerToCameraDic.TryGetValue(layer, out cam);

        if (cam == null)
        {
            int layerMask = 1 << layer;

            // Try the main camera first...
            Camera candidate = Camera.main;
            // Camera.main is picked first; only when it does not match does the full scan run, and
            // then the last enabled matching camera wins.
            if (candidate && (candidate.cullingMask & layerMask) != 0)
            {
                cam = candidate;
            }

            // Brute force...
            Camera[] cameras = new Camera[Camera.allCamerasCount];
            int camCount = Camera.GetAllCameras(cameras);
            if (cam == null)
            for (int i = 0; i < camCount; i++)
            {
                candidate = cameras[i];
                if (candidate && candidate.enabled && (candidate.cullingMask & layerMask) != 0)
                {
                    cam = candidate;
                }
            }
            // A failed search is not cached, so the scan repeats on every call until a camera
            // appears.
            if (cam != null)
            {
                LayerToCameraDic[layer] = cam;
            }
        }

        return cam;
    }
    public static Vector3 FieldPos_To_UIPos(Vector3 fieldWorldPos, bool ZIsZero = true)
    {
        if (FieldCamera != null && UICamera != null)
        {
            var pos = UICamera.ViewportToWorldPoint(FieldCamera.WorldToViewportPoint(fieldWorldPos));
            if (ZIsZero) pos.z = 0.0f;
            return pos;
        }
        // Returns the origin when either camera is missing, which callers cannot tell apart from a
        // real origin position.
        return Vector3.zero;
    }
    public static Vector3 UIPos_To_FieldPos(Vector3 uiWorldPos, bool ZIsZero = true)
    {
        if (FieldCamera != null && UICamera != null)
        {
            var pos = FieldCamera.ViewportToWorldPoint(UICamera.WorldToViewportPoint(uiWorldPos));
            // Unlike the other conversions, the flag here sets z to the field camera's z rather
            // than zero.
            if (ZIsZero) pos.z = FieldCamera.transform.position.z;
            return pos;
        }
        return Vector3.zero;
    }
}
