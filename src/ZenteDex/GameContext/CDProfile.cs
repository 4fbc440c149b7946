/*
 * Keeps one player's profile, currency and decoration-point values as property objects, and uses
 * setters to keep derived values in step: Cash from free plus paid cash, IsHeartMax from Heart,
 * the penalty rate from DecoPenalty, and the display, absolute and percent deco values from the
 * raw points. The SetByDB overloads and SetDecoPoint load server payloads through those setters,
 * so every derived value and the weakly held HUD update as a side effect. PaymentPrice, SellPrice
 * and the Add methods change balances through the same setters. WrongPositionPenaltyPoint should
 * be set before DecoPoint and PlusDecoPoint, because those setters subtract it when they run.
 */
using EZData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenteDex.GameData;
using ZenteDex.Network;

using System;
using System.Collections.Generic;

using UnityEngine;

namespace ZenteDex.GameContext
{
    //============================================
    public class CDProfile : Context
    {
        //-------------------------------------------------
        #region Contents

        //-------------------------------------------------------
        // PropertyReadOnly

        private readonly PropertyString _privateUserIDProperty = new PropertyString();
        private readonly PropertyString _privateNickNameProperty = new PropertyString();
        private readonly PropertyString _privateTodayMessageProperty = new PropertyString();

        /// <summary>
        /// Currency balances: gold and total cash use 64-bit wrappers, while free cash, paid cash
        /// and hearts use 32-bit wrappers.
        /// </summary>
        private readonly PropertySafeInt64 _privateGoldProperty = new PropertySafeInt64();
        private readonly PropertySafeInt _privateHeartProperty = new PropertySafeInt();
        private readonly PropertyBool _privateIsHeartMaxProperty = new PropertyBool();
        private readonly PropertySafeInt _privateCash_FreeProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateCash_PayProperty = new PropertySafeInt();
        private readonly PropertySafeInt64 _privateCashProperty = new PropertySafeInt64();
        private readonly PropertySafeInt64 _privateMPointProperty = new PropertySafeInt64();

        /// <summary>
        /// Deco bonus and penalty inputs, and the display values derived from them; the raw deco
        /// points below feed the display pair.
        /// </summary>
        private readonly PropertySafeInt _privateDecoBonusRateProperty = new PropertySafeInt();
        private readonly PropertySafeFloat _privateDecoPenaltyProperty = new PropertySafeFloat();
        private readonly PropertySafeFloat _privateDecoPenaltyRateProperty = new PropertySafeFloat();
        /// <summary>
        /// DecoPenaltyRateMax starts at 100, the same value the DecoPenalty setter writes to
        /// DecoPenaltyRate when the server limit is not positive.
        /// </summary>
        private readonly PropertySafeFloat _privateDecoPenaltyRateMaxProperty = new PropertySafeFloat(100f);
        private readonly PropertySafeInt _privateDisplayDecoPointProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateDisplayMaxDecoPointProperty = new PropertySafeInt();

        /// <summary>
        /// WrongPositionPenaltyPoint is a plain PropertyInt rather than a Safe wrapper; DecoPoint
        /// and PlusDecoPoint subtract it from their values.
        /// </summary>
        private readonly PropertyInt _privateWrongPositionPenaltyPointProperty = new PropertyInt();
        private readonly PropertySafeInt _privateDecoPointProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privatePlusDecoPointProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateMinusDecoPointProperty = new PropertySafeInt();
        /// <summary>
        /// The absolute pair is clamped to non-negative values (max at least 1) and feeds
        /// DecoPointPercent; the display pair keeps the unclamped, possibly negative difference.
        /// </summary>
        private readonly PropertyInt _privateAbsCurDecoPointProperty = new PropertyInt();
        private readonly PropertyInt _privateAbsMaxDecoPointProperty = new PropertyInt();
        private readonly PropertyInt _privateDecoPointPercentProperty = new PropertyInt();

        private readonly PropertySafeInt _privateMainProfileUrlIdxProperty = new PropertySafeInt();
        private readonly PropertyString _privateMainProfileUrlProperty = new PropertyString();
        private readonly PropertyString _privateProfileUrlProperty = new PropertyString();
        private readonly PropertyString _privateProfile2UrlProperty = new PropertyString();
        private readonly PropertyString _privateProfile3UrlProperty = new PropertyString();
        private readonly PropertyString _privateProfile4UrlProperty = new PropertyString();
        private readonly PropertyString _privateProfile5UrlProperty = new PropertyString();

        private readonly PropertyString _privateTitleProperty = new PropertyString();
        private readonly PropertyString _privateAgeProperty = new PropertyString();
        private readonly PropertySafeInt _privateGenderProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateFollowersProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateFollowingProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateTodayVisitedProperty = new PropertySafeInt();
        private readonly PropertyBool _privateShowBirthdayProperty = new PropertyBool();
        private readonly PropertySafeInt _privateTodayFoodCountProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privateTodayHeartCountProperty = new PropertySafeInt();
        private readonly PropertySafeInt _privatePresentAllowTypeProperty = new PropertySafeInt();

        /// <summary>
        /// TitleID and StarTreeID are bare SafeInt fields with no public Property object, unlike
        /// the other values here.
        /// </summary>
        SafeInt m_TitleID = new SafeInt();
        SafeInt m_StarTreeID = new SafeInt();

        public PropertyString UserIDProperty { get { return _privateUserIDProperty; } }
        public string UserID { get { return UserIDProperty.GetValue(); } set { UserIDProperty.SetValue(value); } }

        public PropertyString NickNameProperty { get { return _privateNickNameProperty; } }
        public string NickName { get { return NickNameProperty.GetValue(); } set { NickNameProperty.SetValue(value); } }

        public PropertyString TodayMessageProperty { get { return _privateTodayMessageProperty; } }
        public string TodayMessage { get { return TodayMessageProperty.GetValue(); } set { TodayMessageProperty.SetValue(value); } }

        public PropertySafeInt64 GoldProperty { get { return _privateGoldProperty; } }
        /// <summary>
        /// Each write also goes to the HUD's Gold value when a HUD is still alive, so the HUD
        /// follows every change, including those made by AddGold and PaymentPrice.
        /// </summary>
        public long Gold
        {
            get { return GoldProperty.GetValue(); }
            set
            {
                GoldProperty.SetValue(value);
                if (HudDisplay != null)
                {
                    HudDisplay.Gold.SetValue(value);
                }
            }
        }
        public PropertySafeInt HeartProperty { get { return _privateHeartProperty; } }
        public int Heart
        {
            get { return HeartProperty.GetValue(); }
            set
            {
                HeartProperty.SetValue(value);
                // The flag is recomputed on every Heart write, so it is true exactly when the last
                // value set is at or above USER_HEART_MAX.
                IsHeartMax = ((value >= RsServerConstants.Get.USER_HEART_MAX) ? true : false);
                if (HudDisplay != null)
                {
                    HudDisplay.Heart.SetValue(value);
                }
            }
        }

        public PropertyBool IsHeartMaxProperty { get { return _privateIsHeartMaxProperty; } }
        public bool IsHeartMax
        {
            get { return IsHeartMaxProperty.GetValue(); }
            set
            {
                IsHeartMaxProperty.SetValue(value);
            }
        }

        public PropertySafeInt Cash_FreeProperty { get { return _privateCash_FreeProperty; } }
        public int Cash_Free
        {
            get { return Cash_FreeProperty.GetValue(); }
            set
            {
                Cash_FreeProperty.SetValue(value);
                // Cash is always rebuilt from both parts, widening to long before adding, so a
                // change to either part refreshes the total and, through the Cash setter, the HUD.
                Cash = Cash_Free + (long)Cash_Pay;
            }
        }

        public PropertySafeInt Cash_PayProperty { get { return _privateCash_PayProperty; } }
        public int Cash_Pay
        {
            get { return Cash_PayProperty.GetValue(); }
            set
            {
                Cash_PayProperty.SetValue(value);
                // The free/paid sum is rebuilt after every write, so during PaymentPrice the total
                // can briefly show an intermediate value between two writes.
                Cash = Cash_Free + (long)Cash_Pay;
            }
        }

        public PropertySafeInt64 CashProperty { get { return _privateCashProperty; } }
        /// <summary>
        /// Cash is normally written only by the Cash_Free and Cash_Pay setters; setting it directly
        /// is overwritten by the next write to either part.
        /// </summary>
        public long Cash
        {
            get { return CashProperty.GetValue(); }
            set
            {
                CashProperty.SetValue(value);
                if (HudDisplay != null)
                {
                    HudDisplay.Cash.SetValue(value);
                }
            }
        }
        public PropertySafeInt64 MPointProperty { get { return _privateMPointProperty; } }
        public long MPoint { get { return MPointProperty.GetValue(); } set { MPointProperty.SetValue(value); } }


        public PropertySafeInt DecoBonusRateProperty { get { return _privateDecoBonusRateProperty; } }
        public int DecoBonusRate
        {
            get { return DecoBonusRateProperty.GetValue(); }
            set { DecoBonusRateProperty.SetValue(value); }
        }

        public PropertySafeFloat DecoPenaltyProperty { get { return _privateDecoPenaltyProperty; } }
        public float DecoPenalty
        {
            get { return DecoPenaltyProperty.GetValue(); }
            set
            {
                DecoPenaltyProperty.SetValue(value);

                // DecoPenaltyRate is the penalty as a percent of the server limit, for example
                // limit 50 and penalty 20 give 100 * 20 / 50 = 40. A zero or negative limit skips
                // the division and reports 100.
                float limit = RsServerConstants.Get.DECO_PENALTY_LIMIT;
                if (limit > 0)
                {
                    DecoPenaltyRate = 100f * value / limit;
                }
                else
                {
                    DecoPenaltyRate = 100f;
                }
            }
        }
        public PropertySafeFloat DecoPenaltyRateProperty { get { return _privateDecoPenaltyRateProperty; } }
        public float DecoPenaltyRate
        {
            get { return DecoPenaltyRateProperty.GetValue(); }
            set { DecoPenaltyRateProperty.SetValue(value); }
        }

        public PropertySafeFloat DecoPenaltyRateMaxProperty { get { return _privateDecoPenaltyRateMaxProperty; } }
        public float DecoPenaltyRateMax
        {
            get { return DecoPenaltyRateMaxProperty.GetValue(); }
            set { DecoPenaltyRateMaxProperty.SetValue(value); }
        }

        public PropertySafeInt DisplayDecoPointProperty { get { return _privateDisplayDecoPointProperty; } }
        public int DisplayDecoPoint
        {
            get { return DisplayDecoPointProperty.GetValue(); }
            set { DisplayDecoPointProperty.SetValue(value); }
        }

        public PropertySafeInt DisplayMaxDecoPointProperty { get { return _privateDisplayMaxDecoPointProperty; } }
        public int DisplayMaxDecoPoint
        {
            get { return DisplayMaxDecoPointProperty.GetValue(); }
            set { DisplayMaxDecoPointProperty.SetValue(value); }
        }

        public PropertyInt WrongPositionPenaltyPointProperty { get { return _privateWrongPositionPenaltyPointProperty; } }
        public int WrongPositionPenaltyPoint
        {
            get { return WrongPositionPenaltyPointProperty.GetValue(); }
            set
            {
                WrongPositionPenaltyPointProperty.SetValue(value);

                // Only the two display values are recomputed here. AbsCurDecoPoint,
                // AbsMaxDecoPoint and DecoPointPercent keep the values from the last DecoPoint or
                // PlusDecoPoint write.
                DisplayDecoPoint = DecoPoint - value;
                DisplayMaxDecoPoint = PlusDecoPoint - value;
            }
        }

        public PropertySafeInt DecoPointProperty { get { return _privateDecoPointProperty; } }
        public int DecoPoint
        {
            get { return DecoPointProperty.GetValue(); }
            set
            {
                DecoPointProperty.SetValue(value);

                // For example, DecoPoint 120 with penalty 30 gives 90 for both the absolute and
                // display values. DecoPoint 20 with penalty 30 gives absolute 0 but display -10.
                int penalizedPoint = value - WrongPositionPenaltyPoint;
                if (penalizedPoint > 0)
                {
                    AbsCurDecoPoint = penalizedPoint;
                }
                else
                {
                    AbsCurDecoPoint = 0;
                }
                // The display value is not clamped, so it can go negative; IsRangeDecoPoint checks
                // against this value.
                DisplayDecoPoint = penalizedPoint;
            }
        }

        public PropertySafeInt PlusDecoPointProperty { get { return _privatePlusDecoPointProperty; } }
        public int PlusDecoPoint
        {
            get { return PlusDecoPointProperty.GetValue(); }
            set
            {
                PlusDecoPointProperty.SetValue(value);

                // The absolute maximum is floored at 1 rather than 0, so the percent calculation
                // in AbsCurDecoPoint always has a positive divisor after this setter runs.
                int penalizedPoint = value - WrongPositionPenaltyPoint;
                if (penalizedPoint > 0)
                {
                    AbsMaxDecoPoint = penalizedPoint;
                }
                else
                {
                    // Example: PlusDecoPoint 20 with penalty 30 gives AbsMaxDecoPoint 1 and
                    // DisplayMaxDecoPoint -10.
                    AbsMaxDecoPoint = 1;
                }
                DisplayMaxDecoPoint = penalizedPoint;
            }
        }

        public PropertySafeInt MinusDecoPointProperty { get { return _privateMinusDecoPointProperty; } }
        public int MinusDecoPoint
        {
            get { return MinusDecoPointProperty.GetValue(); }
            set { MinusDecoPointProperty.SetValue(value); }
        }

        public PropertyInt AbsCurDecoPointProperty { get { return _privateAbsCurDecoPointProperty; } }
        /// <summary>
        /// Both absolute setters recompute the percent from the pair's current values, so after
        /// DecoPoint and PlusDecoPoint are both set, the percent is correct whichever came first.
        /// </summary>
        public int AbsCurDecoPoint
        {
            get { return AbsCurDecoPointProperty.GetValue(); }
            set
            {
                AbsCurDecoPointProperty.SetValue(value);

                if (AbsMaxDecoPoint > 0)
                {
                    // Integer division truncates, for example 90 * 100 / 150 = 60 and 1 * 100 / 3
                    // = 33. The clamp keeps a current value above the maximum from showing more
                    // than 100.
                    DecoPointPercent = Mathf.Clamp(AbsCurDecoPoint * 100 / AbsMaxDecoPoint, 0, 100);
                }
                else
                {
                    DecoPointPercent = 0;
                }
            }
        }

        public PropertyInt AbsMaxDecoPointProperty { get { return _privateAbsMaxDecoPointProperty; } }
        public int AbsMaxDecoPoint
        {
            get { return AbsMaxDecoPointProperty.GetValue(); }
            set
            {
                AbsMaxDecoPointProperty.SetValue(value);

                if (AbsMaxDecoPoint > 0)
                {
                    // Same formula as in AbsCurDecoPoint; the else branch covers a maximum of 0 or
                    // less set directly, since PlusDecoPoint never passes a value below 1.
                    DecoPointPercent = Mathf.Clamp(AbsCurDecoPoint * 100 / AbsMaxDecoPoint, 0, 100);
                }
                else
                {
                    DecoPointPercent = 0;
                }
            }
        }

        public PropertyInt DecoPointPercentProperty { get { return _privateDecoPointPercentProperty; } }
        public int DecoPointPercent
        {
            get { return DecoPointPercentProperty.GetValue(); }
            set { DecoPointPercentProperty.SetValue(value); }
        }

        /// <summary>
        /// Index 1 to 5 names which slot MainProfileUrl came from, and 0 means no main URL;
        /// SetMainProfileUrlIdx derives it and ChangeMainProfileUrlByIdx sets it.
        /// </summary>
        public PropertySafeInt MainProfileUrlIdxProperty { get { return _privateMainProfileUrlIdxProperty; } }
        public int MainProfileUrlIdx
        {
            get { return MainProfileUrlIdxProperty.GetValue(); }
            set { MainProfileUrlIdxProperty.SetValue(value); }
        }

        public PropertyString MainProfileUrlProperty { get { return _privateMainProfileUrlProperty; } }
        public string MainProfileUrl
        {
            get { return MainProfileUrlProperty.GetValue(); }
            set { MainProfileUrlProperty.SetValue(value); }
        }

        public PropertyString ProfileUrlProperty { get { return _privateProfileUrlProperty; } }
        public string ProfileUrl
        {
            get { return ProfileUrlProperty.GetValue(); }
            set { ProfileUrlProperty.SetValue(value); }
        }

        public PropertyString Profile2UrlProperty { get { return _privateProfile2UrlProperty; } }
        public string Profile2Url
        {
            get { return Profile2UrlProperty.GetValue(); }
            set { Profile2UrlProperty.SetValue(value); }
        }

        public PropertyString Profile3UrlProperty { get { return _privateProfile3UrlProperty; } }
        public string Profile3Url
        {
            get { return Profile3UrlProperty.GetValue(); }
            set { Profile3UrlProperty.SetValue(value); }
        }

        public PropertyString Profile4UrlProperty { get { return _privateProfile4UrlProperty; } }
        public string Profile4Url
        {
            get { return Profile4UrlProperty.GetValue(); }
            set { Profile4UrlProperty.SetValue(value); }
        }

        public PropertyString Profile5UrlProperty { get { return _privateProfile5UrlProperty; } }
        public string Profile5Url
        {
            get { return Profile5UrlProperty.GetValue(); }
            set { Profile5UrlProperty.SetValue(value); }
        }

        public PropertyString TitleProperty { get { return _privateTitleProperty; } }
        /// <summary>
        /// Besides storing the text, each write updates the profile popup's share-badge flag: true
        /// only for a non-empty title when RsPlatformMgr reports IsIdpKakao2.
        /// </summary>
        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set
            {
                TitleProperty.SetValue(value);
                CDPopupProfile.Get.IsShowKakaoShareBadge = (string.IsNullOrEmpty(value) == false && RsPlatformMgr.Get.IsIdpKakao2);
            }
        }

        public int TitleID
        {
            get { return m_TitleID.Get(); }
            set { m_TitleID.Set(value); }
        }

        public PropertySafeInt GenderProperty { get { return _privateGenderProperty; } }
        public int Gender
        {
            get { return GenderProperty.GetValue(); }
            set { GenderProperty.SetValue(value); }
        }

        public PropertyString AgeProperty { get { return _privateAgeProperty; } }
        public string Age
        {
            get { return AgeProperty.GetValue(); }
            set { AgeProperty.SetValue(value); }
        }

        public int StarTreeID
        {
            get { return m_StarTreeID.Get(); }
            set { m_StarTreeID.Set(value); }
        }

        public PropertySafeInt FollowersProperty { get { return _privateFollowersProperty; } }
        public int Followers
        {
            get { return FollowersProperty.GetValue(); }
            set { FollowersProperty.SetValue(value); }
        }

        public PropertySafeInt FollowingProperty { get { return _privateFollowingProperty; } }
        public int Following
        {
            get { return FollowingProperty.GetValue(); }
            set { FollowingProperty.SetValue(value); }
        }

        public PropertySafeInt TodayVisitedProperty { get { return _privateTodayVisitedProperty; } }
        public int TodayVisited
        {
            get { return TodayVisitedProperty.GetValue(); }
            set { TodayVisitedProperty.SetValue(value); }
        }

        public PropertyBool ShowBirthdayProperty { get { return _privateShowBirthdayProperty; } }
        public bool ShowBirthday
        {
            get { return ShowBirthdayProperty.GetValue(); }
            set { ShowBirthdayProperty.SetValue(value); }
        }

        public PropertySafeInt TodayFoodCountProperty { get { return _privateTodayFoodCountProperty; } }
        public int TodayFoodCount
        {
            get { return TodayFoodCountProperty.GetValue(); }
            set { TodayFoodCountProperty.SetValue(value); }
        }

        public PropertySafeInt TodayHeartCountProperty { get { return _privateTodayHeartCountProperty; } }
        public int TodayHeartCount
        {
            get { return TodayHeartCountProperty.GetValue(); }
            set { TodayHeartCountProperty.SetValue(value); }
        }

        public PropertySafeInt PresentAllowTypeProperty { get { return _privatePresentAllowTypeProperty; } }
        public int PresentAllowType
        {
            get { return PresentAllowTypeProperty.GetValue(); }
            set { PresentAllowTypeProperty.SetValue(value); }
        }

        #endregion

        /// <summary>
        /// Last deco payload from the server; SetRoomDecoPoint reloads it when returning to a
        /// field-type room.
        /// </summary>
        public DecoInfo ServerDecoInfo = null;

        protected WeakReference mWeakHudDisplay;
        /// <summary>
        /// The HUD is held through a WeakReference, so this profile does not keep it alive; the
        /// getter gives null once the target is collected, and the currency setters then skip the
        /// HUD update.
        /// </summary>
        protected CDHudDisplay HudDisplay
        {
            get
            {
                if (mWeakHudDisplay != null && mWeakHudDisplay.Target != null)
                {
                    return mWeakHudDisplay.Target as CDHudDisplay;
                }
                return null;
            }
            set
            {
                // A non-null HUD is wrapped in a new WeakReference when it differs from the
                // current target; passing null drops the reference, so later currency changes
                // reach no HUD.
                if (value != null)
                {
                    if (mWeakHudDisplay == null || mWeakHudDisplay.Target != value)
                    {
                        mWeakHudDisplay = new WeakReference(value);
                    }
                    else
                    {
                        CDHudDisplay hud = mWeakHudDisplay.Target as CDHudDisplay;
                        if (hud != value)
                        {
                            mWeakHudDisplay = new WeakReference(value);
                        }
                    }
                }
                else
                {
                    mWeakHudDisplay = null;
                }
            }
        }
        /// <summary>
        /// Public entry point for the protected HudDisplay setter, used to attach or detach the HUD
        /// that the Gold, Heart and Cash setters update.
        /// </summary>
        public void SetHudDisplay(CDHudDisplay display)
        {
            HudDisplay = display;
        }

        /// <summary>
        /// Copied from UserGameData.dailyResetTime; it is not read elsewhere in this class.
        /// </summary>
        public long dailyResetTime = 0;

        public DateTime Birthday = new DateTime();
        //업데이트 시점 : 로그인
        public DateTime LastPlayTime = new DateTime();
        public int EquippedPetId = 0;
        public int EquippedPetEvolutionStep = 0;

        //-------------------------------------------------
        protected static UserMoney adjust = new UserMoney();

        /// <summary>
        /// A null profile is ignored. Otherwise, after the RsNetFunction.CopyTo step, Age is
        /// derived from ShowBirthday and Birthday, ServerDecoInfo is rebuilt from the current deco
        /// values, and the profile popup is refreshed.
        /// </summary>
        public void SetByDB(RsDBProfile dbProfile)
        {
            if (dbProfile == null)
            {
                return;
            }

            RsNetFunction.CopyTo(this, dbProfile);

            // Age is shown only when the birthday is public; otherwise it is "?". The same rule is
            // used in the UserProfile overload.
            Age = (ShowBirthday ? RsUtil.GetAgeText(Birthday) : "?");

            // A missing ServerDecoInfo is created here so the field copies below have a target.
            // When one exists it is written in place, so other holders of that object see the new
            // values.
            if (ServerDecoInfo == null)
            {
                ServerDecoInfo = new DecoInfo();
            }
            ServerDecoInfo.currentDecoPoint = DecoPoint;
            ServerDecoInfo.maxDecoPoint = PlusDecoPoint;
            ServerDecoInfo.usedDecoPoint = MinusDecoPoint;
            ServerDecoInfo.decoBonusRate = DecoBonusRate;
            ServerDecoInfo.fieldComplexity = DecoPenalty;

            CDPopupProfile.Get.SetProfilePopup();
        }

        public void SetByDB(UserBriefProfile userBriefProfile)
        {
            if (userBriefProfile != null)
            {
                UserID = userBriefProfile.playerId;
                NickName = userBriefProfile.nickname;
                TodayMessage = userBriefProfile.todayWord;
            }
        }

        /// <summary>
        /// URLs are assigned before SetMainProfileUrlIdx runs, and ShowBirthday and Birthday before
        /// Age, because each later step reads the earlier values. A null profile changes nothing.
        /// </summary>
        public void SetByDB(UserProfile userProfile)
        {
            if (userProfile != null)
            {
                UserID = userProfile.playerId;

                MainProfileUrl = userProfile.profileUrl;
                ProfileUrl = userProfile.profile1Url;
                Profile2Url = userProfile.profile2Url;
                Profile3Url = userProfile.profile3Url;
                Profile4Url = userProfile.profile4Url;
                Profile5Url = userProfile.profile5Url;

                // The index is found by matching MainProfileUrl against the five slot URLs just
                // loaded.
                SetMainProfileUrlIdx();

                NickName = userProfile.nickname;
                // Title text comes from RsUtil.GetTitle for the id, and its setter also updates
                // the popup's share badge; TitleID keeps the raw id.
                Title = RsUtil.GetTitle(userProfile.titleId);
                TitleID = userProfile.titleId;
                TodayMessage = userProfile.todayWord;
                StarTreeID = userProfile.starTree;

                Gender = userProfile.gender;

                ShowBirthday = userProfile.showBirthday;

                Birthday = RsUtil.UnixTimeStampToDateTime(userProfile.birthday);
                LastPlayTime = RsUtil.UnixTimeStampToDateTime(userProfile.lastLoginTime);

                Age = (ShowBirthday ? RsUtil.GetAgeText(Birthday) : "?");

                PresentAllowType = userProfile.presentAllowType;

                EquippedPetId = userProfile.equippedPetId;
                EquippedPetEvolutionStep = userProfile.equippedPetEvolutionStep;
            }
        }

        /// <summary>
        /// Sets the index first, then copies that slot's URL into MainProfileUrl. An index outside
        /// 1 to 5, including 0, changes the index but leaves MainProfileUrl as it was.
        /// </summary>
        public void ChangeMainProfileUrlByIdx(int Idx)
        {
            MainProfileUrlIdx = Idx;
            switch (Idx)
            {
                case 1: MainProfileUrl = ProfileUrl; break;
                case 2: MainProfileUrl = Profile2Url; break;
                case 3: MainProfileUrl = Profile3Url; break;
                case 4: MainProfileUrl = Profile4Url; break;
                case 5: MainProfileUrl = Profile5Url; break;
            }
        }

        /// <summary>
        /// True only when all five slot URLs are null or empty; MainProfileUrl is not checked.
        /// </summary>
        public bool IsEmptyProfileUrl
        {
            get
            {
                return (string.IsNullOrEmpty(ProfileUrl)
                    && string.IsNullOrEmpty(Profile2Url)
                    && string.IsNullOrEmpty(Profile3Url)
                    && string.IsNullOrEmpty(Profile4Url)
                    && string.IsNullOrEmpty(Profile5Url));
            }
        }

        /// <summary>
        /// The parameter shadows the property, so the assignment goes through this.MainProfileUrl
        /// before the index is matched.
        /// </summary>
        public void SetMainProfileUrl(string MainProfileUrl)
        {
            this.MainProfileUrl = MainProfileUrl;
            SetMainProfileUrlIdx();
        }

        /// <summary>
        /// Slots are tested in order 1 to 5 and the first match wins, so if slots 2 and 4 hold the
        /// same URL the index becomes 2. A non-empty URL that matches no slot leaves the previous
        /// index unchanged.
        /// </summary>
        public void SetMainProfileUrlIdx()
        {
            if (string.IsNullOrEmpty(MainProfileUrl))
            {
                MainProfileUrlIdx = 0;
            }
            else
            {
                if (MainProfileUrl == ProfileUrl)
                {
                    MainProfileUrlIdx = 1;
                }
                else if (MainProfileUrl == Profile2Url)
                {
                    MainProfileUrlIdx = 2;
                }
                else if (MainProfileUrl == Profile3Url)
                {
                    MainProfileUrlIdx = 3;
                }
                else if (MainProfileUrl == Profile4Url)
                {
                    MainProfileUrlIdx = 4;
                }
                else if (MainProfileUrl == Profile5Url)
                {
                    MainProfileUrlIdx = 5;
                }
            }
        }

        /// <summary>
        /// Only indices 1 to 5 write a slot; any other index is ignored. MainProfileUrl and its
        /// index are not updated here.
        /// </summary>
        public void SetProfileUrlByIdx(int Idx, string Url)
        {
            switch (Idx)
            {
                case 1: ProfileUrl = Url; break;
                case 2: Profile2Url = Url; break;
                case 3: Profile3Url = Url; break;
                case 4: Profile4Url = Url; break;
                case 5: Profile5Url = Url; break;
            }
        }

        /// <summary>
        /// Indices outside 1 to 5 return an empty string rather than null.
        /// </summary>
        public string GetProfileUrlByIdx(int Idx)
        {
            switch (Idx)
            {
                case 1: return ProfileUrl;
                case 2: return Profile2Url;
                case 3: return Profile3Url;
                case 4: return Profile4Url;
                case 5: return Profile5Url;
            }
            return string.Empty;
        }

        public string GetMainProfileUrl()
        {
            // On the Valrinor network the stored URL is returned directly. On other networks it is
            // resolved from the current index, and an index of 0 or one out of range gives an
            // empty string.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                return MainProfileUrl;
            }

            switch (MainProfileUrlIdx)
            {
                case 1: return ProfileUrl;
                case 2: return Profile2Url;
                case 3: return Profile3Url;
                case 4: return Profile4Url;
                case 5: return Profile5Url;
            }

            return string.Empty;
        }

        /// <summary>
        /// Friends are counted on both sides. For example, followed 3, follow 5 and friend 2 give
        /// Followers 5 and Following 7. When socialInfo or its counts are null, all three values,
        /// including TodayVisited, stay unchanged.
        /// </summary>
        public void SetSocialInfo(int todayVisitCount, ValrinorSocialEntity socialInfo)
        {
            if (socialInfo != null && socialInfo.counts != null)
            {
                Followers = (socialInfo.counts.followedCount + socialInfo.counts.friendCount);
                Following = (socialInfo.counts.followCount + socialInfo.counts.friendCount);
                TodayVisited = todayVisitCount;
            }
        }

        /// <summary>
        /// Currency is set through the setters, so Cash, IsHeartMax and the HUD follow; MPoint is
        /// not part of this payload and is left as it was. A null payload changes nothing.
        /// </summary>
        public void SetByDB(UserGameData userGameData)
        {
            if (userGameData != null)
            {
                Gold = userGameData.gold;
                Heart = userGameData.heart;
                Cash_Free = userGameData.cashFree;
                Cash_Pay = userGameData.cashPay;

                TodayFoodCount = userGameData.foodCount;
                TodayHeartCount = userGameData.heartCount;

                dailyResetTime = userGameData.dailyResetTime;
            }
        }

        /// <summary>
        /// Deco values are loaded only when decoInfo is present, but ServerDecoInfo is assigned in
        /// every case, so a payload without deco info clears it. The profile is then loaded, then
        /// the game data.
        /// </summary>
        public void SetByDB(UserInfo userInfo)
        {
            if (userInfo.decoInfo != null)
            {
                DecoPoint = userInfo.decoInfo.currentDecoPoint;
                PlusDecoPoint = userInfo.decoInfo.maxDecoPoint;
                MinusDecoPoint = userInfo.decoInfo.usedDecoPoint;
                DecoPenalty = userInfo.decoInfo.fieldComplexity;
                DecoBonusRate = userInfo.decoInfo.decoBonusRate;
            }
            ServerDecoInfo = userInfo.decoInfo;

            SetByDB(userInfo.profile);
            SetByDB(userInfo.gameData);
        }

        /// <summary>
        /// Loads all five balances, including MPoint, through their setters; Cash is recomputed
        /// once after each cash part.
        /// </summary>
        public void SetByDB(UserMoney moneyVO)
        {
            Gold = moneyVO.gold;
            Heart = moneyVO.heart;
            Cash_Free = moneyVO.cashFree;
            Cash_Pay = moneyVO.cashPay;
            MPoint = moneyVO.mPoint;
        }

        /// <summary>
        /// Differences are server value minus current value, for example server gold 500 and local
        /// gold 350 give 150. The result is the shared static adjust object, so the next
        /// GetAdjustValue call on any profile overwrites it.
        /// </summary>
        public UserMoney GetAdjustValue(UserMoney moneyVO)
        {
            adjust.gold = moneyVO.gold - Gold;
            adjust.heart = moneyVO.heart - Heart;
            adjust.cashFree = moneyVO.cashFree - Cash_Free;
            adjust.cashPay = moneyVO.cashPay - Cash_Pay;
            adjust.mPoint = moneyVO.mPoint - MPoint;
            return adjust;
        }

        /// <summary>
        /// Gold, heart and both cash parts are differences from the current values, while mPoint is
        /// taken from dbProfile as is. The same static adjust object is returned.
        /// </summary>
        public UserMoney GetAdjustValue(RsDBProfile dbProfile)
        {
            adjust.gold = dbProfile.Gold - Gold;
            adjust.heart = dbProfile.Heart - Heart;
            adjust.cashFree = dbProfile.Cash_Free - Cash_Free;
            adjust.cashPay = dbProfile.Cash_Pay - Cash_Pay;
            adjust.mPoint = dbProfile.MPoint;
            return adjust;
        }

        /// <summary>
        /// Unlike GetAdjustValue, each call builds a new UserMoney, so the caller owns the
        /// snapshot.
        /// </summary>
        public UserMoney GetCurrentMoney()
        {
            return new UserMoney()
            {
                gold = Gold,
                heart = Heart,
                cashFree = Cash_Free,
                cashPay = Cash_Pay,
                mPoint = MPoint,
            };
        }

        //-------------------------------------------------
        public void SetDecoPoint(DecoInfo decoInfo)
        {
            // DecoPoint is set before PlusDecoPoint; both absolute setters recompute the percent,
            // so it is correct once both have run. The payload object itself is stored as
            // ServerDecoInfo. A null payload is ignored.
            if (decoInfo != null)
            {
                DecoPoint = decoInfo.currentDecoPoint;
                PlusDecoPoint = decoInfo.maxDecoPoint;
                MinusDecoPoint = decoInfo.usedDecoPoint;
                ServerDecoInfo = decoInfo;
                DecoBonusRate = decoInfo.decoBonusRate;
                DecoPenalty = decoInfo.fieldComplexity;
            }
        }

        /// <summary>
        /// Field-type rooms take the server deco values; other rooms use the room's own total and
        /// maximum with nothing marked as used. A null room changes nothing.
        /// </summary>
        public void SetRoomDecoPoint(CDRoomInfo roominfo)
        {
            if (roominfo == null)
            {
                return;
            }

            if (roominfo.FieldType == Type_FieldType.Field)
            {
                // If ServerDecoInfo is null, SetDecoPoint ignores it and the current deco values
                // remain.
                SetDecoPoint(ServerDecoInfo);
            }
            else
            {
                DecoPoint = roominfo.m_TotalDeco;
                PlusDecoPoint = roominfo.MaxDeco;
                MinusDecoPoint = 0;
            }
        }

        //-------------------------------------------------
        public void AddPrice(long GoldValue, int CashFreeValue, int CashPayValue, int HeartValue)
        { AddGold(GoldValue); AddCashFree(CashFreeValue); AddCashPay(CashPayValue); AddHeart(HeartValue); }

        /// <summary>
        /// Only a negative change is checked: it fails when it would take DisplayDecoPoint below
        /// zero, for example display 10 and change -15. Zero or positive changes always pass.
        /// </summary>
        public bool IsRangeDecoPoint(int addDecoPoint)
        {
            if (addDecoPoint < 0)
            {
                if (DisplayDecoPoint + addDecoPoint < 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each adds through the setter, so Cash, IsHeartMax and the HUD update. AddPrice calls
        /// them in the order gold, free cash, paid cash, heart.
        /// </summary>
        public void AddGold(long Value) { Gold += Value; }
        public void AddCashFree(int Value) { Cash_Free += Value; }
        public void AddCashPay(int Value) { Cash_Pay += Value; }
        public void AddHeart(int Value) { Heart += Value; }

        //-------------------------------------------------
        public bool PaymentPrice(Ref_PriceType priceType, int priceValue, bool CheckOnly = false)
        {
            // With CheckOnly true, each case only reports whether the balance covers the price and
            // changes nothing. A price type not listed returns false.
            switch (priceType)
            {
                case Ref_PriceType.GOLD:
                    if (Gold < priceValue)
                    {
                        return false;
                    }
                    if (CheckOnly == false)
                    {
                        Gold -= priceValue;
                    }
                    return true;
                case Ref_PriceType.CASH:
                    // CASH is checked against free plus paid cash combined, but is spent from paid
                    // cash first.
                    if (Cash_Free + Cash_Pay < priceValue)
                    {
                        return false;
                    }
                    if (CheckOnly == false)
                    {
                        // When paid cash exceeds the price, only paid cash is reduced. Otherwise
                        // paid cash is emptied and the remainder comes from free cash. For
                        // example, paid 30 and free 50 with price 40 leave paid 0 and free 40. An
                        // exact match (paid 40, price 40) takes the else branch and subtracts 0
                        // from free cash.
                        if (Cash_Pay > priceValue)
                        {
                            Cash_Pay -= priceValue;
                        }
                        else
                        {
                            priceValue -= Cash_Pay;
                            Cash_Pay = 0;
                            Cash_Free -= priceValue;
                        }
                    }
                    return true;
                case Ref_PriceType.HEART:
                    if (Heart < priceValue)
                    {
                        return false;
                    }
                    if (CheckOnly == false)
                    {
                        Heart -= priceValue;
                    }
                    return true;
                case Ref_PriceType.REALCASH:
                    // REALCASH can be paid only from paid cash; free cash is ignored for both the
                    // check and the deduction.
                    if (Cash_Pay < priceValue)
                    {
                        return false;
                    }
                    if (CheckOnly == false)
                    {
                        Cash_Pay -= priceValue;
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sold CASH is credited to free cash, never paid cash. REALCASH and other types return
        /// false without changing any balance.
        /// </summary>
        public bool SellPrice(Ref_PriceType sellType, int sellPrice)
        {
            switch (sellType)
            {
                case Ref_PriceType.GOLD: Gold += sellPrice; return true;
                case Ref_PriceType.CASH: Cash_Free += sellPrice; return true;
                case Ref_PriceType.HEART: Heart += sellPrice; return true;
            }
            return false;
        }
    }
}
