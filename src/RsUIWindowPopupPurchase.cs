/*
 * Purchase confirmation popup: SetPurchaseInfo writes title, text and value into the
 * CDPopupPurchase context and stores the OK callback, which OnClickOK invokes directly, so
 * SetPurchaseInfo must be called with a callback first.
 */
using UnityEngine;

using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

[ContextLink(typeof(CDPopupPurchase))]
public class RsUIWindowPopupPurchase : RsUIWindow
{
    private _OnButtonOk OnButtonOk; 
    public delegate void _OnButtonOk();

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        SetContext(CDPopupPurchase.Get);
    }

    public void SetPurchaseInfo(string Title, string Contents, int Value, _OnButtonOk okfunc)
    {
        CDPopupPurchase.Get.Title = Title;
        CDPopupPurchase.Get.Contents = Contents;
        CDPopupPurchase.Get.Value = Value;
        OnButtonOk = okfunc;
    }


    public void OnClickOK()
    {
        OnButtonOk();
    }
}
