/*
 * Builds the friend view used by the friend list, search, block list and visit packets.
 * RsFriendInfo copies profile fields from the other user's record. It derives relationship flags
 * by querying the Friend data of both users: follow state in each direction, favorite and block
 * status from the viewer's side, and how many heart pickups remain today. Some derived flags read
 * others, so FollowState is set before IsFriend and RemainHeartCount before IsCanGetHeart. The
 * other classes are request and response packets that carry lists of these objects.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class RsFriendInfo {
        public enum eFollowState {
            None,
            Only_User_Follow,
            Only_Friend_Follow,
            Both_Follow,
        }

        public enum eGender {
            None,
            Male,
            FeMale,
        }

        public string UserId;
        public int StarTree;
        public string NickName;
        public int Level;
        public int MainProfileURLIdx;
        public string ProfileURL;
        public string Profile2URL;
        public string Profile3URL;
        public string Title;
        public DateTime Birthday;
        public bool ShowBirthday;
        public string TodayMessage;
        /// <summary>
        /// Kept as the raw int; GetGender maps 1 and 2 to the enum and anything else to None.
        /// </summary>
        public int Gender;
        public eFollowState FollowState;
        public bool IsRecommand;
        public bool IsFavorite; // 즐겨찾기 추가 여부
        public bool IsCanGetHeart;
        public bool IsLatelyVisit; // 최근 7일내 방문
        public bool IsFriend;
        public bool IsBlock;
        public bool IsNpc;
        public RsDBChar FriendChar;
        public int Followers;
        public int Following;
        public int TodayVisited;


        /// <summary>
        /// Heart pickups still allowed from this user today, as computed by GetRemainHeartCount.
        /// </summary>
        public int RemainHeartCount;

        /// <summary>
        /// Leaves every field at its default, for instances that are filled without user records.
        /// </summary>
        public RsFriendInfo() { }

        /// <summary>
        /// MydbUser is the viewer and frienddbUser the user being described. Both need loaded
        /// Profile and Friend data, because every derived flag dereferences them directly.
        /// </summary>
        public RsFriendInfo(RsDBUser MydbUser, RsDBUser frienddbUser, bool IsRecommand = false,bool IsNpc = false) {
            this.UserId = frienddbUser.Profile.UserID;
            this.StarTree = frienddbUser.Profile.StarTreeID;
            this.NickName = frienddbUser.Profile.NickName;
            this.Level = frienddbUser.LevelInfo.UserLevel;
            this.MainProfileURLIdx = frienddbUser.Profile.MainProfileUrlIdx;
            this.ProfileURL = frienddbUser.Profile.ProfileUrl;
            this.Profile2URL = frienddbUser.Profile.Profile2Url;
            this.Profile3URL = frienddbUser.Profile.Profile3Url;
            this.Title = frienddbUser.Profile.Title;
            this.Birthday = frienddbUser.Profile.Birthday;
            this.ShowBirthday = frienddbUser.Profile.ShowBirthday;
            this.TodayMessage = frienddbUser.Profile.TodayMessage;
            this.Gender = frienddbUser.Profile.Gender;
            // Asks the viewer whether they follow the friend, and the friend whether they follow
            // the viewer; for example, true and false give Only_User_Follow.
            this.FollowState = GetFollowState(MydbUser.Friend.IsFollowFriend(frienddbUser.Profile.UserID), frienddbUser.Friend.IsFollowFriend(MydbUser.Profile.UserID));
            this.IsRecommand = IsRecommand;
            this.IsFavorite = MydbUser.Friend.IsFavoriteFriend(frienddbUser.Profile.UserID);
            // Recent when the last play time plus seven days is at or after the current UTC time;
            // a user last seen six days ago counts, one seen eight days ago does not.
            this.IsLatelyVisit = frienddbUser.Profile.LastPlayTime.AddDays(7) >= RsTimeSystem.UtcNow; // 일주일이내 최근 방문
            // Counts as a friend whenever the viewer follows them, mutual or not;
            // Only_Friend_Follow does not count.
            this.IsFriend = this.FollowState == eFollowState.Only_User_Follow || this.FollowState == eFollowState.Both_Follow ? true : false;
            this.IsBlock = MydbUser.Friend.IsBlockFriend((frienddbUser.Profile.UserID));
            this.RemainHeartCount = GetRemainHeartCount(MydbUser, frienddbUser.Profile.UserID);
            // A heart can be picked up only while pickups remain today and the viewer follows this
            // user.
            this.IsCanGetHeart = this.RemainHeartCount > 0 && IsFriend ? true : false;
            this.IsNpc = IsNpc;
            this.FriendChar = frienddbUser.Char;

            this.Followers = frienddbUser.Profile.Followers;
            this.Following = frienddbUser.Profile.Following;
            this.TodayVisited = frienddbUser.Profile.TodayVisited;
        }

        /// <summary>
        /// Chooses among the three stored URLs with a 1-based index: 1, 2 and 3 pick ProfileURL,
        /// Profile2URL and Profile3URL, and 0 or any other value gives an empty string.
        /// </summary>
        public string GetMainProfileUrl() {
            switch(MainProfileURLIdx) {
                case 1: {
                        return ProfileURL;
                    }
                case 2: {
                        return Profile2URL;
                    }
                case 3: {
                        return Profile3URL;
                    }
            }
            return string.Empty;
        }

        private eGender GetGender(int Gender) {
            switch(Gender) {
                case 1: return eGender.Male;
                case 2: return eGender.FeMale;
                default: return eGender.None;
            }
        }

        /// <summary>
        /// Tests the mutual case first so that neither one-way case hides it.
        /// </summary>
        private eFollowState GetFollowState(bool UserFollow, bool FriendFollow) {
            if(UserFollow && FriendFollow)
                return eFollowState.Both_Follow;

            if(UserFollow)
                return eFollowState.Only_User_Follow;

            if(FriendFollow)
                return eFollowState.Only_Friend_Follow;

            return eFollowState.None;
        }

        /// <summary>
        /// Remaining count is the per-friend daily maximum minus the pickups already recorded for
        /// this friend, and a null record counts as zero; with a maximum of 3 and 1 recorded, 2
        /// remain.
        /// </summary>
        private int GetRemainHeartCount(RsDBUser MydbUser, string FriendID) {
            var acquirList = MydbUser.Friend.GetAcquireHeartInfo(FriendID);
            int acquireCount = acquirList != null ? acquirList.Count : 0;

            return RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND - acquireCount;
        }
    }

    public class REQ_FRIEND_LIST : Req_Base {
    }

    public class RES_FRIEND_LIST : Res_Base {
        public List<RsFriendInfo> FriendInfos;
        public DateTime RecommandUpdateTime;
    }

    public class REQ_FRIEND_SEARCH : Req_Base {
        public string SearchText;
    }

    public class RES_FRIEND_SEARCH : Res_Base {
        public List<RsFriendInfo> FindFriendInfos;
    }

    public class REQ_BLOCKFRIEND_LIST : Req_Base {
    }

    public class RES_BLOCKFRIEND_LIST : Res_Base {
        public List<RsFriendInfo> BlockFriendInfos;
    }

    public class REQ_VISIT_USER : Req_Base {
        public string VisitUserID;
    }

    /// <summary>
    /// Everything the client needs to show another user's home: profile, character, home, level,
    /// market and requests, plus friend and visitor lists and which field objects have already been
    /// collected.
    /// </summary>
    public class RES_VISIT_USER : Res_Base {
        public string VisitUserID;
        public RsDBProfile Profile;
        public RsDBChar Char;
        public RsDBHome Home;
        public RsDBLevelInfo LevelInfo;
        public RsDBMarket Market;
        public List<long> AcquireObjectUniqueKeyList;
        public List<RsFriendInfo> FriendInfos;
        public List<RsFriendInfo> MyVisitorInfos;

        public List<long> EatFoodUniqueKeyList; // 필드 식기에 먹은 기록. 가구가 다시 설치 되었을 때 식기비우기가 필요하다

        public RsFriendInfo VisitFriendInfo; // 방문한 친구 정보

        public Dictionary<long, RsDBRequestItem> FriendRequests = new Dictionary<long, RsDBRequestItem>();
    }

    /// <summary>
    /// 친구에게서 하트 획득
    /// FieldObject_UniqueKey : 획득한 필드 오브젝트의 UniqueKey
    /// </summary>
    public class REQ_VISIT_HEART_ACQUIRE : Req_Base {
        public string FriendID;
        public long FieldObject_UniqueKey;
    }

    /// <summary>
    /// Echoes the friend and object key that were requested. bAcquireSuccess tells whether the
    /// pickup went through, and the packet carries the refreshed collected-key list, the profile
    /// and the inventory changes.
    /// </summary>
    public class RES_VISIT_HEART_ACQUIRE : Res_Base {
        public bool bAcquireSuccess;
        public string FriendID;
        public long FieldObject_UniqueKey;
        public List<long> AcquireObjectUniqueKeyList;
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        /// <summary>
        /// Int-to-int map of rewarded hearts; it starts empty rather than null.
        /// </summary>
        public Dictionary<int, int> RewHeartDic = new Dictionary<int, int>();
    }
}
