/*
 * Enables or disables the UIButton on this object to match a bound boolean, and does nothing when
 * there is no UIButton.
 */
using EZData;
using UnityEngine;

public class RsNguiButtonEnableBinding : NguiBooleanBinding
{
    protected UIButton button;

    public override void Awake()
    {
        base.Awake();
        button = GetComponent<UIButton>();
    }

    protected override void ApplyNewValue(bool newValue)
    {
        if (button != null)
        {
            button.isEnabled = newValue;
        }
    }
}
