/*
 * Runs a friend-add window with three scroll views: a social friend list, an invite-reward strip
 * and a player search result list, plus tab toggles that show one panel at a time. The show
 * callbacks run in order: OnShowBefore resets the tab to the default and clears social data,
 * OnShowAfter syncs the empty-state widgets, tabs, invite rewards and search state, and
 * OnShowActionFinish calls EventExecuteUpdateInfo. Search results come in through the two
 * SetSearchFriendList overloads, one of which ShowFriendAddWindow picks by RsNetwork.Kind. Each
 * overload wraps its entries in FriendSlotData and redraws through UpdateLayoutScrollView. Hiding
 * releases slot textures and clears the request flag, and the lists are emptied only once no
 * Friend UI mode remains.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(CDFriendAdd))]
public class RsUIWindowFriendAdd : RsUIWindow
{
    /// <summary>
    /// Social list view; OnAwakeUI installs OnLayoutEvent on it so paging-slot selections can
    /// repeat the friend info request.
    /// </summary>
    public RsUILayoutScrollView SocialLayoutScrollView;
    /// <summary>
    /// Draw data behind the social list. TestSocialLayoutScrollView rebuilds it, and
    /// SetFriendSlotByplayerId and SetFriendSlotByKakaoId update entries in it by id.
    /// </summary>
    List<RsUILayoutItem.DrawData> SocialItemDatas = new List<RsUILayoutItem.DrawData>();
    /// <summary>
    /// Layout items attached to the social view. The count decides m_IsKaKaoFriendWidget, which is
    /// shown only when the count is zero. Only OnHideAfter empties this list, so showing the window
    /// again does not empty it.
    /// </summary>
    List<RsUILayoutItem> SocialLayoutItems = new List<RsUILayoutItem>();
    /// <summary>
    /// Root vertical group that social rows are attached to. TestSocialLayoutScrollView creates it
    /// only when both CDFriendAdd offsets are zero, and reuses it otherwise.
    /// </summary>
    private RsUILayoutGroup VerticalGroup = null;
    /// <summary>
    /// Set by SetKaKaoFriendInfos and reset in OnHideBefore; while it is true, OnLayoutEvent
    /// repeats the friend info request.
    /// </summary>
    private bool IsRequest = false;
    private bool IsFirstFriendSetting = true;
    public RsUILayoutScrollView InviteRewardLayoutScrollView;
    List<RsUILayoutItem.DrawData> InviteRewardItemDatas = new List<RsUILayoutItem.DrawData>();
    /// <summary>
    /// Replaced by the AutoSettingLayout result in SetInviteRewardInfo; FocusNextInviteReward and
    /// ClearInviteReward walk it.
    /// </summary>
    List<RsUILayoutItem> InviteRewardLayoutItems = new List<RsUILayoutItem>();
    public RsUILayoutScrollView FriendSearchLayoutScrollView;
    /// <summary>
    /// Search results as draw data; an empty list turns on m_SearchResultFailWidget.
    /// </summary>
    List<RsUILayoutItem.DrawData> FriendSearchItemDatas = new List<RsUILayoutItem.DrawData>();
    public UIInput m_SearchInput;
    public UIWidget m_SearchResultFailWidget;
    public UIWidget m_IsKaKaoFriendWidget;
    public RsUICommonItemInfo m_NextRewardDataInfo;
    /// <summary>
    /// Tab that OnShowBefore restores on every show.
    /// </summary>
    private eFriendAddTabType m_DefaultTabType = eFriendAddTabType.SeachFriend;
    /// <summary>
    /// Stays None until the first OnShowBefore; UpdateFriendTabByType compares against it to skip
    /// redundant switches.
    /// </summary>
    private eFriendAddTabType m_CurrentTabType = eFriendAddTabType.None;
    public UIPanel m_RewardPanel;
    /// <summary>
    /// When false, the reward panel ignores CDFriendAdd.IsShowPromotionUI and is shown whenever
    /// reward data exists.
    /// </summary>
    public bool IsUseBindingPromotionUI = false;
    /// <summary>
    /// Height or width of the trailing space added after the social rows.
    /// </summary>
    public int AddSpaceValue = 150;

    /// <summary>
    /// Every tab handler found among the children at awake time is routed to UpdateFriendTabByType.
    /// Toggles added later are not hooked.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        RsUIToggledObjects[] toggledObjects = GetComponentsInChildren<RsUIToggledObjects>();
        foreach (var toggledObject in toggledObjects)
        {
            var tabHandler = toggledObject.GetComponent<RsUIFriendTabHandler>();
            if (tabHandler != null)
                tabHandler.SetUpdateFunc(UpdateFriendTabByType);
        }
        if (SocialLayoutScrollView != null)
        {
            SocialLayoutScrollView.onLayoutEvent = OnLayoutEvent;
        }
        if (m_SearchInput != null)
        {
            m_SearchInput.defaultText = RsString.Get(Ref_UIString.Dsc_friend_search);
        }
    }

    /// <summary>
    /// Reacts only to Layout_SelectItemFinish on items whose draw data is a paging SlotData. It
    /// repeats the friend info request only after SetKaKaoFriendInfos has set IsRequest during this
    /// showing, and only when the network and platform checks still pass.
    /// </summary>
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.Layout_SelectItemFinish)
        {
            RsUILayoutPagingSlot.SlotData paging_data = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
            if (paging_data == null) return;

            if (IsRequest && RsNetwork.Kind == eRsNetworkKind.Valrinor && RsPlatformMgr.Get.IsIdpKakao2)
            {
                RsPlatformMgr.Get.SetKaKaoFriendInfos();
            }
        }
    }

    /// <summary>
    /// Maps draw data to the slot prefab type to spawn, checking FriendSlotData before paging
    /// SlotData. Null or any other type yields null, and that null aborts the row build in
    /// TestSocialLayoutScrollView.
    /// </summary>
    private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            var drawDataItem = drawData as RsUILayoutFriendAddSlot.FriendSlotData;
            if (drawDataItem != null)
            {
                return typeof(RsUILayoutFriendAddSlot);
            }
            var pagingData = drawData as RsUILayoutPagingSlot.SlotData;
            if (pagingData != null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }

        return null;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickFriendAddition);
        // OnShowBefore cleared SocialItemDatas but not SocialLayoutItems, so this widget reflects
        // items left from an earlier build unless OnHideAfter emptied them.
        RsUtil.SetActive(m_IsKaKaoFriendWidget, SocialLayoutItems.Count <= 0);
        RsUtil.SetActive(m_SearchResultFailWidget, FriendSearchItemDatas.Count <= 0);
        // Applies the tab that OnShowBefore reset to m_DefaultTabType.
        SetFriendTabByTab(m_CurrentTabType);
        SetInviteRewardInfo();
        SetKaKaoFriendInfos();
        // Runs last, so the search input and result list start empty on each show.
        ShowFriendAddWindow();
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Activates only the toggle whose handler carries the requested tab type and deactivates the
    /// other handled toggles. Toggles without a RsUIFriendTabHandler are left as they are.
    /// </summary>
    void SetFriendTabByTab(eFriendAddTabType activeTabType)
    {
        RsUIToggledObjects[] toggledObjects = GetComponentsInChildren<RsUIToggledObjects>();
        foreach (var toggledObject in toggledObjects)
        {
            var tabHandler = toggledObject.GetComponent<RsUIFriendTabHandler>();
            if (tabHandler != null)
                toggledObject.SetActive(activeTabType == tabHandler.m_TabType, false);
        }
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        SocialItemDatas.Clear();
        m_CurrentTabType = m_DefaultTabType;

        // None resolves to m_CurrentTabType, which is the default tab just assigned, so that tab's
        // view is refreshed before the window appears.
        UpdateLayoutScrollView(eFriendAddTabType.None);
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Runs before OnHideAfter clears the layouts, while the drawn slots can still be found and
        // their textures released.
        ReleaseLoadedTexture();

        IsRequest = false;
        CDFriendAdd.Get.ResetOffSet();
        IsFirstFriendSetting = true;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // While a Friend UI mode still exists, the lists and layouts are kept, so returning to the
        // window shows the previous results. Otherwise each view's items, data and layout are
        // cleared.
        if (!RsUtil.IsExistModeNow(eRsUIMode.Friend))
        {
            if (SocialLayoutScrollView != null)
            {
                SocialLayoutItems.Clear();
                SocialItemDatas.Clear();
                SocialLayoutScrollView.ClearLayout(false);
            }
            if (InviteRewardLayoutScrollView != null)
            {
                InviteRewardLayoutItems.Clear();
                InviteRewardItemDatas.Clear();
                InviteRewardLayoutScrollView.ClearLayout(false);
            }
            if (FriendSearchLayoutScrollView != null)
            {
                FriendSearchItemDatas.Clear();
                FriendSearchLayoutScrollView.ClearLayout(false);
            }
        }
    }
    /// <summary>
    /// Walks the drawn slots in all three views and asks each slot's URL loader to release its
    /// texture. Null slots and slots without a loader are skipped.
    /// </summary>
    private void ReleaseLoadedTexture()
    {
        if (SocialLayoutScrollView != null)
        {
            List<RsUILayoutFriendAddSlot> friendInfoSlots = SocialLayoutScrollView.FindDrawItems<RsUILayoutFriendAddSlot>();
            if (friendInfoSlots != null)
            {
                for (int i = 0; i < friendInfoSlots.Count; i++)
                {
                    RsUILayoutFriendAddSlot friendInfoSlot = friendInfoSlots[i];
                    if (friendInfoSlot != null && friendInfoSlot.m_UrlLoader != null)
                    {
                        friendInfoSlot.m_UrlLoader.ReleaseLoadedTexture();
                    }
                }
            }
        }
        if (FriendSearchLayoutScrollView != null)
        {
            List<RsUILayoutFriendAddSlot> searchInfoSlots = FriendSearchLayoutScrollView.FindDrawItems<RsUILayoutFriendAddSlot>();
            if (searchInfoSlots != null)
            {
                for (int i = 0; i < searchInfoSlots.Count; i++)
                {
                    RsUILayoutFriendAddSlot searchInfoSlot = searchInfoSlots[i];
                    if (searchInfoSlot != null && searchInfoSlot.m_UrlLoader != null)
                    {
                        searchInfoSlot.m_UrlLoader.ReleaseLoadedTexture();
                    }
                }
            }
        }
        if (InviteRewardLayoutScrollView != null)
        {
            List<RsUILayoutInviteRewardSlot> searchInfoSlots = InviteRewardLayoutScrollView.FindDrawItems<RsUILayoutInviteRewardSlot>();
            if (searchInfoSlots != null)
            {
                for (int i = 0; i < searchInfoSlots.Count; i++)
                {
                    RsUILayoutInviteRewardSlot searchInfoSlot = searchInfoSlots[i];
                    if (searchInfoSlot != null && searchInfoSlot.m_UrlLoader != null)
                    {
                        searchInfoSlot.m_UrlLoader.ReleaseLoadedTexture();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the invite reward strip from CDFriendAdd's master list. The panel is visible only
    /// when that list exists and promotion display is allowed.
    /// </summary>
    public void SetInviteRewardInfo()
    {
        InviteRewardItemDatas.Clear();

        List<PromotionReward> inviteFriendReward = CDFriendAdd.Get.InviteFriendRewardMaster;
        // Worked example: with IsUseBindingPromotionUI false, the result is true whatever
        // CDFriendAdd reports; with it true, CDFriendAdd.IsShowPromotionUI decides.
        bool isShowPromotionUI = IsUseBindingPromotionUI ? CDFriendAdd.Get.IsShowPromotionUI : true;
        RsUtil.SetActive(m_RewardPanel, (inviteFriendReward != null && isShowPromotionUI));

        // When promotion display is off, the data list is left empty but the layout is not
        // rebuilt, so earlier layout items stay in InviteRewardLayoutItems.
        if (isShowPromotionUI)
        {
            CDFriendAdd.Get.SetInviteRewardInfo(m_NextRewardDataInfo);
            if (inviteFriendReward != null)
            {
                for (int i = 0; i < inviteFriendReward.Count; i++)
                {
                    PromotionReward promotionReward = inviteFriendReward[i];
                    // Every reward is paired with the current invite count so that each slot can
                    // judge its own progress.
                    InviteRewardItemDatas.Add(new RsUILayoutInviteRewardSlot.InviteRewardData(promotionReward, CDFriendAdd.Get.CurrentInviteCount));
                }
            }

            if (InviteRewardLayoutScrollView != null)
                InviteRewardLayoutItems = InviteRewardLayoutScrollView.AutoSettingLayout(false, InviteRewardItemDatas.Count, InviteRewardItemDatas);

            // Has to run after AutoSettingLayout, because it scans the new layout items.
            FocusNextInviteReward();
        }
    }

    /// <summary>
    /// Despawns the next-reward preview object and the draw item of each invite reward layout item.
    /// The InviteRewardLayoutItems list itself is not emptied.
    /// </summary>
    public void ClearInviteReward()
    {
        if (m_NextRewardDataInfo != null && m_NextRewardDataInfo.m_ObjectHandler != null)
        {
            m_NextRewardDataInfo.m_ObjectHandler.DespawnObject();
        }

        if (InviteRewardLayoutItems != null)
        {
            RsUILayoutDrawItem drawItem = null;
            for (int i = 0; i < InviteRewardLayoutItems.Count; i++)
            {
                RsUILayoutItem layoutItem = InviteRewardLayoutItems[i];
                drawItem = layoutItem.GetDrawItem();
                if (drawItem != null)
                {
                    drawItem.OnDespawnedDrawItem();
                }
            }
        }
    }

    /// <summary>
    /// 초대한 친구 수에 맞춰서 다음 초대 보상에 포커스를 이동
    /// </summary>
    private void FocusNextInviteReward()
    {
        // Reward conditions are parsed as integers, and non-numeric conditions are skipped. If
        // several rewards match, the last one wins. Example: conditions "1", "3", "5" with
        // NextInviteCount 3 centre the second item; with no match, nothing scrolls.
        RsUILayoutItem nextFocusItem = null;
        for (int i = 0; i < InviteRewardLayoutItems.Count; i++)
        {
            RsUILayoutItem layoutItem = InviteRewardLayoutItems[i];
            RsUILayoutInviteRewardSlot.InviteRewardData inviteRewardData = layoutItem.mDrawData as RsUILayoutInviteRewardSlot.InviteRewardData;
            if (inviteRewardData != null)
            {
                int rewardConditionCount = 0;
                if (int.TryParse(inviteRewardData.promotionReward.rewardCondition, out rewardConditionCount))
                {
                    if (rewardConditionCount == CDFriendAdd.Get.NextInviteCount)
                    {
                        nextFocusItem = layoutItem;
                    }
                }
            }
        }

        if (InviteRewardLayoutScrollView != null && nextFocusItem != null)
            InviteRewardLayoutScrollView.FocusLayoutRect(nextFocusItem, eRsLayoutAlign.Center, 0.0f);
    }

    public void SetKaKaoFriendInfos()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor && RsPlatformMgr.Get.IsIdpKakao2)
        {
            // Set before the request so that later paging-slot selections in OnLayoutEvent repeat
            // it.
            IsRequest = true;
            RsPlatformMgr.Get.SetKaKaoFriendInfos();
        }
    }

    /// <summary>
    /// Clears the input text and the results. It passes an empty list to the overload that matches
    /// the network kind, so the search fail widget turns on. It then binds the CDFriendAdd context.
    /// </summary>
    public void ShowFriendAddWindow()
    {
        if (m_SearchInput != null)
        {
            m_SearchInput.value = string.Empty;
        }
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SetSearchFriendList(new List<UserProfile>());
        }
        else
        {
            SetSearchFriendList(new List<RsFriendInfo>());
        }
        SetContext(CDFriendAdd.Get);
    }

    public void OnButton_SearchFriend()
    {
        if (m_SearchInput != null)
        {
            string searchText = m_SearchInput.value;
            // Null, empty and one-character queries show a message box instead of sending.
            // Example: "a" is rejected, "ab" is sent.
            if (string.IsNullOrEmpty(searchText) || searchText.Length < 2)
            {
                RsString.MsgBox(Ref_MessageBox.Friend_Search_Failed_Short, null);
                return;
            }

            RsTask.Get.Request(RsRequest._Friend_Search(searchText));
        }
    }

    /// <summary>
    /// The empty-state widgets are refreshed on every call. The actual tab switch happens only
    /// while the window is in the Show state and the tab actually changes.
    /// </summary>
    public void UpdateFriendTabByType(eFriendAddTabType TabType)
    {
        RsUtil.SetActive(m_IsKaKaoFriendWidget, SocialLayoutItems.Count <= 0);
        RsUtil.SetActive(m_SearchResultFailWidget, FriendSearchItemDatas.Count <= 0);

        if (CurUIState != UIState.Show)
            return;

        if (m_CurrentTabType == TabType)
            return;

        m_CurrentTabType = TabType;
        SetFriendTabByTab(m_CurrentTabType);
    }

    /// <summary>
    /// Entries of this overload are kept in the order received, with no sorting or friend flags.
    /// </summary>
    public void SetSearchFriendList(List<RsFriendInfo> friendList)
    {
        FriendSearchItemDatas.Clear();
        if (friendList != null)
        {
            for (int i = 0; i < friendList.Count; i++)
            {
                RsFriendInfo userProfile = friendList[i];
                FriendSearchItemDatas.Add(new RsUILayoutFriendAddSlot.FriendSlotData(userProfile));
            }
        }
        UpdateLayoutScrollView(eFriendAddTabType.SeachFriend);
    }

    /// <summary>
    /// Sorts the profiles in place, then builds each slot with its friend status from CDFriend and
    /// RsKaKaoFriendInfo.
    /// </summary>
    public void SetSearchFriendList(List<UserProfile> friendList)
    {
        FriendSearchItemDatas.Clear();
        if (friendList != null)
        {
            friendList = SortSearchFriend(friendList);
            for (int i = 0; i < friendList.Count; i++)
            {
                UserProfile userProfile = friendList[i];

                FriendSearchItemDatas.Add(new RsUILayoutFriendAddSlot.FriendSlotData(userProfile, CDFriend.Get.IsValrinorFriend(userProfile.playerId), RsKaKaoFriendInfo.Get.IsKaKaoFriend(userProfile.playerId)));
            }
        }
        UpdateLayoutScrollView(eFriendAddTabType.SeachFriend);
    }

    /// <summary>
    /// Sorts the list in place and returns the same list: higher level first, and equal levels
    /// ordered by string.Compare of playerId. Example: levels and ids (30,"b"), (12,"x"), (30,"a")
    /// end up as a, b, x.
    /// </summary>
    List<UserProfile> SortSearchFriend(List<UserProfile> searchFriendList)
    {
        if (searchFriendList == null) return null;
        searchFriendList.Sort(
            delegate (UserProfile left, UserProfile right)
            {
                int leftLevel = left.level;
                int rightLevel = right.level;
                if (leftLevel < rightLevel)
                {
                    return 1;
                }
                else if (leftLevel > rightLevel)
                {
                    return -1;
                }

                string leftID = left != null ? left.playerId : string.Empty;
                string rightID = right != null ? right.playerId : string.Empty;
                int compare = string.Compare(leftID, rightID);
                return compare;
            }
        );
        return searchFriendList;
    }

    /// <summary>
    /// Finds the first search entry matching the id. For an RsFriendInfo entry, friendInfo.IsFriend
    /// is flipped whatever the edit state. For a UserProfile entry, the slot's IsFriend is flipped
    /// on AddFriend or RemoveFriend, and the entry is dropped on AddBlock; other states change
    /// nothing.
    /// </summary>
    public void UpdateSearchFriendList(string ChangeFriendId, REQ_PROFILE_EDIT_FRIEND.eEditState CurrentEditState)
    {
        RsUILayoutItem.DrawData RemoveDrawData = null;
        for (int i = 0; i < FriendSearchItemDatas.Count; i++)
        {
            RsUILayoutItem.DrawData drawData = FriendSearchItemDatas[i];
            var prop = drawData as RsUILayoutFriendAddSlot.FriendSlotData;
            if (prop != null)
            {
                if (prop.friendInfo != null && prop.friendInfo.UserId == ChangeFriendId)
                {
                    prop.friendInfo.IsFriend = !prop.friendInfo.IsFriend;
                    break;
                }
                else if (prop.userProfile != null && prop.userProfile.playerId == ChangeFriendId)
                {
                    if (CurrentEditState == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend ||
                            CurrentEditState == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
                    {
                        prop.IsFriend = !prop.IsFriend;
                    }
                    else if (CurrentEditState == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
                    {
                        RemoveDrawData = drawData;
                    }
                    break;
                }
            }
        }

        // Removal is deferred until after the loop, so the list is not changed while it is being
        // indexed.
        if (RemoveDrawData != null)
        {
            FriendSearchItemDatas.Remove(RemoveDrawData);
        }

        // Redraws keeping the scroll position, so the user's place in the results is preserved.
        UpdateLayoutScrollView(eFriendAddTabType.SeachFriend, true);
    }

    /// <summary>
    /// Only UserProfile-backed entries can match. The view is redrawn even when nothing was
    /// removed.
    /// </summary>
    public void RemoveSearchFriend(string ChangeFriendId)
    {
        RsUILayoutItem.DrawData RemoveDrawData = null;
        for (int i = 0; i < FriendSearchItemDatas.Count; i++)
        {
            RsUILayoutItem.DrawData drawData = FriendSearchItemDatas[i];
            var prop = drawData as RsUILayoutFriendAddSlot.FriendSlotData;
            if (prop != null && prop.userProfile != null && prop.userProfile.playerId == ChangeFriendId)
            {
                RemoveDrawData = drawData;
                break;
            }
        }
        if (RemoveDrawData != null)
        {
            FriendSearchItemDatas.Remove(RemoveDrawData);
        }

        UpdateLayoutScrollView(eFriendAddTabType.SeachFriend, true);
    }

    /// <summary>
    /// None resolves to the current tab. The social tab only refreshes its empty-state widget and
    /// does not rebuild its layout. The search tab rebuilds its layout from FriendSearchItemDatas,
    /// optionally keeping the scroll. Other tab types do nothing.
    /// </summary>
    public void UpdateLayoutScrollView(eFriendAddTabType TabType = eFriendAddTabType.None, bool IsKeepScroll = false)
    {
        TabType = (TabType == eFriendAddTabType.None) ? m_CurrentTabType : TabType;

        switch (TabType)
        {
            case eFriendAddTabType.SocialFriend:
                RsUtil.SetActive(m_IsKaKaoFriendWidget, SocialLayoutItems.Count <= 0);
                break;
            case eFriendAddTabType.SeachFriend:
                {
                    if (FriendSearchLayoutScrollView != null)
                        FriendSearchLayoutScrollView.AutoSettingLayout(IsKeepScroll, FriendSearchItemDatas.Count, FriendSearchItemDatas);

                    RsUtil.SetActive(m_SearchResultFailWidget, FriendSearchItemDatas.Count <= 0);
                }
                break;
        }
    }

    /// <summary>
    /// Builds sample social entries: seven fixed ones, ids 11–29 with a brief profile, and ids
    /// 50–69 without one. It sorts them through CDFriendAdd, replaces SocialItemDatas and attaches
    /// them row by row to the social view. SocialLayoutItems is appended to, not cleared, on each
    /// call.
    /// </summary>
    public void TestSocialLayoutScrollView()
    {
        List<SocialFriendInfo> SocialFriendInfos = new List<SocialFriendInfo>();
        SocialFriendInfo one = new SocialFriendInfo(3, "3", false, false, "kakaoxxx", true, string.Empty, string.Empty, null, "android", false);
        SocialFriendInfos.Add(one);
        SocialFriendInfo two = new SocialFriendInfo(5, "5", true, false, "카카오", true, string.Empty, string.Empty, null, "android", false);
        SocialFriendInfos.Add(two);
        SocialFriendInfo three = new SocialFriendInfo(6, "6", true, false, "!@카카오", true, string.Empty, string.Empty, null, "android", false);
        SocialFriendInfos.Add(three);
        SocialFriendInfo four = new SocialFriendInfo(7, "7", true, false, "123카카오", true, string.Empty, string.Empty, null, "android", false);
        SocialFriendInfos.Add(four);
        SocialFriendInfo five = new SocialFriendInfo(8, "8", true, false, "234k", true, string.Empty, string.Empty, null, "android", false);
        SocialFriendInfos.Add(five);
        SocialFriendInfo six = new SocialFriendInfo(9, "9", true, false, "ak카오", true, string.Empty, string.Empty, null, "android", false);
        SocialFriendInfos.Add(six);
        SocialFriendInfo seven = new SocialFriendInfo(10, "10", true, false, "!ab", true, string.Empty, string.Empty, null, "android", false);
        SocialFriendInfos.Add(seven);

        DateTime nowDateTime = RsTimeSystem.UtcNow;
        long lastLoginTime = RsUtil.DateTimeToUnixTimeStamp(nowDateTime);
        for (int i = 11; i < 30; i++)
        {
            UserBriefProfile userBriefProfile = new UserBriefProfile();
            // The last login is set to the current timestamp when CreateRandomNumber(0, 2) returns
            // above zero, and to 0 otherwise.
            userBriefProfile.lastLoginTime = (RsNetRandom.CreateRandomNumber(0, 2) > 0) ? lastLoginTime : 0;
            userBriefProfile.nickname = string.Format("User{0}", i);
            SocialFriendInfo user = new SocialFriendInfo(i, i.ToString(), true, true, string.Format("User{0}", i), true, string.Empty, i.ToString(), userBriefProfile, "android", false);
            SocialFriendInfos.Add(user);
        }
        for (int i = 50; i < 70; i++)
        {
            SocialFriendInfo user = new SocialFriendInfo(i, i.ToString(), true, false, string.Format("User{0}", i), true, string.Empty, string.Empty, null, "android", false);
            SocialFriendInfos.Add(user);
        }

        SocialFriendInfos = CDFriendAdd.Get.SortSocialFriendInfo(SocialFriendInfos);
        SocialItemDatas.Clear();

        for (int i = 0; i < SocialFriendInfos.Count; i++)
        {
            SocialFriendInfo userProfile = SocialFriendInfos[i];
            SocialItemDatas.Add(new RsUILayoutFriendAddSlot.FriendSlotData(userProfile));
        }

        // Set before any item is attached, so it reflects the item count from before this build.
        RsUtil.SetActive(m_IsKaKaoFriendWidget, SocialLayoutItems.Count <= 0);

        // The root vertical group is created only for a fresh build with both offsets at zero.
        // Otherwise rows are attached to the VerticalGroup kept from an earlier build.
        if (CDFriendAdd.Get.PlayUser_OffSet == 0 && CDFriendAdd.Get.InviteUser_OffSet == 0 && SocialLayoutScrollView != null)
        {
            SocialLayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true);
            VerticalGroup = SocialLayoutScrollView.BeginVertical("SocialFriend_BeginVertical");
            SocialLayoutScrollView.EndVertical();
            SocialLayoutScrollView.EndLayoutScroll();
        }

        int GroupIndex = 0;
        int LayoutIndex = 0;
        // Row count is the item count divided by items per line, rounded up. Example: 25 items at
        // 4 per line give 6 rows, the last holding one item.
        int Group_Size = SocialItemDatas.Count / SocialLayoutScrollView.AutoLayoutItemCountForLine;
        if ((SocialItemDatas.Count % SocialLayoutScrollView.AutoLayoutItemCountForLine) != 0) Group_Size++;

        for (int GroupCount = 0; GroupCount < Group_Size; GroupCount++)
        {
            // Each row is a horizontal group attached under the root vertical group.
            RsUILayoutGroup Horizontal_Lobby = SocialLayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");

            for (int LayoutCount = 0; LayoutCount < SocialLayoutScrollView.AutoLayoutItemCountForLine; LayoutCount++)
            {
                // The last row may be partial; once the data runs out, the inner loop stops.
                if (SocialItemDatas.Count > LayoutIndex)
                {
                    RsUILayoutItem.DrawData userProfile = SocialItemDatas[LayoutIndex];

                    Type prefabType = GetPrefabType(userProfile);
                    // An entry with no prefab type ends the whole method, so the trailing space,
                    // refresh and start position below are skipped.
                    if (prefabType == null) return;

                    RsUILayoutItem layoutItem = SocialLayoutScrollView.AttachItem(Horizontal_Lobby, prefabType, userProfile);
                    if (layoutItem != null)
                        SocialLayoutItems.Add(layoutItem);

                    LayoutIndex++;
                }
                else
                {
                    break;
                }
            }

            GroupIndex++;
        }

        // The trailing space and the refresh run only after every row is attached, so the scroll
        // bounds include all the rows.
        SocialLayoutScrollView.AddSpace(1, AddSpaceValue);
        SocialLayoutScrollView.RefreshScrollView(true);
        SocialLayoutScrollView.ApplyStartPosition();
    }

    /// <summary>
    /// Works in two passes. First it marks matching entries as followed, but only those whose state
    /// is Follow. Then it refreshes every drawn slot with that playerId, whatever its state.
    /// Duplicate ids are all updated.
    /// </summary>
    public void SetFriendSlotByplayerId(string playerId)
    {
        if (SocialLayoutScrollView != null && SocialItemDatas != null && SocialItemDatas.Count > 0)
        {
            for (int i = 0; i < SocialItemDatas.Count; i++)
            {
                RsUILayoutItem.DrawData drawData = SocialItemDatas[i];
                var prop = drawData as RsUILayoutFriendAddSlot.FriendSlotData;
                if (prop != null && prop.socialFriendInfo != null && prop.socialFriendInfo.playerId == playerId && prop.socialFriendInfo.SocialFriendState == SocialFriendInfo.state.Follow)
                {
                    prop.socialFriendInfo.IsFollow = true;
                }
            }

            List<RsUILayoutItem> layoutItems = SocialLayoutScrollView.GetLayoutItems();
            for (int i = 0; i < layoutItems.Count; i++)
            {
                RsUILayoutItem layoutItem = layoutItems[i];
                var prop = layoutItem.mDrawData as RsUILayoutFriendAddSlot.FriendSlotData;
                if (prop != null && prop.socialFriendInfo != null && prop.socialFriendInfo.playerId == playerId)
                {
                    RsUILayoutFriendAddSlot friendSlot = layoutItem.GetDrawItem<RsUILayoutFriendAddSlot>();
                    if (friendSlot != null)
                    {
                        friendSlot.UpdateSlotAfterFollow();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches entries by uuid and stores the result code on each. The drawn slots with that uuid
    /// are then refreshed with the same code. The default code 0 also clears both time-check flags.
    /// </summary>
    public void SetFriendSlotByKakaoId(string uuid, int code = 0)
    {
        if (SocialLayoutScrollView != null && SocialItemDatas != null && SocialItemDatas.Count > 0)
        {
            for (int i = 0; i < SocialItemDatas.Count; i++)
            {
                RsUILayoutItem.DrawData drawData = SocialItemDatas[i];
                var prop = drawData as RsUILayoutFriendAddSlot.FriendSlotData;
                if (prop != null && prop.socialFriendInfo != null && prop.socialFriendInfo.uuid == uuid)
                {
                    prop.socialFriendInfo.code = code;

                    // 송신가능 -> 송신완료가 되면 송신가능 시간 초기화
                    if (code == 0)
                    {
                        prop.socialFriendInfo.IsCheckInviteTime = false;
                        prop.socialFriendInfo.IsCheckWakeUpTime = false;
                    }
                }
            }

            List<RsUILayoutItem> layoutItems = SocialLayoutScrollView.GetLayoutItems();
            for (int i = 0; i < layoutItems.Count; i++)
            {
                RsUILayoutItem layoutItem = layoutItems[i];
                var prop = layoutItem.mDrawData as RsUILayoutFriendAddSlot.FriendSlotData;
                if (prop != null && prop.socialFriendInfo != null && prop.socialFriendInfo.uuid == uuid)
                {
                    RsUILayoutFriendAddSlot friendSlot = layoutItem.GetDrawItem<RsUILayoutFriendAddSlot>();
                    if (friendSlot != null)
                    {
                        friendSlot.UpdateSlotAfterMessage(code);
                    }
                }
            }
        }
    }
}
