/*
 * Shows the friend list window, whose rows all come from FriendItemDatas and are drawn by the
 * scroll view through UpdateLayoutScrollView. After showing, a coroutine waits until
 * RsKaKaoFriendInfo reports its response done, with global input locked meanwhile, and then
 * requests the friend list. Two ShowFriendWindow overloads fill the list: one sorts RsFriendInfo
 * entries directly, the other stores FriendInfo entries in CDFriend and rebuilds rows from its
 * NPC, recommended and friend lists. Each then binds CDFriend, begins Friend UI mode and sets
 * IsOpenDone, which gates the heart-sort button. Edit and wake-up callbacks patch individual rows
 * in place. Hiding releases loaded textures and clears rows only once Friend mode is gone.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContextLinkAttribute(typeof(CDFriend))]
public class RsUIWindowFriend : RsUIWindow
{
    public RsUILayoutScrollView FriendLayoutScrollView;
    public UIToggle m_HeartToggle;
    /// <summary>
    /// Looked up lazily from m_HeartToggle on the first ShowFriendWindow(List&lt;FriendInfo&gt;)
    /// call, then reused.
    /// </summary>
    RsUIToggledObjects toggledObject;

    /// <summary>
    /// False from OnShowBefore until a ShowFriendWindow overload finishes; OnButton_SortByHeart
    /// ignores clicks meanwhile.
    /// </summary>
    bool IsOpenDone;
    /// <summary>
    /// Backing field of IsHeartSort. Writing it directly does not move the toggle; assigning the
    /// property does.
    /// </summary>
    bool m_IsHeartSort;
    /// <summary>
    /// The only row source handed to the scroll view. Every method that changes it ends by calling
    /// UpdateLayoutScrollView.
    /// </summary>
    List<RsUILayoutItem.DrawData> FriendItemDatas = new List<RsUILayoutItem.DrawData>();

    #region [inherited method]

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // Set through the property so the toggle starts off as well.
        IsHeartSort = false;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // The friend list request is sent only once this coroutine finishes waiting, so it always
        // comes after the window is shown.
        RsTask.StartCoroutine(KaKaoFriendsWaitProcess());
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        // Rows are emptied and redrawn before showing, so rows from the previous opening do not
        // flash up while the new list is loading.
        IsOpenDone = false;
        FriendItemDatas.Clear();
        UpdateLayoutScrollView();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        // Runs on every hide, even when rows are kept, so slot textures never outlive the visible
        // window.
        ReleaseLoadedTexture();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // While Friend UI mode still exists, the rows and layout are kept for reuse; otherwise
        // both are cleared.
        if (RsUtil.IsExistModeNow(eRsUIMode.Friend) == false)
        {
            FriendItemDatas.Clear();
            if (FriendLayoutScrollView != null)
                FriendLayoutScrollView.ClearLayout(false);
        }
    }
    #endregion

    private void ReleaseLoadedTexture()
    {
        if (FriendLayoutScrollView != null)
        {
            // Only slots the scroll view currently draws are visited; null slots and slots without
            // a loader are skipped.
            List<RsUILayoutFriendSlot> friendList = FriendLayoutScrollView.FindDrawItems<RsUILayoutFriendSlot>();
            if (friendList != null)
            {
                for (int i = 0; i < friendList.Count; i++)
                {
                    RsUILayoutFriendSlot slot = friendList[i];
                    if (slot != null && slot.m_UrlLoader != null) slot.m_UrlLoader.ReleaseLoadedTexture();
                }
            }
        }
    }

    System.Collections.IEnumerator KaKaoFriendsWaitProcess()
    {

        // If the response is already done, no lock is taken and the list is requested at once.
        if (RsKaKaoFriendInfo.Get.IsResponseDone == false)
        {
            // The loop has no time limit: input stays locked, and the list stays unrequested,
            // until IsResponseDone turns true.
            RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.KaKaoFriendsWaitProcess, true);

            while (RsKaKaoFriendInfo.Get.IsResponseDone == false)
            {
                yield return null;
            }

            RsUIGlobalCommon.Get.GlobalInputLock(eRsLock.KaKaoFriendsWaitProcess, false);
        }

        _Get_Friend_List();

        yield return null;
    }


    public void _Get_Friend_List()
    {
        // Only queues the request; this method does not touch FriendItemDatas.
        RsTask.Get.Request(RsRequest._Get_Friend_List());
    }

    public void ShowFriendWindow(List<RsFriendInfo> friendList)
    {
        // Re-assigning through the property re-syncs the toggle with the stored flag.
        IsHeartSort = m_IsHeartSort;
        // Sorted with false, so this overload ignores the heart flag when ordering.
        SetFriendList(CDFriend.Get.SortFriend(friendList, false));
        SetContext(CDFriend.Get);
        RsUIMode.Begin(eRsUIMode.Friend, RsUIMode.eOption.useWindowTask);
        IsOpenDone = true;
    }

    /// <summary>
    /// A null list leaves FriendItemDatas empty and still redraws, giving an empty view.
    /// </summary>
    public void SetFriendList(List<RsFriendInfo> friendList)
    {
        FriendItemDatas.Clear();
        if (friendList != null)
        {
            for (int i = 0; i < friendList.Count; i++)
            {
                RsFriendInfo info = friendList[i];
                FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(info));
            }
        }

        UpdateLayoutScrollView();
    }

    /// <summary>
    /// Applies one profile edit to the first row whose friendInfo.UserId or zinny
    /// briefProfile.playerId equals FriendId, then appends and/or removes rows and redraws, keeping
    /// the scroll position. EditState is a flag set, so several edits can arrive at once. For
    /// example, AddFriend|AddFavorite on a recommended row flips its favorite, marks that row for
    /// removal and appends a new row built from AddFriendInfo at the end. At most one row is
    /// removed per call.
    /// </summary>
    public void UpdateEditValrinorFriend(string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, FriendInfo AddFriendInfo)
    {
        RsUILayoutItem.DrawData removeFriend = null;
        // The added row is built before the search, so it is appended even when no row matches
        // FriendId.
        RsUILayoutItem.DrawData addFriend = (AddFriendInfo != null) ? new RsUILayoutFriendSlot.FriendSlotData(new ValrinorFriendInfo(AddFriendInfo, false)) : null;

        for (int i = 0; i < FriendItemDatas.Count; i++)
        {
            RsUILayoutItem.DrawData drawData = FriendItemDatas[i];
            RsUILayoutFriendSlot.FriendSlotData slotData = drawData as RsUILayoutFriendSlot.FriendSlotData;
            if (slotData != null)
            {
                if (slotData.friendInfo != null && slotData.friendInfo.UserId == FriendId)
                {
                    // On the friendInfo path, either favorite flag flips IsFavorite rather than
                    // setting a fixed value.
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite ||
                        (EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
                    {
                        slotData.friendInfo.IsFavorite = !slotData.friendInfo.IsFavorite;
                    }

                    // The friend checks and the block checks are separate ifs; with
                    // AddFriend|AddBlock, both mark the same row, so it is still removed only
                    // once.
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
                    {
                        if (slotData.friendInfo.IsRecommand)
                            removeFriend = slotData;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
                    {
                        removeFriend = slotData;
                    }
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
                    {
                        removeFriend = slotData;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                    {
                        slotData.friendInfo.IsBlock = !slotData.friendInfo.IsBlock;
                    }

                    break;
                }
                else if (slotData.zinnyfriendInfo != null && slotData.zinnyfriendInfo.briefProfile != null && slotData.zinnyfriendInfo.briefProfile.playerId == FriendId)
                {
                    if (slotData.zinnyfriendInfo == null)
                        return;

                    // On the zinny path, favorite is set to a fixed true or false, creating
                    // contents first if it is null.
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
                    {
                        if (slotData.zinnyfriendInfo.socialInfo.contents == null)
                            slotData.zinnyfriendInfo.socialInfo.contents = new ValrinorSocialContents();
                        slotData.zinnyfriendInfo.socialInfo.contents.favorite = true;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
                    {
                        if (slotData.zinnyfriendInfo.socialInfo.contents == null)
                            slotData.zinnyfriendInfo.socialInfo.contents = new ValrinorSocialContents();
                        slotData.zinnyfriendInfo.socialInfo.contents.favorite = false;
                    }

                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
                    {
                        if (slotData.zinnyfriendInfo.IsRecommand)
                            removeFriend = slotData;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
                    {
                        removeFriend = slotData;
                    }

                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
                    {
                        removeFriend = slotData;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                    {
                        // Unblocking resets relationType to NO_RELATION instead of toggling a
                        // flag.
                        if (slotData.zinnyfriendInfo.socialInfo.contents == null)
                            slotData.zinnyfriendInfo.socialInfo.contents = new ValrinorSocialContents();
                        slotData.zinnyfriendInfo.socialInfo.relationType = ValrinorSocialEntity.RelationType.NO_RELATION;
                    }

                    break;
                }
            }
        }

        // The new row goes at the end of the list, not into its sorted position.
        if (addFriend != null)
            FriendItemDatas.Add(addFriend);

        // Removal runs after the add, so the net row count changes by at most one each way.
        if (removeFriend != null)
            FriendItemDatas.Remove(removeFriend);

        // Passes true as IsSaveScroll so the list does not jump after an edit.
        UpdateLayoutScrollView(true);
    }

    /// <summary>
    /// Same flag rules as the friendInfo branch of UpdateEditValrinorFriend, for rows built from
    /// RsFriendInfo; the added row wraps AddFriendInfo directly.
    /// </summary>
    public void UpdateEditFriend(string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, RsFriendInfo AddFriendInfo)
    {
        RsUILayoutItem.DrawData removeFriend = null;
        RsUILayoutItem.DrawData addFriend = (AddFriendInfo != null) ? new RsUILayoutFriendSlot.FriendSlotData(AddFriendInfo) : null;

        for (int i = 0; i < FriendItemDatas.Count; i++)
        {
            RsUILayoutItem.DrawData drawData = FriendItemDatas[i];
            RsUILayoutFriendSlot.FriendSlotData slotData = drawData as RsUILayoutFriendSlot.FriendSlotData;
            if (slotData != null)
            {
                if (slotData.friendInfo.UserId == FriendId)
                {
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite ||
                        (EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
                    {
                        slotData.friendInfo.IsFavorite = !slotData.friendInfo.IsFavorite;
                    }
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
                    {
                        if (slotData.friendInfo.IsRecommand)
                            removeFriend = slotData;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
                    {
                        removeFriend = slotData;
                    }
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
                    {
                        removeFriend = slotData;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                    {
                        slotData.friendInfo.IsBlock = !slotData.friendInfo.IsBlock;
                    }

                    break;
                }
            }
        }

        if (addFriend != null)
            FriendItemDatas.Add(addFriend);

        if (removeFriend != null)
            FriendItemDatas.Remove(removeFriend);

        UpdateLayoutScrollView(true);
    }

    public void UpdateLayoutScrollView(bool IsSaveScroll = false)
    {
        // Passes the row count and the list itself; without a scroll view nothing is drawn.
        if (FriendLayoutScrollView != null)
            FriendLayoutScrollView.AutoSettingLayout(IsSaveScroll, FriendItemDatas.Count, FriendItemDatas);
    }

    public void ShowFriendWindow(List<FriendInfo> friendInfos)
    {
        // Sets the toggle from the stored flag before the rows are rebuilt, since the rebuild
        // reads IsHeartSort.
        IsHeartSort = m_IsHeartSort;
        SetFriendList(friendInfos);

        // 두 번씩 설정. 정렬이 끝난 후 소트 플래그에 맞춰서 버튼 세팅
        if (m_HeartToggle != null)
        {
            if (null == toggledObject)
                toggledObject = m_HeartToggle.GetComponent<RsUIToggledObjects>();

            // The second sync: the toggled objects follow the flag once sorting is done.
            if (toggledObject != null)
                toggledObject.SetActive(IsHeartSort);
        }

        SetContext(CDFriend.Get);
        RsUIMode.Begin(eRsUIMode.Friend, RsUIMode.eOption.useWindowTask);
        IsOpenDone = true;
    }

    public void SetFriendList(List<FriendInfo> friendInfos)
    {
        // CDFriend keeps the raw list; the rows are rebuilt from its Valrinor lists using the
        // current heart flag.
        CDFriend.Get.SetValrinorFriend(friendInfos);
        SetFriendList(IsHeartSort);
    }

    public void SetFriendList(bool IsHeart)
    {
        // On any other network kind, rows are not rebuilt here and the view is only redrawn.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Sorts ValrinorFriends in place before they are copied below. Order: NPC friends, then
            // recommended users who are not already friends, then friends.
            CDFriend.Get.SortFriend(CDFriend.Get.ValrinorFriends, IsHeart);

            FriendItemDatas.Clear();
            for (int i = 0; i < CDFriend.Get.ValrinorNpcFriends.Count; i++)
            {
                ValrinorFriendInfo info = CDFriend.Get.ValrinorNpcFriends[i];
                FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(info));
            }

            for (int i = 0; i < CDFriend.Get.ValrinorRecommendFriends.Count; i++)
            {
                ValrinorFriendInfo info = CDFriend.Get.ValrinorRecommendFriends[i];

                // Recommended users already in ValrinorFriends are skipped. With NPC N,
                // recommended A and B, and friends B and C, the rows become N, A, B, C.
                bool sameFriends = false;
                for (int j = 0; j < CDFriend.Get.ValrinorFriends.Count; j++)
                {
                    ValrinorFriendInfo findFriend = CDFriend.Get.ValrinorFriends[j];
                    if (findFriend.briefProfile.playerId == info.briefProfile.playerId)
                    {
                        sameFriends = true;
                        break;
                    }
                }
                if (sameFriends == false)
                {
                    FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(info));
                }
            }

            for (int i = 0; i < CDFriend.Get.ValrinorFriends.Count; i++)
            {
                ValrinorFriendInfo info = CDFriend.Get.ValrinorFriends[i];
                FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(info));
            }
        }

        UpdateLayoutScrollView();
    }

    // 하트 필터
    public bool IsHeartSort
    {
        get { return m_IsHeartSort; }
        set
        {
            // Keeps the toggle in step with the flag whenever the property is assigned.
            m_IsHeartSort = value;

            if (m_HeartToggle != null)
                m_HeartToggle.value = value;
        }
    }

    public void OnButton_SortByHeart()
    {
        // Clicks before a ShowFriendWindow overload completes do nothing.
        if (IsOpenDone == true)
        {
            if (m_HeartToggle != null)
                m_IsHeartSort = m_HeartToggle.value;

            // Once today's heart count reaches the daily maximum, rows are rebuilt with heart sort
            // off, while m_IsHeartSort keeps the toggle's value. For example, with a maximum of 10
            // and a count of 10, SetFriendList(false) runs.
            if (RsGlobalUserMgr.Get.MyData.Profile.TodayHeartCount >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_TOTAL)
                SetFriendList(false);
            else
                SetFriendList(IsHeartSort);
        }
    }

    /// <summary>
    /// Every row whose zinny uuid matches is updated, with no early break. Code 0 clears
    /// IsCheckWakeUpTime; -530 disallows messages and records the uuid with its code. Other codes
    /// change no row data but still reach the visible slots. Nothing happens when the view is
    /// missing or the list is empty.
    /// </summary>
    public void SetFriendSlotByKakaoId(string uuid, int code = 0)
    {
        if (FriendLayoutScrollView != null && FriendItemDatas != null && FriendItemDatas.Count > 0)
        {
            for (int i = 0; i < FriendItemDatas.Count; i++)
            {
                RsUILayoutItem.DrawData drawData = FriendItemDatas[i];
                RsUILayoutFriendSlot.FriendSlotData slotData = drawData as RsUILayoutFriendSlot.FriendSlotData;
                if (slotData != null && slotData.zinnyfriendInfo != null && slotData.zinnyfriendInfo.uuid == uuid)
                {
                    switch (code)
                    {
                        case 0:
                            slotData.zinnyfriendInfo.IsCheckWakeUpTime = false;
                            break;
                        case -530: // 메시지 수신 거부
                            slotData.zinnyfriendInfo.IsAllowMsg = false;
                            RsKaKaoFriendInfo.Get.AddKakaoFriendByErrorCode(slotData.zinnyfriendInfo.uuid, code);
                            break;
                    }
                }
            }

            // The second pass covers only the layout items currently drawn, so they refresh
            // without a full redraw.
            List<RsUILayoutItem> drawDataList = FriendLayoutScrollView.GetLayoutItems();
            for (int i = 0; i < drawDataList.Count; i++)
            {
                RsUILayoutItem drawItem = drawDataList[i];
                RsUILayoutFriendSlot.FriendSlotData slotData = drawItem.mDrawData as RsUILayoutFriendSlot.FriendSlotData;
                if (slotData != null && slotData.zinnyfriendInfo != null && slotData.zinnyfriendInfo.uuid == uuid)
                {
                    RsUILayoutFriendSlot friendSlot = drawItem.GetDrawItem<RsUILayoutFriendSlot>();
                    // The original code is passed on, so the slot can tell the result cases apart.
                    if (friendSlot != null) friendSlot.UpdateSlotAfterWakeUp(code);
                }
            }
        }
    }
}
