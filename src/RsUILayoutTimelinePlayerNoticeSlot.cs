/*
 * Draws one player notice row and acts on a click. OnSpawnedDrawItem and the click handler both
 * call NoticeUpdate, which fills time, level, message, background colour and photo from the shared
 * PlayerNotice. GetNoticeMessage turns the notice's group, type and combined count into a
 * localized sentence. A timeline or guestbook click marks the notice READ locally and sends a read
 * request; guestbook clicks then open the guestbook or the follower's home.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutTimelinePlayerNoticeSlot : RsUILayoutDrawItem
{
	public UILabel	laTime;
	public UILabel	laLevel;
	public UILabel	laMessage;
	public UISprite	Bg;
	public Color	NewBgColor;
	public Color	DefaultBgColor;
	public RsUIUrlImageLoader photo;

	public class SlotData : RsUILayoutItem.DrawData
	{
		private PlayerNotice mNotice;
		
		public SlotData()
		{
		}
		
		public SlotData(PlayerNotice playernotice)
		{
			mNotice = playernotice;
		}
		
		public PlayerNotice Notice
		{
			get{ return mNotice; }
		}
	}
	
	public RsUILayoutTimelinePlayerNoticeSlot()
	{
		
	}
	
	private void NoticeUpdate(PlayerNotice notice)
	{
		laTime.text = RsUtil.GetTimelineWriteTime(notice.modTime);
		laLevel.text = notice.noticePlayerLevel.ToString();
		laMessage.text = GetNoticeMessage(notice);
		// NEW notices get NewBgColor; any other state, including READ set by a click, gets
		// DefaultBgColor.
		Bg.color = (notice.noticeState == PlayerNotice.NoticeState.NEW)? NewBgColor : DefaultBgColor;
		
		RsUtil.SetProfileImage(notice.noticeProfileUrl, photo, null, true, true);
	}

	
	/// <summary>
	/// Returns an empty string for any group or type without a case, so such rows show no message.
	/// </summary>
	private string GetNoticeMessage(PlayerNotice notice)
	{
		if (notice.noticeGroup == PlayerNotice.NoticeGroup.TIMELINE )
		{
			switch(notice.noticeType)
			{
			case PlayerNotice.NoticeType.LOVE_ARTICLE:
				// A combined count above zero picks the combined string, which takes the count as
				// its second argument; zero or less uses the single-player string. Example:
				// combinedCount 4 formats the nickname and 4 into the combined text.
				if (notice.combinedCount > 0)
				{
					return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Agree_Combined), notice.noticePlayerNickname, notice.combinedCount);
				}
				return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Agree), notice.noticePlayerNickname);
			case PlayerNotice.NoticeType.LOVE_COMMENT:
				if (notice.combinedCount > 0)
				{
					return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_Agree_Combined), notice.noticePlayerNickname, notice.combinedCount);
				}
				return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_Agree), notice.noticePlayerNickname);
			case PlayerNotice.NoticeType.COMMENT:
				if (notice.combinedCount > 0)
				{
					return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_To_Writer_Combined), notice.noticePlayerNickname, notice.combinedCount);
				}
				return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_To_Writer), notice.noticePlayerNickname);
			// Timeline COMMENT_REPLY and ADD_FOLLOWER reuse the guestbook strings and take no
			// combined count.
			case PlayerNotice.NoticeType.COMMENT_REPLY:
				return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Reply), notice.noticePlayerNickname);
			case PlayerNotice.NoticeType.ADD_FOLLOWER:
				return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Add_Follower), notice.noticePlayerNickname);
			default:
				return string.Empty;
			}
		}
		else if(notice.noticeGroup == PlayerNotice.NoticeGroup.GUEST_BOOK )
		{
			switch(notice.noticeType)
			{
			// In the guestbook group, COMMENT and COMMENT_REPLY share one string, and
			// combinedCount is never used.
			case PlayerNotice.NoticeType.COMMENT:
			case PlayerNotice.NoticeType.COMMENT_REPLY:
				return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Reply), notice.noticePlayerNickname);
			case PlayerNotice.NoticeType.ADD_FOLLOWER:
				return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Add_Follower), notice.noticePlayerNickname);
			}
		}
		
		return string.Empty;
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
		if(owner.mDrawData != null)
		{
			SlotData DataSet = owner.mDrawData as SlotData;
			// A data object without a notice leaves the row's labels untouched.
			if (DataSet != null && DataSet.Notice != null)
			{
				NoticeUpdate(DataSet.Notice);
			}
		}
		
		return eRsLayoutSpawnResult.None;
	}
	
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	public void OnDrawItemClick()
	{
		if(OwnerDrawData != null)
		{
			SlotData DataSet = OwnerDrawData as SlotData;
			if (DataSet != null && DataSet.Notice != null)
			{
				if(DataSet.Notice.noticeGroup == PlayerNotice.NoticeGroup.TIMELINE )
				{
					// Records the notice's content ID in CDTimeline before sending the read
					// request; the state is then set to READ and the row redrawn without waiting
					// for a reply.
					CDTimeline.Get.SelectNoticeContentId = DataSet.Notice.contentId;
					RsTask.Get.Request(RsRequest._Timeline_ReadPlayerNotice(DataSet.Notice.noticeSeq));
					DataSet.Notice.noticeState =  PlayerNotice.NoticeState.READ;
					NoticeUpdate(DataSet.Notice);
				}
				else if(DataSet.Notice.noticeGroup == PlayerNotice.NoticeGroup.GUEST_BOOK )
				{
					// Here the state changes before the request and the row is not redrawn through
					// NoticeUpdate; only the background reset after the branches shows it as read.
					DataSet.Notice.noticeState =  PlayerNotice.NoticeState.READ;
					RsTask.Get.Request(RsRequest._Guestbook_ReadPlayerNotice(DataSet.Notice.noticeSeq));	
					
					if(DataSet.Notice.noticeType == PlayerNotice.NoticeType.COMMENT_REPLY || DataSet.Notice.noticeType == PlayerNotice.NoticeType.COMMENT)
					{
						// The activity title is built from the notifier's nickname before
						// guestbook info for the notice's content ID is requested.
						CDGuestBook.Get.ActivityTitle = string.Format(RsString.Get(Ref_UIString.Title_Guestbook_Other), DataSet.Notice.noticePlayerNickname);
						RsTask.Get.Request(RsRequest.GetGuestBookInfo(DataSet.Notice.contentId));
					}
					else if(DataSet.Notice.noticeType == PlayerNotice.NoticeType.ADD_FOLLOWER)
					{
						RsUIWindow.CloseWindow(RsUIMode.WindowGuestBookActivity);
						// If the current guestbook host is the new follower, a write window opens
						// for that friend; otherwise the guestbook mode ends and, on Valrinor only,
						// that player's home is visited.
						if(RsUIMode.WindowGuestBookMain.hostId == DataSet.Notice.noticePlayerId)
						{
							RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Guestbook_friend_write);
							RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(DataSet.Notice.noticePlayerId, string.Empty);
						}
						else
						{
							RsUIMode.End(eRsUIMode.Guestbook, RsUIMode.eOption.useWindowTask);
							if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
							{
								RsTask.Get.Request(RsRequest._User_Visit(DataSet.Notice.noticePlayerId, false), false, null, 100, 10000);
							}
						}
					}
				}

				// Runs for any group, so a notice of neither group also gets the default
				// background although its state is unchanged.
				Bg.color = DefaultBgColor;
			}
		}
	}
	
	public void OnClickProfile()
	{
		if(OwnerDrawData != null)
		{
			SlotData DataSet = OwnerDrawData as SlotData;
			if (DataSet != null)
			{
				// Own notices open the profile window; others request that player's profile.
				if(DataSet.Notice.noticePlayerId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
				}
				else
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(DataSet.Notice.noticePlayerId, DataSet.Notice.noticePlayerNickname));
				}
			}
		}
	}
}
