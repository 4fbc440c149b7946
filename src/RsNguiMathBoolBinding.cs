/*
 * Turns the computed math result into a boolean by comparing it with Reference. It then applies
 * that boolean to whichever of self tween, grayscale and button enabled state are chosen in
 * ExecuteType.
 */
using EZData;
using System;
using UnityEngine;

public class RsNguiMathBoolBinding : RsNguiMathBinding
{
    [System.Flags]
    public enum eExecuteType
    {
        SelfTween = 1 << 0,
        GrayScale = 1 << 1,
        ButtonEnable = 1 << 2,
    }

    public enum CHECK_TYPE
    {
        EQUAL_TO_REFERENCE,
        GREATER_THAN_REFERENCE,
        LESS_THAN_REFERENCE,
        RANGE_IN_REFERENCE,
    }
    public CHECK_TYPE CheckType = CHECK_TYPE.EQUAL_TO_REFERENCE;

    protected UIButton mbutton;

    [RsBitMask(typeof(eExecuteType))]
    public eExecuteType ExecuteType = eExecuteType.SelfTween;

    /// <summary>
    /// Defaults to true, so a passing check applies false unless this is cleared.
    /// </summary>
    public bool Invert = true;
    public double Reference;
    public double ReferenceMax;
    public bool GrayscaleApplyChildAll = false;

    /// <summary>
    /// Only used when CheckType holds a value outside the four listed cases.
    /// </summary>
    public bool DefaultValue = false;

    public override void Awake()
    {
        base.Awake();

        // The button is only looked up in Awake when ButtonEnable is set, so setting that flag
        // later leaves mbutton null.
        if ((ExecuteType & eExecuteType.ButtonEnable) == eExecuteType.ButtonEnable)
        {
            mbutton = GetComponent<UIButton>();
        }
    }

    protected override void ApplyNewValue(double val)
    {
        base.ApplyNewValue(val);

        bool checkVal = DefaultValue;

        switch (CheckType)
        {
            case CHECK_TYPE.EQUAL_TO_REFERENCE:
                checkVal = (val == Reference);
                break;

            case CHECK_TYPE.GREATER_THAN_REFERENCE:
                checkVal = (val > Reference);
                break;

            case CHECK_TYPE.LESS_THAN_REFERENCE:
                checkVal = (val < Reference);
                break;

            case CHECK_TYPE.RANGE_IN_REFERENCE:
                // The range is inclusive at both ends: with Reference 5 and ReferenceMax 10, the
                // values 5, 7 and 10 pass and 10.5 fails.
                checkVal = (Reference <= val && val <= ReferenceMax);
                break;

            default:
                break;
        }

        ApplyNewBoolean((Invert) ? !checkVal : checkVal);
    }

    /// <summary>
    /// Each selected flag acts on its own, so several effects can apply at once.
    /// </summary>
    protected virtual void ApplyNewBoolean(bool newValue)
    {
        if ((ExecuteType & eExecuteType.SelfTween) == eExecuteType.SelfTween)
        {
            RsUtil.SetActiveWithTweenPlayer(gameObject, newValue);
        }

        if ((ExecuteType & eExecuteType.GrayScale) == eExecuteType.GrayScale)
        {
            RsUtil.SetGrayScale(gameObject, newValue, !GrayscaleApplyChildAll);
        }

        if ((ExecuteType & eExecuteType.ButtonEnable) == eExecuteType.ButtonEnable)
        {
            if (mbutton != null)
            {
                mbutton.isEnabled = newValue;
            }
        }
    }
}
