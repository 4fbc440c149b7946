/*
 * Defines an RsUIWindow subclass whose awake and show hooks only call the base versions.
 */
using UnityEngine;

public class RsUIWindowRoomBottom : RsUIWindow {

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }
}
