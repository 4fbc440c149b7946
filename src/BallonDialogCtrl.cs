/*
 * Keeps an NGUI speech balloon over a world object every frame and shows a message in it. A
 * message longer than 20 characters is cut to 17 characters plus an ellipsis.
 */
using UnityEngine;

public class BallonDialogCtrl : MonoBehaviour
{
    public UILabel Label_Content;

    public RsUIChildWidgetAlign Align;

    [HideInInspector]
    public GameObject BallonTransform;

    void Start()
    {
    }

    /// <summary>
    /// The position is set in LateUpdate, so the balloon follows the target after the target has
    /// moved this frame. While BallonTransform is null, the balloon stays where it is.
    /// </summary>
    void LateUpdate()
    {
        if (null != BallonTransform)
        {
            transform.position = RsUtil.CalcWorldToNgui(BallonTransform);
        }

    }

    public void SetContent(string msg)
    {
        string newMsg = string.Empty;
        // msg must not be null. Example: a 25-character message becomes its first 17 characters
        // plus "...", 20 characters in all. A 20-character message is shown whole.
        if (msg.Length > 20)
        {
            newMsg = msg.Substring(0, 17) + "...";
        }
        else
        {
            newMsg = msg;
        }
        
        Label_Content.text = newMsg;

        Align.ReAlign();
    }

    public void DespawnSelf()
    {
        NGUITools.DestroyImmediate(this.gameObject);
    }
}
