/*
 * Defines the serializable preset records that the tween manager stores by TweenName: one for
 * buttons with five state entries, one for popup widgets, and one for self or custom animations.
 * Each entry is an RsUITweenAnimData holding an on/off switch, a sound name and inspector drawing
 * options on top of the transform data it inherits. The two proxy classes bundle references to
 * existing entries without copying them.
 */
using System;
using UnityEngine;


// button
[Serializable]
public class RsUITweenButtonData
{
    /// <summary>
    /// Because this is not serialized, it resets to false on load. The manager sets it in
    /// ArrayToDic, and the getters clear it.
    /// </summary>
    [NonSerialized]
    public bool IsEditorRemove = false;

    public string TweenName = string.Empty;

    public RsUITweenAnimData normalData = new RsUITweenAnimData();
    public RsUITweenAnimData hoverData = new RsUITweenAnimData();
    public RsUITweenAnimData pressedData = new RsUITweenAnimData();
    public RsUITweenAnimData disableData = new RsUITweenAnimData();
    public RsUITweenAnimData clickData = new RsUITweenAnimData();

    public bool IsTweenColor
    {
        get
        {
            // Each state is checked in turn, and the first one that is enabled and has the Color
            // bit set in calculateType returns true. For example, if only hoverData has UseData
            // true and calculateType includes Color, the result is true.
            if (normalData != null && normalData.UseData && ((normalData.calculateType & RsUITweenTransformData.eCalculateType.Color) == RsUITweenTransformData.eCalculateType.Color))
            {
                return true;
            }

            if (hoverData != null && hoverData.UseData && ((hoverData.calculateType & RsUITweenTransformData.eCalculateType.Color) == RsUITweenTransformData.eCalculateType.Color))
            {
                return true;
            }

            if (pressedData != null && pressedData.UseData && ((pressedData.calculateType & RsUITweenTransformData.eCalculateType.Color) == RsUITweenTransformData.eCalculateType.Color))
            {
                return true;
            }

            if (disableData != null && disableData.UseData && ((disableData.calculateType & RsUITweenTransformData.eCalculateType.Color) == RsUITweenTransformData.eCalculateType.Color))
            {
                return true;
            }

            if (clickData != null && clickData.UseData && ((clickData.calculateType & RsUITweenTransformData.eCalculateType.Color) == RsUITweenTransformData.eCalculateType.Color))
            {
                return true;
            }

            return false;
        }
    }
}



// popup widget
[Serializable]
public class RsUITweenWidgetData
{
    /// <summary>
    /// A transient mark with the same use as in the button preset.
    /// </summary>
    [NonSerialized]
    public bool IsEditorRemove = false;

    public string TweenName = string.Empty;

    public RsUITweenAnimData showData = new RsUITweenAnimData();
    public RsUITweenAnimData showActionData = new RsUITweenAnimData();

    public RsUITweenAnimData hideData = new RsUITweenAnimData();
    public RsUITweenAnimData hideActionData = new RsUITweenAnimData();
}



// popup data
public class RsUITweenWidgetDataProxy
{
    public RsUITweenAnimData showData;
    public RsUITweenAnimData showActionData;

    public RsUITweenAnimData hideData;
    public RsUITweenAnimData hideActionData;

    /// <summary>
    /// Stores the four given references as they are; changes made through the proxy affect the
    /// original entries.
    /// </summary>
    public RsUITweenWidgetDataProxy(RsUITweenAnimData show, RsUITweenAnimData showAction, RsUITweenAnimData hide, RsUITweenAnimData hideAction)
    {
        showData = show;
        showActionData = showAction;

        hideData = hide;
        hideActionData = hideAction;
    }
}





[Serializable]
public class RsUITweenSelfData
{
    /// <summary>
    /// A transient mark with the same use as in the button preset.
    /// </summary>
    [NonSerialized]
    public bool IsEditorRemove = false;

    public string TweenName = string.Empty;

    public RsUITweenAnimData enableData = new RsUITweenAnimData();
    public RsUITweenAnimData disableData = new RsUITweenAnimData();
    public RsUITweenAnimData loopData = new RsUITweenAnimData();
}



// custom data
public class RsUITweenSelfProxy
{
    public RsUITweenAnimData enableData;
    public RsUITweenAnimData disableData;

    /// <summary>
    /// Holds references to only the enable and disable entries that are passed in.
    /// </summary>
    public RsUITweenSelfProxy(RsUITweenAnimData enable, RsUITweenAnimData disable)
    {
        enableData = enable;
        disableData = disable;
    }
}



// option
[Serializable]
public class RsUITweenAnimData : RsUITweenTransformData
{
    // data_value
    public bool UseData = false;
    /// <summary>
    /// This name is passed as is to RsUISoundManager.PlaySound.
    /// </summary>
    public string SoundTypeName;

    // 인스펙터에 뭘 보여줄지..
    [Flags]
    public enum eOption
    {
        AniName = 1 << 0,
        WorldFlag = 1 << 1,

        UnitTransform = 1 << 2,
        UnitValue = 1 << 3,

        Method = 1 << 4,

        Curve = 1 << 5,
        Bezier = 1 << 6,
    };

    /// <summary>
    /// A new entry starts with unit value, method and curve selected as flag bits; other options
    /// are added by OR-ing more bits.
    /// </summary>
    public eOption DrawOption = eOption.UnitValue | eOption.Method | eOption.Curve;

    /// <summary>
    /// Starting from None means a fresh entry sets no Color bit, so it does not make IsTweenColor
    /// true.
    /// </summary>
    public RsUITweenAnimData()
    {
        // 기본은 None 이다..
        calculateType = RsUITweenTransformData.eCalculateType.None;
    }

    public void PlaySound()
    {
        // Does nothing in edit mode or when no sound manager exists.
        if (Application.isPlaying && RsUISoundManager.IsInstancing)
        {
            RsUISoundManager.Get.PlaySound(SoundTypeName);
        }
    }
}
