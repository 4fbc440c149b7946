/*
 * Colors the widget on this object, and the label effect color when a UILabel is present, from a
 * boolean property. ColorApplyType picks which of the true and false states apply their colors,
 * and a state it leaves out keeps the colors untouched.
 */
using EZData;
using UnityEngine;

public class RsNguiBoolColorBinding : NguiBooleanBinding
{
    protected UIWidget widget;
    protected UILabel label;

    /// <summary>
    /// These are flags, so TrueFalse applies colors in both states.
    /// </summary>
    [System.Flags]
    public enum eApplyType
    {
        None = 0,
        True = 1 << 0,
        False = 1 << 1,

        TrueFalse = True | False,
    }

    public Color Color = Color.white;
    public Color EffectColor = Color.white;
    /// <summary>
    /// If left unset, this is the all-zero Color, which is fully transparent black.
    /// </summary>
    public Color FalseColor;
    public Color FalseEffectColor;
    public eApplyType ColorApplyType = eApplyType.True;

    public override void Awake()
    {
        base.Awake();

        widget = GetComponent<UIWidget>();

        if (widget != null)
        {
            // The label is only looked up when a widget was found.
            label = GetComponent<UILabel>();
        }
    }

    protected override void ApplyNewValue(bool newValue)
    {
        if (newValue && (ColorApplyType & eApplyType.True) == eApplyType.True)
        {
            if (widget != null)
            {
                widget.color = Color;
            }

            if (label != null)
            {
                label.effectColor = EffectColor;
            }
        }

        if (!newValue && (ColorApplyType & eApplyType.False) == eApplyType.False)
        {
            if (widget != null)
            {
                widget.color = FalseColor;
            }

            if (label != null)
            {
                label.effectColor = FalseEffectColor;
            }
        }
    }
}
