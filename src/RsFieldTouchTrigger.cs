/*
 * A field object that, when released after a touch, runs its action controller for the room's
 * unique character. It does nothing in edit mode or while a timer is shown.
 */
using UnityEngine;

public class RsFieldTouchTrigger : RsFieldDepthChecker
{
    public RsFieldActionCtrl mActionCtrl;

    protected override void Awake()
    {
        base.Awake();

        // If none is assigned in the inspector, the first action controller among the children is
        // used.
        if (mActionCtrl == null)
        {
            mActionCtrl = gameObject.GetComponentInChildren<RsFieldActionCtrl>();
        }
    }

    public override eLayerKind GetRoomLayerKind()
    {
        return RsFieldDepthChecker.eLayerKind.TouchTrigger;
    }

    public override bool OnReleaseObject(bool isCancel)
    {
        bool bResult = base.OnReleaseObject(isCancel);

        // The action runs only when the base release did not already handle it and the release was
        // not a cancel.
        if(!ObjectManager.instance.isEditMode && !ObjectManager.instance.isShowTimer && null != mActionCtrl && !bResult && !isCancel)
        {
            mActionCtrl.DoAction(RsObjectHandler.UniqueRoomCharHandler);
            return true;
        }

        return false;
    }
}
