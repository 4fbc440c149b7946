/*
 * Holds the bindable fields of a player profile popup, shared through a lazily created singleton.
 * SetFriendProfile and SetValrinorFriendProfile each overwrite the fields from their source. The
 * two setters decide which profile picture slot is the main one differently: by a stored index in
 * one, by matching URLs in the other. The two UpdateByEditFriend overloads refresh only the
 * follower, following and visit counters. They leave the rest of an already shown profile as it
 * is.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Singleton data context for another player's profile popup. It is filled either from
	/// RsFriendInfo or from ValrinorFriendInfo, and the two paths fill different sets of fields.
	/// </summary>
	public class CDPopupFriendProfile : EZData.Context
	{
		#region Singleton
		static CDPopupFriendProfile m_instance = null;
		public static CDPopupFriendProfile Get {
			get
			{
				if (m_instance == null) {
					m_instance = new CDPopupFriendProfile();
				}
				return m_instance;
			}
		}
		#endregion

		/// <summary>
		/// Only SetValrinorFriendProfile assigns this. The RsFriendInfo path leaves the previous
		/// player's ID here.
		/// </summary>
		public string CurrentPlayerId = string.Empty;

		public CDPopupFriendProfile()
		{
		}

		#region NickName
		/// <summary>
		/// Each region pairs a readonly EZData property object, which is what a binding attaches
		/// to, with a plain accessor over its value. Assigning the accessor is how the setters
		/// update the popup.
		/// </summary>
		private readonly PropertyString _privateNickNameProperty = new PropertyString();
		public PropertyString NickNameProperty
		{
			get
			{
				return _privateNickNameProperty;
			}

		}
		public string NickName
		{
			get
			{
				return NickNameProperty.GetValue();
			}

			set
			{
				NickNameProperty.SetValue(value);
			}

		}
		#endregion
		
		#region Title
		private readonly PropertyString _privateTitleProperty = new PropertyString();
		public PropertyString TitleProperty
		{
			get
			{
				return _privateTitleProperty;
			}

		}
		public string Title
		{
			get
			{
				return TitleProperty.GetValue();
			}

			set
			{
				TitleProperty.SetValue(value);
			}

		}
		#endregion
		
		#region TodayMessage
		private readonly PropertyString _privateTodayMessageProperty = new PropertyString();
		public PropertyString TodayMessageProperty
		{
			get
			{
				return _privateTodayMessageProperty;
			}

		}
		public string TodayMessage
		{
			get
			{
				return TodayMessageProperty.GetValue();
			}

			set
			{
				TodayMessageProperty.SetValue(value);
			}

		}
		#endregion
		
		#region UserLevel
		private readonly PropertySafeInt _privateUserLevelProperty = new PropertySafeInt();
		public PropertySafeInt UserLevelProperty
		{
			get
			{
				return _privateUserLevelProperty;
			}

		}
		public int UserLevel
		{
			get
			{
				return UserLevelProperty.GetValue();
			}

			set
			{
				UserLevelProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsFavorite
		private readonly PropertyBool _privateIsFavoriteProperty = new PropertyBool();
		public PropertyBool IsFavoriteProperty
		{
			get
			{
				return _privateIsFavoriteProperty;
			}

		}
		public bool IsFavorite
		{
			get
			{
				return IsFavoriteProperty.GetValue();
			}

			set
			{
				IsFavoriteProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsFriend
		private readonly PropertyBool _privateIsFriendProperty = new PropertyBool();
		public PropertyBool IsFriendProperty
		{
			get
			{
				return _privateIsFriendProperty;
			}

		}
		public bool IsFriend
		{
			get
			{
				return IsFriendProperty.GetValue();
			}

			set
			{
				IsFriendProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsBlock
		private readonly PropertyBool _privateIsBlockProperty = new PropertyBool();
		public PropertyBool IsBlockProperty
		{
			get
			{
				return _privateIsBlockProperty;
			}

		}
		public bool IsBlock
		{
			get
			{
				return IsBlockProperty.GetValue();
			}

			set
			{
				IsBlockProperty.SetValue(value);
			}

		}
		#endregion

		#region Gender
		private readonly PropertySafeInt _privateGenderProperty = new PropertySafeInt();
		public PropertySafeInt GenderProperty
		{
			get
			{
				return _privateGenderProperty;
			}

		}
		public int Gender
		{
			get
			{
				return GenderProperty.GetValue();
			}

			set
			{
				GenderProperty.SetValue(value);
			}

		}
		#endregion		
		
		#region Age
		/// <summary>
		/// Held as a string so it can show either the text from RsUtil.GetAgeText or "?" when the
		/// birthday is hidden.
		/// </summary>
		private readonly PropertyString _privateAgeProperty = new PropertyString();
		public PropertyString AgeProperty
		{
			get
			{
				return _privateAgeProperty;
			}

		}
		public string Age
		{
			get
			{
				return AgeProperty.GetValue();
			}

			set
			{
				AgeProperty.SetValue(value);
			}

		}
		#endregion

		#region ProfileUrls
		/// <summary>
		/// For each picture slot the code keeps two flags: a Main flag for the slot chosen as main,
		/// and a plain flag for a non-empty URL that is not main. Both setters compute the plain
		/// flag as "URL present and Main flag false", so after either setter at most one of the two
		/// flags per slot is true.
		/// </summary>
		private readonly PropertyBool _privateIsProfileUrlProperty = new PropertyBool();
		public PropertyBool IsProfileUrlProperty
		{
			get
			{
				return _privateIsProfileUrlProperty;
			}

		}
		public bool IsProfileUrl
		{
			get
			{
				return IsProfileUrlProperty.GetValue();
			}

			set
			{
				IsProfileUrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsProfile2UrlProperty = new PropertyBool();
		public PropertyBool IsProfile2UrlProperty
		{
			get
			{
				return _privateIsProfile2UrlProperty;
			}

		}
		public bool IsProfile2Url
		{
			get
			{
				return IsProfile2UrlProperty.GetValue();
			}

			set
			{
				IsProfile2UrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsProfile3UrlProperty = new PropertyBool();
		public PropertyBool IsProfile3UrlProperty
		{
			get
			{
				return _privateIsProfile3UrlProperty;
			}

		}
		public bool IsProfile3Url
		{
			get
			{
				return IsProfile3UrlProperty.GetValue();
			}

			set
			{
				IsProfile3UrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsProfile4UrlProperty = new PropertyBool();
		public PropertyBool IsProfile4UrlProperty
		{
			get
			{
				return _privateIsProfile4UrlProperty;
			}

		}
		public bool IsProfile4Url
		{
			get
			{
				return IsProfile4UrlProperty.GetValue();
			}

			set
			{
				IsProfile4UrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsProfile5UrlProperty = new PropertyBool();
		public PropertyBool IsProfile5UrlProperty
		{
			get
			{
				return _privateIsProfile5UrlProperty;
			}

		}
		public bool IsProfile5Url
		{
			get
			{
				return IsProfile5UrlProperty.GetValue();
			}

			set
			{
				IsProfile5UrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsMainProfileUrlProperty = new PropertyBool();
		public PropertyBool IsMainProfileUrlProperty
		{
			get
			{
				return _privateIsMainProfileUrlProperty;
			}

		}
		public bool IsMainProfileUrl
		{
			get
			{
				return IsMainProfileUrlProperty.GetValue();
			}

			set
			{
				IsMainProfileUrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsMainProfile2UrlProperty = new PropertyBool();
		public PropertyBool IsMainProfile2UrlProperty
		{
			get
			{
				return _privateIsMainProfile2UrlProperty;
			}

		}
		public bool IsMainProfile2Url
		{
			get
			{
				return IsMainProfile2UrlProperty.GetValue();
			}

			set
			{
				IsMainProfile2UrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsMainProfile3UrlProperty = new PropertyBool();
		public PropertyBool IsMainProfile3UrlProperty
		{
			get
			{
				return _privateIsMainProfile3UrlProperty;
			}

		}
		public bool IsMainProfile3Url
		{
			get
			{
				return IsMainProfile3UrlProperty.GetValue();
			}

			set
			{
				IsMainProfile3UrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsMainProfile4UrlProperty = new PropertyBool();
		public PropertyBool IsMainProfile4UrlProperty
		{
			get
			{
				return _privateIsMainProfile4UrlProperty;
			}

		}
		public bool IsMainProfile4Url
		{
			get
			{
				return IsMainProfile4UrlProperty.GetValue();
			}

			set
			{
				IsMainProfile4UrlProperty.SetValue(value);
			}

		}
		private readonly PropertyBool _privateIsMainProfile5UrlProperty = new PropertyBool();
		public PropertyBool IsMainProfile5UrlProperty
		{
			get
			{
				return _privateIsMainProfile5UrlProperty;
			}

		}
		public bool IsMainProfile5Url
		{
			get
			{
				return IsMainProfile5UrlProperty.GetValue();
			}

			set
			{
				IsMainProfile5UrlProperty.SetValue(value);
			}

		}
		#endregion

		#region Followers
		/// <summary>
		/// Followers and Following come straight from RsFriendInfo, but on the ValrinorFriendInfo
		/// path each one also includes the friend count.
		/// </summary>
		private readonly PropertySafeInt _privateFollowersProperty = new PropertySafeInt();
		public PropertySafeInt FollowersProperty
		{
			get
			{
				return _privateFollowersProperty;
			}

		}
		public int Followers
		{
			get
			{
				return FollowersProperty.GetValue();
			}

			set
			{
				FollowersProperty.SetValue(value);
			}

		}
		#endregion

		#region Following
		private readonly PropertySafeInt _privateFollowingProperty = new PropertySafeInt();
		public PropertySafeInt FollowingProperty
		{
			get
			{
				return _privateFollowingProperty;
			}

		}
		public int Following
		{
			get
			{
				return FollowingProperty.GetValue();
			}

			set
			{
				FollowingProperty.SetValue(value);
			}

		}
		#endregion

		#region TodayVisited
		private readonly PropertySafeInt _privateTodayVisitedProperty = new PropertySafeInt();
		public PropertySafeInt TodayVisitedProperty
		{
			get
			{
				return _privateTodayVisitedProperty;
			}

		}
		public int TodayVisited
		{
			get
			{
				return TodayVisitedProperty.GetValue();
			}

			set
			{
				TodayVisitedProperty.SetValue(value);
			}

		}
		#endregion

		#region IsFriendHome
		private readonly PropertyBool _privateIsFriendHomeProperty = new PropertyBool();
		public PropertyBool IsFriendHomeProperty
		{
			get
			{
				return _privateIsFriendHomeProperty;
			}

		}
		public bool IsFriendHome
		{
			get
			{
				return IsFriendHomeProperty.GetValue();
			}

			set
			{
				IsFriendHomeProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsLatelyVisit
		private readonly PropertyBool _privateIsLatelyVisitProperty = new PropertyBool();
		public PropertyBool IsLatelyVisitProperty
		{
			get
			{
				return _privateIsLatelyVisitProperty;
			}

		}
		public bool IsLatelyVisit
		{
			get
			{
				return IsLatelyVisitProperty.GetValue();
			}

			set
			{
				IsLatelyVisitProperty.SetValue(value);
			}

		}
		#endregion
		
		#region IsEquipPet
		private readonly PropertyBool _privateIsEquipPetProperty = new PropertyBool();
		public PropertyBool IsEquipPetProperty
		{
			get
			{
				return _privateIsEquipPetProperty;
			}

		}
		public bool IsEquipPet
		{
			get
			{
				return IsEquipPetProperty.GetValue();
			}

			set
			{
				IsEquipPetProperty.SetValue(value);
			}

		}
		#endregion

		/// <summary>
		/// friendInfo must not be null, as it is dereferenced without a check. Only slots 1 to 3
		/// are assigned here. The slot 4 and 5 flags and IsEquipPet keep whatever an earlier call
		/// stored.
		/// </summary>
		public void SetFriendProfile(RsFriendInfo friendInfo)
		{
			NickName = friendInfo.NickName;
			Title = friendInfo.Title;
			TodayMessage = friendInfo.TodayMessage;
			UserLevel = friendInfo.Level;
			IsFavorite = friendInfo.IsFavorite;
			IsFriend = friendInfo.IsFriend;
			IsBlock = friendInfo.IsBlock;
			Gender = friendInfo.Gender;
			Age = (friendInfo.ShowBirthday == true ? RsUtil.GetAgeText(friendInfo.Birthday) : "?");
			// MainProfileURLIdx picks the main slot: 1, 2 or 3 sets exactly that Main flag. Any
			// other value leaves all three false.
			IsMainProfileUrl = (friendInfo.MainProfileURLIdx == 1 ? true : false);
			IsMainProfile2Url = (friendInfo.MainProfileURLIdx == 2 ? true : false);
			IsMainProfile3Url = (friendInfo.MainProfileURLIdx == 3 ? true : false);
			// These lines must follow the Main flags, since they read them. With MainProfileURLIdx
			// 2 and non-empty URLs in slots 1 and 2, IsProfileUrl is true and IsProfile2Url is
			// false.
			IsProfileUrl = (string.IsNullOrEmpty(friendInfo.ProfileURL) == false && IsMainProfileUrl == false ? true : false);
			IsProfile2Url = (string.IsNullOrEmpty(friendInfo.Profile2URL) == false && IsMainProfile2Url == false ? true : false);
			IsProfile3Url = (string.IsNullOrEmpty(friendInfo.Profile3URL) == false && IsMainProfile3Url == false ? true : false);
			Followers = friendInfo.Followers;
			Following = friendInfo.Following;
			TodayVisited = friendInfo.TodayVisited;
			IsLatelyVisit = friendInfo.IsLatelyVisit;
		}

		/// <summary>
		/// Refreshes only the three counters after a friend edit. A null argument changes nothing.
		/// </summary>
		public void UpdateByEditFriend(RsFriendInfo friendInfo)
		{
			if (friendInfo != null)
			{
				Followers = friendInfo.Followers;
				Following = friendInfo.Following;
				TodayVisited = friendInfo.TodayVisited;
			}
		}

		/// <summary>
		/// Returns with every field unchanged if friendInfo or its profile is null. Unlike
		/// SetFriendProfile, this fills all five picture slots, sets IsEquipPet and takes the visit
		/// count from the caller.
		/// </summary>
		public void SetValrinorFriendProfile(ValrinorFriendInfo friendInfo, int todayVisitCount)
		{
			if (friendInfo == null
				|| friendInfo.profile == null)
			{
				return;
			}

			CurrentPlayerId = friendInfo.profile.playerId;
			NickName = friendInfo.profile.nickname;
			Title = RsUtil.GetTitle(friendInfo.profile.titleId);
			TodayMessage = friendInfo.profile.todayWord;
			UserLevel = friendInfo.profile.level;
			// Falls back to false when socialInfo or its contents are missing, so a stale favorite
			// flag is not carried over.
			IsFavorite = (friendInfo.socialInfo != null && friendInfo.socialInfo.contents != null ? friendInfo.socialInfo.contents.favorite : false);
			IsFriend = friendInfo.IsFriend;
			IsBlock = friendInfo.IsBlocked;
			Gender = friendInfo.profile.gender;
			// The birthday arrives as a Unix timestamp and is converted before the age text is
			// built.
			Age = (friendInfo.profile.showBirthday == true ? RsUtil.GetAgeText(RsUtil.UnixTimeStampToDateTime(friendInfo.profile.birthday)) : "?");
			// A slot is main when profileUrl is non-empty and equal to that slot's URL. If two
			// slots hold the same URL as profileUrl, both Main flags become true.
			IsMainProfileUrl = (string.IsNullOrEmpty(friendInfo.profile.profileUrl) == false && friendInfo.profile.profileUrl == friendInfo.profile.profile1Url ? true : false);
			IsMainProfile2Url = (string.IsNullOrEmpty(friendInfo.profile.profileUrl) == false && friendInfo.profile.profileUrl == friendInfo.profile.profile2Url ? true : false);
			IsMainProfile3Url = (string.IsNullOrEmpty(friendInfo.profile.profileUrl) == false && friendInfo.profile.profileUrl == friendInfo.profile.profile3Url ? true : false);
			IsMainProfile4Url = (string.IsNullOrEmpty(friendInfo.profile.profileUrl) == false && friendInfo.profile.profileUrl == friendInfo.profile.profile4Url ? true : false);
			IsMainProfile5Url = (string.IsNullOrEmpty(friendInfo.profile.profileUrl) == false && friendInfo.profile.profileUrl == friendInfo.profile.profile5Url ? true : false);
			IsProfileUrl = (string.IsNullOrEmpty(friendInfo.profile.profile1Url) == false && IsMainProfileUrl == false ? true : false);
			IsProfile2Url = (string.IsNullOrEmpty(friendInfo.profile.profile2Url) == false && IsMainProfile2Url == false ? true : false);
			IsProfile3Url = (string.IsNullOrEmpty(friendInfo.profile.profile3Url) == false && IsMainProfile3Url == false ? true : false);
			IsProfile4Url = (string.IsNullOrEmpty(friendInfo.profile.profile4Url) == false && IsMainProfile4Url == false ? true : false);
			IsProfile5Url = (string.IsNullOrEmpty(friendInfo.profile.profile5Url) == false && IsMainProfile5Url == false ? true : false);
			// Friends count on both sides. With followedCount 5, followCount 3 and friendCount 2,
			// Followers is 7 and Following is 5. If socialInfo or counts is missing, both counters
			// keep their previous values.
			if (friendInfo.socialInfo != null
				&& friendInfo.socialInfo.counts != null)
			{
				Followers = friendInfo.socialInfo.counts.followedCount + friendInfo.socialInfo.counts.friendCount;
				Following = friendInfo.socialInfo.counts.followCount + friendInfo.socialInfo.counts.friendCount;
			}
			// The visit count is passed in separately rather than read from friendInfo.
			TodayVisited = todayVisitCount;
			IsLatelyVisit = friendInfo.IsLatelyVisit;
			// Any equipped pet id above zero counts as a pet being equipped.
			IsEquipPet = friendInfo.profile.equippedPetId > 0;
		}

		/// <summary>
		/// Uses the same friend-inclusive sums as SetValrinorFriendProfile. It does nothing when
		/// friendInfo, socialInfo or counts is null.
		/// </summary>
		public void UpdateByEditFriend(ValrinorFriendInfo friendInfo)
		{
			if (friendInfo != null
				&& friendInfo.socialInfo != null
				&& friendInfo.socialInfo.counts != null)
			{
				Followers = friendInfo.socialInfo.counts.followedCount + friendInfo.socialInfo.counts.friendCount;
				Following = friendInfo.socialInfo.counts.followCount + friendInfo.socialInfo.counts.friendCount;
			}
		}
	}
}
