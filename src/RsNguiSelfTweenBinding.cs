/*
 * Shows or hides this object from a boolean through RsUtil.SetActiveWithTweenPlayer.
 */
using EZData;
using UnityEngine;

public class RsNguiSelfTweenBinding : NguiBooleanBinding
{
    protected override void ApplyNewValue(bool newValue)
    {
        RsUtil.SetActiveWithTweenPlayer(gameObject, newValue);
    }
}
