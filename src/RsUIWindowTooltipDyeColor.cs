/*
 * Tooltip that shows a color's name and a swatch at a target widget, or, for an item, cycles the
 * swatch through the item's dye colors. Both Show methods set the follow, bottom-pivot and
 * camera-restriction flags through SetFollowTrans. They fill the shared CDTooltipString context
 * with the name and custom-color flag, then open the window. The item version also starts a
 * coroutine that steps through DyeColorIds every ChangeTime seconds until hiding stops it. Each UI
 * update moves the arrows under the target, clamped to the board's width. The camera override
 * shifts a given transform so the board stays inside the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZenteDex.GameData;

[ContextLinkAttribute(typeof(ZenteDex.GameContext.CDTooltipString))]
public class RsUIWindowTooltipDyeColor : RsUIWindowToolTip
{
    public RsUIChildWidgetAlign WidgetAlign = null;

    public UISprite DyeColor;
    public RsUICustomColorInfo CustomColor;

    public GameObject m_boardObject;
    public GameObject m_arrowObject;
    public GameObject m_arrowOutlineObject;
    /// <summary>
    /// Half of this, times the root's x scale, is kept clear at each board edge when clamping the
    /// arrows. Example: 42 with a root scale of 0.0025 leaves 0.0525 world units.
    /// </summary>
    public float m_ArrowSize = 42f;

    /// <summary>
    /// Dye color ids the coroutine cycles through; null when the swatch should not change.
    /// </summary>
    int[] DyeColorIds;
    /// <summary>
    /// Seconds between swatch color steps and re-alignments.
    /// </summary>
    public float ChangeTime = 0.5f;
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        SetContext(ZenteDex.GameContext.CDTooltipString.Get);
        SetRestrictInCamera();
    }
    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        // Ends the color-cycling coroutine started by ShowTooltipColor, so each show runs only its
        // own cycle.
        StopAllCoroutines();
    }

    public void ShowTooltip(DBC_ColorListData dbcColorData, Vector3 pos, Transform TooltipTrans, bool enableTouchHider = true)
    {
        // A null color returns before anything changes, leaving the window as it was.
        if (dbcColorData == null)
            return;

        // Follow keeps the tooltip on the target each frame, Pivot anchors it at the target's
        // bottom edge, and RestrictInCamera keeps it in view; TouchHider is added only on request.
        eRsUITooltipOption option = eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera;
        if (enableTouchHider == true)
        {
            option |= eRsUITooltipOption.TouchHider;
        }
        SetFollowTrans(TooltipTrans, option, UIWidget.Pivot.Bottom);

        ZenteDex.GameContext.CDTooltipString.Get.InitString(dbcColorData.Name);

        // Colors with a custom color count above zero hide the plain swatch and leave display to
        // CustomColor.
        ZenteDex.GameContext.CDTooltipString.Get.IsCustomColor = dbcColorData.CustomColorsCnt > 0;
        if (CustomColor != null)
        {
            CustomColor.SetCustomColor(dbcColorData);
        }
        RsUtil.SetActive(DyeColor, !ZenteDex.GameContext.CDTooltipString.Get.IsCustomColor);
        // Clearing the ids makes any running cycle skip recoloring, so the swatch keeps the single
        // color set next.
        DyeColorIds = null;
        RsUtil.SetWidgetColor(DyeColor, RsUtil.GetColorById(dbcColorData.ColorId));
        
        // Runs after SetFollowTrans so TargetTrans and AttachPivot are already set for the arrow
        // position.
        UpdateArrowTransPosition();
        
        ShowWindow();
        if (WidgetAlign != null)
        {
            WidgetAlign.ReAlign();
        }
    }
    public void ShowTooltipColor(DBC_ItemData ItemData, Vector3 pos, Transform TooltipTrans, bool enableTouchHider = true)
    {
        eRsUITooltipOption option = eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera;
        if (enableTouchHider == true)
        {
            option |= eRsUITooltipOption.TouchHider;
        }
        SetFollowTrans(TooltipTrans, option, UIWidget.Pivot.Bottom);

        ZenteDex.GameContext.CDTooltipString.Get.InitString(ItemData.Name);

        DyeColorIds = null;
        DBC_ColorListData ColorData = null;
        ZenteDex.GameContext.CDTooltipString.Get.IsCustomColor = false;
        // The first dye color with custom colors wins. For ids 3, 7 and 9 where only 7 has custom
        // colors, 7 is used and no cycle is set up. Ids with no data are skipped.
        for (int index = 0; index < ItemData.DyeColorIdListArray.Length; index++)
        {
            var colorData = DBC_ColorListData.GetData(ItemData.DyeColorIdListArray[index], true);
            if (colorData != null && colorData.CustomColorsCnt > 0)
            {
                ZenteDex.GameContext.CDTooltipString.Get.IsCustomColor = true;
                ColorData = colorData;
                break;
            }
        }
        if (CustomColor != null)
        {
            // ColorData stays null when no dye color has custom colors.
            CustomColor.SetCustomColor(ColorData);
        }
        RsUtil.SetActive(DyeColor, !ZenteDex.GameContext.CDTooltipString.Get.IsCustomColor);
        if (ZenteDex.GameContext.CDTooltipString.Get.IsCustomColor == false)
        {
            // Only plain colors are cycled; with custom colors DyeColorIds stays null and the
            // swatch stays hidden.
            DyeColorIds = ItemData.DyeColorIdListArray;
        }
		
        UpdateArrowTransPosition();
        this.ShowWindow();

        // Each call starts a new cycle at index 0.
        StartCoroutine(UpdateDyeColor());
        if (WidgetAlign != null)
        {
            WidgetAlign.ReAlign();
        }
        EventExecuteUpdateInfo();
    }
    /// <summary>
    /// Loops until stopped: each step colors the swatch with the current id, advances the index,
    /// re-aligns and waits ChangeTime seconds. With three ids and 0.5 s the colors repeat every 1.5
    /// s; an id with no data still takes its step.
    /// </summary>
    IEnumerator UpdateDyeColor()
    {
        int index = 0;
        while (true)
        {
            if (DyeColorIds != null && DyeColorIds.Length > 0)
            {
                var colorData = DBC_ColorListData.GetData(DyeColorIds[index], true);
                if (colorData != null)
                {
                    RsUtil.SetWidgetColor(DyeColor, RsUtil.GetColorById(colorData.ColorId));
                }
                index++;
                // Wraps to 0 after the last id: with length 3, the index goes 0, 1, 2, 0.
                index %= DyeColorIds.Length;
            }
            if (WidgetAlign != null)
            {
                WidgetAlign.ReAlign();
            }
            yield return new WaitForSeconds(ChangeTime);
        }
    }

    /// <summary>
    /// Moves only the x coordinate to pos.x, keeping the object's own y and z.
    /// </summary>
    void SetArrowTrans(GameObject go, Vector3 pos)
    {
        if (go != null)
        {
            Vector3 newPos = go.transform.position;
            newPos.x = pos.x;
            go.transform.position = newPos;
        }
    }

    /// <summary>
    /// Finds the target anchor the same way as the base placement, clamps its x inside the board's
    /// width minus half an arrow at each side, and moves both arrow objects there. Does nothing
    /// unless camera restriction is on and a target is set.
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

            if (null != m_boardObject && IsRestrictInCamera == true)
            {
                var viewBounds = NGUIMath.CalculateRelativeWidgetBoundsIgnoreRoot(m_boardObject.transform, m_boardObject.transform);
                Vector3 boundMin = transform.localToWorldMatrix.MultiplyPoint(viewBounds.min);
                Vector3 boundMax = transform.localToWorldMatrix.MultiplyPoint(viewBounds.max);

                var arrowHalf = m_ArrowSize * basePanel.root.transform.localScale.x*0.5f;
                boundMin.x += arrowHalf;
                boundMax.x -= arrowHalf;


                // If the board is narrower than one arrow, boundMin exceeds boundMax and the
                // second check always wins, putting the arrow at boundMax.
                if (posX < boundMin.x)
                    posX = boundMin.x;
                if (boundMax.x < posX)
                    posX = boundMax.x;
            }

            Vector3 tempPos = new Vector3(posX, posY, transform.position.z);
            SetArrowTrans(m_arrowObject, tempPos);
            SetArrowTrans(m_arrowOutlineObject, tempPos);
        }
    }

    /// <summary>
    /// Builds the camera's view rectangle in world space from the first four viewport points in
    /// tempViewLocalPos. It then measures the board in this window's space, converts it to world
    /// space, and moves targetTrans by the offset NGUIMath.ConstrainRect returns to fit the board
    /// in the view. Nothing moves when there is no camera or board.
    /// </summary>
    public override void SetRestrictInCamera(Transform targetTrans, bool ignoreRoot)
    {
        Camera camera = BaseCamera;
        if (camera != null)
        {
            Vector3 worldLocalPos = camera.ViewportToWorldPoint(tempViewLocalPos[0]);
            // z is zeroed so the bounds cover only the x-y plane.
            worldLocalPos.z = 0;
            Bounds bounds = new Bounds(worldLocalPos, Vector3.zero);
            for (int i = 0; i < 4; ++i)
            {
                worldLocalPos = camera.ViewportToWorldPoint(tempViewLocalPos[i]);
                worldLocalPos.z = 0;
                bounds.Encapsulate(worldLocalPos);
            }

            if (null == m_boardObject)
                return;

            Bounds viewBounds;
            if (ignoreRoot)
            {
                viewBounds = NGUIMath.CalculateRelativeWidgetBoundsIgnoreRoot(m_boardObject.transform, m_boardObject.transform);
            }
            else
            {
                viewBounds = NGUIMath.CalculateRelativeWidgetBounds(m_boardObject.transform, m_boardObject.transform, false, true);
            }
            Vector3 boundMin = transform.localToWorldMatrix.MultiplyPoint(viewBounds.min);
            Vector3 boundMax = transform.localToWorldMatrix.MultiplyPoint(viewBounds.max);

            Vector2 vMin = new Vector2(boundMin.x, boundMin.y);
            Vector2 vMax = new Vector2(boundMax.x, boundMax.y);
            Vector2 rectMin = new Vector2(bounds.min.x, bounds.min.y);
            Vector2 rectMax = new Vector2(bounds.max.x, bounds.max.y);
            Vector3 Adjustment = NGUIMath.ConstrainRect(vMin, vMax, rectMin, rectMax);
            // A zero adjustment means the board already fits, so the position is left as is.
            if (Adjustment.sqrMagnitude > 0f)
            {
                targetTrans.position += Adjustment;
            }
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
        // The base call re-places the window first, so the arrows are computed against the
        // window's new position.
        if (IsFollow == true)
        {
            UpdateArrowTransPosition();
        }
    }
}
