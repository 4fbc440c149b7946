/*
 * Base for field objects that adds a cached transform and input handlers: presses reach the
 * overridable Press hook, drags pan the shared camera before the Drag hook runs, and zoom deltas
 * go to the camera.
 */
using UnityEngine;

public class ObjectBase : RsFieldDepthChecker
{
    public ObjectType objectType = ObjectType.DEFAULT;
    public int objectNumber;

    public Transform m_ObjectTransform;

    public Transform cachedTransform
    {
        get
        {
            if (m_ObjectTransform == null)
            {
                m_ObjectTransform = this.transform;
            }
            return m_ObjectTransform;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        m_ObjectTransform = transform;
    }

    public void PressHandler(tk2dBaseSprite sprite, bool pressed)
    {
        Press(pressed);
    }

    // for camera
    public void DragHandler(Vector2 delta)
    {
        CameraCtrl.instance.OnDragCamera(delta);
        Drag();
    }

    public void ZoomHandler(float delta)
    {
        // Android and iPhone players treat the delta as a pinch zoom; every other platform treats
        // it as a scroll.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CameraCtrl.instance.OnZoom(delta);
        }
        else
        {
            CameraCtrl.instance.OnScroll(delta);
        }
    }

    public virtual void Press(bool pressed)
    {
    }

    public virtual void Drag()
    {
    }
}
