/*
 * Routes guest book button clicks into the guest book UI. Each handler first switches the UI mode
 * or opens a write window, and only then initializes the window that became active. Awake binds
 * this NGUI data context to the CDGuestBook instance. The two write handlers do nothing while the
 * main window's last sub-state is the reply view.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDGuestBook))]
public class RsGuestBookBtnCtrl : NguiDataContext {
    private void Awake()
    {
        SetContext(CDGuestBook.Get);
    }

    public void OnClickMyGuestBook()
    {
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickGuestBook);
        // Initialization runs only if Begin accepts the mode switch, so a refused switch leaves
        // the main window as it was.
        if (RsUIMode.Begin(eRsUIMode.Guestbook))
            RsUIMode.WindowGuestBookMain.InitByMainButton();
    }

    public void OnClickVisitFriend()
    {
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_openGuestBook);
        if (RsUIMode.Begin(eRsUIMode.Friend_Guestbook))
        {
            var friendId = RsGlobalUserMgr.Get.FriendData.Profile.UserID;
            RsUIMode.WindowGuestBookMain.InitWithHostId(friendId);
        }
    }

    public void OnClick_Write_Mine()
    {
        if (RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString())
            return;

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Guestbook_user_write, true);
        RsUIMode.WindowGuestBookWrite.InitMine();
    }

	public void OnClick_Write_Friend()
	{
		if (RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString())
			return;

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Guestbook_friend_write, true);
		RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(string.Empty, string.Empty);
	}
}
