/*
 * Keeps one user's social state: lists of followed, favorite, blocked, blocking, recommended and
 * visiting user IDs, plus per-friend records of hearts taken and food eaten. The list helpers add
 * only when an ID is absent and remove only when it is present, and a bool reports which happened.
 * EditFriend combines these helpers with profile counters and RsNetFunction calls that update the
 * other user. The visit list, the recommendation time and the two per-friend dictionaries reset at
 * daily times from RsUtil.GetNextDailyResetTime, checked lazily when the data is read.
 */
using Newtonsoft.Json;
using ZenteDex.GameContext;
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
    [VersionAttribute(1)]
    public class RsDBFriend : RsDBVersion, ICloneable
    {
        // UpdateTime 이라는 변수명을 가진 자리는 추가 되었을때 일정 주기가 지난후에 변경되는 값을 저장한다.
        // 정확한 변경 시간을 체크를 할때는 체크해야될 시간에 어떻게 조작이 일어나도 문제가 되서는 안된다.
        // 그렇기에 UTC0 시간으로 체크한다.

        public enum eEatFoodResult
        {
            Success,
            AlreadyEat
        }
        public List<string> FriendIDList = new List<string>();             // 친구 추가된 것들
        public List<string> FavoriteFriendIDList = new List<string>();     // 즐겨 찾는 친구들
        public List<string> BlockFriendIDList = new List<string>();        // 내가 차단한 친구들
        public List<string> BlockMeFriendIDList = new List<string>();      // 나를 차단한 친구들
        public List<string> RecommandFriendIDList = new List<string>();    // 추천 친구의 ID 리스트
        public List<string> VisitFriendIDList = new List<string>();        // 방문한 친구의 ID 리스트
        public DateTime RecommandUpdateTime = new DateTime();       // 추천 하트가 갱신되는 시간
        public DateTime VisitUpdateTime = new DateTime();           // 방문 하트가 갱신되는 시간

        // 토끼 눌러서 보상 받은 정보 리스트
        public Dictionary<long, Dictionary<int, int>> RewHeartInfoDic = new Dictionary<long, Dictionary<int, int>>();

        // 친구 FieldObject_UniqueKey - 날짜 유저가 영양분을 준경우 돌려주는데 사용한다.
        // FriendID, FieldObject_UniqueKey
        public Dictionary<string, List<long>> HeartAcquireInfoDic;// HeartAcquireInfoDic 유저당 FieldObject_UniqueKey, 친구당 보낸 하트 UniqueKey
        /// <summary>
        /// Maps a friend ID to the FieldObject_UniqueKey values recorded for food eaten.
        /// AddEatFoodInfo keeps each key at most once per friend, and CheckDailyInit empties the
        /// map.
        /// </summary>
        public Dictionary<string, List<long>> EatFoodInfoDic = new Dictionary<string, List<long>>();
        /// <summary>
        /// Next daily reset time for the two per-friend dictionaries. A new object holds
        /// DateTime.MinValue, so the first CheckDailyInit resets at once.
        /// </summary>
        public DateTime ToDay = new DateTime();

        public RsDBFriend()
        {
        }

        /// <summary>
        /// Every ID list and every per-friend key list is copied, so the clone can be edited
        /// without changing the source. Both per-friend dictionaries always come back non-null, and
        /// they are empty when the source's was null.
        /// </summary>
        public object Clone()
        {
            RsDBFriend clone = (RsDBFriend)this.MemberwiseClone();
            clone.FriendIDList = RsNetFunction.DeepCopyList(FriendIDList);
            clone.FavoriteFriendIDList = RsNetFunction.DeepCopyList(FavoriteFriendIDList);
            clone.BlockFriendIDList = RsNetFunction.DeepCopyList(BlockFriendIDList);
            clone.BlockMeFriendIDList = RsNetFunction.DeepCopyList(BlockMeFriendIDList);
            clone.RecommandFriendIDList = RsNetFunction.DeepCopyList(RecommandFriendIDList);
            clone.VisitFriendIDList = RsNetFunction.DeepCopyList(VisitFriendIDList);

            Dictionary<string, List<long>> cloneHeart = new Dictionary<string, List<long>>();
            if (HeartAcquireInfoDic != null)
            {
                foreach (KeyValuePair<string, List<long>> item in HeartAcquireInfoDic)
                {
                    cloneHeart.Add(item.Key, RsNetFunction.DeepCopyList(item.Value));
                }
            }
            clone.HeartAcquireInfoDic = cloneHeart;
            Dictionary<string, List<long>> cloneFood = new Dictionary<string, List<long>>();
            if (EatFoodInfoDic != null)
            {
                foreach (KeyValuePair<string, List<long>> item in EatFoodInfoDic)
                {
                    cloneFood.Add(item.Key, RsNetFunction.DeepCopyList(item.Value));
                }
            }
            clone.EatFoodInfoDic = cloneFood;
            return clone;
        }

        /// <summary>
        /// True once the stored time is at or before UtcNow. new DateTime() is DateTime.MinValue,
        /// so this check and the visit check are both true on a new object until a Set call stores
        /// the next reset.
        /// </summary>
        public bool CheckRecommandUpdateTime()
        {
            return (RecommandUpdateTime <= RsTimeSystem.UtcNow);
        }
        public bool CheckVisitUpdateTime()
        {
            return (VisitUpdateTime <= RsTimeSystem.UtcNow);
        }
        public void SetNextRecommandUpdateTime()
        {
            // 다음날 오전 5시
            RecommandUpdateTime = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
        }

        public void SetNextVisitUpdateTime()
        {
            VisitUpdateTime = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
        }
        public bool IsFavoriteFriend(string FriendId)
        {
            return FavoriteFriendIDList.Contains(FriendId);
        }
        public bool IsFollowFriend(string FriendId)
        {
            return FriendIDList.Contains(FriendId);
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
        /// Adding a friend also takes the ID off the recommendation list. It returns false with no
        /// change when the ID is already a friend; the favorite and block helpers below follow the
        /// same add-if-absent, remove-if-present rule.
        /// </summary>
        public bool AddFriend(string AddFriendId)
        {
            if (FriendIDList.Contains(AddFriendId))
            {
                // 이미 친구로 추가되어 있습니다.
                return false;
            }
            if (RecommandFriendIDList.Contains(AddFriendId))
            {
                RecommandFriendIDList.Remove(AddFriendId);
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
                // 이미 Favorite으로 추가되어 있습니다.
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
                // 이미 추가되어 있습니다.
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
                // 이미 추가되어 있습니다.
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
        /// Goes through GetVisitIDList, so a list from a past day is cleared before the visitor is
        /// added. A visitor is stored once per day however many times they come.
        /// </summary>
        public void AddVisitUser(string VisitUserId)
        {
            List<string> VisitIDList = GetVisitIDList();
            if (!VisitIDList.Contains(VisitUserId))
            {
                VisitIDList.Add(VisitUserId);
            }
        }
        /// <summary>
        /// EditState is read as bit flags in three groups, handled in order: block, friend,
        /// favorite. In each group the add flag wins over the remove flag. The first failing step
        /// returns false, and steps already done, local or remote, are not undone.
        /// </summary>
        public bool EditFriend(RsDBUser dbUser, string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, ref RES_PROFILE_EDIT_FRIEND sendData)
        {
            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) ==
                REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
            {
                //추가 Block리스트에 추가
                if (!AddBlockFriend(FriendId))
                {
                    return false;
                }
                // friend records whether the ID left FriendIDList, and SetBlockFriend reports
                // through followers whether this user left the other user's list, so each counter
                // drops only for a link that existed.
                bool friend = false;
                bool followers = false;
                // 친구에서 제거
                friend = RemoveFriend(FriendId);
                if (friend)
                {
                    dbUser.Profile.SubFollowing();
                }
                // 차단 유저로 추가하려는 이유는 1. 대상 유저의 친구에서 제거하거나, 2. 대상 유저의 팔로워에서 제거한다.
                if (!RsNetFunction.SetBlockFriend(dbUser.Profile.UserID, FriendId, friend, ref followers))
                {
                    return false;
                }
                if (followers)
                {
                    dbUser.Profile.SubFollowers();
                }
            }
            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) ==
                REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
            {
                if (!RemoveBlockFriend(FriendId))
                {
                    return false;
                }
                if (!RsNetFunction.ReleaseBlockFriend(dbUser.Profile.UserID, FriendId))
                {
                    return false;
                }
            }

            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) ==
                REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
            {
                if (!AddFriend(FriendId))
                {
                    // When a block is lifted in the same request and the friend add fails, the
                    // call carries on and returns true, with only sendData.IsSuccess set to false.
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) ==
                        REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                    {
                        // Block 리절트 성공하고, AddFriend에 실패하면, 응답 정보에 실패여부만 체크해서 보낸다.
                        sendData.IsSuccess = false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A successful add raises this user's following count and, through
                    // RsNetFunction, the friend's follower count. It then fills
                    // sendData.AddFriendInfo for the response, and a null friend info fails the
                    // call.
                    dbUser.Profile.AddFollowing();
                    // 상대방의 Followers + 1
                    if (!RsNetFunction.AddFriendFollowers(FriendId))
                    {
                        return false;
                    }

                    // 친구 리스트 생성을 위해 호출
                    sendData.AddFriendInfo = RsNetFunction.GetFriendInfo(dbUser, FriendId, false);
                    if (sendData.AddFriendInfo == null)
                    {
                        return false;
                    }
                }
            }
            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) ==
                REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
            {
                if (!RemoveFriend(FriendId))
                {
                    return false;
                }
                dbUser.Profile.SubFollowing();
                // 상대방의 Followers - 1
                if (!RsNetFunction.SubFriendFollowers(FriendId))
                {
                    return false;
                }
            }
            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) ==
                REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
            {
                if (!AddFavoriteFriend(FriendId))
                {
                    return false;
                }
            }
            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) ==
                REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
            {
                if (!RemoveFavoriteFriend(FriendId))
                {
                    return false;
                }
            }
            return true;
        }

        public void InitByServer(string userid, RsDBUser dbUser)
        {

        }

        /// <summary>
        /// Empties both per-friend dictionaries but keeps the same instances, then moves ToDay to
        /// the next Kst daily reset.
        /// </summary>
        public void CheckDailyInit()
        {
            // The reset fires once RsTimeSystem.UtcNow reaches ToDay, which holds the next daily
            // reset time, the same way as the visit and recommend resets.
            if(ToDay <= RsTimeSystem.UtcNow)
            {
                if(HeartAcquireInfoDic != null)
                    HeartAcquireInfoDic.Clear();
                if(EatFoodInfoDic != null)
                    EatFoodInfoDic.Clear();
                ToDay = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
            }
        }

        #region 친구들에게 하트 받기. 
        /// <summary>
        /// Checks membership without calling CheckDailyInit, so it answers from whatever is stored,
        /// even a past day's records. A null map or an unknown friend gives false.
        /// </summary>
        public bool IsAcquireHeartObj(string FriendID, long FieldObject_UniqueKey)
        {
            if (HeartAcquireInfoDic == null)        // nullcheck
            {
                return false;
            }
            List<long> list = null;
            if (HeartAcquireInfoDic.TryGetValue(FriendID, out list))      // Friend 찾기.
            {
                for (int i = 0; i < list.Count; i++)
                {
                    long cfUniqueKey = list[i];
                    if (cfUniqueKey == FieldObject_UniqueKey)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Runs CheckDailyInit first so a past day's records are dropped. It then returns the
        /// friend's stored list itself, not a copy, or null when the friend has no entry.
        /// </summary>
        public List<long> GetAcquireHeartInfo(string FriendID)
        {
            CheckDailyInit();
            if (HeartAcquireInfoDic == null)        // nullcheck
            {
                return null;
            }
            List<long> list = null;
            HeartAcquireInfoDic.TryGetValue(FriendID, out list);      // Friend 찾기.
            return list;
        }
        /// <summary>
        /// Clears the list lazily: once VisitUpdateTime has passed, the list is emptied and the
        /// next reset time is stored before returning. The live list is returned, so changes made
        /// by callers land in stored state.
        /// </summary>
        public List<string> GetVisitIDList()
        {
            if (CheckVisitUpdateTime())
            {
                VisitFriendIDList.Clear();
                SetNextVisitUpdateTime();
            }
            return VisitFriendIDList;
        }
        /// <summary>
        /// Creates the dictionary on first use and a list for a new friend. It returns false when
        /// the key is already recorded for that friend. Otherwise it appends the key and hands back
        /// the friend's stored list through AcquireObjectUniqueKeyList. Unlike GetAcquireHeartInfo,
        /// it does not call CheckDailyInit.
        /// </summary>
        public bool AddAcquireHeartInfo(string FriendID, long FieldObject_UniqueKey, ref List<long> AcquireObjectUniqueKeyList)
        {
            List<long> list = null;
            if (HeartAcquireInfoDic == null)        // nullcheck
            {
                HeartAcquireInfoDic = new Dictionary<string, List<long>>();
            }
            if (HeartAcquireInfoDic.TryGetValue(FriendID, out list))      // Friend 찾기.
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (FieldObject_UniqueKey == list[i])
                    {
                        return false;
                    }
                }
                list.Add(FieldObject_UniqueKey);
            }
            else          // 상대를 찾지 못함. 
            {
                list = new List<long>();
                list.Add(FieldObject_UniqueKey);
                HeartAcquireInfoDic.Add(FriendID, list);
                AcquireObjectUniqueKeyList = list;
            }
            AcquireObjectUniqueKeyList = list;
            return true;
        }
        #endregion 끝
   
        #region 친구들에게 하트 주기.
        /// <summary>
        /// Number of food records for the friend, or 0 when the friend has no entry.
        /// </summary>
        public int GetEatFoodCount(string FriendID)
        {
            List<long> list = null;
            if (EatFoodInfoDic.TryGetValue(FriendID, out list))
            {
                return list.Count;
            }
            return 0;
        }
        public bool IsAlreadyEatFood(string FriendID, long FieldObject_UniqueKey)
        {
            List<long> list = null;
            if (!EatFoodInfoDic.TryGetValue(FriendID, out list))
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (FieldObject_UniqueKey == list[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Creates the friend's list on first use. It then returns AlreadyEat without adding if the
        /// key is present, and otherwise appends it and returns Success. No daily reset runs here;
        /// GetEatFoodInfo performs it.
        /// </summary>
        public eEatFoodResult AddEatFoodInfo(string FriendID, long FieldObject_UniqueKey)
        {
            List<long> list = null;
            if (!EatFoodInfoDic.TryGetValue(FriendID, out list))      // Friend 찾기.
            {
                list = new List<long>();
                EatFoodInfoDic.Add(FriendID, list);
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (FieldObject_UniqueKey == list[i])
                {
                    return eEatFoodResult.AlreadyEat;
                }
            }
            list.Add(FieldObject_UniqueKey);
            return eEatFoodResult.Success;
        }
        /// <summary>
        /// Works like GetAcquireHeartInfo for food records: the daily reset runs first, then the
        /// stored list or null is returned.
        /// </summary>
        public List<long> GetEatFoodInfo(string FriendID)
        {
            CheckDailyInit();
            if (EatFoodInfoDic == null)        // nullcheck
            {
                return null;
            }
            List<long> list = null;
            EatFoodInfoDic.TryGetValue(FriendID, out list);      // Friend 찾기.
            return list;

        }
        #endregion 끝
    }
}
