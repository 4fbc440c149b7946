/*
 * Shows and hides an attached prefab through RsUIPrefabAttachInfo. Each can be delayed, and
 * showing can also schedule an automatic hide. Update despawns the prefab once its self-disable
 * tween reports that it is finished. OnDisable switches it off instantly.
 */
using UnityEngine;

public class RsUIPanelAttachHandler : MonoBehaviour
{
    public RsUIPrefabAttachInfo AttachInfo = new RsUIPrefabAttachInfo();

    public float ShowWaitSeconds = 0.0f;
    public float HideWaitSeconds = 0.0f;
    public float AutoHideSeconds = 0.0f;

    protected bool doHideInvoke = false;

    private void Awake()
    {
        // With no attach point set in the inspector, the prefab attaches to this object's own
        // transform.
        if (AttachInfo.AttachTrans == null)
        {
            AttachInfo.AttachTrans = this.transform;
        }
    }

    public void ShowAction()
    {
        if (ShowWaitSeconds <= 0.0f)
        {
            Do_ShowAction();
        }
        else
        {
            Invoke("Do_ShowAction", ShowWaitSeconds);
        }
    }

    protected void Do_ShowAction()
    {
        AttachInfo.SelfEnable();
        
        // Example: ShowWaitSeconds 0.5 and AutoHideSeconds 3 start the hide about 3.5 seconds
        // after ShowAction. A value of 0 disables auto hide.
        if( AutoHideSeconds > 0.0f )
        {
            Invoke("Do_HideAction", AutoHideSeconds);
        }
    }

    public void HideAction()
    {
        if (HideWaitSeconds <= 0.0f)
        {
            Do_HideAction();
        }
        else
        {
            Invoke("Do_HideAction", HideWaitSeconds);
        }
    }

    protected void Do_HideAction()
    {
        AttachInfo.SelfDisable();
    }

    private void Update()
    {
        // This check is polled every frame, so despawn follows the end of the hide tween within
        // one frame.
        if (AttachInfo.IsSelfDisableTweenFinished())
        {
            AttachInfo.Despawn();
        }
    }

    private void OnDisable()
    {
        AttachInfo.SelfDisableInstant();
    }
}
