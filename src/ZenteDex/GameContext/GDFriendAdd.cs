/*
 * Supports the Kakao friend-invite window. CDFriendAdd is a lazily created shared context that
 * keeps paging offsets, daily invite counts and the promotion reward table. SetPromotionRewardInfo
 * sorts the table and stores the invite count; SetInviteRewardInfo then picks the next reward and
 * pushes its name, image and icon into bound properties. SocialFriendInfo wraps one social friend:
 * response codes recorded in its code field switch off individual checks, and SocialFriendState
 * combines them into one state that SortSocialFriendInfo uses to order the list.
 */
using ZenteDex.Network;
using ZenteDex.GameData;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

using System.Text.RegularExpressions;
using EZData;

namespace ZenteDex.GameContext
{    
    #region [CD 추가 컨텍스트]    
    /// <summary>
    /// 카카오톡 초대 prefab context
    /// </summary>
    public class CDFriendAdd : EZData.Context
    {
        // property 선언
        private readonly PropertySafeInt _privateCurrentInviteCountProperty = new PropertySafeInt();
        /// <summary>
        /// Tracks whether the invite count is still below the event maximum; it is recomputed every
        /// time CurrentInviteCount is set.
        /// </summary>
        private readonly PropertyBool _privateIsShowPromotionUIProperty = new PropertyBool();
        private readonly PropertySafeInt _privateMaxInviteCountProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateNextInviteCountProperty = new PropertySafeInt();
        private readonly PropertyString _privateRewardNameProperty = new PropertyString();
        private readonly PropertyString _privateNextRewardImageUrlProperty = new PropertyString();
        private readonly PropertyBool _privateIsShowUrlLoaderProperty = new PropertyBool();

        // 클래스 객체 
        private static CDFriendAdd m_instance = null;

        public int PlayUser_OffSet;     // PlayUser에서만 필요로한 페이지 번호.
        public int InviteUser_OffSet;   // 현재 유저가 초대한 유저에 대한 페이지 번호.
        public int TotalPlayUser;       // (카카오톡 내  친구 목록 갯수) 나와 같은 게임을 플레이하는 사용자 갯수를 가지고 있는다.
        public int TotalInviteUser;
        /// <summary>
        /// Cleared by ResetOffSet and otherwise set through IsDoneRequestPlayUser.
        /// </summary>
        private bool m_IsDoneRequestPlayUser;
        /// <summary>
        /// Compared with KAKAO_INVITE_DAY_MAX by IsPossibleTodayInvite; nothing in this class
        /// increments it.
        /// </summary>
        public int TodayInviteCount;
        /// <summary>
        /// Kept sorted ascending by numeric rewardCondition by SetPromotionRewardInfo, and
        /// GetNextInviteData relies on that order.
        /// </summary>
        public List<PromotionReward> InviteFriendRewardMaster;
        public long InvitingCount;  // API에서 조회한 값(DB에 저장하지 않음)
        /// <summary>
        /// Created on first use by SetInviteRewardInfo and reused on later calls.
        /// </summary>
        public CDCommonItemInfo NextItemInfo;


        // 클래스 생성자
        public CDFriendAdd()
        {
        }

        // 클래스 객체 접근자
        public static CDFriendAdd Get
        {
            get
            {
                // Instances made with the public constructor do not share this one's state.
                if (m_instance == null)
                {
                    m_instance = new CDFriendAdd();
                }
                return m_instance;
            }
        }

        // property 접근자	
        public PropertySafeInt CurrentInviteCountProperty
        {
            get { return _privateCurrentInviteCountProperty; }
        }
        // field
        public int CurrentInviteCount
        {
            get { return this.CurrentInviteCountProperty.GetValue(); }
            set
            {
                this.CurrentInviteCountProperty.SetValue(value);
                // Example: if KAKAO_INVITE_EVENT_MAX were 30, a count of 29 shows the promotion UI
                // and 30 hides it, which also clears the invite reward in the window.
                this.IsShowPromotionUI = this.CurrentInviteCountProperty.GetValue() < RsServerConstants.Get.KAKAO_INVITE_EVENT_MAX;
            }
        }

        public PropertyBool IsShowPromotionUIProperty
        {
            get { return _privateIsShowPromotionUIProperty; }
        }
        // field
        public bool IsShowPromotionUI
        {
            get { return this.IsShowPromotionUIProperty.GetValue(); }
            set
            {
                this.IsShowPromotionUIProperty.SetValue(value);
                // Every assignment of false clears the window's invite reward, even when the value
                // was already false.
                if (this.IsShowPromotionUIProperty.GetValue() == false)
                    RsUIMode.WindowFriendAdd.ClearInviteReward();
            }
        }

        public PropertySafeInt MaxInviteCountProperty
        {
            get { return _privateMaxInviteCountProperty; }
        }
        // field
        public int MaxInviteCount
        {
            get { return this.MaxInviteCountProperty.GetValue(); }
            set { this.MaxInviteCountProperty.SetValue(value); }
        }

        public PropertySafeInt NextInviteCountProperty
        {
            get { return _privateNextInviteCountProperty; }
        }
        // field
        public int NextInviteCount
        {
            get { return this.NextInviteCountProperty.GetValue(); }
            set { this.NextInviteCountProperty.SetValue(value); }
        }
        public PropertyString RewardNameProperty
        {
            get { return _privateRewardNameProperty; }
        }
        // field
        public string RewardName
        {
            get { return this.RewardNameProperty.GetValue(); }
            set { this.RewardNameProperty.SetValue(value); }
        }

        public PropertyString NextRewardImageUrlProperty
        {
            get { return _privateNextRewardImageUrlProperty; }
        }
        // field
        public string NextRewardImageUrl
        {
            get { return this.NextRewardImageUrlProperty.GetValue(); }
            set { this.NextRewardImageUrlProperty.SetValue(value); }
        }

        public PropertyBool IsShowUrlLoaderProperty
        {
            get { return _privateIsShowUrlLoaderProperty; }
        }
        // field
        public bool IsShowUrlLoader
        {
            get { return this.IsShowUrlLoaderProperty.GetValue(); }
            set { this.IsShowUrlLoaderProperty.SetValue(value); }
        }

        public bool IsPossibleTodayInvite
        {
            // Example: with a daily maximum of 20, 19 invites today still allow one more, and 20
            // do not.
            get { return (this.TodayInviteCount < RsServerConstants.Get.KAKAO_INVITE_DAY_MAX) ? true : false; }
        }

        #region [초기화 함수]

        #region [유저 리스트 초기화 함수]
        /// <summary>
        /// OffSet 초기화 함수
        /// </summary>
        public void ResetOffSet()
        {
            // Only paging state and the done flag are reset; TodayInviteCount and reward data are
            // left as they are.
            this.PlayUser_OffSet = 0;
            this.InviteUser_OffSet = 0;
            this.TotalPlayUser = 0;
            this.TotalInviteUser = 0;
            this.m_IsDoneRequestPlayUser = false;
        }
        #endregion //유저 리스트 초기화 함수

        #endregion //초기화 함수

        #region [리스트, 보상 정보]
        public bool IsDoneRequestPlayUser
        {
            get { return m_IsDoneRequestPlayUser; }
            set { m_IsDoneRequestPlayUser = value; }
        }

        /// <summary>
        /// 프로모션에서 사용되는 정보들을 세팅해준다.
        /// </summary>
        /// <param name="inviteFriendRewardMaster">현재 사용되는 프로모션 정보</param>
        /// <param name="invitingCount">현재 내가 초대한 유저 수</param>
        public void SetPromotionRewardInfo(List<PromotionReward> inviteFriendRewardMaster, long invitingCount)
        {
            if (inviteFriendRewardMaster == null)
                return;

            // Sorts the caller's list in place by the numeric value of rewardCondition.
            // Unparseable conditions count as 0, so "10", "5", "x" orders as "x", "5", "10".
            // Entries with equal numbers may swap, since List.Sort is not stable.
            inviteFriendRewardMaster.Sort(delegate(PromotionReward a, PromotionReward b)
            {
                int aNumber = 0;
                int.TryParse(a.rewardCondition, out aNumber);

                int bNumber = 0;
                int.TryParse(b.rewardCondition, out bNumber);

                return aNumber.CompareTo(bNumber);
            });
            this.InviteFriendRewardMaster = inviteFriendRewardMaster;
            // Set after the table is stored; the setter recomputes IsShowPromotionUI from this
            // count.
            this.CurrentInviteCount = (int)invitingCount;
        }

        /// <summary>
        /// 프로모션 정보에서 현재의 초대 정보로 다음 보상 정보를 가져온다.
        /// </summary>
        /// <param name="CurrentCount"></param>
        /// <returns></returns>
        public PromotionReward GetNextInviteData(int CurrentCount)
        {
            if (InviteFriendRewardMaster == null || InviteFriendRewardMaster.Count == 0)
                return null;

            // Returns the first entry whose threshold is above the current count, which on the
            // sorted table is the nearest next reward. Example: thresholds 5, 10, 20 and a count
            // of 7 give the 10 entry, while a count of 20 finds nothing and falls through to the
            // last entry. Null entries and unparseable thresholds are skipped.
            for (int i = 0; i < InviteFriendRewardMaster.Count; ++i)
            {
                PromotionReward data = InviteFriendRewardMaster[i];
                if (data == null)
                    continue;
                int rewardCondition = 0;

                if (int.TryParse(data.rewardCondition, out rewardCondition))
                {
                    if (CurrentCount < rewardCondition)
                    {
                        return data;
                    }
                }
            }
            // 다음 수치가 없으면 보상 최고치로 간주.
            return InviteFriendRewardMaster[InviteFriendRewardMaster.Count - 1];
        }

        /// <summary>
        /// 해당 Context 정보에서 초대 정보와 보상 정보를 가져온다.
        /// </summary>
        /// <param name="m_NextRewardDataInfo">보상 아이템 UI 객체</param>
        public void SetInviteRewardInfo(RsUICommonItemInfo m_NextRewardDataInfo)
        {
            // The maximum is set before the lookup, so it is updated even when no reward data
            // exists and the method returns early.
            this.MaxInviteCount = RsServerConstants.Get.KAKAO_INVITE_EVENT_MAX;

            PromotionReward rewardData = GetNextInviteData(this.CurrentInviteCount);
            if (rewardData == null)
                return;

            int rewardCondition = 0;

            // A non-numeric condition leaves rewardCondition at 0, which then becomes
            // NextInviteCount.
            int.TryParse(rewardData.rewardCondition, out rewardCondition);

            this.NextInviteCount = (rewardData != null) ? rewardCondition : this.MaxInviteCount;
            if (rewardData != null)
            {
                DBC_ItemData itemData = null;

                string name = string.Empty;

                if (NextItemInfo == null)
                    NextItemInfo = new CDCommonItemInfo();

                // An item id of 0, or an id with no item data, leaves the name empty, so the
                // reward type with id 5 supplies the name and icon instead.
                if (rewardData.rewardItemId != 0)
                {
                    itemData = DBC_ItemData.GetData(rewardData.rewardItemId);
                    if (itemData != null)
                    {
                        name = itemData.Name;
                        // On this path the icon comes from the item data; the fallback below sets
                        // it from the reward type's large icon and atlas.
                        NextItemInfo.SetItemDataInfo(m_NextRewardDataInfo, itemData);
                    }
                }

                if (string.IsNullOrEmpty(name))
                {
                    DBC_RewardType type = DBC_RewardType.GetData(5);
                    if (type != null)
                    {
                        name = type.Name;
                        NextItemInfo.SetItemIcon(m_NextRewardDataInfo, type.LargeIcon, type.AtlasType);
                    }
                }

                // When imageUrl is empty, the loader is hidden and NextRewardImageUrl keeps its
                // previous value.
                this.IsShowUrlLoader = !string.IsNullOrEmpty(rewardData.imageUrl);

                if (!string.IsNullOrEmpty(rewardData.imageUrl))
                {
                    this.NextRewardImageUrl = rewardData.imageUrl;
                }

                if (rewardData.rewardAmount > 1)
                {
                    // Example: name "Seed" with rewardAmount 3 gives "Seed x3"; an amount of 1 or
                    // less shows the bare name.
                    this.RewardName = string.Format("{0} x{1}", name, rewardData.rewardAmount);
                }
                else
                {
                    this.RewardName = name;
                }

                // The UI object is bound to NextItemInfo only after its icon and data were set
                // above.
                m_NextRewardDataInfo.SetContext(this.NextItemInfo);
            }
        }

        /// <summary>
        /// These three patterns are built on the first GetSortNumber call and reused afterward.
        /// </summary>
        System.Text.RegularExpressions.Regex korRx;
        System.Text.RegularExpressions.Regex engRx;
        System.Text.RegularExpressions.Regex numRx;
        
        /// <summary>
        /// 카카오톡 친구 리스트를 정렬
        /// </summary>
        /// <param name="friendList"></param>
        /// <returns></returns>
        public List<SocialFriendInfo> SortSocialFriendInfo(List<SocialFriendInfo> friendList)
        {
            if (friendList == null)
                return null;

            // Orders by SocialFriendState descending, so WakeUp (4) comes first, then Follow,
            // Invite, Invite_Disable and Follow_Disable (0). The state is recomputed from the
            // friend's properties on each comparison. The list is sorted in place, and the same
            // object is returned.
            friendList.Sort(delegate(SocialFriendInfo left, SocialFriendInfo right)
            {
                int leftState = (int)left.SocialFriendState;
                int rightState = (int)right.SocialFriendState;

                if (leftState < rightState)
                {
                    return 1;
                }
                else if (leftState > rightState)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });
            return friendList;
        }

        /// <summary>
        /// 숫자, 영어, 한글 순으로 정렬 위한 숫자 반환.
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private int GetSortNumber(string word)
        {
            if (korRx == null)
                korRx = new System.Text.RegularExpressions.Regex("^[가-힣]*$");
            if (engRx == null)
                engRx = new System.Text.RegularExpressions.Regex("^[a-zA-Z]*$");
            if (numRx == null)
                numRx = new System.Text.RegularExpressions.Regex("^[0-9]*$");

            // The explicit empty check is needed because each pattern uses *, which would also
            // match an empty string; empty input returns 0.
            if (word != string.Empty) 
            {
                // Korean is checked first: a word made only of Hangul syllables gives 3, only
                // ASCII letters gives 2, only digits gives 1, and any mix such as "a1" falls to 0.
                if (korRx.IsMatch(word))
                {
                    return 3;
                }
                else if (engRx.IsMatch(word))
                {
                    return 2;
                }
                else if (numRx.IsMatch(word))
                {
                    return 1;
                }
            }
            return 0;
        }
        #endregion //리스트, 보상 정보
    }
    #endregion //CD 추가 컨텍스트

    #region [소셜 친구 정보]
    /// <summary>
    /// 카카오톡 친구 정보
    /// </summary>
    public class SocialFriendInfo
    {
        /// <summary>
        /// The numeric values set the sort order in SortSocialFriendInfo, with higher values first.
        /// </summary>
        public enum state
        {
            Follow_Disable = 0,
            Invite_Disable = 1,
            Invite = 2,
            Follow = 3,
            WakeUp = 4,
        }

        public long id;
        private bool isAllowMsg;
        private bool isAppRegistered;
        public string playerId;
        private string profileNickname;
        private string profileThumbnailImage;
        public long serviceUserId;
        public string talkOs;
        public string uuid;
        /// <summary>
        /// Starts at 0; codes -530, -531, -532 and -504 each turn off one of the checks below.
        /// </summary>
        public int code;            // 초대 응답 코드
        /// <summary>
        /// Starts true in the constructor; false forces Invite_Disable for unregistered friends.
        /// </summary>
        public bool IsInvite;
        public UserBriefProfile socialBriefProfile;
        private bool m_Isfollow;
        private bool m_IsCheckInviteTime;
        private bool m_IsCheckWakeUpTime;

        /// <summary>
        /// IsCheckInviteTime and IsCheckWakeUpTime are computed once here from the uuid and change
        /// later only if set explicitly; talkOs defaults to "android".
        /// </summary>
        public SocialFriendInfo(long id, string uuid, bool isAllowMsg, bool isAppRegistered, string profileNickname, bool IsCheckInviteTime = true, string profileThumbnailImage = "", string playerId = "", UserBriefProfile socialBriefProfile = null, string talkOs = "android", bool IsFollow = false)
        {
            this.socialBriefProfile = socialBriefProfile;
            this.id = id;
            this.isAllowMsg = isAllowMsg;
            this.isAppRegistered = isAppRegistered;
            this.playerId = playerId;
            this.profileNickname = profileNickname;
            this.profileThumbnailImage = profileThumbnailImage;
            this.talkOs = talkOs;
            this.uuid = uuid;
            this.code = 0;
            this.IsFollow = IsFollow;
            this.IsInvite = true;
            this.IsCheckInviteTime = RsUtil.IsPossibleInviteFriend(uuid);
            this.IsCheckWakeUpTime = RsUtil.IsPossibleWakeUpFriend(uuid);
        }

        public bool IsFollow
        {
            get { return m_Isfollow; }
            set { m_Isfollow = value; }
        }

        public bool IsCheckInviteTime
        {
            get
            {
                // Code -531 overrides the stored flag while it is set; the stored value itself is
                // kept.
                if (code == -531)
                    return false;
                return m_IsCheckInviteTime;
            }
            set { m_IsCheckInviteTime = value; }
        }

        public bool IsCheckWakeUpTime
        {
            get
            {
                // Code -531 blocks the wake-up check the same way it blocks the invite check.
                if (code == -531)
                    return false;
                return m_IsCheckWakeUpTime;
            }
            set { m_IsCheckWakeUpTime = value; }
        }

        public bool IsPossibleTodayInviteCount
        {
            get { return (code == -532) ? false : true; }
        }

        public bool IsSupportOS
        {
            get { return (code == -504) ? false : true; }
        }

        public string SocialNickname
        {
            get
            {
                // Example: profile nickname "Alpha" with game nickname "Beta" gives "Alpha(Beta)".
                if (socialBriefProfile != null)
                    return string.Format("{0}({1})", profileNickname, socialBriefProfile.nickname);
                return profileNickname;
            }
        }

        public string Nickname
        {
            get
            {
                if (socialBriefProfile != null)
                    return socialBriefProfile.nickname;
                return string.Empty;
            }
        }

        public string SocialProfileUrl
        {
            get
            {
                // The game profile URL takes precedence over the social thumbnail.
                if (socialBriefProfile != null)
                    return socialBriefProfile.profileUrl;
                return profileThumbnailImage;
            }
        }

        public bool IsAppRegistered
        {
            // Requires both the registration flag and a game brief profile, so a registered friend
            // without the profile counts as unregistered.
            get { return (isAppRegistered && socialBriefProfile != null) ? true : false; }
        }

        public bool IsAllowMsg
        {
            get
            {
                if (code == -530)
                    return false;
                return isAllowMsg;
            }
        }

        public string FirstWord
        {
            get { return !string.IsNullOrEmpty(SocialNickname) ? SocialNickname[0].ToString() : string.Empty; }
        }

        public bool IsPossibleWakeUp
        {
            // All three must hold: the wake-up promotion switch is on, the wake-up time check is
            // not blocked by code -531, and IsSleep is true.
            get { return RsServerConstants.Get.WAKEUP_PROMOTION && IsCheckWakeUpTime && IsSleep; }
        }

        /// <summary>
        /// 마지막 로그인 이후 휴면 기간이 지났는지 여부.
        /// </summary>
        public bool IsSleep
        {
            get
            {
                if (socialBriefProfile != null)
                {
                    // Example: with USER_SLEEPING_TIME_DAY of 30, a last login 31 days before
                    // server UTC now counts as sleeping and 29 days does not; with no brief
                    // profile the friend is not sleeping.
                    return RsUtil.UnixTimeStampToDateTime(socialBriefProfile.lastLoginTime).AddDays(RsServerConstants.Get.USER_SLEEPING_TIME_DAY) < RsNetwork.CalculateServerUtcNow;
                }
                return false;
            }
        }

        public state SocialFriendState
        {
            get
            {
                // Every registered friend is resolved by these first three checks: wake-up beats
                // follow, and an already-followed friend becomes Follow_Disable.
                if (IsAppRegistered && IsPossibleWakeUp)
                    return state.WakeUp;
                if (IsAppRegistered && !IsFollow)
                    return state.Follow;
                if (IsAppRegistered && IsFollow)
                    return state.Follow_Disable;
                if (!IsAppRegistered)
                {
                    // For unregistered friends, any single blocker gives Invite_Disable; for
                    // example, a friend who allows messages but carries code -532 cannot be
                    // invited.
                    if (!IsAllowMsg || !IsCheckInviteTime || !IsPossibleTodayInviteCount || !IsSupportOS || !IsInvite)
                        return state.Invite_Disable;
                }
                if (!IsAppRegistered && IsAllowMsg)
                    return state.Invite;
                return state.Invite_Disable;
            }
        }
    }
    #endregion //소셜 친구 정보
}
