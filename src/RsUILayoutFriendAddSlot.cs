//--------------------------------------------------------------------------
// RsUILayoutFriendAddSlot
//--------------------------------------------------------------------------
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// Draws one entry of a friend list from one of three data sources and turns clicks on it into
/// friend add, remove, follow, invite or wake-up actions. OnSpawnedDrawItem reads the layout item's
/// draw data, while the click and update handlers read OwnerDrawData. All of them test friendInfo,
/// then userProfile, then socialFriendInfo, and the first non-null source wins.
/// </summary>
public class RsUILayoutFriendAddSlot : RsUILayoutDrawItem
{
    public UILabel m_FriendNickNameLabel;
    public UILabel m_FriendLevelLabel;

    /// <summary>
    /// Action widgets. Each spawn branch sets which of them show, and for social entries
    /// UpdateWidgetBySocialState decides instead.
    /// </summary>
    public UIWidget m_AddFriendWidget;
    public UIWidget m_RemoveFriendWidget;
    public UIWidget m_InviteFriendWidget;
    public UIWidget m_FollowDisableWidget;
    public UIWidget m_InviteDisableWidget;
    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;

    /// <summary>
    /// The social-friend badge is set in every spawn branch. The four widgets after it are set only
    /// by UpdateWidgetBySocialState, so friendInfo and userProfile slots keep whatever state those
    /// widgets already had.
    /// </summary>
    public UIWidget m_KaKaoFriendWidget;
    public UIWidget m_VisitLatelyWidget;
    public UIWidget m_WakeUpIconWidget;
    public UIWidget m_WakeUpButtonWidget;
    public UIWidget m_WakeUpDisableButtonWidget;

    //--------------------------------------------------------------------------
    public class FriendSlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// Only one source is expected to be set. If several are, friendInfo takes precedence over
        /// userProfile, and userProfile over socialFriendInfo.
        /// </summary>
        public RsFriendInfo friendInfo;
        /// <summary>
        /// IsFriend and IsKaKaoFriend are read only on the userProfile path; the friendInfo path
        /// reads friendInfo.IsFriend instead.
        /// </summary>
        public bool IsFriend;
        public bool IsKaKaoFriend;
        public UserProfile userProfile;

        public SocialFriendInfo socialFriendInfo;

        /// <summary>
        /// Leaves every source null, so spawning with it matches no branch and only
        /// EventExecuteUpdateInfo runs.
        /// </summary>
        public FriendSlotData()
        {
        }

        public FriendSlotData(RsFriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
        }

        public FriendSlotData(UserProfile userProfile, bool IsFriend, bool IsKaKaoFriend)
        {
            this.userProfile = userProfile;
            this.IsFriend = IsFriend;
            this.IsKaKaoFriend = IsKaKaoFriend;
        }

        public FriendSlotData(SocialFriendInfo socialFriendInfo)
        {
            this.socialFriendInfo = socialFriendInfo;
        }
    }

    //--------------------------------------------------------------------------
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            FriendSlotData friendSlotDtaa = owner.mDrawData as FriendSlotData;
            if (friendSlotDtaa != null && friendSlotDtaa.friendInfo != null)
            {
                RsUtil.SetActive(m_FriendLevelLabel, true);
                RsUtil.SetLabelText(m_FriendLevelLabel, friendSlotDtaa.friendInfo.Level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, friendSlotDtaa.friendInfo.NickName);

                // Exactly one of the add and remove widgets shows, chosen by the friend info's own
                // IsFriend.
                RsUtil.SetActive(m_AddFriendWidget, !friendSlotDtaa.friendInfo.IsFriend);
                RsUtil.SetActive(m_RemoveFriendWidget, friendSlotDtaa.friendInfo.IsFriend);

                RsUtil.SetActive(m_InviteFriendWidget, false);
                RsUtil.SetActive(m_FollowDisableWidget, false);
                RsUtil.SetActive(m_InviteDisableWidget, false);
                RsUtil.SetActive(m_KaKaoFriendWidget, false);

                RsUtil.SetProfileImage(friendSlotDtaa.friendInfo, m_UrlLoader, m_DefaultProfileSprite);
            }
            else if (friendSlotDtaa != null && friendSlotDtaa.userProfile != null)
            {
                RsUtil.SetActive(m_FriendLevelLabel, true);
                RsUtil.SetLabelText(m_FriendLevelLabel, friendSlotDtaa.userProfile.level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, friendSlotDtaa.userProfile.nickname);

                RsUtil.SetActive(m_AddFriendWidget, !friendSlotDtaa.IsFriend);
                RsUtil.SetActive(m_RemoveFriendWidget, friendSlotDtaa.IsFriend);

                RsUtil.SetActive(m_InviteFriendWidget, false);
                RsUtil.SetActive(m_FollowDisableWidget, false);
                RsUtil.SetActive(m_InviteDisableWidget, false);
                // On this path the badge follows the flag passed in with the profile.
                RsUtil.SetActive(m_KaKaoFriendWidget, friendSlotDtaa.IsKaKaoFriend);

                RsUtil.SetProfileImage(friendSlotDtaa.userProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite);
            }
            else if (friendSlotDtaa != null && friendSlotDtaa.socialFriendInfo != null)
            {
                // Social entries never offer remove. The add and invite widgets come from the
                // social state instead.
                RsUtil.SetActive(m_RemoveFriendWidget, false);
                RsUtil.SetActive(m_KaKaoFriendWidget, true);

                UpdateWidgetBySocialState(friendSlotDtaa.socialFriendInfo);

                // The level is read from socialBriefProfile only for app-registered users. For
                // other users the level label is hidden, and the image is loaded with the two
                // extra flags set to false.
                if (friendSlotDtaa.socialFriendInfo.IsAppRegistered)
                {
                    RsUtil.SetActive(m_FriendLevelLabel, true);
                    RsUtil.SetLabelText(m_FriendLevelLabel, friendSlotDtaa.socialFriendInfo.socialBriefProfile.level.ToString());

                    RsUtil.SetProfileImage(friendSlotDtaa.socialFriendInfo.SocialProfileUrl, m_UrlLoader, m_DefaultProfileSprite);
                }
                else
                {
                    RsUtil.SetActive(m_FriendLevelLabel, false);

                    RsUtil.SetProfileImage(friendSlotDtaa.socialFriendInfo.SocialProfileUrl, m_UrlLoader, m_DefaultProfileSprite, false, false);
                }

                RsUtil.SetLabelText(m_FriendNickNameLabel, friendSlotDtaa.socialFriendInfo.SocialNickname);
            }
        }

        // Runs after any branch, including when the draw data is null or of another type.
        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }

    //--------------------------------------------------------------------------
    private void UpdateWidgetBySocialState(SocialFriendInfo socialFriendInfo)
    {
        // The state is read once here, and the four widgets at the end use this value.
        SocialFriendInfo.state state = socialFriendInfo.SocialFriendState;

        // This applies with the wake-up promotion on and the friend asleep. When IsCheckWakeUpTime
        // is true, the visit-lately widget shows, together with either the wake-up button or its
        // disabled form, chosen by IsAllowMsg. When it is false, only the wake-up icon shows.
        if (RsServerConstants.Get.WAKEUP_PROMOTION && socialFriendInfo.IsSleep)
        {
            RsUtil.SetActive(m_VisitLatelyWidget, socialFriendInfo.IsCheckWakeUpTime);
            RsUtil.SetActive(m_WakeUpIconWidget, !socialFriendInfo.IsCheckWakeUpTime);
            RsUtil.SetActive(m_WakeUpButtonWidget, socialFriendInfo.IsCheckWakeUpTime && socialFriendInfo.IsAllowMsg);
            RsUtil.SetActive(m_WakeUpDisableButtonWidget, socialFriendInfo.IsCheckWakeUpTime && !socialFriendInfo.IsAllowMsg);
        }
        else
        {
            // Otherwise the visit-lately widget just mirrors IsSleep, and every wake-up widget is
            // hidden.
            RsUtil.SetActive(m_VisitLatelyWidget, socialFriendInfo.IsSleep);
            RsUtil.SetActive(m_WakeUpIconWidget, false);
            RsUtil.SetActive(m_WakeUpButtonWidget, false);
            RsUtil.SetActive(m_WakeUpDisableButtonWidget, false);
        }

        // At most one of these four widgets shows. Other states, such as WakeUp, show none of
        // them.
        RsUtil.SetActive(m_InviteFriendWidget, state == SocialFriendInfo.state.Invite);
        RsUtil.SetActive(m_InviteDisableWidget, state == SocialFriendInfo.state.Invite_Disable);
        RsUtil.SetActive(m_AddFriendWidget, state == SocialFriendInfo.state.Follow);
        RsUtil.SetActive(m_FollowDisableWidget, state == SocialFriendInfo.state.Follow_Disable);
    }

    //--------------------------------------------------------------------------
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    //--------------------------------------------------------------------------
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
        base.OnUpdateDrawItem(layoutItem);
    }

    //--------------------------------------------------------------------------
    public void OnDrawItemClick()
    {
        // Uses the same source precedence as spawning, so the action matches the widgets that were
        // drawn.
        if (OwnerDrawData != null)
        {
            FriendSlotData friendSlotDtaa = OwnerDrawData as FriendSlotData;
            if (friendSlotDtaa != null && friendSlotDtaa.friendInfo != null)
            {
                // Acts as a toggle: a friend is removed and anyone else is added. The nickname is
                // passed along with the user id.
                if (friendSlotDtaa.friendInfo.IsFriend)
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(friendSlotDtaa.friendInfo.UserId, REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend, friendSlotDtaa.friendInfo.NickName));
                }
                else
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(friendSlotDtaa.friendInfo.UserId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, friendSlotDtaa.friendInfo.NickName));
                }
            }
            else if (friendSlotDtaa != null && friendSlotDtaa.userProfile != null)
            {
                if (friendSlotDtaa.IsFriend)
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(friendSlotDtaa.userProfile.playerId, REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend, friendSlotDtaa.userProfile.nickname));
                }
                else
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(friendSlotDtaa.userProfile.playerId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, friendSlotDtaa.userProfile.nickname));
                }
            }
            else if (friendSlotDtaa != null && friendSlotDtaa.socialFriendInfo != null)
            {
                switch (friendSlotDtaa.socialFriendInfo.SocialFriendState)
                {
                    case SocialFriendInfo.state.Invite:

                        // Asks for confirmation only while today's invites are still possible.
                        // Otherwise the daily-limit box shows and no confirmation is asked.
                        if (CDFriendAdd.Get.IsPossibleTodayInvite)
                        {
                            RsString.MsgBox(Ref_MessageBox.Friend_Invite_Ask, Res_SendKaKaoMessage, friendSlotDtaa.socialFriendInfo.SocialNickname);
                        }
                        else
                        {
                            RsString.MsgBox(Ref_MessageBox.Friend_Invite_Failed_DailyLimit);
                        }
                        break;

                    case SocialFriendInfo.state.Invite_Disable:

                        // Shows only the first failed reason, checked in this order: unsupported
                        // OS, messages not allowed or invite not possible, daily count used, wait
                        // time not passed. If every check passes, nothing is shown.
                        if (friendSlotDtaa.socialFriendInfo.IsSupportOS == false)
                        {
                            RsString.MsgBox(Ref_MessageBox.Kakao_Invite_Failed_OS);
                        }
                        else if (friendSlotDtaa.socialFriendInfo.IsAllowMsg == false || friendSlotDtaa.socialFriendInfo.IsInvite == false)
                        {
                            RsString.MsgBox(Ref_MessageBox.Friend_Invite_Failed, null, friendSlotDtaa.socialFriendInfo.SocialNickname);
                        }
                        else if (friendSlotDtaa.socialFriendInfo.IsPossibleTodayInviteCount == false)
                        {
                            RsString.MsgBox(Ref_MessageBox.Friend_Invite_Failed_DailyLimit);
                        }
                        else if (friendSlotDtaa.socialFriendInfo.IsCheckInviteTime == false)
                        {
                            RsString.MsgBox(Ref_MessageBox.Friend_Invite_Failed_Waiting, null, RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY);
                        }
                        break;

                    case SocialFriendInfo.state.Follow:

                        RsTask.Get.Request(RsRequest._FollowSocilFriend(friendSlotDtaa.socialFriendInfo.playerId));
                        break;

                    case SocialFriendInfo.state.WakeUp:

                        // When messages are not allowed, a failure box shows with Nickname rather
                        // than SocialNickname. Otherwise the platform wake-up call is made only on
                        // the Valrinor network kind, and other kinds do nothing.
                        if (friendSlotDtaa.socialFriendInfo.IsAllowMsg == false)
                        {
                            RsString.MsgBox(Ref_MessageBox.Friend_Wakeup_Failed, null, friendSlotDtaa.socialFriendInfo.Nickname);
                        }
                        else if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                        {
                            RsPlatformMgr.Get.OnKakaoFriendWakeUp(friendSlotDtaa.socialFriendInfo.playerId, friendSlotDtaa.socialFriendInfo.uuid, friendSlotDtaa.socialFriendInfo.Nickname);
                        }
                        break;
                }
            }
        }
    }

    //--------------------------------------------------------------------------
    private void Res_SendKaKaoMessage(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
    {
        // Result callback of the invite confirmation box opened in OnDrawItemClick; any result
        // other than OK returns at once.
        if (result != Type_MessageBoxResult.OK)
        {
            return;
        }
    }

    //--------------------------------------------------------------------------
    public void UpdateSlotAfterFollow()
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData friendSlotDtaa = OwnerDrawData as FriendSlotData;
            if (friendSlotDtaa != null && friendSlotDtaa.socialFriendInfo != null)
            {
                // Marks the friend as followed in the draw data's info object, then refreshes the
                // widgets from it without a respawn.
                friendSlotDtaa.socialFriendInfo.IsFollow = true;

                UpdateWidgetBySocialState(friendSlotDtaa.socialFriendInfo);
            }
        }
    }

    //--------------------------------------------------------------------------
    public void UpdateSlotAfterMessage(int code)
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData friendSlotDtaa = OwnerDrawData as FriendSlotData;
            if (friendSlotDtaa != null && friendSlotDtaa.socialFriendInfo != null)
            {
                // Stores the code. A code of 0 also clears both time checks, so a sleeping friend
                // under the wake-up promotion then shows only the wake-up icon. The refresh below
                // applies this without a respawn.
                friendSlotDtaa.socialFriendInfo.code = code;
                if (code == 0)
                {
                    friendSlotDtaa.socialFriendInfo.IsCheckInviteTime = false;
                    friendSlotDtaa.socialFriendInfo.IsCheckWakeUpTime = false;
                }

                UpdateWidgetBySocialState(friendSlotDtaa.socialFriendInfo);
            }
        }
    }

    //--------------------------------------------------------------------------
    public void OnButton_ShowProfilePopup()
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData friendSlotDtaa = OwnerDrawData as FriendSlotData;
            // userProfile is checked first. Slots holding only friendInfo, and social entries
            // without a brief profile, open nothing.
            if (friendSlotDtaa != null && friendSlotDtaa.userProfile != null)
            {
                RsTask.Get.Request(RsRequest._GetUserProfile(friendSlotDtaa.userProfile.playerId, friendSlotDtaa.userProfile.nickname));
            }
            else if (friendSlotDtaa != null && friendSlotDtaa.socialFriendInfo != null && friendSlotDtaa.socialFriendInfo.socialBriefProfile != null)
            {
                RsTask.Get.Request(RsRequest._GetUserProfile(friendSlotDtaa.socialFriendInfo.socialBriefProfile.playerId, friendSlotDtaa.socialFriendInfo.socialBriefProfile.nickname));
            }
        }
    }
}
