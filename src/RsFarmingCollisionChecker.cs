/*
 * Acts as a movable trigger probe that gathers the field objects it overlaps while a touch is
 * held, and answers queries filtered by raycast kind and room layer. Callers place it with
 * SetPosition, and each trigger entry adds the found field object once to a shared list that
 * GetSelectObjectList filters per query. On any frame without a touch, Update deactivates it,
 * which clears the list and parks the object at outPos. While active, its scale follows the camera
 * zoom relative to the zoom read in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsFarmingCollisionChecker : MonoBehaviour
{
    /// <summary>
    /// Field objects hit since the last deactivation, each at most once; only SetActive(false)
    /// clears it.
    /// </summary>
    private List<RsFieldObject> SelectObjectList = new List<RsFieldObject>();

    private static RsFarmingCollisionChecker instance;

    private RsFieldObject SelectObject;

    public float colliderSize = 1f;

    public CapsuleCollider mCollider;

    /// <summary>
    /// Position the object is moved to on deactivation, so it no longer sits on its last touch
    /// point.
    /// </summary>
    private Vector3 outPos = new Vector3(1000f, 1000f, 300f);

    /// <summary>
    /// One minus the camera zoom factor read in Awake; the fixed baseline for scaling, never
    /// updated afterwards.
    /// </summary>
    private float originZoomfactor;

    private float currentZoomfactor;  

    private Vector3 originScale;

    public static RsFarmingCollisionChecker Get
    {
        get
        {
            return RsFarmingCollisionChecker.instance;
        }
    }

    private void Awake()
    {
        RsFarmingCollisionChecker.instance = this;
        this.SetActive(false);
        // CameraCtrl.instance and its tk2d camera must already exist when this runs, or the access
        // fails with a null reference.
        this.originZoomfactor = 1f - CameraCtrl.instance.m_tk2dCamera.ZoomFactor;
        this.currentZoomfactor = this.originZoomfactor;
        this.originScale = this.gameObject.transform.localScale;
    }

    private void Update()
    {
        // Update is not called on an inactive GameObject, so after this deactivation neither the
        // radius nor the zoom scaling below runs until something reactivates the object.
        if (!RsInputManager.instance.OnTouch)
        {
            this.SetActive(false);
        }
        if (base.gameObject.activeSelf)
        {
            // The radius is reapplied every frame while active, so a change to colliderSize takes
            // effect on the next frame.
            this.SetSize(this.colliderSize);
        }
        float zoomfactor = 1f - CameraCtrl.instance.m_tk2dCamera.ZoomFactor;
        if (this.originZoomfactor != zoomfactor)
        {
            // Scale is always a ratio against the Awake baseline: with a baseline of 0.5 and a
            // current value of 0.25, scale becomes half of originScale.
            this.gameObject.transform.localScale = this.originScale * zoomfactor / this.originZoomfactor;
            this.currentZoomfactor = zoomfactor;
        }
    }

    public void SetPosition(Vector3 pos)
    {
        // Depth is dropped, so only the x and y of the input are kept.
        pos.z = 0f;
        base.gameObject.transform.position = pos;
    }

    private void SetSize(float size)
    {
        if (this.mCollider.radius != size)
        {
            this.mCollider.radius = size;
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Searches below the hit object first and then above it, so a collider on either a child
        // or a parent of the field object counts.
        RsFieldObject rsFieldObject = coll.gameObject.GetComponentInChildren<RsFieldObject>();
        if (rsFieldObject == null)
        {
            rsFieldObject = coll.gameObject.GetComponentInParent<RsFieldObject>();
        }
        if (rsFieldObject != null && !this.SelectObjectList.Contains(rsFieldObject))
        {
            this.SelectObjectList.Add(rsFieldObject);
        }
    }

    public RsFieldObject GetSelectObject(eRsRayCastKind rKind, params RsFieldDepthChecker.eLayerKind[] layerKinds)
    {
        if (this.SelectObject != null && this.SelectObject.CheckRayCastKind(rKind))
        {
            bool isLayerMatched = false;
            for (int i = 0; i < layerKinds.Length; i++)
            {
                if (this.SelectObject.CurrentRoomLayerKind == layerKinds[i])
                {
                    isLayerMatched = true;
                }
            }
            if (isLayerMatched)
            {
                return this.SelectObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new list of the collected objects that are non-null, accept rKind, and whose
    /// current room layer equals one of layerKinds. With no layer kinds given, the result is always
    /// empty.
    /// </summary>
    public List<RsFieldObject> GetSelectObjectList(eRsRayCastKind rKind, params RsFieldDepthChecker.eLayerKind[] layerKinds)
    {
        List<RsFieldObject> selectObjects = new List<RsFieldObject>();
        for (int i = 0; i < this.SelectObjectList.Count; i++)
        {
            RsFieldObject rsFieldObject = this.SelectObjectList[i];
            if (rsFieldObject != null && rsFieldObject.CheckRayCastKind(rKind))
            {
                bool isLayerMatched = false;
                for (int j = 0; j < layerKinds.Length; j++)
                {
                    if (rsFieldObject.CurrentRoomLayerKind == layerKinds[j])
                    {
                        isLayerMatched = true;
                    }
                }
                if (isLayerMatched)
                {
                    selectObjects.Add(rsFieldObject);
                }
            }
        }
        return selectObjects;
    }

    /// <summary>
    /// Returns the live list itself, so callers see later additions and the clear on deactivation.
    /// </summary>
    public List<RsFieldObject> selectObjectList
    {
        get
        {
            return this.SelectObjectList;
        }
    }

    /// <summary>
    /// Deactivation clears both selections and parks the object before hiding it; any exception
    /// from these steps is caught and ignored.
    /// </summary>
    public void SetActive(bool flag)
    {
        try
        {
            if (!flag)
            {
                this.SelectObject = null;
                this.SelectObjectList.Clear();
                base.gameObject.transform.position = this.outPos;
            }
            base.gameObject.SetActive(flag);
        }
        catch (Exception)
        {
        }
    }
}
