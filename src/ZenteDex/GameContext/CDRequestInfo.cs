/*
 * Drives a request detail panel for three kinds of request (the player's own, a friend's and an
 * NPC's) through one shared context of bindable flags, strings and gold amounts. Each
 * SetRequestInfoBy method shows one of three widgets, decides which buttons show, and copies a
 * name, script or gold values from the slot data. Each then calls ResetBuff and UpdateEventBuff,
 * so buff flags left from a previously shown request are overwritten. Button choice depends on the
 * request state, on whether the player holds the requested items, and on whether the player is
 * inside a friend's home. SetShareButton sets the share button for the player's own request from
 * its last share time.
 */
namespace ZenteDex.GameContext
{
    using EZData;
    using Network;
    using System;

    public class CDRequestInfo : Context
    {
        /// <summary>
        /// Backing store for Get; null until Get is first read.
        /// </summary>
        private static CDRequestInfo m_instance = null;
        /// <summary>
        /// Widget flags: each SetRequestInfoBy method sets exactly one of the Me, Friend and Npc
        /// widget flags true and the other two false.
        /// </summary>
        private readonly PropertyBool _privateIsShowMeWidgetProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowFriendWidgetProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowFriendProfileWidgetProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowNpcWidgetProperty = new PropertyBool();
        /// <summary>
        /// Button flags. The user path sets only the MeOK and MeCancel pair and hides Accept,
        /// Cancel and Ready. The friend and NPC paths hide MeOK and MeCancel and set the other
        /// three.
        /// </summary>
        private readonly PropertyBool _privateIsShowAcceptButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowMeOKButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowMeCancelButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowCancelButtonProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowReadyButtonProperty = new PropertyBool();
        /// <summary>
        /// Written only by SetShareButton. SetRequestInfoByUser calls it only when the item carries
        /// a UserRequest, and the friend and NPC paths never touch it, so otherwise it keeps its
        /// previous value.
        /// </summary>
        private readonly PropertyBool _privateIsEnableShareButtonProperty = new PropertyBool();
        /// <summary>
        /// Set from the item's NickName on the friend path and from the NPC table name on the NPC
        /// path. The user path leaves it as it was.
        /// </summary>
        private readonly PropertyString _privateRequesterNameProperty = new PropertyString();
        /// <summary>
        /// Written only on the NPC path.
        /// </summary>
        private readonly PropertyString _privateNpcScriptProperty = new PropertyString();
        /// <summary>
        /// RequestRewardGold is filled on the friend path. MyRequestRewardGold and
        /// MyRequestCancelGold are filled on the user path. The NPC path sets none of the three.
        /// </summary>
        private readonly PropertySafeInt _privateRequestRewardGoldProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateMyRequestRewardGoldProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateMyRequestCancelGoldProperty = new PropertySafeInt();
        /// <summary>
        /// NPC buff flags: within this class only ResetBuff writes them, and it always writes
        /// false.
        /// </summary>
        private readonly PropertyBool _privateIsShowNpcBuffGoldProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowNpcBuffExpProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowNpcBuffGFProperty = new PropertyBool();
        /// <summary>
        /// Event buff flags: UpdateEventBuff copies these from CDRequest for NPC requests and sets
        /// them false for the other two kinds.
        /// </summary>
        private readonly PropertyBool _privateIsShowEventRewardGoldBuffProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowEventRewardExpBuffProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowEventRewardNpcGFBuffProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowEventRequestCountBuffProperty = new PropertyBool();

        public CDRequestInfo()
        {
        }

        /// <summary>
        /// Creates the shared instance on first access and returns that same instance afterwards.
        /// </summary>
        public static CDRequestInfo Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDRequestInfo();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Each flag, string and gold value has a property object for binding and a plain accessor
        /// that reads and writes through it. The pairs below all follow this pattern.
        /// </summary>
        public PropertyBool IsShowMeWidgetProperty
        {
            get
            {
                return this._privateIsShowMeWidgetProperty;
            }
        }

        public bool IsShowMeWidget
        {
            get
            {
                return this.IsShowMeWidgetProperty.GetValue();
            }
            set
            {
                this.IsShowMeWidgetProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowFriendWidgetProperty
        {
            get
            {
                return this._privateIsShowFriendWidgetProperty;
            }
        }

        public bool IsShowFriendWidget
        {
            get
            {
                return this.IsShowFriendWidgetProperty.GetValue();
            }
            set
            {
                this.IsShowFriendWidgetProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowFriendProfileWidgetProperty
        {
            get
            {
                return this._privateIsShowFriendProfileWidgetProperty;
            }
        }

        public bool IsShowFriendProfileWidget
        {
            get
            {
                return this.IsShowFriendProfileWidgetProperty.GetValue();
            }
            set
            {
                this.IsShowFriendProfileWidgetProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowNpcWidgetProperty
        {
            get
            {
                return this._privateIsShowNpcWidgetProperty;
            }
        }

        public bool IsShowNpcWidget
        {
            get
            {
                return this.IsShowNpcWidgetProperty.GetValue();
            }
            set
            {
                this.IsShowNpcWidgetProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowAcceptButtonProperty
        {
            get
            {
                return this._privateIsShowAcceptButtonProperty;
            }
        }

        public bool IsShowAcceptButton
        {
            get
            {
                return this.IsShowAcceptButtonProperty.GetValue();
            }
            set
            {
                this.IsShowAcceptButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowMeOKButtonProperty
        {
            get
            {
                return this._privateIsShowMeOKButtonProperty;
            }
        }

        public bool IsShowMeOKButton
        {
            get
            {
                return this.IsShowMeOKButtonProperty.GetValue();
            }
            set
            {
                this.IsShowMeOKButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowMeCancelButtonProperty
        {
            get
            {
                return this._privateIsShowMeCancelButtonProperty;
            }
        }

        public bool IsShowMeCancelButton
        {
            get
            {
                return this.IsShowMeCancelButtonProperty.GetValue();
            }
            set
            {
                this.IsShowMeCancelButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowCancelButtonProperty
        {
            get
            {
                return this._privateIsShowCancelButtonProperty;
            }
        }

        public bool IsShowCancelButton
        {
            get
            {
                return this.IsShowCancelButtonProperty.GetValue();
            }
            set
            {
                this.IsShowCancelButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowReadyButtonProperty
        {
            get
            {
                return this._privateIsShowReadyButtonProperty;
            }
        }

        public bool IsShowReadyButton
        {
            get
            {
                return this.IsShowReadyButtonProperty.GetValue();
            }
            set
            {
                this.IsShowReadyButtonProperty.SetValue(value);
            }
        }

        public PropertyBool IsEnableShareButtonProperty
        {
            get
            {
                return this._privateIsEnableShareButtonProperty;
            }
        }

        public bool IsEnableShareButton
        {
            get
            {
                return this.IsEnableShareButtonProperty.GetValue();
            }
            set
            {
                this.IsEnableShareButtonProperty.SetValue(value);
            }
        }

        public PropertyString RequesterNameProperty
        {
            get
            {
                return this._privateRequesterNameProperty;
            }
        }

        public string RequesterName
        {
            get
            {
                return this.RequesterNameProperty.GetValue();
            }
            set
            {
                this.RequesterNameProperty.SetValue(value);
            }
        }

        public PropertyString NpcScriptProperty
        {
            get
            {
                return this._privateNpcScriptProperty;
            }
        }

        public string NpcScript
        {
            get
            {
                return this.NpcScriptProperty.GetValue();
            }
            set
            {
                this.NpcScriptProperty.SetValue(value);
            }
        }

        public PropertySafeInt RequestRewardGoldProperty
        {
            get
            {
                return this._privateRequestRewardGoldProperty;
            }
        }

        public int RequestRewardGold
        {
            get
            {
                return this.RequestRewardGoldProperty.GetValue();
            }
            set
            {
                this.RequestRewardGoldProperty.SetValue(value);
            }
        }

        public PropertySafeInt MyRequestRewardGoldProperty
        {
            get
            {
                return this._privateMyRequestRewardGoldProperty;
            }
        }

        public int MyRequestRewardGold
        {
            get
            {
                return this.MyRequestRewardGoldProperty.GetValue();
            }
            set
            {
                this.MyRequestRewardGoldProperty.SetValue(value);
            }
        }

        public PropertySafeInt MyRequestCancelGoldProperty
        {
            get
            {
                return this._privateMyRequestCancelGoldProperty;
            }
        }

        public int MyRequestCancelGold
        {
            get
            {
                return this.MyRequestCancelGoldProperty.GetValue();
            }
            set
            {
                this.MyRequestCancelGoldProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowNpcBuffGoldProperty
        {
            get
            {
                return this._privateIsShowNpcBuffGoldProperty;
            }
        }

        public bool IsShowNpcBuffGold
        {
            get
            {
                return this.IsShowNpcBuffGoldProperty.GetValue();
            }
            set
            {
                this.IsShowNpcBuffGoldProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowNpcBuffExpProperty
        {
            get
            {
                return this._privateIsShowNpcBuffExpProperty;
            }
        }

        public bool IsShowNpcBuffExp
        {
            get
            {
                return this.IsShowNpcBuffExpProperty.GetValue();
            }
            set
            {
                this.IsShowNpcBuffExpProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowNpcBuffGFProperty
        {
            get
            {
                return this._privateIsShowNpcBuffGFProperty;
            }
        }

        public bool IsShowNpcBuffGF
        {
            get
            {
                return this.IsShowNpcBuffGFProperty.GetValue();
            }
            set
            {
                this.IsShowNpcBuffGFProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowEventRewardGoldBuffProperty
        {
            get
            {
                return this._privateIsShowEventRewardGoldBuffProperty;
            }
        }

        public bool IsShowEventRewardGoldBuff
        {
            get
            {
                return this.IsShowEventRewardGoldBuffProperty.GetValue();
            }
            set
            {
                this.IsShowEventRewardGoldBuffProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowEventRewardExpBuffProperty
        {
            get
            {
                return this._privateIsShowEventRewardExpBuffProperty;
            }
        }

        public bool IsShowEventRewardExpBuff
        {
            get
            {
                return this.IsShowEventRewardExpBuffProperty.GetValue();
            }
            set
            {
                this.IsShowEventRewardExpBuffProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowEventRewardNpcGFBuffProperty
        {
            get
            {
                return this._privateIsShowEventRewardNpcGFBuffProperty;
            }
        }

        public bool IsShowEventRewardNpcGFBuff
        {
            get
            {
                return this.IsShowEventRewardNpcGFBuffProperty.GetValue();
            }
            set
            {
                this.IsShowEventRewardNpcGFBuffProperty.SetValue(value);
            }
        }

        public PropertyBool IsShowEventRequestCountBuffProperty
        {
            get
            {
                return this._privateIsShowEventRequestCountBuffProperty;
            }
        }

        public bool IsShowEventRequestCountBuff
        {
            get
            {
                return this.IsShowEventRequestCountBuffProperty.GetValue();
            }
            set
            {
                this.IsShowEventRequestCountBuffProperty.SetValue(value);
            }
        }

        public void SetRequestInfoByUser(RsUILayoutRequestUserSlot.RequestUserSlotData UserData)
        {
            // Only the player's own widget shows. Accept, Cancel and Ready serve friend and NPC
            // requests, so they are hidden here.
            this.IsShowMeWidget = true;
            this.IsShowFriendWidget = false;
            this.IsShowNpcWidget = false;
            this.IsShowAcceptButton = false;
            this.IsShowCancelButton = false;
            this.IsShowReadyButton = false;
            // Share state is refreshed only when the item came from a UserRequest, using that
            // request's last share time.
            if (UserData.cdRequestItem.UserRequest != null)
            {
                this.SetShareButton(UserData.cdRequestItem.UserRequest.shareTime);
            }
            if (UserData.cdRequestItem != null)
            {
                // OK and Cancel exclude each other. OK shows once the state is AlreadyDone, which
                // CDRequestItem.GetRequestState maps from the terminate state. Cancel shows in any
                // other state, including Wait and Normal.
                this.IsShowMeOKButton = this.IsShowMeWidget && (UserData.cdRequestItem.RequestState == eOtherRequestState.AlreadyDone);
                this.IsShowMeCancelButton = this.IsShowMeWidget && (UserData.cdRequestItem.RequestState != eOtherRequestState.AlreadyDone);
            }
            // For a UserRequest these come from CDRequestItem as unitPrice × itemCount and as fee.
            // For example, a unit price of 50 for 3 items gives a reward of 150.
            this.MyRequestRewardGold = UserData.cdRequestItem.RewardValue;
            this.MyRequestCancelGold = UserData.cdRequestItem.CommissionValue;
            // ResetBuff clears the NPC buff flags, and passing false clears every event buff flag,
            // because the player's own request shows no buffs.
            this.ResetBuff();
            this.UpdateEventBuff(false);
        }

        /// <summary>
        /// On the Valrinor network, sharing is allowed once per daily period. The period boundary is
        /// DAILY_RESET_TIME in KST. A last share at or after that hour counts toward the next day's
        /// reset. Sharing is enabled again once that reset has passed, or when no share was ever
        /// made (time 0). Other networks always allow sharing.
        /// </summary>
        public void SetShareButton(long shareTime)
        {
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                // Starts disabled, and each check below can only turn it on. With shareTime 0 it
                // is already on, and the reset check that follows cannot turn it off again.
                bool isShareEnabled = false;
                if (shareTime == 0L)
                {
                    isShareEnabled = true;
                }
                // Worked example, say DAILY_RESET_TIME is 5. A last share at 10:00 KST on day D
                // has hour 10 ≥ 5, so the boundary becomes D+1 at 05:00. A share at 03:00 on day D
                // keeps day D, so sharing reopens at 05:00 the same day.
                DateTime time = RsUtil.UnixTimeStampToKstTime(shareTime);
                if (time.Hour >= RsServerConstants.Get.DAILY_RESET_TIME)
                {
                    // The day is added before the date is rebuilt, so month and year rollover is
                    // handled by DateTime arithmetic. For example, a share on the last day of a
                    // month moves to the 1st of the next month.
                    time = time + new TimeSpan(1, 0, 0, 0);
                }
                // Rebuilds the date at DAILY_RESET_TIME:00:00, dropping the share's minutes and
                // seconds so only the day and the reset hour matter.
                time = new DateTime(time.Year, time.Month, time.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
                // Strict comparison: at the exact reset instant sharing stays disabled, and it
                // opens from the next tick onward.
                if (time < RsTimeSystem.KstNow)
                {
                    isShareEnabled = true;
                }
                this.IsEnableShareButton = isShareEnabled;
            }
            else
            {
                // Networks other than Valrinor have no daily limit here.
                this.IsEnableShareButton = true;
            }
        }

        /// <summary>
        /// Detail panel for a friend's request. canActOnRequest is true outside a friend's home, or when
        /// the request window was opened inside one.
        /// </summary>
        public void SetRequestInfoByFriend(RsUILayoutRequestFriendSlot.RequestFriendSlotData FriendData)
        {
            bool canActOnRequest = !ObjectManager.instance.isFriendHome || RsUIMode.WindowRequestMain.IsOpenRequestInFriendHome;
            // Only the friend widget shows, and the player's own OK and Cancel pair is hidden.
            this.IsShowMeWidget = false;
            this.IsShowFriendWidget = true;
            this.IsShowNpcWidget = false;
            this.IsShowMeOKButton = false;
            this.IsShowMeCancelButton = false;
            // Cancel is hidden for requests posted in the Square, and also when canActOnRequest is false.
            this.IsShowCancelButton = ((FriendData.cdRequestItem.RequestPlaceType == eRequestPlaceType.Square) || !canActOnRequest) ? false : true;
            // The profile widget simply follows canActOnRequest.
            this.IsShowFriendProfileWidget = !canActOnRequest ? false : true;
            // Accept shows when the player holds the item and count. Otherwise Ready shows, but
            // only when canActOnRequest is true.
            this.IsShowAcceptButton = RsGlobalUserMgr.Get.MyData.IsEnoughItem(FriendData.cdRequestItem.ItemId, FriendData.cdRequestItem.ItemCount, true);
            // Ready is the fallback when Accept is hidden, so the two never show together. When
            // Accept is hidden and canActOnRequest is false, neither shows.
            this.IsShowReadyButton = !this.IsShowAcceptButton && canActOnRequest;
            // CDRequestItem.NickName prefers the Valrinor friend profile, then the attached
            // RsFriendInfo, and otherwise gives an empty string.
            this.RequesterName = FriendData.cdRequestItem.NickName;
            // For a UserRequest-backed item this is unitPrice × itemCount, for example 50 × 3 =
            // 150.
            this.RequestRewardGold = FriendData.cdRequestItem.RewardValue;
            // Friend requests show no buffs, so every buff flag ends up false.
            this.ResetBuff();
            this.UpdateEventBuff(false);
        }

        /// <summary>
        /// Fills the panel for an NPC request. It uses the same canActOnRequest rule and the same
        /// Accept and Ready split as the friend path, but Cancel is not restricted here.
        /// </summary>
        public void SetRequestInfoByNpc(RsUILayoutRequestNpcSlot.RequestNpcSlotData NpcData)
        {
            bool canActOnRequest = !ObjectManager.instance.isFriendHome || RsUIMode.WindowRequestMain.IsOpenRequestInFriendHome;
            this.IsShowMeWidget = false;
            this.IsShowFriendWidget = false;
            this.IsShowNpcWidget = true;
            this.IsShowMeOKButton = false;
            this.IsShowMeCancelButton = false;
            // Cancel shows for every NPC request. The friend path hides it for Square requests or
            // when canActOnRequest is false.
            this.IsShowCancelButton = true;
            this.IsShowAcceptButton = RsGlobalUserMgr.Get.MyData.IsEnoughItem(NpcData.cdRequestItem.ItemId, NpcData.cdRequestItem.ItemCount, true);
            this.IsShowReadyButton = !this.IsShowAcceptButton && canActOnRequest;
            this.ResetBuff();
            // Passing true mirrors CDRequest's event buff flags, since only NPC requests display
            // them.
            this.UpdateEventBuff(true);
            // The script text comes from the slot's request table row and is passed with five
            // empty strings as its format arguments.
            this.NpcScript = RsString.GetWithFormat(this, NpcData.RequestData.NpcScript, new object[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty });
            // Looks up the NPC row by NpcId. When no row is found, RequesterName keeps whatever
            // the previous call left in it.
            ZenteDex.GameData.DBC_NpcData data = ZenteDex.GameData.DBC_NpcData.GetData(NpcData.RequestData.NpcId, true);
            if (data != null)
            {
                this.RequesterName = data.NpcName;
            }
        }

        /// <summary>
        /// Called by all three setters before UpdateEventBuff. No code in this class sets these NPC
        /// buff flags true.
        /// </summary>
        private void ResetBuff()
        {
            this.IsShowNpcBuffGold = false;
            this.IsShowNpcBuffExp = false;
            this.IsShowNpcBuffGF = false;
        }

        /// <summary>
        /// Copies each CDRequest flag as it is at call time. Later changes on CDRequest reach this
        /// panel only when a SetRequestInfoBy method runs again.
        /// </summary>
        private void UpdateEventBuff(bool isNpc)
        {
            this.IsShowEventRewardGoldBuff = isNpc ? CDRequest.Get.IsEventRewardGoldBuff : false;
            this.IsShowEventRewardExpBuff = isNpc ? CDRequest.Get.IsEventRewardExpBuff : false;
            this.IsShowEventRewardNpcGFBuff = isNpc ? CDRequest.Get.IsEventRewardNpcGFBuff : false;
            this.IsShowEventRequestCountBuff = isNpc ? CDRequest.Get.IsEventRequestCountBuff : false;
        }
    }
}
