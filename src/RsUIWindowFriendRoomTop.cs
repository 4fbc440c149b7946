/*
 * Drives the window shown while visiting another player's home. It shows a horizontal scroll list
 * of friends or past visitors and keeps the visit state in the shared CDVisitInfo context,
 * including the prev/next shortcuts and the gift flags. There are two data paths. When
 * RsNetwork.Kind is Valrinor, the list is built from ValrinorFriends, ValrinorVisits and the
 * CDFriend lists; otherwise it is built from UserInfoList of RsFriendInfo. Each UserVisit overload
 * takes a visit response and sets the tab toggles from bMyFriendVisit. It then picks the list
 * source and stores the visit data, and UpdateList rebuilds the slots, recomputes shortcuts and
 * scrolls to the visited user's slot. Visitor history arrives in pages through
 * _GetVisitHistoryReq, with later pages requested from the paging slot's layout event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.Network;

using ZenteDex.GameContext;
using ZenteDex.GameData;



/// <summary>
/// Binds the window to CDVisitInfo, which OnAwakeUI sets as the context. Display state such as
/// PrevUserID, IsGift, IsListNone and the key lists is written to CDVisitInfo.Get rather than kept
/// in fields.
/// </summary>
[ContextLink(typeof(CDVisitInfo))]
public class RsUIWindowFriendRoomTop : RsUIWindow
{
	// UI //-------------------------------------------//
	public RsUISubState UISubState;

	[HideInInspector] public RsUITweenAnimPlayer OpenTodayMsg;
	[HideInInspector] public RsUITweenAnimPlayer CloseTodayMsg;
	/// <summary>
	/// Disabled with SelfDisable in OnHideBefore each time the window hides.
	/// </summary>
	[HideInInspector] public RsUITweenAnimPlayer FriendList;
	public RsUILayoutScrollView FriendLayoutScrollView;
	/// <summary>
	/// Row that holds the friend slots. Null means the scroll skeleton is not built, so
	/// UpdateLayoutScrollView calls InitLayoutScroll to build it. ClearLayoutScrollView sets it
	/// back to null.
	/// </summary>
	private RsUILayoutGroup HorizontalGroup;
	/// <summary>
	/// Layout items attached by AddLayoutItem, in list order. FocusLayout, the slot updaters and
	/// ReleaseProfileImage walk this list. It is cleared before every rebuild and on hide.
	/// </summary>
	private List<RsUILayoutItem> FriendItemDatas = new List<RsUILayoutItem>();
	[HideInInspector] public UIToggle ToggleFriend;
	[HideInInspector] public UIToggle ToggleMyVisitor;
	/// <summary>
	/// Friend-tab scroll position. OnClickMyVisitorList saves it and OnClickFriendList restores it,
	/// so returning from the visitor tab keeps the friend list where it was. It is reset to zero on
	/// every show.
	/// </summary>
	private Vector2 ScrollPositionMyFriend = Vector2.zero;
	/// <summary>
	/// List source for the non-Valrinor path, either CDVisitInfo's FriendInfoList or MyVisitorList.
	/// UpdateShortcut also walks it for prev/next on that path.
	/// </summary>
	List<RsFriendInfo> UserInfoList = new List<RsFriendInfo>();
    /// <summary>
    /// List source for the Valrinor path. It holds either the result of CDFriend.SortFriend or
    /// ValrinorVisits. It has no initial value, so one of UserVisit, the tab handlers or the
    /// history reply must assign it before UpdateLayoutItem_Valrinor reads its Count.
    /// </summary>
    List<ValrinorFriendInfo> ValrinorFriends;
    /// <summary>
    /// Visit history built by Res_GetVisitHistory_Valrinor. Each reply clears it first, so a reply
    /// replaces the contents rather than appending to them.
    /// </summary>
    List<ValrinorFriendInfo> ValrinorVisits = new List<ValrinorFriendInfo>();
	//-------------------------------------------------//

	string PrevFriendName = string.Empty;
	string NextFriendName = string.Empty;

	/// <summary>
	/// Heart-sort toggle. Its value is saved into RsUIMode.WindowFriend.IsHeartSort and read back
	/// in OnShowBefore, so the choice persists across shows.
	/// </summary>
	public UIToggle ToggleSort;
	/// <summary>
	/// True selects the friend tab and false selects the visitor tab. The UserVisit overloads and
	/// OnOpenList set both UI toggles from it. OnMyRoom sets it back to true.
	/// </summary>
	bool bMyFriendVisit = true;
	/// <summary>
	/// While false, switching to the visitor tab sends a new history request rather than reusing
	/// ValrinorVisits.
	/// </summary>
	bool bReqVisitlist;
    /// <summary>
    /// Limits the present-shop tag scan in UpdateVisitFriendInfo_Valrinor. The scan runs until it
    /// finds a tagged entry, then this is cleared until the next OnAwakeUI.
    /// </summary>
    bool bShowGiftTag = true; 

	/// <summary>
	/// Receives the previous neighbour's profile image, set only on the Valrinor branch of
	/// UpdateShortcut.
	/// </summary>
	public RsUIUrlImageLoader PrevUrl;
	public RsUIUrlImageLoader NextUrl;

	/// <summary>
	/// Seconds that CloseTodayMessage waits.
	/// </summary>
	public float TodayMsgShowTime = 5f;
	
	/// <summary>
	/// Offset of the next history page. It restarts at 0 on a fresh visitor request and grows by
	/// TODAY_VISITOR_LOADING_COUNT after each request. With a count of 20, the requests use 0, then
	/// 20, then 40.
	/// </summary>
	int offest;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		
		// Points the window at the CDVisitInfo singleton that the rest of the class reads and
		// writes.
		SetContext(CDVisitInfo.Get);
        bShowGiftTag = true;
    }

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		// 우편함 숨기기
		RsGlobalUserMgr.Get.MyData.PostBox.NewPostState(false);
		RsGlobalUserMgr.Get.MyData.PostBox.PostBoxObjectState(true);

		// Clears the saved friend-tab position so a new show does not restore a scroll from an
		// earlier one.
		ScrollPositionMyFriend = Vector2.zero;

		// Restores the toggle from the value OnClickSortToggle stored, without rebuilding the
		// list.
		ToggleSort.Set(RsUIMode.WindowFriend.IsHeartSort);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

		// True once the player's hearts reach USER_HEART_MAX. With Heart 30 and a maximum of 30 it
		// is true; with 29 it is false. This runs only after the show animation finishes.
		CDVisitInfo.Get.MyHeartFull = RsGlobalUserMgr.Get.MyData.Profile.Heart >= RsServerConstants.Get.USER_HEART_MAX ? true : false;
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		// Runs before FriendItemDatas is cleared because it finds the slots through that list.
		// After the clear, their textures could no longer be released here.
		ReleaseProfileImage();

		FriendItemDatas.Clear();

		FriendList.SelfDisable();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		// Empties the slot row but keeps HorizontalGroup, so the next rebuild reattaches items
		// into the same skeleton.
		if (HorizontalGroup != null)
			HorizontalGroup.DetachChildAll();

		FriendLayoutScrollView.ClearStartPosition();
		FriendLayoutScrollView.ApplyStartPosition();

		// Leaves the visitor toggle on while hidden. bMyFriendVisit is not changed, and the next
		// UserVisit or OnOpenList sets the toggles from it again.
		ToggleFriend.Set(false);
		ToggleMyVisitor.Set(true);

        CDVisitInfo.Get.IsShowHeartCount = false;
	}

	public override void ClearLayoutScrollView(bool withDrawItem)
	{
		// Dropping the group makes the next UpdateLayoutScrollView rebuild the skeleton through
		// InitLayoutScroll.
		HorizontalGroup = null;
		if (FriendLayoutScrollView != null)
			FriendLayoutScrollView.ClearLayout(withDrawItem);
	}

	public void OnToggle_RandomCharMoveProcess()
	{
	}

	public void StateFriendVisit()
	{
		// Only flips the tab flag. The toggles and the list follow at the next UserVisit,
		// OnOpenList or tab click.
		bMyFriendVisit = true;
    }

	public void StateMyVisitor()
	{
		bMyFriendVisit = false;
    }

    /// <summary>
    /// Non-Valrinor path. It stores the visited user and friendship before UpdateList, because
    /// FocusLayout looks up VisitUser to choose the slot to scroll to.
    /// </summary>
    public void UpdateVisitFriendInfo(RsFriendInfo info)
    {
        CDVisitInfo.Get.VisitUser = info;
        CDVisitInfo.Get.IsFriend = info.IsFriend;
        UpdateList();
    }

    /// <summary>
    /// Valrinor path. It wraps the server FriendInfo, decides whether gifting is allowed, may raise
    /// the gift tag, and then rebuilds the list once the friend response flag is set. A null info
    /// leaves all state unchanged.
    /// </summary>
    public void UpdateVisitFriendInfo_Valrinor(FriendInfo info)
    {
        if (info == null)
            return;
        
        ValrinorFriendInfo valrinorInfo = new ValrinorFriendInfo(info);
        CDVisitInfo.Get.VisitUserValrinor = valrinorInfo;
        CDVisitInfo.Get.IsFriend = valrinorInfo.IsFriend;

        // Gifting needs a non-NPC friend. AllowType ALL allows it. ONLY_FRIEND allows it only if
        // CDFriend's record shows IsBothFollow, and any other type blocks it. A friend with
        // ONLY_FRIEND who follows one way gives IsGift false.
        if (!valrinorInfo.IsNpc && valrinorInfo.IsFriend)
        {
            if (valrinorInfo.briefProfile.presentAllowType == UserBriefProfile.AllowType.ALL)
            {
                CDVisitInfo.Get.IsGift = true;
            }
            else if (valrinorInfo.briefProfile.presentAllowType == UserBriefProfile.AllowType.ONLY_FRIEND)
            {
                // Expects CDFriend to hold an entry for this playerId, since the result is
                // dereferenced directly.
                if (CDFriend.Get.GetValrinorFriendInfo(valrinorInfo.playerId).IsBothFollow)
                {
                    CDVisitInfo.Get.IsGift = true;
                }
                else
                {
                    CDVisitInfo.Get.IsGift = false;
                }
            }
            else
            {
                CDVisitInfo.Get.IsGift = false;
            }

            // Scans every present-shop row. A row that passes IsDBCShow and has a nonzero IconTag
            // sets IsGiftTag and clears bShowGiftTag. The loop does not break, so later matching
            // rows set the same values again. Nothing here sets IsGiftTag back to false.
            if (CDVisitInfo.Get.IsGift && bShowGiftTag)
            {
                List<DBC_PresentShopInfo> list = DBC_PresentShopInfo.GetAll();
                for (int i = 0; i < list.Count; i++)
                {
                    DBC_PresentShopInfo presentShopInfo = list[i];

                    if (!(RsUtil.IsDBCShow(presentShopInfo.IsShow, presentShopInfo.IsTestData))) { continue; }
                    if (presentShopInfo.IconTag == 0) { continue; }

                    CDVisitInfo.Get.IsGiftTag = true;
                    bShowGiftTag = false;
                }
            }
        }
        else
        {
            CDVisitInfo.Get.IsGift = false;
        }

        // This override runs after the gift rules and after the tag scan, so on this platform
        // IsGiftTag can be true while IsGift is false.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CDVisitInfo.Get.IsGift = false; // 스토어 심사 조율<<
        }

        // The rebuild goes through this coroutine so that it can wait for the friend response flag
        // first.
        RsTask.StartCoroutine(KaKaoFriendsWaitProcess());
    }
    IEnumerator KaKaoFriendsWaitProcess()
    {
        // Input is locked under the KaKaoFriendsWaitProcess key only when the flag is not yet set.
        // The loop polls once per frame and releases the same key when the flag turns true.
        if (RsKaKaoFriendInfo.Get.IsResponseDone == false)
        {
            RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.KaKaoFriendsWaitProcess, true);
            while (RsKaKaoFriendInfo.Get.IsResponseDone == false)
                yield return null;
            RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.KaKaoFriendsWaitProcess, false);
        }
        UpdateList();
        yield return null;
    }

	public void UserVisit(RES_VISIT_USER res)
	{
		if (IsShowWindow == false)
		{
			// Starts the friend-home mode only when the window is not already shown, so a
			// prev/next visit made from inside the window does not restart it.
			RsUIMode.Begin(eRsUIMode.Friend_home);
		}
		//웬만해서는 이러한 예외상황들을 잡기 위해서 서버에서 따로 레디스에 데이타를 받던가 해야하지만.. 일단 클라에서 처리.
		if (bMyFriendVisit)
		{
			ToggleFriend.Set(true);
			ToggleMyVisitor.Set(false);
		}
		else
		{
			ToggleFriend.Set(false);
			ToggleMyVisitor.Set(true);
		}
        
        // Keeps the server's key lists for the visited home as given. The Valrinor overload builds
        // these lists from its response instead.
        CDVisitInfo.Get.AcquireObjectUniqueKeyList = res.AcquireObjectUniqueKeyList;
        CDVisitInfo.Get.EatFoodUniqueKeyList = res.EatFoodUniqueKeyList;

        // Both lists must be stored before UserInfoList is picked below, because the pick reads
        // them back from CDVisitInfo.
        CDVisitInfo.Get.SetFriendInfoList(res.FriendInfos);
        CDVisitInfo.Get.MyVisitorList = res.MyVisitorInfos;

		// The list is picked after the toggles are set above, so it follows bMyFriendVisit, and
		// before UpdateVisitFriendInfo, which rebuilds the list from it.
		// UpdateShortcut runs only if the visited id is in that list.
		if (ToggleFriend.value)
			UserInfoList = CDVisitInfo.Get.FriendInfoList;
		else
			UserInfoList = CDVisitInfo.Get.MyVisitorList;

        UpdateVisitFriendInfo(res.VisitFriendInfo);

		for (int i = 0; i < UserInfoList.Count; i++)
		{
			RsFriendInfo info = UserInfoList[i];
			if (info.UserId == res.VisitUserID)
			{
				UpdateShortcut(info.UserId);
				break;
			}
		}
	}

    public void UserVisit(VisitToOtherHomeRes res)
    {
        // Removes the shortcut balloon before the new home's data is applied.
        RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.SHORTCUT);
        CDVisitInfo.Get.TodayVisited = res.todayVisitCount;

        if (IsShowWindow == false)
        {
            RsUIMode.Begin(eRsUIMode.Friend_home);
        }

        if (bMyFriendVisit)
        {
            ToggleFriend.Set(true);
            ToggleMyVisitor.Set(false);
        }
        else
        {
            ToggleFriend.Set(false);
            ToggleMyVisitor.Set(true);
        }

        // Marks visitor history as needing a new request, since it belongs to the previous visit.
        bReqVisitlist = false;

        // Picks which source the list draws from. It is taken before UpdateVisitFriendInfo_Valrinor,
        // which ends by rebuilding the list.
        ValrinorFriends = bMyFriendVisit ? CDFriend.Get.ValrinorFriends : ValrinorVisits;

        UpdateVisitFriendInfo_Valrinor(res.info);

        // New lists replace those of the previous home and are filled from the response just
        // below.
        CDVisitInfo.Get.AcquireObjectUniqueKeyList = new List<long>();
        CDVisitInfo.Get.EatFoodUniqueKeyList = new List<long>();

        // Keeps harvested hearts whose friendId equals CDVisitInfo.Get.UserID and skips null
        // entries. The food loop below compares eaterId against RsNetwork.Get.UserID instead.
        if (res.harvestedFriendHeart != null)
        {
            for (int i = 0; i < res.harvestedFriendHeart.Count; i++)
            {
                UserHarvestFriendHeart uhfh = res.harvestedFriendHeart[i];
                if (uhfh == null)
                    continue;

                if (uhfh.friendId == CDVisitInfo.Get.UserID)
                {
                    CDVisitInfo.Get.AcquireObjectUniqueKeyList.Add(uhfh.friendFieldObjectId);
                }
            }
        }

        if (res.foodTable != null)
        {
            for (int i = 0; i < res.foodTable.Count; i++)
            {
                UserFoodTable uft = res.foodTable[i];
                if (uft == null)
                    continue;

                if (uft.eaterId == RsNetwork.Get.UserID)
                {
                    CDVisitInfo.Get.EatFoodUniqueKeyList.Add(uft.userFieldObjectId);
                }
            }
        }

        // Recomputes the shortcuts for the response's player after the key lists are filled,
        // overwriting those UpdateList set for CDVisitInfo.Get.UserID.
        UpdateShortcut(res.info.briefProfile.playerId);
    }

	/// <summary>
	/// Paging hook. It is registered only after a non-empty history reply. When the paging slot is
	/// about to be added, it asks for the next history page at offest and then advances offest.
	/// Items without paging slot data return early.
	/// </summary>
	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		switch (layoutEvent)
		{
		case eRsLayoutEvent.AddItemBefore:
			RsUILayoutPagingSlot.SlotData slotData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();

			if (slotData == null)
				return;

			    RsTask.Get.Request(RsRequest._GetVisitHistoryReq(offest), false, null, 100, 0);
			    offest += RsServerConstants.Get.TODAY_VISITOR_LOADING_COUNT;

			break;
		}
	}

    public void OnClickSortToggle()
    {
        // Empties the row first. Only the Valrinor friend tab is rebuilt here. On other paths the
        // new value takes effect at the next SetFriendList, which reads ToggleSort itself.
        if (HorizontalGroup != null)
            HorizontalGroup.DetachChildAll();

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor && bMyFriendVisit)
        {
            ValrinorFriends = CDFriend.Get.SortFriend(CDFriend.Get.ValrinorFriends, ToggleSort.value);

            UpdateList();
        }

        // Saved so OnShowBefore can restore the toggle on the next show.
        RsUIMode.WindowFriend.IsHeartSort = ToggleSort.value;
    }

    public void OnOpenList()
    {
        // Sets the toggles to match the stored tab before anything is rebuilt.
        if (bMyFriendVisit)
        {
            ToggleFriend.Set(true);
            ToggleMyVisitor.Set(false);
        }
        else
        {
            ToggleFriend.Set(false);
            ToggleMyVisitor.Set(true);
        }

        if (HorizontalGroup != null)
            HorizontalGroup.DetachChildAll();

        // Only the Valrinor path reloads here. On the other path the row is emptied and left for
        // the next UpdateList.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if (bMyFriendVisit)
            {
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_searchFriendList);

                ValrinorFriends = CDFriend.Get.SortFriend(CDFriend.Get.ValrinorFriends, ToggleSort.value);

                UpdateList();
            }
            else
            {
                // 방문 했던리스트 다시 받기
                OnClickMyVisitorList();
            }
        }
    }

    public void OnClickFriendList()
    {
        // Sets the flag before UpdateList, since the Valrinor builder adds NPC friends only on the
        // friend tab.
        bMyFriendVisit = true;

        if (HorizontalGroup != null)
            HorizontalGroup.DetachChildAll();

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ValrinorFriends = CDFriend.Get.SortFriend(CDFriend.Get.ValrinorFriends, ToggleSort.value);
        }
        else
        {
            UserInfoList = CDVisitInfo.Get.FriendInfoList;
        }

        UpdateList();


        // Runs after UpdateList so that the saved position replaces the start position FocusLayout
        // just set.
        FriendLayoutScrollView.SetShowPosition(ScrollPositionMyFriend);
        FriendLayoutScrollView.ShowPositionToStartPosition();
        FriendLayoutScrollView.ApplyStartPosition();
        FriendLayoutScrollView.RefreshScrollView(true, false);
    }

    public void OnClickMyVisitorList()
    {
        bMyFriendVisit = false;

        // Saves the friend-tab position before zeroing it, so the visitor list opens at its start.
        ScrollPositionMyFriend = FriendLayoutScrollView.GetShowPosition();
        FriendLayoutScrollView.SetShowPosition(Vector2.zero);

        if (HorizontalGroup != null)
            HorizontalGroup.DetachChildAll();

        // The first switch to visitors starts the history from offset 0 and waits for
        // Res_GetVisitHistory_Valrinor. Later switches reuse ValrinorVisits, but this class only ever
        // sets bReqVisitlist to false, in the Valrinor UserVisit.
        if (!bReqVisitlist)
        {
            // The first page starts at 0. A reply reaches Res_GetVisitHistory_Valrinor, which
            // rebuilds the list.
            offest = 0;
            RsTask.Get.Request(RsRequest._GetVisitHistoryReq(offest), false, null, 100, 0);
            offest += RsServerConstants.Get.TODAY_VISITOR_LOADING_COUNT;
        }
        else
        {
            // Reuses the cached history without a server round trip.
            ValrinorFriends = ValrinorVisits;
            UpdateList();
        }
    }

    /// <summary>
    /// Builds ValrinorVisits from a history reply, sorting it with RsUtil.SortUserVisitHistory and
    /// skipping blocked players. A null reply gives an empty list, so the rebuild shows the
    /// no-visitor message.
    /// </summary>
    public void Res_GetVisitHistory_Valrinor(List<UserVisitHistoryEx> historys)
    {
        ValrinorVisits.Clear();

        if (historys != null)
        {
            historys = RsUtil.SortUserVisitHistory(historys);

            for (int i = 0; i < historys.Count; i++)
            {
                UserVisitHistoryEx info = historys[i];
                if (CDFriend.Get.IsBlockValrinorFriend(info.playerId))
                {
                    continue;
                }

                ValrinorFriendInfo visit = new ValrinorFriendInfo(info);
                ValrinorVisits.Add(visit);
            }
        }

        // Switches the list source to the visits, so the rebuild shows this tab even if the friend
        // list was set before.
        ValrinorFriends = ValrinorVisits;

        UpdateList();

        // AddLayoutItem leaves the paging hook null. Restoring it only for a non-empty reply means
        // an empty page ends the paging.
        if (historys != null && historys.Count > 0)
        {
            FriendLayoutScrollView.onLayoutEvent = OnLayoutEvent;
        }
    }

    /// <summary>
    /// Rebuilds the slots for the current path. On the Valrinor path it also recomputes shortcuts
    /// for CDVisitInfo.Get.UserID. It then scrolls to the visited user.
    /// </summary>
    public void UpdateList()
    {
        // 기본
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            UpdateLayoutItem_Valrinor();
            UpdateShortcut(CDVisitInfo.Get.UserID);
        }
        else
        {
            SetFriendList(UserInfoList);
        }

        FocusLayout();
    }

    /// <summary>
    /// The friend tab lists NPC friends first, then ValrinorFriends without blocked or blocking
    /// players. The visitor tab skips the NPCs. With 2 NPCs and 3 friends, one of them blocked, the
    /// friend tab gets 4 slots.
    /// </summary>
    void UpdateLayoutItem_Valrinor()
    {
        FriendItemDatas.Clear();
        
        List<RsUILayoutItem.DrawData> friendInfoList = new List<RsUILayoutItem.DrawData>();

        if (bMyFriendVisit)
        {
            for (int i = 0; i < CDFriend.Get.ValrinorNpcFriends.Count; i++)
            {
                ValrinorFriendInfo npcFriend = CDFriend.Get.ValrinorNpcFriends[i];

                friendInfoList.Add(new RsUILayoutFriendVisitSlot.FriendSlotData(npcFriend));
            }
        }
        for (int j = 0; j < ValrinorFriends.Count; j++)
        {
            ValrinorFriendInfo friendInfo = ValrinorFriends[j];
            if (CDFriend.Get.IsBlockValrinorFriend(friendInfo.briefProfile.playerId))
            {
                continue;
            }
            if (CDFriend.Get.IsBlockerValrinorFriend(friendInfo.briefProfile.playerId))
            {
                continue;
            }
            friendInfoList.Add(new RsUILayoutFriendVisitSlot.FriendSlotData(friendInfo));
        }

        // An empty result sets IsListNone and picks the friend or visitor message from the toggle
        // state.
        if (friendInfoList.Count == 0)
        {
            CDVisitInfo.Get.IsListNone = true;
            CDVisitInfo.Get.ListNoneMsg = ToggleFriend.value ? RsString.Get(Ref_GameString.Dsc_friend_none) : RsString.Get(Ref_GameString.Dsc_visitor_none);
        }
        else
        {
            CDVisitInfo.Get.IsListNone = false;
        }

        UpdateLayoutScrollView(friendInfoList);
    }

    /// <summary>
    /// Non-Valrinor builder. It sorts by hearts only on the friend tab with the toggle on. It
    /// applies no block filtering and sets no empty-list flags.
    /// </summary>
    void SetFriendList(List<RsFriendInfo> friendList)
    {
        friendList = CDFriend.Get.SortFriend(friendList, bMyFriendVisit && ToggleSort.value);

        FriendItemDatas.Clear();
        
        List<RsUILayoutItem.DrawData> friendInfoList = new List<RsUILayoutItem.DrawData>();

        for (int i = 0; i < friendList.Count; i++)
        {
            RsFriendInfo info = friendList[i];
            friendInfoList.Add(new RsUILayoutFriendVisitSlot.FriendSlotData(info));
        }
        UpdateLayoutScrollView(friendInfoList);
    }

    void UpdateLayoutScrollView(List<RsUILayoutItem.DrawData> ItemDatas)
	{
		// Builds the skeleton lazily on the first rebuild after a clear.
		if (HorizontalGroup == null)
			InitLayoutScroll();

		AddLayoutItem(ItemDatas);
	}

	/// <summary>
	/// Maps a draw-data type to its slot prefab type. It returns null for any other type, and both
	/// callers stop when they get null.
	/// </summary>
	System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		// NOTE: Add New Prefab Type Here ( List<PrefabType, PrefabDataType> )
		if (drawData is RsUILayoutFriendVisitSlot.FriendSlotData)
			return typeof(RsUILayoutFriendVisitSlot);
		else
		if (drawData is RsUILayoutPagingSlot.SlotData)
			return typeof(RsUILayoutPagingSlot);

		return null;
	}

	/// <summary>
	/// Builds the scroll skeleton: optional top space, then the friend row kept in HorizontalGroup
	/// with the bottom space inside it. After that comes a second row holding one paging slot.
	/// Friend slots are attached into HorizontalGroup later, so the paging row stays after them.
	/// </summary>
	void InitLayoutScroll()
	{
        FriendLayoutScrollView.ShowPositionToStartPosition();

		if (FriendLayoutScrollView != null)
		{
			FriendLayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Horizontal, true, null);

			if (FriendLayoutScrollView.MainTopSpace > 0)
			{
				FriendLayoutScrollView.AddSpace(1, FriendLayoutScrollView.MainTopSpace);
			}

			HorizontalGroup = FriendLayoutScrollView.BeginHorizontal("VisitList_BeginHorizontal_SLOT", eRsLayoutAlign.Center);
			if (FriendLayoutScrollView.MainBottomSpace > 0)
			{
				FriendLayoutScrollView.AddSpace(1, FriendLayoutScrollView.MainBottomSpace);
			}

			FriendLayoutScrollView.EndHorizontal();

            #region [페이징관련 처리] 가장 마지막 아이템에 뒤로 넘어가기 버튼 넣기.
            FriendLayoutScrollView.BeginHorizontal("VisitList_BeginHorizontal_PAGING ", eRsLayoutAlign.Center);
			FriendLayoutScrollView.BeginHorizontal(string.Format("VisitList_BeginHorizontal_PAGING"), eRsLayoutAlign.TopLeft);

			RsUILayoutItem.DrawData drawData = new RsUILayoutPagingSlot.SlotData();
			System.Type type = GetPrefabType(drawData);
			// Returns before EndLayoutScroll and the refresh if the paging type is not mapped.
			if (type == null)
				return;

			FriendLayoutScrollView.AddItem(type, drawData);

			FriendLayoutScrollView.EndHorizontal();
            FriendLayoutScrollView.EndHorizontal();
            #endregion

            FriendLayoutScrollView.EndLayoutScroll();
			FriendLayoutScrollView.RefreshScrollView(true, false);
		}

		FriendLayoutScrollView.ApplyStartPosition();
	}

	/// <summary>
	/// Attaches a new group under HorizontalGroup and adds each item there, with optional left and
	/// right spacing around it.
	/// </summary>
	public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas)
	{
		// The paging callback is dropped while items are attached. Attaching items would otherwise
		// raise AddItemBefore and send more history requests. Res_GetVisitHistory_Valrinor sets it
		// again afterwards.
		FriendLayoutScrollView.onLayoutEvent = null;

        RsUILayoutGroup layoutGroup = FriendLayoutScrollView.AttachHorizontal(HorizontalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft);

		for (int i = 0; i < ItemDatas.Count; i++)
		{
			if (FriendLayoutScrollView.MainLeftSpace > 0)
			{
				FriendLayoutScrollView.AttachSpace(layoutGroup, FriendLayoutScrollView.MainLeftSpace);
			}

			RsUILayoutItem.DrawData drawData = ItemDatas[i];
			System.Type type = GetPrefabType(drawData);
			if (type == null)
				return;

			// Only items that attach successfully are recorded, so FriendItemDatas can be shorter
			// than ItemDatas.
			RsUILayoutItem layoutItem = FriendLayoutScrollView.AttachItem(layoutGroup, type, drawData);
			if (layoutItem != null)
			{
				FriendItemDatas.Add(layoutItem);
			}

			if (FriendLayoutScrollView.MainRightSpace > 0)
			{
				FriendLayoutScrollView.AttachSpace(layoutGroup, FriendLayoutScrollView.MainRightSpace);
			}
		}

		FriendLayoutScrollView.RefreshScrollView(true, false);
	}

    
	/// <summary>
	/// Clears the start position, then scrolls so that the first slot matching the visited user is
	/// left-aligned. The Valrinor path matches VisitUserValrinor's playerId and the other path
	/// matches VisitUser's UserId. With no match, the view stays at the cleared start.
	/// </summary>
	void FocusLayout()
	{
		FriendLayoutScrollView.ClearStartPosition();
		FriendLayoutScrollView.ApplyStartPosition();

		for (int i = 0; i < FriendItemDatas.Count; i++)
		{
			RsUILayoutItem item = FriendItemDatas[i];
			RsUILayoutFriendVisitSlot.FriendSlotData drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();

            if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                if (drawData.friendInfoValrinor.briefProfile.playerId == CDVisitInfo.Get.VisitUserValrinor.briefProfile.playerId)
                {
                    FriendLayoutScrollView.FocusLayoutRect(item, eRsLayoutAlign.Left);
                    return;
                }
            }
            else
            {
                if (drawData.friendInfo.UserId == CDVisitInfo.Get.VisitUser.UserId)
                {
                    FriendLayoutScrollView.FocusLayoutRect(item, eRsLayoutAlign.Left);
                    return;
                }
            }
		}
	}

	/// <summary>
	/// Shows the LateVisit marker on slots whose UserId matches and hides it on every other slot.
	/// </summary>
	void SelectVisitMark(RsFriendInfo fi)
	{
		for (int i = 0; i < FriendItemDatas.Count; i++)
		{
			RsUILayoutItem item = FriendItemDatas[i];
			RsUILayoutFriendVisitSlot slot = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
			RsUILayoutFriendVisitSlot.FriendSlotData drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
			if (slot != null)
			{
				if (drawData.friendInfo.UserId == fi.UserId)
					slot.LateVisit.SetActive(true);
                else
                    slot.LateVisit.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Finds the visited user in the NPC or friend list, chosen by IsNpc, and creates empty social
    /// contents if there are none. It then hides the EatFood icon on that user's slot. It stops at
    /// the first matching friend and slot, then calls EventExecuteUpdateInfo.
    /// </summary>
    public void UpdateEatFood()
    {
        List<ValrinorFriendInfo> friendInfos = (CDVisitInfo.Get.VisitUserValrinor.IsNpc ? CDFriend.Get.ValrinorNpcFriends : CDFriend.Get.ValrinorFriends);

        for (int i = 0; i < friendInfos.Count; i++)
        {
            ValrinorFriendInfo friendInfo = friendInfos[i];
            if (CDVisitInfo.Get.VisitUserValrinor.playerId == friendInfo.briefProfile.playerId)
            {
                if (friendInfo.socialInfo.contents == null)
                {
                    friendInfo.socialInfo.contents = new ValrinorSocialContents();
                    friendInfo.socialInfo.contents.favorite = false;
                }

                for (int j = 0; j < FriendItemDatas.Count; j++)
                {
                    RsUILayoutItem item = FriendItemDatas[j];
                    RsUILayoutFriendVisitSlot slot = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
                    RsUILayoutFriendVisitSlot.FriendSlotData drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
                    if (slot != null && friendInfo.briefProfile != null)
                    {
                        if (slot != null && drawData.friendInfoValrinor != null && drawData.friendInfoValrinor.briefProfile.playerId == friendInfo.briefProfile.playerId)
                        {
                            if (slot.EatFood != null)
                            {
                                slot.EatFood.SetActive(false);
                            }
                            break;
                        }
                    }
                }
                break;
            }
        }

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Adds one to the friend's todayHeartCount. Only when the count reaches
    /// DAILY_HEART_BALLOON_MAX_PER_FRIEND exactly does it hide that slot's heart and set its
    /// EatFood icon from IsShowEatFoodIcon. With a maximum of 3, going from 2 to 3 hides the heart;
    /// going from 3 to 4 changes nothing.
    /// </summary>
    public void UpdateTodayHeartCount(UserHarvestFriendHeart harvestHeartInfo, int TodayCount)
    {
        List<ValrinorFriendInfo> friendInfoZinnys = (CDVisitInfo.Get.VisitUserValrinor.IsNpc ? CDFriend.Get.ValrinorNpcFriends : CDFriend.Get.ValrinorFriends);

        for (int i = 0; i < friendInfoZinnys.Count; i++)
        {
            ValrinorFriendInfo friendInfoValrinor = friendInfoZinnys[i];
            if (harvestHeartInfo.friendId == friendInfoValrinor.briefProfile.playerId)
            {
                if (friendInfoValrinor.socialInfo.contents == null)
                {
                    friendInfoValrinor.socialInfo.contents = new ValrinorSocialContents();
                    friendInfoValrinor.socialInfo.contents.favorite = false;
                }
                friendInfoValrinor.socialInfo.contents.todayHeartCount++;
                if (friendInfoValrinor.socialInfo.contents.todayHeartCount == RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND)
                {
                    for (int j = 0; j < FriendItemDatas.Count; j++)
                    {
                        RsUILayoutItem item = FriendItemDatas[j];
                        RsUILayoutFriendVisitSlot slot = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
                        RsUILayoutFriendVisitSlot.FriendSlotData drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
                        if (slot != null && friendInfoValrinor.briefProfile != null)
                        {
                            if (slot != null && drawData.friendInfoValrinor != null && drawData.friendInfoValrinor.briefProfile.playerId == friendInfoValrinor.briefProfile.playerId)
                            {
                                if (slot.Heart != null)
                                {
                                    slot.Heart.SetActive(false);
                                    slot.EatFood.SetActive(drawData.friendInfoValrinor.IsShowEatFoodIcon);
                                }                                
                                break;
                            }
                        }
                    }
                }
                break;
            }
        }

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Refreshes every slot whose UserId matches, not just the first.
    /// </summary>
    void UpdateVisitSlot(RsFriendInfo fi)
	{
		for (int i = 0; i < FriendItemDatas.Count; i++)
		{
			RsUILayoutItem item = FriendItemDatas[i];
			RsUILayoutFriendVisitSlot slot = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
			RsUILayoutFriendVisitSlot.FriendSlotData drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
			if (slot != null && drawData.friendInfo.UserId == fi.UserId)
				slot.UpdateSlotInfo(fi);
		}
	}

	/// <summary>
	/// Frees the profile textures loaded into the current slots. OnHideBefore calls it before the
	/// item list is cleared.
	/// </summary>
	void ReleaseProfileImage()
	{
		for (int i = 0; i < FriendItemDatas.Count; i++)
		{
			RsUILayoutItem item = FriendItemDatas[i];
			RsUILayoutFriendVisitSlot slot = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
			if (slot != null && slot.UserPhoto != null)
			{
				slot.UserPhoto.ReleaseLoadedTexture();
			}
		}
	}

	/*************************** OnClick Event ***************************/
	public void OnTodayMessage()
	{
		// Stopping this window's coroutines first means repeated taps restart the wait rather than
		// running several at once.
		StopAllCoroutines();
		StartCoroutine(CloseTodayMessage());
	}

	IEnumerator CloseTodayMessage()
	{
		yield return new WaitForSeconds(TodayMsgShowTime);

		yield return null;
	}

	public void UpdateShortcut(string visitUserID)
	{
        // Both ids are cleared first, so a visited id missing from the list leaves neither
        // shortcut set.
        CDVisitInfo.Get.PrevUserID = string.Empty;
        CDVisitInfo.Get.NextUserID = string.Empty;

		// Prev and next always walk NPC friends first, then real friends, in the stored order of
		// ValrinorFriends. The sorting toggle and the visitor tab do not change this order on the
		// Valrinor path.
		List<ValrinorFriendInfo> friendInfos = new List<ValrinorFriendInfo>();
        for (int i = 0; i < CDFriend.Get.ValrinorNpcFriends.Count; i++)
        {
            ValrinorFriendInfo info = CDFriend.Get.ValrinorNpcFriends[i];
            friendInfos.Add(info);
        }
        for (int i = 0; i < CDFriend.Get.ValrinorFriends.Count; i++)
        {
            ValrinorFriendInfo info = CDFriend.Get.ValrinorFriends[i];
            friendInfos.Add(info);
        }

		// Entries without a brief profile are removed. The i-- step rechecks the element that
		// shifts into the freed index.
		for(int i = 0; i < friendInfos.Count; i++)
		{
			if(friendInfos[i].briefProfile == null)
			{
				friendInfos.RemoveAt(i);
				i--;
			}
		}

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // The neighbours are the entries on either side of the visited id. For the list [N1,
            // A, B], visiting A gives prev N1 and next B. Visiting N1 gives no prev and next A.
            // This branch also loads the neighbours' profile images and icon flags.
            for (int i = 0; i < friendInfos.Count; i++)
            {
                ValrinorFriendInfo info = friendInfos[i];
                if (info.briefProfile.playerId.Equals(visitUserID))
                {
                    if (0 <= i - 1)
                    {
                        CDVisitInfo.Get.PrevUserID = friendInfos[i - 1].briefProfile.playerId;
                        CDVisitInfo.Get.IsPrevUserHeart = friendInfos[i - 1].IsShowHeartIcon;
                        CDVisitInfo.Get.IsPrevEatFood = friendInfos[i - 1].IsShowEatFoodIcon;
                        RsUtil.SetProfileImage(friendInfos[i - 1].briefProfile.profileUrl, PrevUrl);
                    }
                    if (friendInfos.Count > i + 1)
                    {
                        CDVisitInfo.Get.NextUserID = friendInfos[i + 1].briefProfile.playerId;
                        CDVisitInfo.Get.IsNextUserHeart = friendInfos[i + 1].IsShowHeartIcon;
                        CDVisitInfo.Get.IsNextEatFood = friendInfos[i + 1].IsShowEatFoodIcon;
                        RsUtil.SetProfileImage(friendInfos[i + 1].briefProfile.profileUrl, NextUrl);
                    }
                    break;
                }
            }
        }
        else
        {
            // Non-Valrinor path. It uses UserInfoList in its current order and sets only the ids
            // and heart flags, with no images or food flags.
            for (int i = 0; i < UserInfoList.Count; i++)
            {
                RsFriendInfo info = UserInfoList[i];
                if (info.UserId.Equals(visitUserID))
                {
                    if (0 <= i - 1)
                    {
                        CDVisitInfo.Get.PrevUserID = UserInfoList[i - 1].UserId;
                        CDVisitInfo.Get.IsPrevUserHeart = UserInfoList[i - 1].IsCanGetHeart;
                    }
                    if (UserInfoList.Count > i + 1)
                    {
                        CDVisitInfo.Get.NextUserID = UserInfoList[i + 1].UserId;
                        CDVisitInfo.Get.IsNextUserHeart = UserInfoList[i + 1].IsCanGetHeart;
                    }
                    break;
                }
            }
        }

        EventExecuteUpdateInfo();
    }

    public void OnPrevVisit()
    {
        // Starts a visit to the stored previous user. The response comes back into UserVisit,
        // which recomputes the shortcuts.
        RsTask.Get.Request(RsRequest._User_Visit(CDVisitInfo.Get.PrevUserID), false, null, 100, 10000);
    }

    public void OnNextVisit()
    {
        RsTask.Get.Request(RsRequest._User_Visit(CDVisitInfo.Get.NextUserID), false, null, 100, 10000);
    }

    public void OnMyRoom()
    {
        // Runs _GoToMyHome as a task of the main loading window, so the room is rebuilt behind the
        // loading screen.
        List<RsTask_Base> taskLoadingList = new List<RsTask_Base>();
        taskLoadingList.Add(new RsTask_Enumerator(_GoToMyHome(), 100, 10000));
        // MyRoom Init Loading
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random, null, taskLoadingList);

        // Leaving a visit resets the flag, so the next visit opens on the friend tab.
        bMyFriendVisit = true;
    }

    private IEnumerator _GoToMyHome()
    {
        //방문한 유저의 view모드에 영향을 안받기 위해 last로 설정해준다.
        RsGlobalUserMgr.Get.MyData.Home.SettingCurrentField();

        // Leaves the friend-list substate so that it does not carry into the home room.
        if (UISubState.LastSubStateName.Equals(eRsUISubState.Friends_List_Show.ToString()))
        {
            UISubState.SetState(eRsUISubState.Window_Show);
        }

        // Init is called before Begin for the room mode.
        RsUIMode.Init(eRsUIMode.Room);
        RsUIMode.Begin(eRsUIMode.Room);

        // Options passed to both field-setting tasks below, so the environment and the field are
        // set up with the same flags.
        eRsSettingFieldOption FieldOption = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.CharSetStandAni | eRsSettingFieldOption.DynamicIsFirstSet | eRsSettingFieldOption.CallGC | eRsSettingFieldOption.DestroyAllCommonMesh | eRsSettingFieldOption.DestoryAllDespawned | eRsSettingFieldOption.DestroyAllDespawnedBalloon;

        // These steps go onto the task queue and run later, while the lines that follow in this
        // method run now.
        RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, FieldOption));
        RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, FieldOption));


        if (RsNPCManager.Get != null)
        {
            // Removes any summoned friend NPCs left from the visited home.
            RsNPCManager.Get.DespawnSummonNPC_Friend_All();
        }

        //방문 전 viewMode가 저장되어있어서 강제로 normal로 셋팅해준다.
        if(ObjectManager.instance != null)
        {
            ObjectManager.instance.CurrentViewMode = ViewModeType.NORMAL;
            RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
        }

        //서버로부터 히스토리를 받아왔을 때 에바타 정보를 셋팅하지 못해서 튕김, 그래서 임시 에바타 정보를 다시 셋팅해준다.
        //서버를 수정해서 에바타 정보를 받아올 수 있지만 worldserver에 레디스에서 값을 가져온 후 httpServer로 넘어가야해서 시간이 소요됨. 그래서 여기서 처리해줌
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(CheckLastAvatars(), 100, 0));

        //cameractrl init
        if (CameraCtrl.instance != null)
        {
            CameraCtrl.instance.init();
        }

        //player 위치 설정을 위해 gridmaker initiate
        if (CameraCtrl.instance != null)
        {
            CameraCtrl.instance.initGridMaker();
        }

        //펫 초기화
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsPetManager.Get.initMyHome(), 100, 0));

        // Set directly rather than queued, so the field type is already MyHome when the queued
        // tasks run.
        ObjectManager.instance.CurFieldType = FieldType.MyHome;

        yield return null;
    }

    /// <summary>
    /// Wraps CheckLastAvatars as an enumerator so that it can be queued as an RsTask_Enumerator.
    /// </summary>
    private IEnumerator CheckLastAvatars()
    {
        if (RsFriendAvatarManager.GET != null)
        {
            RsFriendAvatarManager.GET.CheckLastAvatars();
        }

        yield break;
    }

    /// <summary>
    /// Sends the friend request to the visited user, using the playerId on the Valrinor path and
    /// the UserId otherwise.
    /// </summary>
    public void OnFriendAdd()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest._Edit_Friend(CDVisitInfo.Get.VisitUserValrinor.briefProfile.playerId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend), false, null, 100, 0);
        }
        else
        {
            RsTask.Get.Request(RsRequest._Edit_Friend(CDVisitInfo.Get.VisitUser.UserId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend), false, null, 100, 0);
        }
    }
    public void OnClickProfile()
    {
        // Reads the id and nickname from RsGlobalUserMgr's FriendData profile, not from
        // CDVisitInfo.
        RsTask.Get.Request(RsRequest._GetUserProfile(RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName), false, null, 100, 0);
    }
}
