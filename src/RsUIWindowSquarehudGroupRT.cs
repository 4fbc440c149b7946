/*
 * A HUD group bound to the main menu context. It refreshes its displayed info once its show
 * animation finishes, and its timeline button switches the UI mode using a window task.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDMainMenu))]
public class RsUIWindowSquarehudGroupRT : RsUIWindow
{
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(CDMainMenu.Get);
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
    
        EventExecuteUpdateInfo();
    }

    public void OnButton_Timeline()
    {
        RsUIMode.Begin(eRsUIMode.TimeLine, RsUIMode.eOption.useWindowTask);
    }
}
