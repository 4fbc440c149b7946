/*
 * Drives the top bar shown while visiting a friend, bound to the CDVisitInfo context. Each time it
 * is shown it loads the visited friend's main profile photo, and it releases that texture on hide.
 * Once the show animation finishes it plays the today-message open tween, then switches to the
 * close tween after TodayMsgShowTime seconds. Clicking the profile requests that friend's user
 * profile by ID and nickname.
 */
using System.Collections;
using ZenteDex.GameContext;
using UnityEngine;

[ContextLink(typeof(CDVisitInfo))]
public class RsUIWindowFriendTop : RsUIWindow
{
	[HideInInspector]
	public RsUITweenAnimPlayer OpenTodayMsg;

	[HideInInspector]
	public RsUITweenAnimPlayer CloseTodayMsg;

	public RsUIUrlImageLoader PhotoImageLoader;

	/// <summary>
	/// Seconds the today message stays open before the close tween runs; with the default 5,
	/// CloseTodayMessage swaps the tweens 5 s after OnTodayMessage.
	/// </summary>
	public float TodayMsgShowTime = 5f;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetContext(CDVisitInfo.Get);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		RsUtil.SetProfileImage(RsGlobalUserMgr.Get.FriendData.Profile.MainProfileUrl, PhotoImageLoader, null, true, true, null, true);
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		OnTodayMessage();
	}

	protected override void OnHideAfter()
	{
		if (null != PhotoImageLoader)
		{
			PhotoImageLoader.ReleaseLoadedTexture();
		}
	}

	public void OnTodayMessage()
	{
		// Cancels a pending close from an earlier call, so calling again restarts the full timer;
		// it stops every coroutine on this component, not only that one.
		StopAllCoroutines();
		OpenTodayMsg.SelfEnable();
		CloseTodayMsg.SelfDisable();
		StartCoroutine(CloseTodayMessage());
	}

	private IEnumerator CloseTodayMessage()
	{
		yield return new WaitForSeconds(TodayMsgShowTime);
		OpenTodayMsg.SelfDisable();
		CloseTodayMsg.SelfEnable();
		yield return null;
	}

	public void OnClickProfile()
	{
		RsTask.Get.Request(RsRequest._GetUserProfile(RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName));
	}
}
