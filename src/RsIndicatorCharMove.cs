/*
 * Shows a movement marker built from a pointer sprite and an optional plate sprite, placed either
 * at a world position or over a field action controller. Show(Vector3) records the tile under the
 * point and shows the plate. Show(RsFieldActionCtrl) links the marker to the owning
 * RsPlacementObject through its IndicatorCharMove property and hides the plate. Both routes end in
 * SetActive, which restarts the tweens gathered in Awake and requests depth setting. Hide breaks
 * the link to the placement object before disabling the sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsIndicatorCharMove : RsFieldDepthChecker
{
    [SerializeField] public tk2dBaseSprite spritePointer;
    [SerializeField] public tk2dBaseSprite spritePlate;

    public bool UseAutoHide = false;
    public float AutoHideTime = 3.0f;

    /// <summary>
    /// Placement object whose IndicatorCharMove points back at this marker; it is released in Hide
    /// and before each new Show(ctrl).
    /// </summary>
    private RsPlacementObject m_target;
	/// <summary>
	/// True after Show(RsFieldActionCtrl) and false after Show(Vector3) or Hide; SetActive reads it
	/// to decide whether the plate is visible.
	/// </summary>
	private bool m_hasTarget = false;
    /// <summary>
    /// Tween components found on the two sprites in Awake, restarted on every show.
    /// </summary>
    private List<RsUITweenTransform> m_tweeners = new List<RsUITweenTransform>();

    public void Show(Vector3 v)
	{
        this.transform.position = v;
        MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(v, true);

		// Must be cleared before SetActive so that a position-based marker turns its plate on.
		m_hasTarget = false;
        SetActive(true);
	}
    public void Show(RsFieldActionCtrl ctrl)
    {
        // Release the previous placement object first so it stops pointing at this marker.
        if (null != m_target)
        {
            m_target.IndicatorCharMove = null;
        }

        if (null != ctrl)
        {
            m_target = ctrl.ParentOwner as RsPlacementObject;
            if (null != m_target)
            {
                m_target.IndicatorCharMove = this;
                this.transform.position = m_target.BalloonPosition;
            }
            else
            {
                this.transform.position = ctrl.transform.position;
            }
        }

		// This is set for every call, so SetActive keeps the plate hidden.
		m_hasTarget = true;
        SetActive(true);
    }
    public void Hide()
    {
        if (null != m_target)
        {
            m_target.IndicatorCharMove = null;
        }
        m_target = null;

		m_hasTarget = false;
        SetActive(false);
    }
    private void SetActive(bool state)
    {
        if (true == state)
        {
            if (null != spritePointer)
            {
                spritePointer.gameObject.SetActive(true);
            }
            if (null != spritePlate)
            {
				spritePlate.gameObject.SetActive(!m_hasTarget);
            }

            // Restarting each tween from the beginning makes every show replay the animation
            // rather than resume where it stopped.
            for (int i = 0; i < m_tweeners.Count; ++i)
            {
                RsUITweenTransform tweenner = m_tweeners[i];
                if (null != tweenner)
                {
                    tweenner.ResetToBeginning();
                }
            }

            SettingDepth(eSettingDepthOption.Field, "RsIndicatorCharMove.Enable", false);
        }
        else
        {
            if (null != spritePointer)
            {
                spritePointer.gameObject.SetActive(false);
            }
            if (null != spritePlate)
            {
				spritePlate.gameObject.SetActive(false);
            }
        }
    }
    protected override void Awake()
    {
        base.Awake();

        // Collects only the tweens attached directly to the pointer and plate sprites; a sprite
        // without one is skipped.
        m_tweeners.Clear();
        if (null != spritePointer)
        {
            RsUITweenTransform tweenner = spritePointer.GetComponent<RsUITweenTransform>();
            if (null != tweenner)
            {
                m_tweeners.Add(tweenner);
            }
        }
        if (null != spritePlate)
        {
            RsUITweenTransform tweenner = spritePlate.GetComponent<RsUITweenTransform>();
            if (null != tweenner)
            {
                m_tweeners.Add(tweenner);
            }
        }
    }

    public override eLayerKind GetRoomLayerKind()
    {
        return eLayerKind.Furniture_Floor;
    }
    /// <summary>
    /// Gives consecutive sorting orders, plate first so the pointer draws above it, then moves
    /// depth past a gap. Example: if the base call leaves depth at 10 and both sprites exist, the
    /// plate gets 10, the pointer 11, MyLastSortingOrder becomes 12, and the caller receives 12
    /// plus FIELD_OBJECT_SPRITE_DEPTH_GAP.
    /// </summary>
    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        MyLastSortingLayerName = sortinglayerName;
        MyStartSortingOrder    = depth;

        base.SetSpriteDepth(sortinglayerName, ref depth);

        if (null != spritePlate)
        {
            spritePlate.SortingLayerName = sortinglayerName;
            spritePlate.SortingOrder = depth++;
        }

        if (null != spritePointer)
        {
            spritePointer.SortingLayerName = sortinglayerName;
            spritePointer.SortingOrder = depth++;
        }

        MyLastSortingOrder = depth;
        depth += Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP;
    }
    /// <summary>
    /// Both sprites get the same sorting order. depth is a local copy, so any advance made by the
    /// base call applies to the sprites here but is not returned to the caller, and zPos is left
    /// unchanged.
    /// </summary>
    public override void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
    {
        base.SetSpriteDepth(sortinglayerName, ref depth);

        if (null != spritePlate)
        {
            spritePlate.SortingLayerName = sortinglayerName;
            spritePlate.SortingOrder = depth;
        }

        if (null != spritePointer)
        {
            spritePointer.SortingLayerName = sortinglayerName;
            spritePointer.SortingOrder = depth;
        }
    }

    /// <summary>
    /// Returns false for every kind, so the marker never reports a hit.
    /// </summary>
    public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        return false;
    }
}
