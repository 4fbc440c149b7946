/*
 * Holds the bindable state of a profile popup with five photo slots, kept in one lazily created
 * instance. SetProfilePopup reads the signed-in user's profile, fills the title and the share
 * badge flag, then passes the stored main index to SetMainProfileUrl. SetMainProfileUrl recomputes
 * the per-slot flags through SetProfileEnable and selects a slot through SetCurrentSlotIdx.
 * SetCurrentSlotIdx clamps the slot to 1..5, refreshes the main and move buttons, and pushes that
 * slot's URL to the photo preview window. MoveProfileUrlIdx steps the slot first and then calls
 * SetCurrentSlotIdx again, and the reward setters only store values for the share views.
 */
using EZData;

namespace ZenteDex.GameContext
{
    public class CDPopupProfile : Context
    {
        /// <summary>
        /// These are plain fields rather than bindable properties; SetKakaoRoomShareRewardInfo
        /// writes the first two.
        /// </summary>
        public int RoomShareRewardItemId = 0;
        public int RoomShareRewardItemAmount = 0;
        public bool IsGetDailyRoomShareReward = false;

        private static CDPopupProfile m_instance = null;
        /// <summary>
        /// The instance is created on first access and reused afterwards, so every caller shares
        /// the same slot index, flags and reward values.
        /// </summary>
        public static CDPopupProfile Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDPopupProfile();
                return m_instance;
            }
        }

        private readonly PropertyString _privateProfileTitleProperty = new PropertyString();

        public PropertyString ProfileTitleProperty
        {
            get { return _privateProfileTitleProperty; }
        }
        public string ProfileTitle
        {
            get { return ProfileTitleProperty.GetValue(); }
            set { ProfileTitleProperty.SetValue(value); }
        }

        /// <summary>
        /// The five IsProfileNUrl flags and the five IsMainProfileNUrl flags below are always
        /// recomputed together by SetProfileEnable.
        /// </summary>
        private readonly PropertyBool _privateIsProfileUrlProperty = new PropertyBool();

        public PropertyBool IsProfileUrlProperty
        {
            get { return _privateIsProfileUrlProperty; }
        }
        public bool IsProfileUrl
        {
            get { return IsProfileUrlProperty.GetValue(); }
            set { IsProfileUrlProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsProfile2UrlProperty = new PropertyBool();

        public PropertyBool IsProfile2UrlProperty
        {
            get { return _privateIsProfile2UrlProperty; }
        }
        public bool IsProfile2Url
        {
            get { return IsProfile2UrlProperty.GetValue(); }
            set { IsProfile2UrlProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsProfile3UrlProperty = new PropertyBool();

        public PropertyBool IsProfile3UrlProperty
        {
            get { return _privateIsProfile3UrlProperty; }
        }
        public bool IsProfile3Url
        {
            get { return IsProfile3UrlProperty.GetValue(); }
            set { IsProfile3UrlProperty.SetValue(value); }
        }


        private readonly PropertyBool _privateIsProfile4UrlProperty = new PropertyBool();

        public PropertyBool IsProfile4UrlProperty
        {
            get { return _privateIsProfile4UrlProperty; }
        }
        public bool IsProfile4Url
        {
            get { return IsProfile4UrlProperty.GetValue(); }
            set { IsProfile4UrlProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsProfile5UrlProperty = new PropertyBool();

        public PropertyBool IsProfile5UrlProperty
        {
            get { return _privateIsProfile5UrlProperty; }
        }
        public bool IsProfile5Url
        {
            get { return IsProfile5UrlProperty.GetValue(); }
            set { IsProfile5UrlProperty.SetValue(value); }
        }


        private readonly PropertyBool _privateIsMainProfileUrlProperty = new PropertyBool();

        public PropertyBool IsMainProfileUrlProperty
        {
            get { return _privateIsMainProfileUrlProperty; }
        }
        public bool IsMainProfileUrl
        {
            get { return IsMainProfileUrlProperty.GetValue(); }
            set { IsMainProfileUrlProperty.SetValue(value); }
        }


        private readonly PropertyBool _privateIsMainProfile2UrlProperty = new PropertyBool();

        public PropertyBool IsMainProfile2UrlProperty
        {
            get { return _privateIsMainProfile2UrlProperty; }
        }
        public bool IsMainProfile2Url
        {
            get { return IsMainProfile2UrlProperty.GetValue(); }
            set { IsMainProfile2UrlProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsMainProfile3UrlProperty = new PropertyBool();

        public PropertyBool IsMainProfile3UrlProperty
        {
            get { return _privateIsMainProfile3UrlProperty; }
        }
        public bool IsMainProfile3Url
        {
            get { return IsMainProfile3UrlProperty.GetValue(); }
            set { IsMainProfile3UrlProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsMainProfile4UrlProperty = new PropertyBool();

        public PropertyBool IsMainProfile4UrlProperty
        {
            get { return _privateIsMainProfile4UrlProperty; }
        }
        public bool IsMainProfile4Url
        {
            get { return IsMainProfile4UrlProperty.GetValue(); }
            set { IsMainProfile4UrlProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsMainProfile5UrlProperty = new PropertyBool();

        public PropertyBool IsMainProfile5UrlProperty
        {
            get { return _privateIsMainProfile5UrlProperty; }
        }
        public bool IsMainProfile5Url
        {
            get { return IsMainProfile5UrlProperty.GetValue(); }
            set { IsMainProfile5UrlProperty.SetValue(value); }
        }

        /// <summary>
        /// Index of the slot marked as main, expected in 1..5. It is constructed with the argument
        /// 1, while CurrentSlotIdx below uses the parameterless constructor.
        /// </summary>
        private readonly PropertySafeInt _privateMainProfileUrlIdxProperty = new PropertySafeInt(1);

        public PropertySafeInt MainProfileUrlIdxProperty
        {
            get { return _privateMainProfileUrlIdxProperty; }
        }
        public int MainProfileUrlIdx
        {
            get { return MainProfileUrlIdxProperty.GetValue(); }
            set { MainProfileUrlIdxProperty.SetValue(value); }
        }


        /// <summary>
        /// Slot currently shown in the popup. SetCurrentSlotIdx clamps it to 1..5, and
        /// SetNextSlotIdx moves it directly between slots that have a URL.
        /// </summary>
        private readonly PropertySafeInt _privateCurrentSlotIdxProperty = new PropertySafeInt();

        public PropertySafeInt CurrentSlotIdxProperty
        {
            get { return _privateCurrentSlotIdxProperty; }
        }
        public int CurrentSlotIdx
        {
            get { return CurrentSlotIdxProperty.GetValue(); }
            set { CurrentSlotIdxProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsEnableMainProfileButtonProperty = new PropertyBool();

        public PropertyBool IsEnableMainProfileButtonProperty
        {
            get { return _privateIsEnableMainProfileButtonProperty; }
        }
        public bool IsEnableMainProfileButton
        {
            get { return IsEnableMainProfileButtonProperty.GetValue(); }
            set { IsEnableMainProfileButtonProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsEnableMoveLeftButtonProperty = new PropertyBool();

        public PropertyBool IsEnableMoveLeftButtonProperty
        {
            get { return _privateIsEnableMoveLeftButtonProperty; }
        }
        public bool IsEnableMoveLeftButton
        {
            get { return IsEnableMoveLeftButtonProperty.GetValue(); }
            set { IsEnableMoveLeftButtonProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsEnableMoveRightButtonProperty = new PropertyBool();

        public PropertyBool IsEnableMoveRightButtonProperty
        {
            get { return _privateIsEnableMoveRightButtonProperty; }
        }
        public bool IsEnableMoveRightButton
        {
            get { return IsEnableMoveRightButtonProperty.GetValue(); }
            set { IsEnableMoveRightButtonProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsShowPreviewButtonProperty = new PropertyBool();

        public PropertyBool IsShowPreviewButtonProperty
        {
            get { return _privateIsShowPreviewButtonProperty; }
        }
        public bool IsShowPreviewButton
        {
            get { return IsShowPreviewButtonProperty.GetValue(); }
            set { IsShowPreviewButtonProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsShowKakaoShareBadgeProperty = new PropertyBool();

        public PropertyBool IsShowKakaoShareBadgeProperty
        {
            get { return _privateIsShowKakaoShareBadgeProperty; }
        }
        public bool IsShowKakaoShareBadge
        {
            get { return IsShowKakaoShareBadgeProperty.GetValue(); }
            set { IsShowKakaoShareBadgeProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsGetDailyBadgeShareRewardProperty = new PropertyBool();

        public PropertyBool IsGetDailyBadgeShareRewardProperty
        {
            get { return _privateIsGetDailyBadgeShareRewardProperty; }
        }
        public bool IsGetDailyBadgeShareReward
        {
            get { return IsGetDailyBadgeShareRewardProperty.GetValue(); }
            set { IsGetDailyBadgeShareRewardProperty.SetValue(value); }
        }

        /// <summary>
        /// The amount, atlas and icon id below are filled together by SetKakaoShareRewardInfo.
        /// </summary>
        private readonly PropertyInt _privateBadgeKakaoShareRewardAmountProperty = new PropertyInt();

        public PropertyInt BadgeKakaoShareRewardAmountProperty
        {
            get { return _privateBadgeKakaoShareRewardAmountProperty; }
        }
        public int BadgeKakaoShareRewardAmount
        {
            get { return BadgeKakaoShareRewardAmountProperty.GetValue(); }
            set { BadgeKakaoShareRewardAmountProperty.SetValue(value); }
        }

        private readonly Property<ZenteDex.GameData.Type_AtlasType> _privateBadgeKakaoShareIconAtlasProperty = new Property<ZenteDex.GameData.Type_AtlasType>();

        public Property<ZenteDex.GameData.Type_AtlasType> BadgeKakaoShareIconAtlasProperty
        {
            get { return _privateBadgeKakaoShareIconAtlasProperty; }
        }
        public ZenteDex.GameData.Type_AtlasType BadgeKakaoShareIconAtlas
        {
            get { return BadgeKakaoShareIconAtlasProperty.GetValue(); }
            set { BadgeKakaoShareIconAtlasProperty.SetValue(value); }
        }

        private readonly PropertyString _privateBadgeKakaoShareIconIdProperty = new PropertyString();

        public PropertyString BadgeKakaoShareIconIdProperty
        {
            get { return _privateBadgeKakaoShareIconIdProperty; }
        }
        public string BadgeKakaoShareIconId
        {
            get { return BadgeKakaoShareIconIdProperty.GetValue(); }
            set { BadgeKakaoShareIconIdProperty.SetValue(value); }
        }

        /// <summary>
        /// Scratch flags, one per slot, telling whether that slot has a URL. SetActiveMoveButton
        /// overwrites all five on every call before reading them, so they carry nothing from one
        /// call to the next.
        /// </summary>
        bool IsExistProfile = false;
        bool IsExistProfile2 = false;
        bool IsExistProfile3 = false;
        bool IsExistProfile4 = false;
        bool IsExistProfile5 = false;

        /// <summary>
        /// Fills the popup from RsGlobalUserMgr's profile data. It ends by selecting the stored
        /// main slot, which also refreshes every slot flag, the buttons and the preview.
        /// </summary>
        public void SetProfilePopup()
        {
            // The badge needs both a non-empty profile title and IsIdpKakao2 set to true; a null
            // or empty title hides it whatever the platform flag says.
            IsShowKakaoShareBadge = (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Title)) && RsPlatformMgr.Get.IsIdpKakao2 == true;

            // A null or empty title is replaced by the localized placeholder string. Formatting it
            // with a lone {0} yields that string unchanged.
            if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Title))
            {
                ProfileTitle = string.Format("{0}", RsString.Get(ZenteDex.GameData.Ref_GameString.Profile_No_Title));
            }
            else
            {
                ProfileTitle = RsGlobalUserMgr.Get.MyData.Profile.Title;
            }
            SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
        }

        /// <summary>
        /// Derives the ten slot flags from MainProfileUrlIdx and the profile URLs. For example,
        /// with MainProfileUrlIdx 3 and URLs only in slots 1 and 3, IsMainProfile3Url and
        /// IsProfileUrl are true and all the others are false.
        /// </summary>
        public void SetProfileEnable()
        {
            // At most one main flag is true; an index outside 1..5, such as 0, leaves all five
            // false.
            IsMainProfileUrl = MainProfileUrlIdx == 1;
            IsMainProfile2Url = MainProfileUrlIdx == 2;
            IsMainProfile3Url = MainProfileUrlIdx == 3;
            IsMainProfile4Url = MainProfileUrlIdx == 4;
            IsMainProfile5Url = MainProfileUrlIdx == 5;

            // A slot's ordinary flag is true only when that slot has a URL and is not the main
            // slot, so the ordinary and main flags of one slot are never both true.
            IsProfileUrl = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl) && !IsMainProfileUrl;
            IsProfile2Url = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url) && !IsMainProfile2Url;
            IsProfile3Url = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url) && !IsMainProfile3Url;
            IsProfile4Url = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile4Url) && !IsMainProfile4Url;
            IsProfile5Url = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile5Url) && !IsMainProfile5Url;
        }

        /// <summary>
        /// The index is stored unclamped, so a value outside 1..5 still reaches SetProfileEnable
        /// and leaves every main flag false, while SetCurrentSlotIdx clamps only its own copy.
        /// </summary>
        public void SetMainProfileUrl(int Idx)
        {
            MainProfileUrlIdx = Idx;

            SetProfileEnable();
            // Shows the main slot first. With Idx 0, the slot clamps to 1 and, because
            // MainProfileUrlIdx is 0, the main button is enabled.
            SetCurrentSlotIdx(Idx);
        }

        /// <summary>
        /// Returns true when the displayed slot is the main one. MainProfileUrlIdx is not clamped,
        /// so a value outside 1..5 never matches a slot stored through SetCurrentSlotIdx.
        /// </summary>
        public bool IsMainProfileSlot()
        {
            return MainProfileUrlIdx == CurrentSlotIdx;
        }

        /// <summary>
        /// Selects the displayed slot and refreshes everything that depends on it: the main button,
        /// the move buttons and the preview URL.
        /// </summary>
        public void SetCurrentSlotIdx(int Idx)
        {
            // Clamps the index to 1..5, so 0 becomes 1 and 7 becomes 5, and SetActiveMoveButton
            // and GetUrlByCurrentSlotIdx receive a slot they handle.
            if (Idx < 1)
                Idx = 1;
            if (Idx > 5)
                Idx = 5;

            CurrentSlotIdx = Idx;

            // The main button stays available unless this slot already is the main one. With main
            // 2 and slot 2 it is disabled, and with main 0 it is enabled for any slot.
            if (MainProfileUrlIdx == 0 || MainProfileUrlIdx != CurrentSlotIdx)
                IsEnableMainProfileButton = true;
            else
                IsEnableMainProfileButton = false;

            string ChangeUrl = string.Empty;

            // The clamped index is passed with no friend profile, so the move buttons are computed
            // from the user's own URLs.
            SetActiveMoveButton(Idx);

            ChangeUrl = GetUrlByCurrentSlotIdx();

            // The preview button is shown, and the preview window receives the slot's URL even
            // when that URL is empty.
            IsShowPreviewButton = true;
            RsUIMode.WindowPhotoPreview.SetPreviewUrl(ChangeUrl);
        }

        /// <summary>
        /// MoveValue 1 steps right and -1 steps left to the nearest slot with a URL; any other
        /// value keeps the slot. SetNextSlotIdx writes CurrentSlotIdx directly, so the following
        /// SetCurrentSlotIdx call is what refreshes the buttons and the preview for the new slot.
        /// </summary>
        public void MoveProfileUrlIdx(int MoveValue)
        {
            SetNextSlotIdx(MoveValue);
            SetCurrentSlotIdx(CurrentSlotIdx);
        }

        /// <summary>
        /// Enables the left arrow when any lower slot has a URL and the right arrow when any higher
        /// slot has one.
        /// </summary>
        public void SetActiveMoveButton(int CurrentIdx, ZenteDex.Network.UserProfile FriendProfile = null)
        {
            // The null default selects the signed-in user's profile. The friend branch reads
            // profile1Url to profile5Url, mapping them onto slots 1 to 5.
            if (FriendProfile == null)
            {
                IsExistProfile = (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl) == false);
                IsExistProfile2 = (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url) == false);
                IsExistProfile3 = (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url) == false);
                IsExistProfile4 = (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile4Url) == false);
                IsExistProfile5 = (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile5Url) == false);

            }
            else
            {
                IsExistProfile = (string.IsNullOrEmpty(FriendProfile.profile1Url) == false);
                IsExistProfile2 = (string.IsNullOrEmpty(FriendProfile.profile2Url) == false);
                IsExistProfile3 = (string.IsNullOrEmpty(FriendProfile.profile3Url) == false);
                IsExistProfile4 = (string.IsNullOrEmpty(FriendProfile.profile4Url) == false);
                IsExistProfile5 = (string.IsNullOrEmpty(FriendProfile.profile5Url) == false);
            }

            // Slot 1 never moves left and slot 5 never moves right. For example, at slot 3 with
            // only slot 5 filled, left is off and right is on. An index outside 1..5 matches no
            // case and leaves both buttons as they were.
            switch (CurrentIdx)
            {
                case 1:
                    {
                        IsEnableMoveLeftButton = false;
                        IsEnableMoveRightButton = IsExistProfile2 || IsExistProfile3 || IsExistProfile4 || IsExistProfile5;
                    }
                    break;
                case 2:
                    {
                        IsEnableMoveLeftButton = IsExistProfile;
                        IsEnableMoveRightButton = IsExistProfile3 || IsExistProfile4 || IsExistProfile5;
                    }
                    break;
                case 3:
                    {
                        IsEnableMoveLeftButton = IsExistProfile || IsExistProfile2;
                        IsEnableMoveRightButton = IsExistProfile4 || IsExistProfile5;
                    }
                    break;
                case 4:
                    {
                        IsEnableMoveLeftButton = IsExistProfile || IsExistProfile2 || IsExistProfile3;
                        IsEnableMoveRightButton = IsExistProfile5;
                    }
                    break;
                case 5:
                    {
                        IsEnableMoveLeftButton = IsExistProfile || IsExistProfile2 || IsExistProfile3 || IsExistProfile4;
                        IsEnableMoveRightButton = false;
                    }
                    break;

            }
        }

        /// <summary>
        /// Reads the URL from the user's own profile only, never from a friend profile.
        /// </summary>
        string GetUrlByCurrentSlotIdx()
        {
            switch (CurrentSlotIdx)
            {
                case 1:
                    return RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl;
                case 2:
                    return RsGlobalUserMgr.Get.MyData.Profile.Profile2Url;
                case 3:
                    return RsGlobalUserMgr.Get.MyData.Profile.Profile3Url;
                case 4:
                    return RsGlobalUserMgr.Get.MyData.Profile.Profile4Url;
                case 5:
                    return RsGlobalUserMgr.Get.MyData.Profile.Profile5Url;

            }

            // Reached only when CurrentSlotIdx lies outside 1..5, which the clamp in
            // SetCurrentSlotIdx rules out for values it stores.
            return string.Empty;
        }

        /// <summary>
        /// Moves CurrentSlotIdx to the nearest slot in the given direction whose own-profile URL is
        /// non-empty, skipping empty slots. If no such slot exists, the slot is left unchanged.
        /// </summary>
        void SetNextSlotIdx(int MoveValue)
        {
            if (MoveValue == 1)
            {
                // The checks run in ascending order, and each requires the target to lie above the
                // current slot, so the first match is the nearest filled higher slot. For example,
                // from slot 1 with slot 2 empty and slots 3 and 5 filled, the slot becomes 3.
                if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url) == false && CurrentSlotIdx < 2)
                {
                    CurrentSlotIdx = 2;
                }
                else if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url) == false && CurrentSlotIdx < 3)
                {
                    CurrentSlotIdx = 3;
                }
                else if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile4Url) == false && CurrentSlotIdx < 4)
                {
                    CurrentSlotIdx = 4;
                }
                else if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile5Url) == false && CurrentSlotIdx < 5)
                {
                    CurrentSlotIdx = 5;
                }
            }
            else if (MoveValue == -1)
            {
                // Mirrors the rightward case, checking downward from slot 4 so that the nearest
                // filled lower slot wins. For example, from slot 5 with slots 4 and 3 empty and
                // slot 2 filled, the slot becomes 2.
                if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile4Url) == false && CurrentSlotIdx > 4)
                {
                    CurrentSlotIdx = 4;
                }
                else if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url) == false && CurrentSlotIdx > 3)
                {
                    CurrentSlotIdx = 3;
                }
                else if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url) == false && CurrentSlotIdx > 2)
                {
                    CurrentSlotIdx = 2;
                }
                else if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl) == false && CurrentSlotIdx > 1)
                {
                    CurrentSlotIdx = 1;
                }
            }
            else
            {
                // Any MoveValue other than 1 or -1, such as 0 or 2, changes nothing.
                return;
            }
        }

        /// <summary>
        /// The amount is always stored, while the icon atlas and id change only when item data is
        /// found for ItemId, so an unknown id keeps the previous icon.
        /// </summary>
        public void SetKakaoShareRewardInfo(int ItemId, int ItemAmount)
        {
            BadgeKakaoShareRewardAmount = ItemAmount;
            ZenteDex.GameData.DBC_ItemData ItemData = ZenteDex.GameData.DBC_ItemData.GetData(ItemId, true);
            if (ItemData != null)
            {
                BadgeKakaoShareIconAtlas = ItemData.AtlasType;
                BadgeKakaoShareIconId = ItemData.IconId;
            }
        }

        /// <summary>
        /// Only stores the two values in plain fields; no bindable property changes here.
        /// </summary>
        public void SetKakaoRoomShareRewardInfo(int ItemId, int ItemAmount)
        {
            RoomShareRewardItemId = ItemId;
            RoomShareRewardItemAmount = ItemAmount;
        }
    }
}
