/*
 * String tooltip with up and down arrows. ShowTooltip sets the follow, pivot and
 * camera-restriction flags with the caller's pivot and places the arrows. It then writes the text
 * and arrow direction into the shared CDTooltipString context and opens the window. Arrow
 * placement and the camera override clamp the arrows to m_Board and keep m_Board inside the camera
 * view, the same steps the dye color tooltip uses.
 */
using UnityEngine;

[ContextLinkAttribute(typeof(ZenteDex.GameContext.CDTooltipString))]
public class RsUIWindowTooltipString : RsUIWindowToolTip
{
    public RsUIChildWidgetAlign WidgetAlign = null;

    public GameObject m_Board;
    public GameObject m_UpArrow;
    public GameObject m_DownArrow;
    /// <summary>
    /// Half of this, times the root's x scale, is kept clear at each board edge when clamping the
    /// arrows.
    /// </summary>
    public float m_ArrowSize = 42f;

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        SetContext(ZenteDex.GameContext.CDTooltipString.Get);
        SetRestrictInCamera();
    }
    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    /// <summary>
    /// pos is not read; placement comes from TooltipTrans and pivot.
    /// </summary>
    public void ShowTooltip(string str, Vector3 pos, Transform TooltipTrans, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool enableTouchHider = true,bool IsUpArrow = false)
    {
        eRsUITooltipOption option = eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera;
        if (enableTouchHider == true)
        {
            option |= eRsUITooltipOption.TouchHider;
        }
        SetFollowTrans(TooltipTrans, option, pivot);

        // Runs before the new string is set and the window opens, so it uses the board bounds from
        // before this text; the per-frame update places the arrows again while following.
        UpdateArrowTransPosition();

        ZenteDex.GameContext.CDTooltipString.Get.InitString(str);
        // UpdateArrowTransPosition moves both arrows alike; only this flag tells them apart.
        ZenteDex.GameContext.CDTooltipString.Get.IsUpArrow = IsUpArrow;
        this.ShowWindow();
        if (WidgetAlign != null)
        {
            WidgetAlign.ReAlign();
        }
        EventExecuteUpdateInfo();

    }

    void SetArrowTrans(GameObject go, Vector3 pos)
    {
        if (null != go)
        {
            Vector3 newPos = go.transform.position;
            newPos.x = pos.x;
            go.transform.position = newPos;
        }
    }

    /// <summary>
    /// Clamp example: a board spanning x -1 to 1 with an arrow half of 0.05 limits arrows to
    /// -0.95..0.95, so a target at x 1.2 gets its arrows at 0.95.
    /// </summary>
    void UpdateArrowTransPosition()
    {
        if (IsRestrictInCamera == true && TargetTrans != null)
        {
            float posX = TargetTrans.position.x;
            float posY = TargetTrans.position.y;

            if (UsePivot == true)
            {
                var bounds = NGUIMath.CalculateAbsoluteWidgetBounds(TargetTrans);
                Vector2 offset = NGUIMath.GetPivotOffset(AttachPivot);
                posX = Mathf.Lerp(bounds.min.x, bounds.max.x, offset.x);
                posY = Mathf.Lerp(bounds.min.y, bounds.max.y, offset.y);
            }

            if (null != m_Board && IsRestrictInCamera == true)
            {
                var viewBounds = NGUIMath.CalculateRelativeWidgetBoundsIgnoreRoot(m_Board.transform, m_Board.transform);
                Vector3 boundMin = transform.localToWorldMatrix.MultiplyPoint(viewBounds.min);
                Vector3 boundMax = transform.localToWorldMatrix.MultiplyPoint(viewBounds.max);

                var arrowHalf = m_ArrowSize * basePanel.root.transform.localScale.x * 0.5f;
                boundMin.x += arrowHalf;
                boundMax.x -= arrowHalf;


                if (posX < boundMin.x)
                    posX = boundMin.x;
                if (boundMax.x < posX)
                    posX = boundMax.x;
            }

            Vector3 tempPos = new Vector3(posX, posY, transform.position.z);
            SetArrowTrans(m_UpArrow, tempPos);
            // Both arrows share the same x, so either can be shown without another placement.
            SetArrowTrans(m_DownArrow, tempPos);
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
        if (IsFollow == true)
        {
            UpdateArrowTransPosition();
        }
    }

    /// <summary>
    /// Moves targetTrans by the offset that brings the board's world rectangle inside the camera's
    /// view rectangle; returns early when there is no camera or m_Board.
    /// </summary>
    public override void SetRestrictInCamera(Transform targetTrans, bool ignoreRoot)
    {
        Camera camera = BaseCamera;
        if (camera != null)
        {
            Vector3 worldLocalPos = camera.ViewportToWorldPoint(tempViewLocalPos[0]);
            worldLocalPos.z = 0;
            // Starts as a zero-size box at the first point and grows to enclose the rest.
            Bounds bounds = new Bounds(worldLocalPos, Vector3.zero);
            for (int i = 0; i < 4; ++i)
            {
                worldLocalPos = camera.ViewportToWorldPoint(tempViewLocalPos[i]);
                worldLocalPos.z = 0;
                bounds.Encapsulate(worldLocalPos);
            }

            if (null == m_Board)
                return;

            Bounds viewBounds;
            if (ignoreRoot)
            {
                viewBounds = NGUIMath.CalculateRelativeWidgetBoundsIgnoreRoot(m_Board.transform, m_Board.transform);
            }
            else
            {
                viewBounds = NGUIMath.CalculateRelativeWidgetBounds(m_Board.transform, m_Board.transform, false, true);
            }
            Vector3 boundMin = transform.localToWorldMatrix.MultiplyPoint(viewBounds.min);
            Vector3 boundMax = transform.localToWorldMatrix.MultiplyPoint(viewBounds.max);

            Vector2 vMin = new Vector2(boundMin.x, boundMin.y);
            Vector2 vMax = new Vector2(boundMax.x, boundMax.y);
            Vector2 rectMin = new Vector2(bounds.min.x, bounds.min.y);
            Vector2 rectMax = new Vector2(bounds.max.x, bounds.max.y);
            Vector3 Adjustment = NGUIMath.ConstrainRect(vMin, vMax, rectMin, rectMax);
            // No offset means the board already fits.
            if (Adjustment.sqrMagnitude > 0f)
            {
                targetTrans.position += Adjustment;
            }
        }
    }
}
