/*
 * Writes the computed math result into the UILabel on this object through a localized format
 * string, optionally rounded first. Nothing happens when there is no label.
 */
using EZData;
using System;
using UnityEngine;

[System.Serializable]
public class RsNguiMathTextBinding : RsNguiMathBinding
{
    public enum eOutput
    {
        None,
        Ceiling,
        Round,
        Floor,
        Truncate,
    }
    public eOutput Output = eOutput.None;

    private UILabel _UiLabelReceiver;
    public string Format = "{0}";

    protected virtual string LocalizedFormat
    {
        get
        {
            // The format is localized on every read, so a change to Format takes effect on the
            // next update.
            return NguiUtils.LocalizeFormat(Format);
        }
    }

    public override void Awake()
    {
        base.Awake();

        _UiLabelReceiver = gameObject.GetComponent<UILabel>();
    }

    protected override void ApplyNewValue(double val)
    {
        if (_UiLabelReceiver != null)
        {
            switch (Output)
            {
                case eOutput.Ceiling:
                    _UiLabelReceiver.text = RsString.GetWithFormat(gameObject, LocalizedFormat, Math.Ceiling(val));
                    break;
                // Math.Round rounds halves to the nearest even number, so 2.5 shows 2 and 3.5
                // shows 4.
                case eOutput.Round:
                    _UiLabelReceiver.text = RsString.GetWithFormat(gameObject, LocalizedFormat, Math.Round(val));
                    break;
                case eOutput.Floor:
                    _UiLabelReceiver.text = RsString.GetWithFormat(gameObject, LocalizedFormat, Math.Floor(val));
                    break;
                // Truncate drops the fraction toward zero, so -2.7 gives -2, while Floor gives -3
                // for the same value.
                case eOutput.Truncate:
                    _UiLabelReceiver.text = RsString.GetWithFormat(gameObject, LocalizedFormat, Math.Truncate(val));
                    break;
                default: // Same as case None.
                    _UiLabelReceiver.text = RsString.GetWithFormat(gameObject, LocalizedFormat, val);
                    break;
            }
        }
    }
}
