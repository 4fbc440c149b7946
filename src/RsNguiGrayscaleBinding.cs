/*
 * Sets grayscale on this object from a bound boolean through RsUtil.SetGrayScale.
 */
using EZData;
using UnityEngine;

public class RsNguiGrayscaleBinding : NguiBooleanBinding
{
    public bool ApplyChildAll = false;

    protected override void ApplyNewValue(bool newValue)
    {
        RsUtil.SetGrayScale(gameObject, newValue, !ApplyChildAll);
    }
}
