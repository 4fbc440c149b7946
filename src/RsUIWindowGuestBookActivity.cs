/*
 * Shows the guest-book activity feed as a paged list and, in a second scroll view, the detail of a
 * single guest-book entry. Showing the window requests the first activity page and zeroes the
 * guest-book counters. Each reply passed to SetPlayerNotices is filtered to guest-book comments,
 * replies and new followers, then sorted and appended as rows by AddLayoutItem. A refresh of the
 * paging slot at the end of the list requests the page at Nextoffset while bPaging is set.
 * ShowOneGuestBookDetail rebuilds the detail view and switches the sub-state through the
 * RsUISubState component, and hiding resets the sub-state, detaches the detail item and clears
 * both layouts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDGuestBook))]
public class RsUIWindowGuestBookActivity : RsUIWindow
{
	public RsUILayoutScrollView			LayoutScrollView;
	public RsUILayoutScrollView			GuestBookScrollView;
	public GameObject					Sprite_Empty;
	public GameObject					Sprite_Empty_Detail;
    public UILabel						Label_GuestBook_Title;
	public UIRect						m_Rect;

	private RsUISubState				SubState;
	private RsUILayoutGroup				VerticalGroup;
	/// <summary>
	/// Every notice accepted across all pages of this showing; it only decides whether the empty
	/// sprite shows.
	/// </summary>
	private List<ZenteDex.Network.PlayerNotice> mPlayerNotices = new List<ZenteDex.Network.PlayerNotice>();
	/// <summary>
	/// Items created in the activity list, including the paging slot; while it is empty, the scroll
	/// skeleton has not been built for this showing.
	/// </summary>
	private List<RsUILayoutItem>		LayoutItems = new List<RsUILayoutItem>();
	/// <summary>
	/// Offset for the next page request, recomputed each time a page is requested.
	/// </summary>
	private int							Nextoffset = 0;
	/// <summary>
	/// Lets the paging slot's refresh request more; false after an empty page and while
	/// AddLayoutItem is attaching rows.
	/// </summary>
	private bool						bPaging;
	/// <summary>
	/// Last item added to the detail view, the one ResetDetailView detaches.
	/// </summary>
	private RsUILayoutItem				mLayoutItem = null;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		SetContext(ZenteDex.GameContext.CDGuestBook.Get);
		// Registered once here; during a rebuild, AddLayoutItem blocks paging by clearing bPaging
		// instead of detaching this handler.
		LayoutScrollView.onLayoutEvent = new RsUILayout.LayoutEventFunc(OnLayoutEvent);

		// SetSubState dereferences this, so the object must carry an RsUISubState component.
		SubState = gameObject.GetComponent<RsUISubState>();
	}

	public void OnLayoutEvent(eRsLayoutEvent layoutEvent
							, RsUILayoutItem item
							, RsUILayoutDrawItem drawItem)
	{
		if (layoutEvent != eRsLayoutEvent.OnRefresh)
		{
			return;
		}

		// Only the paging slot at the end of the list triggers more loading; notice rows return
		// here.
		RsUILayoutPagingSlot.SlotData pagingSlotData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
		if (pagingSlotData == null)
		{
			return;
		}

		// bPaging is not cleared here, and each call moves Nextoffset on by another page, so
		// repeated refreshes before a reply request successive pages.
		if (bPaging)
		{
			GuestBook_GetActivity( this.Nextoffset );
		}
	}

	protected override void OnShowAfter()
	{	
		base.OnShowAfter();

		SetSubState(eRsUISubState.Window_Show);
		GuestBook_GetActivity( 0 );

		// The counters are zeroed on showing and the social alarm is recomputed from them, which
		// leaves it equal to TimelineAlarmCount.
		ZenteDex.GameContext.CDGuestBook.Get.NoticeCount	= 0;
		ZenteDex.GameContext.CDGuestBook.Get.UnreadCount = 0;
		ZenteDex.GameContext.CDMainMenu.Get.SocialAlarmCount = ZenteDex.GameContext.CDGuestBook.Get.UnreadCount + ZenteDex.GameContext.CDMainMenu.Get.TimelineAlarmCount;
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		// Clearing everything on hide means the next showing starts from an empty list and
		// rebuilds the skeleton.
		init();
	}

	public void init()
	{
		
		LayoutScrollView.UnUseItemAll();
		GuestBookScrollView.UnUseItemAll();

		mPlayerNotices.Clear();

		LayoutItems.Clear();

		LayoutScrollView.ClearLayout();
		GuestBookScrollView.ClearLayout();
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		// Hiding restores the base sub-state and detaches the detail item before OnHideAfter
		// clears the layouts.
		SetSubState(eRsUISubState.Window_Show);
		ResetDetailView();
	}
		
	public void GuestBook_GetActivity(int offset)
	{
		// Example: with a loading count of 20, requesting offset 0 sets Nextoffset to 20, and the
		// next paging request asks for 20 and sets it to 40.
		this.Nextoffset = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

		RsTask.Get.Request(RsRequest.GetGuestBookActivity(offset));
	}
		
	public void SetPlayerNotices(List<ZenteDex.Network.PlayerNotice> playerNotices)
	{
		if (!IsShowWindow)
		{
			this.ShowWindow();
		}

		// An empty reply only stops paging; rows already shown stay.
		if (playerNotices.Count == 0)
		{
			bPaging = false;
			return;
		}

		// Once InitLayoutScroll has added the paging slot item, this list is non-empty, so the
		// skeleton is built and paging enabled only once per showing.
		if (LayoutItems.Count == 0)
		{
			InitLayoutScroll();
			bPaging = true;
		}
			
		List<ZenteDex.Network.PlayerNotice> todayNotices = new List<ZenteDex.Network.PlayerNotice>();
		for (int i = 0; i < playerNotices.Count; ++i)
		{
			ZenteDex.Network.PlayerNotice notice = playerNotices[i];
			// Only guest-book notices that are new or read, and are a comment, a comment reply or
			// a follower addition, are kept.
			if (notice.noticeGroup == ZenteDex.Network.PlayerNotice.NoticeGroup.GUEST_BOOK)
			{
				if (notice.noticeState == ZenteDex.Network.PlayerNotice.NoticeState.NEW || notice.noticeState == ZenteDex.Network.PlayerNotice.NoticeState.READ)
				{
					if (notice.noticeType == ZenteDex.Network.PlayerNotice.NoticeType.COMMENT
						|| notice.noticeType == ZenteDex.Network.PlayerNotice.NoticeType.COMMENT_REPLY
						|| notice.noticeType == ZenteDex.Network.PlayerNotice.NoticeType.ADD_FOLLOWER
						)
					{
						mPlayerNotices.Add(notice);//보여주는 목록
						todayNotices.Add(notice);//새로 추가된 목록
					}
				}
			}
		}

		// The empty sprite follows the accumulated list, not just the notices of this page.
		if (mPlayerNotices != null && mPlayerNotices.Count > 0) {
			Sprite_Empty.SetActive (false);
		} else {
			Sprite_Empty.SetActive (true);
		}

		// Only this page is sorted, so rows are ordered among themselves within each page.
		todayNotices = SortPlayerNotice(todayNotices);

		AddLayoutItem(todayNotices);
    }

	/// <summary>
	/// Builds the skeleton: top space, VerticalGroup for notice rows, bottom space, then a section
	/// holding one paging slot item placed after that group.
	/// </summary>
	void InitLayoutScroll()
	{
		LayoutScrollView.ShowPositionToStartPosition();

		if (LayoutScrollView != null)
		{
			LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);

			if (LayoutScrollView.MainTopSpace > 0)
			{
				LayoutScrollView.AddSpace(eRsLayoutDir.Vertical, LayoutScrollView.MainTopSpace);
			}

			VerticalGroup = LayoutScrollView.BeginVertical("TimelineActivity_Slot_BeginVertical");

			if (LayoutScrollView.MainBottomSpace > 0)
			{
				LayoutScrollView.AddSpace(eRsLayoutDir.Vertical, LayoutScrollView.MainBottomSpace);
			}

			LayoutScrollView.EndVertical();

			LayoutScrollView.BeginVertical("GuestBook_BeginVertical PageMoreSlot");
			LayoutScrollView.BeginHorizontal(string.Format("TimelineActivity_PageMoreSlot_BeginHorizontal. "));

			RsUILayoutPagingSlot.SlotData	pagingSlotData;
			pagingSlotData = new RsUILayoutPagingSlot.SlotData();

			Type type_prefab;
			type_prefab = GetPrefabType(pagingSlotData);
			if (type_prefab == null)
			{
				return;
			}

			RsUILayoutItem item =
				LayoutScrollView.AddItem(type_prefab
								, pagingSlotData);

			if(item != null)
				LayoutItems.Add(item);

			LayoutScrollView.EndHorizontal();
			LayoutScrollView.EndVertical();

			LayoutScrollView.EndLayoutScroll();

			LayoutScrollView.RefreshScrollView();
		}

		LayoutScrollView.ApplyStartPosition();
	}

	/// <summary>
	/// Attaches one horizontal row per notice into VerticalGroup, padded by the optional left and
	/// right spaces.
	/// </summary>
	public void AddLayoutItem(List<ZenteDex.Network.PlayerNotice> Notices)
	{
		if (Notices == null || Notices.Count == 0)
		{
			return;
		}

		// Paging is switched off while rows are attached and the view refreshed, so refresh events
		// raised meanwhile cannot request a page; the earlier value is restored at the end.
		bool bTempPaging = bPaging;
		bPaging = false;

		List<RsUILayoutItem.DrawData> itemDatas = new List<RsUILayoutItem.DrawData>();

		for (int i = 0; i < Notices.Count; ++i)
		{
			ZenteDex.Network.PlayerNotice notice = Notices[i];

			// Notices from players the friend context reports as blocked get no row.
			if (ZenteDex.GameContext.CDFriend.Get.IsBlockValrinorFriend(notice.noticePlayerId))
				continue;
			
			RsUILayoutTimelinePlayerNoticeSlot.SlotData timelineSlotData
				= new RsUILayoutTimelinePlayerNoticeSlot.SlotData(notice);

			itemDatas.Add(timelineSlotData);
		}

		//----
		//make layoutSlot

		for (int i = 0; i < itemDatas.Count; ++i)
		{		
			RsUILayoutGroup itemGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");

			if (LayoutScrollView.MainLeftSpace > 0)
			{
				LayoutScrollView.AttachSpace(itemGroup, LayoutScrollView.MainLeftSpace, eRsLayoutDir.Horizontal);
			}

			RsUILayoutItem.DrawData drawData = itemDatas[i];

			Type type_prefab = GetPrefabType(drawData);
			if (type_prefab == null)
			{
				return;
			}

			RsUILayoutItem item =
			LayoutScrollView.AttachItem(itemGroup
								, type_prefab
								, drawData);

			if(item != null)
				LayoutItems.Add(item);

			if (LayoutScrollView.MainRightSpace > 0)
			{
				LayoutScrollView.AttachSpace(itemGroup, LayoutScrollView.MainRightSpace, eRsLayoutDir.Horizontal);
			}

		}

		LayoutScrollView.RefreshScrollView();

		bPaging = bTempPaging;
	}

	private List<ZenteDex.Network.PlayerNotice> SortPlayerNotice	(List<ZenteDex.Network.PlayerNotice> PlayerNotices)
	{
		// Orders by modTime descending, so a larger modTime comes first; the list is sorted in
		// place and the same list is returned.
		PlayerNotices.Sort((left, right) =>
			{
				if(left.modTime == right.modTime)
					return 0;
				else if(left.modTime < right.modTime)
					return 1;
				else
					return -1;
			});

		return PlayerNotices;
	}

	/// <summary>
	/// A null book switches to the detail sub-state with the empty-detail sprite showing, and
	/// leaves the detail layout as it was.
	/// </summary>
	public void ShowOneGuestBookDetail( ZenteDex.Network.GuestBook book )
	{

		if (book == null) 
		{
			SetSubState (eRsUISubState.Guestbook_Activity_show);
			Sprite_Empty_Detail.SetActive (true);
		} 
		else 
		{
			Sprite_Empty_Detail.SetActive(false);



			ZenteDex.GameContext.GuestBookJson cdContent = null;
			ZenteDex.GameContext.GuestBookJson cdComment = null;
			// Content and comment are JSON; a parse failure is swallowed and leaves the value
			// null.
			if (!string.IsNullOrEmpty (book.content)) {
				try {
					cdContent = ZenteDex.Network.RsNetFunction.ToObject<ZenteDex.GameContext.GuestBookJson> (book.content);
				} catch (Exception) {
				}
			}

			if (!string.IsNullOrEmpty (book.comment)) {
				try {
					cdComment = ZenteDex.Network.RsNetFunction.ToObject<ZenteDex.GameContext.GuestBookJson> (book.comment);
				} catch (Exception) {
				}
			}


			List<RsUILayoutItem.DrawData> itemDatas = new List<RsUILayoutItem.DrawData> ();

			RsUILayoutGuestBookSlot.GuestBookSlotData guestBookData = new RsUILayoutGuestBookSlot.GuestBookSlotData (book, m_Rect, cdContent, cdComment, false, true);

			// The comment is parsed again into the slot data, together with the commenter's avatar
			// from its avatarJson; if the avatar parse throws, cdComment keeps its parsed value
			// and commentAvatar is not assigned here.
			if (!string.IsNullOrEmpty (book.comment)) {
				try {
					guestBookData.cdComment = ZenteDex.Network.RsNetFunction.ToObject<ZenteDex.GameContext.GuestBookJson> (book.comment);
					if (!string.IsNullOrEmpty(guestBookData.cdComment.avatarJson))
						guestBookData.commentAvatar = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Avatar>(guestBookData.cdComment.avatarJson);
				} catch (Exception) {
				}
			}

			// Without parsed content no slot is added, so the detail view is rebuilt empty and
			// shows Sprite_Empty_Detail.
			if (cdContent != null) {		
				itemDatas.Add (guestBookData);
			}

			UpdateLayoutScroll_Detail(itemDatas);
			// The title uses the commenter's nickname and is set only when the sub-state change
			// reports success and a comment was parsed.
			if( SetSubState(eRsUISubState.Guestbook_Activity_show) )
			{
				if( guestBookData.cdComment != null )
				{
					ZenteDex.GameContext.CDGuestBook.Get.ActivityTitle = string.Format(RsString.Get(ZenteDex.GameData.Ref_UIString.Title_Guestbook_Other), guestBookData.cdComment.nickName );
				}
			}
		}



	}

	/// <summary>
	/// bShowPosSave true keeps the current scroll position; the default false clears it so the
	/// detail opens at the start position.
	/// </summary>
	void UpdateLayoutScroll_Detail(List<RsUILayoutItem.DrawData> ItemDatas, bool bShowPosSave = false)
	{
		if (bShowPosSave == true)
		{
			GuestBookScrollView.ShowPositionToStartPosition();
		}
		else
		{
			GuestBookScrollView.ClearStartPosition();
		}

		if (GuestBookScrollView != null)
		{
			GuestBookScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);

			if (GuestBookScrollView.MainTopSpace > 0)
			{
				GuestBookScrollView.AddSpace(eRsLayoutDir.Vertical, GuestBookScrollView.MainTopSpace);
			}

			RsUILayoutGroup VerticalGroup;
			VerticalGroup = GuestBookScrollView.BeginVertical("Timeline_BeginVertical");

			// row only labels each horizontal group, giving Row : 0 for the first entry.
			int row = 0;
			if (ItemDatas.Count > 0) 
			{
				Sprite_Empty_Detail.SetActive(false);
			}
			else
			{
				Sprite_Empty_Detail.SetActive(true);
			}

			for (int i = 0; i < ItemDatas.Count; ++i)
			{
				GuestBookScrollView.BeginHorizontal(string.Format("Request_BeginHorizontal. Row : {0}", row.ToString())
					, eRsLayoutAlign.TopLeft);

				if (GuestBookScrollView.MainLeftSpace > 0)
				{
					GuestBookScrollView.AddSpace(GuestBookScrollView.MainLeftSpace);
				}

				RsUILayoutItem.DrawData drawData;

				drawData = ItemDatas[i];

				Type type_prefab = typeof (RsUILayoutGuestBookSlot);
				if (type_prefab == null)
				{
					return;
				}

				// mLayoutItem keeps only the last added item, so ResetDetailView detaches just
				// that one.
				mLayoutItem = GuestBookScrollView.AddItem(type_prefab
					, drawData);

				GuestBookScrollView.EndHorizontal();

				++row;

			}

			if (GuestBookScrollView.MainBottomSpace > 0)
			{
				GuestBookScrollView.AddSpace(eRsLayoutDir.Vertical, GuestBookScrollView.MainBottomSpace);
			}

			GuestBookScrollView.EndVertical();

			GuestBookScrollView.EndLayoutScroll();

			GuestBookScrollView.RefreshScrollView();
		}

		GuestBookScrollView.ApplyStartPosition();
	}

	public void ResetDetailView()
	{		
		// Nothing happens if no detail item was ever added.
		if (mLayoutItem != null)
		{
			mLayoutItem.Detach();
		}
	}

	/// <summary>
	/// Notice slot data maps to the notice slot prefab and paging data to the paging slot; anything
	/// else, or null, gives null, which ends AddLayoutItem or InitLayoutScroll early.
	/// </summary>
	private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		if (drawData != null)
		{
			RsUILayoutTimelinePlayerNoticeSlot.SlotData timelineSlotData = drawData as RsUILayoutTimelinePlayerNoticeSlot.SlotData;
			if (timelineSlotData != null)
			{
				return typeof(RsUILayoutTimelinePlayerNoticeSlot);
			}
			RsUILayoutPagingSlot.SlotData pagingSlotData = drawData as RsUILayoutPagingSlot.SlotData;
			if (pagingSlotData != null)
			{
				return typeof(RsUILayoutPagingSlot);
			}
		}

		return null;
	}


	/// <summary>
	/// Forwards to the RsUISubState component and returns its result, which ShowOneGuestBookDetail
	/// uses to decide whether to set the title.
	/// </summary>
	public bool SetSubState(eRsUISubState state)
	{
		return SubState.SetState(state);
	}
}
