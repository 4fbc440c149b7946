/*
 * Keeps the player's friend state in one lazily created shared instance that other code reads and
 * edits. It holds two sets of data. ValrinorFriends, the NPC and recommendation lists and the
 * Valrinor block ID lists are built from server FriendInfo records wrapped as ValrinorFriendInfo.
 * FriendIDList and its favourite and block siblings are plain ID lists taken from an RsDBFriend by
 * SetByDB. UpdateByEditValrinorFriend and UpdateByEditFriend turn an eEditState flag set into
 * calls on the matching add and remove helpers. Each ValrinorFriendInfo works out its display
 * flags from its profile and social contents, and calls back into the shared instance to check
 * food eaten today.
 */
using UnityEngine;
using System;
using EZData;
using ZenteDex;
using ZenteDex.Network;
using System.Collections.Generic;

namespace  ZenteDex.GameContext
{
	public class CDFriend : Context
	{
		// ==========================================================
		// singleton
		// ==========================================================
		private static CDFriend m_instance=null;
		/// <summary>
		/// The instance is created on the first read and returned on every later read. The
		/// constructor is public, so an instance made with new is separate and does not share state
		/// with this one.
		/// </summary>
		public static CDFriend Get
		{
			get
			{
				if( m_instance == null )
				{
					m_instance = new CDFriend(); 
				}

				return m_instance;
			}
		}
		
		public CDFriend()
		{
		}

		/// <summary>
		/// Each value pairs a Property object, exposed for binding, with a plain property that
		/// reads and writes through that object's GetValue and SetValue.
		/// </summary>
		private readonly PropertyBool _privateIsExistFriendProperty = new PropertyBool();
		public PropertyBool IsExistFriendProperty
		{
			get { return _privateIsExistFriendProperty;}
		}
        public bool IsExistFriend
        {
            get { return IsExistFriendProperty.GetValue(); }
            set {IsExistFriendProperty.SetValue(value);}
        }

		private readonly PropertyInt _privateFriendCountProperty = new PropertyInt();
		public PropertyInt FriendCountProperty
		{
			get { return _privateFriendCountProperty;}
		}
		public int FriendCount
		{
			get { return FriendCountProperty.GetValue(); }
			set {FriendCountProperty.SetValue(value);}
		}

		private readonly PropertyInt _privateFriendMaxCountProperty = new PropertyInt();
		public PropertyInt FriendMaxCountProperty
		{
			get { return _privateFriendMaxCountProperty;}
		}
		public int FriendMaxCount
		{
			get { return FriendMaxCountProperty.GetValue(); }
			set {FriendMaxCountProperty.SetValue(value);}
		}

		private readonly PropertyBool _privateIsFriendPromotionProperty = new PropertyBool();
		public PropertyBool IsFriendPromotionProperty
		{
			get { return _privateIsFriendPromotionProperty;}
		}
		public bool IsFriendPromotion
		{
			get { return IsFriendPromotionProperty.GetValue(); }
			set {IsFriendPromotionProperty.SetValue(value);}
		}

		/// <summary>
		/// Friend list refreshes are timed from here. The UpdateTime setter hands each new time to
		/// this timer together with the friend-list fetch callback.
		/// </summary>
		public CDUpdateTimer UpdateTimer = new CDUpdateTimer();
        private DateTime m_UpdateTime = new DateTime();
		public DateTime UpdateTime
		{
			get { return m_UpdateTime; }
			// Assigning the same time again does nothing, so the timer is only rescheduled when
			// the value actually changes. If UpdateTimer has been set to null, the time is still
			// stored but no refresh is scheduled.
			set
            {
                if( m_UpdateTime != value )
                {
                    m_UpdateTime = value;
                    if (UpdateTimer != null)
                    {
               
                        UpdateTimer.SetUpdateTimer(m_UpdateTime, RsUIMode.WindowFriend._Get_Friend_List, eStandardTime.Utc);
                    }
                }
            }
		}

        /// <summary>
        /// Maps a player id to the food records eaten today. It stays null until SetUserFoodTable
        /// or AddUserEatFood runs, and SetUserFoodTable stores the caller's dictionary reference as
        /// given.
        /// </summary>
        private Dictionary<string, List<UserFoodTable>> todayEatenFoods = null;
        public void SetUserFoodTable(Dictionary<string, List<UserFoodTable>> todayEatenFoods)
        {
            this.todayEatenFoods = todayEatenFoods;
        }

        /// <summary>
        /// An id counts as having eaten only when its entry exists and holds at least one record.
        /// An absent key, an empty list and a null dictionary all give false.
        /// </summary>
        public bool IsUserEatFood(string playerId)
        {
            if(todayEatenFoods != null && todayEatenFoods.ContainsKey(playerId) && todayEatenFoods[playerId].Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Records a player as having eaten by adding a placeholder UserFoodTable that carries only
        /// ownerId, which makes IsUserEatFood true for that id. If the key is already present,
        /// nothing is added, even when its list is empty.
        /// </summary>
        public void AddUserEatFood(string playerId)
        {
            if (todayEatenFoods == null)
                todayEatenFoods = new Dictionary<string, List<UserFoodTable>>();

            if (!todayEatenFoods.ContainsKey(playerId))
            {
                var foodTable = new UserFoodTable();
                foodTable.ownerId = playerId;
                todayEatenFoods.Add(playerId, new List<UserFoodTable>());
                todayEatenFoods[playerId].Add(foodTable);
            }
        }

		/// <summary>
		/// These three lists hold wrapped server records. The NPC and recommendation lists are
		/// cleared and refilled in place, while ValrinorFriends is swapped for a new list by
		/// SetValrinorFriend.
		/// </summary>
		public List<ValrinorFriendInfo> ValrinorNpcFriends = new List<ValrinorFriendInfo>();
		public List<ValrinorFriendInfo> ValrinorRecommendFriends = new List<ValrinorFriendInfo>();
		public List<ValrinorFriendInfo> ValrinorFriends = new List<ValrinorFriendInfo>();

		/// <summary>
		/// These are player-id lists for the Valrinor flow, checked by linear scans with string
		/// equality.
		/// </summary>
		public List<String> BlockValrinorPlayerIds = new List<string>();
		public List<String> BlockerValrinorPlayerIds = new List<string>();

		/// <summary>
		/// These are the plain ID lists for the older flow. SetByDB replaces them with the
		/// RsDBFriend's own list objects, so the add and remove helpers below then edit those same
		/// list objects.
		/// </summary>
		public List<string> FriendIDList = new List<string>();
		public List<string> FavoriteFriendIDList = new List<string>();
		public List<string> BlockFriendIDList = new List<string>();
		public List<string> BlockMeFriendIDList = new List<string>();

		/// <summary>
		/// Replaces the whole friend list with a new list rather than editing it, so references to
		/// the old ValrinorFriends list keep the old contents. A null input yields an empty list and
		/// IsExistFriend false.
		/// </summary>
		public void SetValrinorFriend(List<FriendInfo> friendInfos)
		{
			List<ValrinorFriendInfo> sortedfriends = new List<ValrinorFriendInfo>();
			if (friendInfos!=null)
			{
				foreach(FriendInfo info in friendInfos)
				{
					ValrinorFriendInfo zinfo = new ValrinorFriendInfo(info);
					sortedfriends.Add(zinfo);
				}
			}
			ValrinorFriends = sortedfriends;

			IsExistFriend = ValrinorFriends!= null ? (ValrinorFriends.Count > 0) : false;
			FriendCount = ValrinorFriends != null ? ValrinorFriends.Count : 0;
			// The maximum count and promotion flag are read fresh from the server constants on
			// every call, not cached.
			FriendMaxCount = RsServerConstants.Get.USER_FOLLOW_MAX;
			IsFriendPromotion = RsServerConstants.Get.WAKEUP_PROMOTION;
		}

		/// <summary>
		/// Refills the existing list object, so anyone holding a reference to it sees the new NPCs.
		/// A null argument leaves the list empty.
		/// </summary>
		public void SetNpcFriends(List<FriendInfo> npcs)
		{
			if(ValrinorNpcFriends!=null) 
			{
				ValrinorNpcFriends.Clear();
				if(npcs!=null)
				{
					foreach (FriendInfo info in npcs)
					{
						ValrinorFriendInfo zinfo = new ValrinorFriendInfo(info);
						ValrinorNpcFriends.Add(zinfo);
					}
				}
			}
		}

		/// <summary>
		/// Keeps at most one recommendation. The candidate is dropped when it is the current user,
		/// already in ValrinorFriends or in the block list, so it should run after those lists are
		/// loaded. The wrapper is built with IsRecommand set.
		/// </summary>
		public void SetRecommendFriends(FriendInfo friendInfo)
		{
			if(ValrinorRecommendFriends!=null) 
			{
				ValrinorRecommendFriends.Clear();

				if(friendInfo != null && friendInfo.briefProfile != null)
                {
					ValrinorFriendInfo zinfo = new ValrinorFriendInfo(friendInfo, true);
                
					if(RsNetwork.Get.UserID != zinfo.briefProfile.playerId && IsValrinorFriend(zinfo.briefProfile.playerId) == false && IsBlockValrinorFriend(zinfo.briefProfile.playerId) == false)
                    {
						ValrinorRecommendFriends.Add(zinfo);
					}
				}
			}
		}

		/// <summary>
		/// Duplicates are detected by the briefProfile playerId. This call does not touch
		/// FriendCount or IsExistFriend; UpdateByEditValrinorFriend refreshes them after editing.
		/// </summary>
		public bool AddValrinorFriend(FriendInfo AddFriendInfo)
		{
			if (ValrinorFriends!=null&&AddFriendInfo!=null)
			{
				foreach(ValrinorFriendInfo info in ValrinorFriends)
				{
					if(info!=null&&info.briefProfile!=null&&info.briefProfile.playerId==AddFriendInfo.briefProfile.playerId)
					{
						return false;
					}
				}
				ValrinorFriendInfo zinfo = new ValrinorFriendInfo(AddFriendInfo);
				ValrinorFriends.Add(zinfo);
				return true;
			}
			return false;
		}

		public bool RemoveValrinorFriend(string RemoveFriendId)
		{
			if (ValrinorFriends != null)
			{
				// The match is found first and removed after the loop, because removing from a
				// List during foreach throws InvalidOperationException on the next step. Only the
				// first matching entry is removed.
				ValrinorFriendInfo rInfo = null;
				foreach(ValrinorFriendInfo info in ValrinorFriends)
				{
					if(info!=null&&info.briefProfile!=null&&info.briefProfile.playerId==RemoveFriendId)
					{
						rInfo = info;
						break; 
					}
				}

				if (rInfo != null)
				{
					ValrinorFriends.Remove(rInfo);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only entries that have socialInfo can be marked. Missing contents are created on demand,
		/// and the call returns false when no such entry exists.
		/// </summary>
		public bool AddFavoriteValrinorFriend(string AddFavoriteFriendId)
		{
			if (ValrinorFriends!=null)
			{
				foreach(ValrinorFriendInfo info in ValrinorFriends)
				{
					if(info!=null&&info.briefProfile!=null&&info.briefProfile.playerId==AddFavoriteFriendId&&info.socialInfo!=null)
					{
						if(info.socialInfo.contents==null)
						{
							info.socialInfo.contents = new ValrinorSocialContents();
						}
						info.socialInfo.contents.favorite = true;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors AddFavoriteValrinorFriend. It returns true even when the entry was already not a
		/// favourite, because only the lookup can fail.
		/// </summary>
		public bool RemoveFavoriteValrinorFriend(string RemoveFavoriteFriendId)
		{
			if (ValrinorFriends != null)
			{
				foreach(ValrinorFriendInfo info in ValrinorFriends)
				{
					if(info!=null&&info.briefProfile!=null&&info.briefProfile.playerId==RemoveFavoriteFriendId&&info.socialInfo!=null)
					{
						if(info.socialInfo.contents==null)
						{
							info.socialInfo.contents = new ValrinorSocialContents();
						}
						info.socialInfo.contents.favorite = false;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns false for an id already present or a null list, so the list never gains a
		/// duplicate through this method.
		/// </summary>
		public bool AddBlockValrinorFriend(String AddBlockFriendId)
		{
			if (BlockValrinorPlayerIds != null)
			{
				foreach(String id in BlockValrinorPlayerIds)
				{
					if(id == AddBlockFriendId)
					{
						return false;
					}
				}
				BlockValrinorPlayerIds.Add (AddBlockFriendId);
				return true;
			}

			return false;
		}

		public bool RemoveBlockValrinorFriend(String RemoveBlockFriendId)
		{
			// This uses the same find-then-remove pattern as RemoveValrinorFriend to avoid
			// changing the list while it is being enumerated.
			String rID = null;
			if (BlockValrinorPlayerIds != null)
			{
				foreach(String id in BlockValrinorPlayerIds)
				{
					if(id == RemoveBlockFriendId)
					{
						rID = id;
						break;
					}
				}
				if (rID != null)
				{
					BlockValrinorPlayerIds.Remove(rID);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Kept in the same way as the block list, with a dedupe on add and a find-then-remove on
		/// remove.
		/// </summary>
		public bool AddBlockerValrinorFriend(String AddBlockFriendId)
		{
			if (BlockerValrinorPlayerIds != null)
			{
				foreach(String id in BlockerValrinorPlayerIds)
				{
					if(id == AddBlockFriendId)
					{
						return false;
					}
				}
				BlockerValrinorPlayerIds.Add (AddBlockFriendId);
				return true;
			}
			
			return false;
		}
		
		public bool RemoveBlockerValrinorFriend(String RemoveBlockFriendId)
		{
			String rID = null;
			if (BlockerValrinorPlayerIds != null)
			{
				foreach(String id in BlockerValrinorPlayerIds)
				{
					if(id == RemoveBlockFriendId)
					{
						rID = id;
						break;
					}
				}
				if (rID != null)
				{
					BlockerValrinorPlayerIds.Remove(rID);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A null argument leaves the current list untouched. Otherwise the contents are replaced
		/// in place, copying the ids as given, including any duplicates.
		/// </summary>
		public void SetBlockValrinorPlayerIds(List<String> BlockFriendIds)
		{
			if (BlockFriendIds != null)
			{
				BlockValrinorPlayerIds.Clear();
				foreach(String id in BlockFriendIds)
				{
					BlockValrinorPlayerIds.Add (id);
				}
			}
		}

		/// <summary>
		/// Follows the same rules as SetBlockValrinorPlayerIds: null is ignored and anything else
		/// replaces the contents in place.
		/// </summary>
		public void SetBlockerValrinorPlayerIds(List<String> BlockerFriendIds)
		{
			if (BlockerFriendIds != null)
			{
				BlockerValrinorPlayerIds.Clear ();
				foreach (String id in BlockerFriendIds)
				{
					BlockerValrinorPlayerIds.Add (id);
				}
			}
		}

		public bool IsBlockValrinorFriend(String playerId)
		{
			if (BlockValrinorPlayerIds != null)
			{
				foreach (String id in BlockValrinorPlayerIds)
				{
					if (id == playerId)
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		public bool IsBlockerValrinorFriend(String playerId)
		{
			if (BlockerValrinorPlayerIds != null)
			{
				foreach (String id in BlockerValrinorPlayerIds)
				{
					if (id == playerId)
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		public bool IsValrinorFriend(string playerId)
		{
			if(ValrinorFriends!=null)
			{
				foreach(ValrinorFriendInfo info in ValrinorFriends)
				{
					if(info!=null&&info.briefProfile!=null&&info.briefProfile.playerId==playerId)
					{
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Matches on briefProfile playerId against the single-entry recommendation list filled by
		/// SetRecommendFriends.
		/// </summary>
		public bool IsRecommandFriend(String playerId)
		{
			foreach (ValrinorFriendInfo info in ValrinorRecommendFriends)
			{
				if (info.briefProfile != null && info.briefProfile.playerId == playerId)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True while another friend still fits. For example, with USER_FOLLOW_MAX 100, 99 friends
		/// give true and 100 give false. A null list gives false.
		/// </summary>
		public bool IsEnoughValrinorFriendCount()
		{
			if(ValrinorFriends!=null)
			{
				return ValrinorFriends.Count < RsServerConstants.Get.USER_FOLLOW_MAX;
			}

			return false;
		}

		public bool UpdateByEditValrinorFriend(string PlayerId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, FriendInfo AddFriendInfo = null)
		{
			// Each pair of flags is exclusive, and the Add flag wins when both Add and Remove are
			// set. A failed step sets state to false but does not stop later steps, so the result
			// is false if any step failed. For example, AddFriend | AddBlock first adds the
			// friend, then the block branch removes it again and blocks the id, returning true
			// when both steps succeed.
			bool state = true;

			if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
			{
				if(AddFavoriteValrinorFriend(PlayerId) == false)
				{
					state = false;
				}
			}
			else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
			{
				if(RemoveFavoriteValrinorFriend(PlayerId) == false)
				{
					state = false;
				}
			}

			if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
			{
				if(AddValrinorFriend(AddFriendInfo) == false)
				{
					state = false;
				}
			}
			else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
			{
				if(RemoveValrinorFriend(PlayerId) == false)
				{
					state = false;
				}
			}

			if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
			{
				// The removal result is ignored, so blocking someone who is not in the friend list
				// does not count as a failure. The open item-info popup and any square-map player
				// for that id are cleared before the id is added to the block list.
				RemoveValrinorFriend(PlayerId);
				if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.invenroty_popup_info))
				{
					RsUIMode.WindowItemInfo.RefreshFoodEaterInfo(PlayerId);
				}
				if(ObjectManager.instance.CurFieldType == FieldType.Square) // 광장 맵 상태일 시 플레이어 삭제.
				{
					RsSquareMgr.Get.DestroyPlayer(PlayerId);
				}

				if(AddBlockValrinorFriend(PlayerId) == false)
				{
					state = false;
				}
			}
			else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
			{
				if(RemoveBlockValrinorFriend(PlayerId) == false)
				{
					state = false;
				}
			}

			// The bound counters are recomputed after all edits, whatever the outcome, so the UI
			// reflects any steps that did succeed.
			IsExistFriend = ValrinorFriends!= null ? (ValrinorFriends.Count > 0) : false;
			FriendCount = ValrinorFriends != null ? ValrinorFriends.Count : 0;
			FriendMaxCount = RsServerConstants.Get.USER_FOLLOW_MAX;

			return state;
		}

		/// <summary>
		/// Returns the first entry whose briefProfile playerId matches, or null.
		/// </summary>
		public ValrinorFriendInfo GetValrinorFriendInfo(string playerId)
		{
			if(ValrinorFriends!=null)
			{
				foreach (ValrinorFriendInfo info in ValrinorFriends)
				{
					if (info != null && info.briefProfile != null && info.briefProfile.playerId == playerId)
					{
						return info;
					}
				}
				
			}

			return null;
		}

		/// <summary>
		/// Only toggles between FOLLOW and FRIEND; entries with other relation types are left as
		/// they are. The loop does not stop at the first hit, so every matching entry is updated.
		/// </summary>
		public void UpdateFriendRelation(string playerId, bool IsAddFriend)
		{
			if (ValrinorFriends!=null)
			{
				foreach(ValrinorFriendInfo info in ValrinorFriends)
				{
					if(info!=null&&info.briefProfile!=null&&info.socialInfo !=null && info.briefProfile.playerId == playerId)
					{
						if (IsAddFriend)
						{
							if(info.socialInfo.relationType == ValrinorSocialEntity.RelationType.FOLLOW)
							{
								info.socialInfo.relationType = ValrinorSocialEntity.RelationType.FRIEND;
							}
						}
						else
						{
							if(info.socialInfo.relationType == ValrinorSocialEntity.RelationType.FRIEND)// 친구라면 다시 팔로우로 돌아가야 함.
							{
								info.socialInfo.relationType = ValrinorSocialEntity.RelationType.FOLLOW;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sorts the given list in place and returns the same object. When bHeart is set, more
		/// remaining hearts come first; then come favourites, then entries with IsKaKaoFriend, then
		/// higher level, and finally playerId. For example, with a per-friend maximum of 3, a
		/// friend at todayHeartCount 1 has 2 left and sorts before one at 3, which has 0 left.
		/// </summary>
		public List<ValrinorFriendInfo> SortFriend(List<ValrinorFriendInfo> friendList, bool bHeart = false)
		{
			if (friendList == null)
			{
				return null;
			}
			
			friendList.Sort(delegate (ValrinorFriendInfo left, ValrinorFriendInfo right)
			                {
				if (bHeart)
				{
					// Missing social contents count as zero hearts used today, so such friends
					// rank as having the full allowance left.
					int leftRemain = left.socialInfo != null && left.socialInfo.contents != null ? (RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND - left.socialInfo.contents.todayHeartCount) : RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND;
					int rightRemain = right.socialInfo != null && right.socialInfo.contents != null ? RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND - right.socialInfo.contents.todayHeartCount : RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND;
					
					if (leftRemain < rightRemain)
					{
						return 1;
					}
					else if (leftRemain > rightRemain)
					{
						return -1;
					}
				}
				
				bool leftFavorite = left.socialInfo != null && left.socialInfo.contents != null ? left.socialInfo.contents.favorite : false;
				bool rightFavorite = right.socialInfo != null && right.socialInfo.contents != null ? right.socialInfo.contents.favorite : false;
				if (!leftFavorite && rightFavorite)
				{
					return 1;
				}
				else if (leftFavorite && !rightFavorite)
				{
					return -1;
				}
				
				bool leftKaKaoFriend = left.IsKaKaoFriend;
				bool rightKaKaoFriend = right.IsKaKaoFriend;
				if (!leftKaKaoFriend && rightKaKaoFriend)
				{
					return 1;
				}
				else if (leftKaKaoFriend && !rightKaKaoFriend)
				{
					return -1;
				}
				
				int leftLevel = left.briefProfile!=null ? left.briefProfile.level : 0;
				int rightLevel = right.briefProfile!=null ? right.briefProfile.level : 0;
				if (leftLevel < rightLevel)
				{
					return 1;
				}
				else if (leftLevel > rightLevel)
				{
					return -1;
				}

				// A missing profile compares as an empty string, which sorts before any id.
				// string.Compare here is culture-sensitive.
				string leftStr = left.briefProfile!=null ? left.briefProfile.playerId : string.Empty;
				string rightStr = right.briefProfile!=null ? right.briefProfile.playerId : string.Empty;
				int result = string.Compare(leftStr, rightStr);

				return result;
			});
			
			return friendList;
		}

		/// <summary>
		/// Matches on the full profile's playerId, not briefProfile, and also requires the entry to
		/// be flagged as an NPC.
		/// </summary>
		public bool IsVisitableNPC(string npcId)
		{
			foreach(ValrinorFriendInfo info in ValrinorNpcFriends)
			{
				if (info.IsNpc && info.profile.playerId.Equals(npcId))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The lists are taken by reference from dbFriend. Assigning UpdateTime goes through its
		/// setter, so the refresh timer is rescheduled whenever the stored time changes.
		/// </summary>
		public void SetByDB(RsDBFriend dbFriend)
		{
			FriendIDList = dbFriend.FriendIDList;
			FavoriteFriendIDList = dbFriend.FavoriteFriendIDList;
			BlockFriendIDList = dbFriend.BlockFriendIDList;
			BlockMeFriendIDList = dbFriend.BlockMeFriendIDList;
			UpdateTime = dbFriend.RecommandUpdateTime;
		}
		
		/// <summary>
		/// Unlike UpdateByEditValrinorFriend, this stops at the first failed step, so later flags in
		/// the same EditState are not applied.
		/// </summary>
		public bool UpdateByEditFriend(string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState)
		{
			// The pairs are exclusive in the same way as in UpdateByEditValrinorFriend, with the
			// Add flag checked first. These helpers work only on the plain ID lists.
			if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
			{
				if(AddFavoriteFriend(FriendId) == false)
				{
					return false;
				}
			}
			else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
			{
				if(RemoveFavoriteFriend(FriendId) == false)
				{
					return false;
				}
			}
			
			if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
			{
				if(AddFriend(FriendId) == false)
				{
					return false;
				}
			}
			else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
			{
				if(RemoveFriend(FriendId) == false)
				{
					return false;
				}
			}
			
			if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
			{
				if(AddBlockFriend(FriendId) == false)
				{
					return false;
				}
			}
			else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
			{
				if(RemoveBlockFriend(FriendId) == false)
				{
					return false;
				}
			}

			return true;
		}

		public bool IsBlockFriend(string FriendId)
		{
			return BlockFriendIDList.Contains(FriendId);
		}
		
		public bool IsBlockMeFriend(string FriendId)
		{
			return BlockMeFriendIDList.Contains(FriendId);
		}

		/// <summary>
		/// True while FriendIDList holds fewer ids than USER_FOLLOW_MAX, the same limit used for
		/// the Valrinor list.
		/// </summary>
		public bool IsEnoughFriendCount()
		{
			return FriendIDList.Count < RsServerConstants.Get.USER_FOLLOW_MAX;
		}

		/// <summary>
		/// Uses USER_BLOCK_MAX, a separate limit from the friend limit.
		/// </summary>
		public bool IsEnoughBlockFriendCount()
		{
			return BlockFriendIDList.Count < RsServerConstants.Get.USER_BLOCK_MAX;
		}

		/// <summary>
		/// This and the following add and remove helpers return false for a duplicate add or a
		/// missing remove, and true only when the list changed.
		/// </summary>
		public bool AddFriend(string AddFriendId)
		{
			if (FriendIDList.Contains(AddFriendId))
			{
				return false;
			}
			
			FriendIDList.Add(AddFriendId);
			return true;
		}
		
		public bool RemoveFriend(string RemoveFriendId)
		{
			if (FriendIDList.Contains(RemoveFriendId))
			{
				FriendIDList.Remove(RemoveFriendId);
				return true;
			}

			return false;
		}

		public bool AddFavoriteFriend(string AddFriendId)
		{
			if (FavoriteFriendIDList.Contains(AddFriendId))
			{
				return false;
			}
			
			FavoriteFriendIDList.Add(AddFriendId);
			return true;
		}
		
		public bool RemoveFavoriteFriend(string RemoveFriendId)
		{
			if (FavoriteFriendIDList.Contains(RemoveFriendId))
			{
				FavoriteFriendIDList.Remove(RemoveFriendId);
				return true;
			}
			
			return false;
		}

		public bool AddBlockFriend(string AddFriendId)
		{
			if (BlockFriendIDList.Contains(AddFriendId))
			{
				return false;
			}
			
			BlockFriendIDList.Add(AddFriendId);
			return true;
		}
		
		public bool RemoveBlockFriend(string RemoveFriendId)
		{
			if (BlockFriendIDList.Contains(RemoveFriendId))
			{
				BlockFriendIDList.Remove(RemoveFriendId);
				return true;
			}
			
			return false;
		}

		public bool AddBlockMeFriend(string AddFriendId)
		{
			if (BlockMeFriendIDList.Contains(AddFriendId))
			{
				return false;
			}
			
			BlockMeFriendIDList.Add(AddFriendId);
			return true;
		}
		
		public bool RemoveBlockMeFriend(string RemoveFriendId)
		{
			if (BlockMeFriendIDList.Contains(RemoveFriendId))
			{
				BlockMeFriendIDList.Remove(RemoveFriendId);
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Returns false when FriendIDList is null, instead of reading from it.
		/// </summary>
		public bool IsFriend(string UserId)
		{
			if (FriendIDList != null)
			{
				foreach (string Id in FriendIDList)
				{
					if (Id == UserId)
					{
						return true;
					}
				}
			}

            return false;
        }

        /// <summary>
        /// Unlike the ValrinorFriendInfo overload, there is no null check and no final tie-breaker, so
        /// entries equal on hearts, favourite and level can come out in any order.
        /// </summary>
        public List<RsFriendInfo> SortFriend(List<RsFriendInfo> friendList, bool bHeart = false)
        {
            friendList.Sort(delegate(RsFriendInfo left, RsFriendInfo right)
            {
                if (bHeart)
                {
                    // Only the split between having some hearts left and having none matters here;
                    // two friends with 1 and 5 remaining tie at this step, unlike the
                    // ValrinorFriendInfo overload, which compares the exact counts.
                    if (left.RemainHeartCount <= 0 && right.RemainHeartCount > 0)
                    {
                        return 1;
                    }
                    else if (left.RemainHeartCount > 0 && right.RemainHeartCount <= 0)
                    {
                        return -1;
                    }
                }

                if (!left.IsFavorite && right.IsFavorite)
                {
                    return 1;
                }
                else if (left.IsFavorite && !right.IsFavorite)
                {
                    return -1;
                }

                if (left.Level < right.Level)
                {
                    return 1;
                }
                else if (left.Level > right.Level)
                {
                    return -1;
                }

                return 0;
            });
            return friendList;
        }
    }

	/// <summary>
	/// Extends a server FriendInfo with flags computed once at construction. Changes in
	/// RsKaKaoFriendInfo afterwards are only seen by a newly built instance.
	/// </summary>
	public class ValrinorFriendInfo : FriendInfo
	{
		public bool IsRecommand;
		public bool IsNpc;
		public bool IsKaKaoFriend;
		public bool IsAllowMsg;
		public bool IsCheckWakeUpTime;
		public string uuid = string.Empty;
		public Nullable<int> VisitMyHomeDate;

		/// <summary>
		/// Copies the profile, briefProfile and socialInfo references from the source. NPCs skip
		/// the IsKaKaoFriend lookup, so every IsKaKaoFriend-derived field keeps its default for
		/// them.
		/// </summary>
		public ValrinorFriendInfo(FriendInfo friendInfo,bool IsRecommand = false)
		{
			profile = friendInfo.profile;
			briefProfile = friendInfo.briefProfile;
			socialInfo = friendInfo.socialInfo;
			this.IsRecommand = IsRecommand;
			
			IsNpc = friendInfo.npc;
			IsKaKaoFriend = IsNpc == false && RsKaKaoFriendInfo.Get.IsKaKaoFriend (playerId);
			
			if (IsKaKaoFriend)
			{
				IsAllowMsg = RsKaKaoFriendInfo.Get.GetKakaoFriendAllowMsg (playerId);
				uuid = RsKaKaoFriendInfo.Get.GetKakaoFriendId (playerId);
				IsCheckWakeUpTime = RsUtil.IsPossibleWakeUpFriend (uuid);
			}
		}
		
		/// <summary>
		/// Builds an entry from a brief profile alone, with a fresh social entity carrying the
		/// given relation and favourite flag. The full profile stays null, so playerId and nickname
		/// fall back to briefProfile.
		/// </summary>
		public ValrinorFriendInfo(UserBriefProfile briefProfile, bool IsRecommand = false, ValrinorSocialEntity.RelationType relationType = ValrinorSocialEntity.RelationType.NO_RELATION,bool Favorite = false)
		{
			this.briefProfile = briefProfile;
			this.socialInfo = new ValrinorSocialEntity();
			this.socialInfo.relationType = relationType;
			this.socialInfo.contents = new ValrinorSocialContents();
			this.socialInfo.contents.favorite = Favorite;
			
			this.IsRecommand = IsRecommand;
			IsNpc = false;
			IsKaKaoFriend = RsKaKaoFriendInfo.Get.IsKaKaoFriend (playerId);
			if (IsKaKaoFriend)
			{
				IsAllowMsg = RsKaKaoFriendInfo.Get.GetKakaoFriendAllowMsg (playerId);
				uuid = RsKaKaoFriendInfo.Get.GetKakaoFriendId (playerId);
				IsCheckWakeUpTime = RsUtil.IsPossibleWakeUpFriend (uuid);
			}
		}

		/// <summary>
		/// Prefers the full profile and falls back to briefProfile, then to an empty string.
		/// playerId below follows the same order.
		/// </summary>
		public string nickname
		{
			get
			{
				if (profile != null)
				{
					return profile.nickname;
				}
				else if (briefProfile != null)
				{
					return briefProfile.nickname;
				}
				else
				{
					return string.Empty;
				}
			}
		}
		
		public bool IsFavorite
		{
			get
			{
				if (socialInfo!=null&&socialInfo.contents!=null)
				{
					return socialInfo.contents.favorite;
				}

				return false;
			}
		}

		public bool IsBlocked 
		{
			get 
			{
				return socialInfo.relationType == ValrinorSocialEntity.RelationType.BLOCK;
			}
		}
		
		/// <summary>
		/// The user's own daily total is checked first. After that, a friend is harvestable while
		/// fewer than DAILY_HEART_BALLOON_MAX_PER_FRIEND hearts were taken today, and missing
		/// contents count as harvestable.
		/// </summary>
		public bool IsCanHarvestHeart
		{
			get
			{
				if(RsGlobalUserMgr.Get.MyData.Profile.TodayHeartCount>=RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_TOTAL)
				{
					return false;
				}

				if(socialInfo!=null&&socialInfo.contents!=null)
				{
					return (RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND-socialInfo.contents.todayHeartCount)>0;
				}

				return true;
			}
		}
		
		public string playerId
		{
			get
			{
				if (profile != null)
				{
					return profile.playerId;
				}
				else if (briefProfile != null)
				{
					return briefProfile.playerId;
				}
				else
				{
					return string.Empty;
				}
			}
		}

        public bool IsEatFood
        {
            get
            {
                return CDFriend.Get.IsUserEatFood(playerId);
            }
        }

        /// <summary>
        /// The heart icon needs IsCanHarvestHeart and the food icon needs it false, so at most one
        /// of the two icons is shown for an entry.
        /// </summary>
        public bool IsShowHeartIcon
        {
            get
            {
                return (IsRecommand == false && IsCanHarvestHeart == true);
            }
        }

        public bool IsShowEatFoodIcon
        {
            get
            {
                return (IsCanHarvestHeart == false && IsEatFood == false);
            }
        }

		/// <summary>
		/// IsBothFollow needs FRIEND only, whereas IsFriend below also accepts FOLLOW.
		/// </summary>
		public bool IsBothFollow
		{
			get
			{
				return socialInfo != null && socialInfo.relationType == ValrinorSocialEntity.RelationType.FRIEND;
		}
	}

	public bool IsFriend
		{
			get
			{
				return socialInfo != null && (socialInfo.relationType == ValrinorSocialEntity.RelationType.FRIEND || socialInfo.relationType == ValrinorSocialEntity.RelationType.FOLLOW);
			}
		}

		/// <summary>
		/// Recommended and NPC entries always count as recent. Others count while the last login
		/// plus USER_SLEEPING_TIME_DAY days is not before the server's UTC now. For example, a
		/// login 10 days ago with a 7-day window gives false.
		/// </summary>
		public bool IsLatelyVisit
		{
			get
			{
				if (IsRecommand == true)
				{
					return true;
				}

				if (IsNpc == true)
				{
					return true;
				}

				if (briefProfile != null)
				{
					DateTime downTime = RsUtil.UnixTimeStampToDateTime(briefProfile.lastLoginTime);
					downTime = downTime.AddDays(RsServerConstants.Get.USER_SLEEPING_TIME_DAY);

					return downTime >= RsNetwork.CalculateServerUtcNow;
				}
				
				return false;
			}
		}
		
		public bool IsShowLastVisitMyHomeTime
		{
			get 
			{
				return IsLatelyVisit && socialInfo != null && socialInfo.contents != null && socialInfo.contents.visitTime != 0;
			}
		}

		/// <summary>
		/// The result is cached in VisitMyHomeDate on first read, so later reads ignore the passing
		/// clock until VisitMyHomeDate is reset to null. The visit time is shifted forward eight
		/// hours, and calendar dates are compared with the server KST date. Each side is then
		/// adjusted by DAILY_RESET_TIME and the result is clamped at 0. For example, with a reset
		/// hour of 5, a visit at 10:00 on one day read at 03:00 the next day gives 1 + 0 - 1 = 0.
		/// </summary>
		public int LastVisitMyHomeDate
		{
			get 
			{
				if (VisitMyHomeDate == null)
				{
                    if (socialInfo != null && socialInfo.contents != null && socialInfo.contents.visitTime != 0)
                    {
                        DateTime visitTime = RsUtil.UnixTimeStampToDateTime(socialInfo.contents.visitTime) + new TimeSpan(8, 0, 0);

                        DateTime pre = new DateTime(visitTime.Year, visitTime.Month, visitTime.Day);
                        DateTime now = new DateTime(RsNetwork.CalculateServerKstNow.Year, RsNetwork.CalculateServerKstNow.Month, RsNetwork.CalculateServerKstNow.Day);
                        TimeSpan timeSpan = now - pre;

                        int resultDays = (int)timeSpan.TotalDays;
                        resultDays += ((visitTime.Hour < RsServerConstants.Get.DAILY_RESET_TIME) ? 1 : 0);
                        resultDays += (RsNetwork.CalculateServerKstNow.Hour < RsServerConstants.Get.DAILY_RESET_TIME) ? -1 : 0;

                        VisitMyHomeDate = Math.Max(resultDays, 0);
                    }
                    else
                    {
                        VisitMyHomeDate = 0;
                    }
				}
				
				return VisitMyHomeDate.Value;
			}
		}

		/// <summary>
		/// A value of 0 shows the today string, 1 to 14 the other-day string, and 15 or more the
		/// days-later string.
		/// </summary>
		public string LastVisitMyHomeString
		{
			get
			{
				if (LastVisitMyHomeDate > 0)
				{
					return LastVisitMyHomeDate < 15 ? RsString.Get (GameData.Ref_GameString.Visit_OtherDay_String) : RsString.Get (GameData.Ref_GameString.Visit_DaysLater_String);
				}
				return RsString.Get (GameData.Ref_GameString.Visit_Today_String);
			}
		}
	}

}
