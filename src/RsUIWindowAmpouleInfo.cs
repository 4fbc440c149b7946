/*
 * Tooltip showing one ampoule's details, bound to the shared CDAmpouleData context.
 * ShowAmpouleInfo records the item id, attaches the tooltip to a transform, fills the context with
 * the item and its owned count, and shows it. OnShowAfter then binds the context and keeps the
 * tooltip inside the camera.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDAmpouleData))]
public class RsUIWindowAmpouleInfo : RsUIWindowToolTip
{
    private int AmpouleItemId;

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDAmpouleData.Get);
        SetRestrictInCamera();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    public void ShowAmpouleInfo(DBC_ItemData dbcAmpouleData, Transform followTrans, eRsUITooltipOption option, UIWidget.Pivot pivot)
    {
        AmpouleItemId = dbcAmpouleData.ItemId;

        SetFollowTrans(followTrans, option, pivot);

        CDAmpouleData.Get.InitAmpouleData(dbcAmpouleData, RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(AmpouleItemId, true, true, false));
        ShowWindow();
    }

    public void SetCount(int count)
    {
        CDAmpouleData context = GetContext<CDAmpouleData>();
        // AmpouleItemId stays 0 until ShowAmpouleInfo runs, so count changes made earlier are
        // ignored.
        if (context != null && AmpouleItemId > 0)
        {
            context.ItemCurrentCount = count;
        }
    }

    public void UpdateInfo()
    {
        CDAmpouleData context = GetContext<CDAmpouleData>();
        if (context != null && AmpouleItemId > 0)
        {
            context.ItemCurrentCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(AmpouleItemId, true, true, false);
        }
    }
}
