/*
 * Exposes spawn, despawn, enable and disable of one attached UI effect as public methods, so UI
 * events can call them. Each method forwards to the RsUIEffectAttachInfo instance.
 */
using UnityEngine;

public class RsUIEffectHandler : MonoBehaviour
{
    public RsUIEffectAttachInfo effectInfo = new RsUIEffectAttachInfo();
    /// <summary>
    /// OnDisable calls ForceDespawn on the effect only when this is true.
    /// </summary>
    public bool DespawnEffectByDisable = false;

    public void Effect_Spawn()
    {
        effectInfo.Spawn();
    }

    public void Effect_Despawn()
    {
        effectInfo.Despawn();
    }

    public void Effect_Enable()
    {
        effectInfo.Enable();
    }

    public void Effect_Disable()
    {
        effectInfo.Disable();
    }

    // for debug
    public void OnInspectorGUI()
    {
        if (GUILayout.Button("Effect_Spawn"))
        {
            Effect_Spawn();
        }
    }

    // UI갱신 후 돌아와서 체크하기가 지연될때가 있어서 따로 디스에이블로 체크.
    public void OnDisable()
    {
        if (DespawnEffectByDisable)
            effectInfo.ForceDespawn();
    }
}
