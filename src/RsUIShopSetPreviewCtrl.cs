/*
 * Passes drag and scroll input on the preview area to the shop set preview window and the timeline
 * capture preview window, to each one that is showing. Update turns a two-finger pinch into fixed
 * scroll steps.
 */
using UnityEngine;

public class RsUIShopSetPreviewCtrl : MonoBehaviour
{

    /// <summary>
    /// Finger distance from the last frame with two or more touches; it keeps its value after the
    /// fingers lift.
    /// </summary>
    float touchDist;
    float scrollWheelValue = 0.1f;
    float scrollWheelFactor = 1.0f;

    private void OnDrag(Vector2 delta)
    {
        if (RsUIMode.WindowShopSetPreview.IsShowWindow)
        {
            RsUIMode.WindowShopSetPreview.OnMovePreview(delta);
        }
        if (RsUIMode.WindowTimelineCapturePreview.IsShowWindow)
        {
            RsUIMode.WindowTimelineCapturePreview.OnMovePreview(delta);
        }
    }

    private void OnScroll(float delta)
    {
        delta *= scrollWheelFactor;

        if (RsUIMode.WindowShopSetPreview.IsShowWindow)
        {
            RsUIMode.WindowShopSetPreview.OnScalePreview(delta);
        }
        if (RsUIMode.WindowTimelineCapturePreview.IsShowWindow)
        {
            RsUIMode.WindowTimelineCapturePreview.OnScalePreview(delta);
        }
    }

    void Update()
    {
        if (Input.touchCount > 1)
        {
            float dist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            // Any widening or narrowing produces a step of the same size, not one proportional to
            // the change; with the defaults each frame scales by +0.1 or -0.1, because OnScroll
            // applies scrollWheelFactor again.
            if (dist > touchDist)
            {
                OnScroll(scrollWheelValue * scrollWheelFactor);
            }
            else if (dist < touchDist)
            {
                OnScroll(-scrollWheelValue * scrollWheelFactor);
            }

            touchDist = dist;
        }
    }
}
