/*
 * Plays or stops particle effects on this object from a boolean, adding an RsEffectControl if none
 * exists.
 */
using EZData;
using UnityEngine;

public class RsNguiEffectPlayBinding : NguiBooleanBinding
{
    RsEffectControl EffectControl = null;

    protected override void ApplyNewValue(bool newValue)
    {
        EffectControl = gameObject.GetComponent<RsEffectControl>();
        if(EffectControl == null)
        {
            EffectControl = gameObject.AddComponent<RsEffectControl>();
        }

        if(newValue)
        {
            RsUtil.SetActive(gameObject, true);
            // Stopping before playing restarts the effect from its start. On false, only looping
            // effects are stopped, so a one-shot effect plays out.
            EffectControl.StopParticles();
            EffectControl.PlayParticles();
        }
        else if(EffectControl.IsLoopEffect)
        {
            EffectControl.StopParticles();
        }
    }
}
