/*
 * Button handlers for the profile greeting window, each forwarding to the profile message edit
 * window. One button opens the today-message editor; the others open the greeting editor with a
 * script type and a slot index from 0 to 2.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDProfileGreeting))]
public class RsUIWindowProfileGreeting : RsUIWindow
{
    public void OnButton_Today()
    {
        RsUIMode.WindowProfileEditMessage.ShowPopupEditTodayMessage();
    }
    public void OnButton_Heart01()
    {
		RsUIMode.WindowProfileEditMessage.ShowPopupEditGreetingMessage(Type_FriendScriptType.FSGETHEART, 0);
    }
    public void OnButton_Heart02()
    {
		RsUIMode.WindowProfileEditMessage.ShowPopupEditGreetingMessage(Type_FriendScriptType.FSGETHEART, 1);
    }
    public void OnButton_Heart03()
    {
		RsUIMode.WindowProfileEditMessage.ShowPopupEditGreetingMessage(Type_FriendScriptType.FSGETHEART, 2);
    }
    /// <summary>
    /// The food buttons open the same greeting editor as the heart buttons, but with FSEATFOOD, so
    /// each script type keeps its own slots 0, 1 and 2.
    /// </summary>
    public void OnButton_Food01()
    {
		RsUIMode.WindowProfileEditMessage.ShowPopupEditGreetingMessage(Type_FriendScriptType.FSEATFOOD, 0);
    }
    public void OnButton_Food02()
    {
		RsUIMode.WindowProfileEditMessage.ShowPopupEditGreetingMessage(Type_FriendScriptType.FSEATFOOD, 1);
    }
    public void OnButton_Food03()
    {
		RsUIMode.WindowProfileEditMessage.ShowPopupEditGreetingMessage(Type_FriendScriptType.FSEATFOOD, 2);
    }
}
