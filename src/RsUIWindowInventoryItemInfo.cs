/*
 * Tooltip window that shows a string beside a followed transform, binding the CDTooltipString
 * context and keeping itself inside the camera after showing.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDTooltipString))]
public class RsUIWindowInventoryItemInfo : RsUIWindowToolTip
{
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDTooltipString.Get);
        SetRestrictInCamera();
    }

    public void ShowInvenItemInfo(string str, Transform followTrans, eRsUITooltipOption option, UIWidget.Pivot pivot)
    {
        // Follow target and text are set before ShowWindow so the show already uses them.
        SetFollowTrans(followTrans, option, pivot);
        CDTooltipString.Get.InitString(str);
        this.ShowWindow();
    }
}
