/*
 * Base for tooltip windows that place themselves at a target transform. SetFollowTrans stores the
 * option flags, toggles an attached RsUITouchHider and positions the window once. With the Follow
 * flag the target is kept, and OnUpdateUI re-positions the window every frame until OnHideBefore
 * clears it. Placement uses the target's position, or a point on its widget bounds chosen by the
 * pivot when the Pivot flag is set. It then optionally keeps the window inside the camera view.
 */
using UnityEngine;


public class RsUIWindowToolTip : RsUIWindow
{
    protected Transform TargetTrans = null;
    protected UIWidget.Pivot AttachPivot = UIWidget.Pivot.Center;

    protected eRsUITooltipOption CurrentOption = eRsUITooltipOption.None;

    /// <summary>
    /// Each flag property tests one bit of CurrentOption, so options combine with | as the derived
    /// tooltips do.
    /// </summary>
    public bool IsFollow
    {
        get
        {
            return (CurrentOption & eRsUITooltipOption.Follow) == eRsUITooltipOption.Follow;
        }
    }
    public bool IsTouchHider
    {
        get
        {
            return (CurrentOption & eRsUITooltipOption.TouchHider) == eRsUITooltipOption.TouchHider;
        }
    }
    public bool UsePivot
    {
        get
        {
            return (CurrentOption & eRsUITooltipOption.Pivot) == eRsUITooltipOption.Pivot;
        }
    }
    public bool IsRestrictInCamera
    {
        get
        {
            return (CurrentOption & eRsUITooltipOption.RestrictInCamera) == eRsUITooltipOption.RestrictInCamera;
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        TargetTrans = null;
    }

    public void SetFollowTrans(Transform targetTrans, eRsUITooltipOption option, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
    {
        CurrentOption = option;
        var ths = gameObject.GetComponent<RsUITouchHider>();
        if (ths != null)
        {
            ths.enabled = IsTouchHider;
        }

        // Without Follow the target is dropped, so only the single placement below happens.
        TargetTrans = IsFollow ? targetTrans : null;
        AttachPivot = pivot;
        UpdateTransform(targetTrans, pivot);
    }

    void UpdateTransform(Transform targetTrans, UIWidget.Pivot pivot)
    {
        float posX = targetTrans.position.x;
        float posY = targetTrans.position.y;
        
        if (UsePivot == true)
        {
            // The pivot offset runs from 0 to 1 on each axis; Bottom gives (0.5, 0), which is the
            // bottom-center of the target's world bounds.
            var bounds = NGUIMath.CalculateAbsoluteWidgetBounds(targetTrans);
            Vector2 offset = NGUIMath.GetPivotOffset(pivot);
            posX = Mathf.Lerp(bounds.min.x, bounds.max.x, offset.x);
            posY = Mathf.Lerp(bounds.min.y, bounds.max.y, offset.y);
        }
        // Keeps the window's own z, so only x and y follow the target.
        transform.position = new Vector3(posX, posY, transform.position.z);
        if (IsRestrictInCamera == true)
        {
            SetRestrictInCamera();
        }
    }


    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
        if (IsFollow == true && TargetTrans != null)
        {
            UpdateTransform(TargetTrans, AttachPivot);
        }
    }
}
