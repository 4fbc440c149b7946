/*
 * Reward icon view that sets an amount label, turns the whole object or an effect group on or off,
 * and checks its optional references for null; itemId and hasReward are not serialized.
 */
using UnityEngine;

public class RsUIRewardInfoSetter : RsUIItemIcon
{
    public UILabel Label_Amount;
    public GameObject EffectGroup;

    [System.NonSerializedAttribute] [HideInInspector] public int itemId;
    [System.NonSerializedAttribute] [HideInInspector] public bool hasReward;

    public void SetActive(bool flag) { gameObject.SetActive(flag); }

    public void SetAmount(string amount)
    {
        if(Label_Amount != null)
            Label_Amount.text = amount;
    }

    public void SetActive_EffectGroup(bool flag)
    {
        if(EffectGroup != null)
            EffectGroup.SetActive(flag);
    }

}
