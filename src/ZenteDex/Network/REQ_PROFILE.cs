/*
 * Profile packets: refreshing the user's own profile, looking up another user by name, and editing
 * gender, birthday, the daily message and friend relations. They also choose, replace or delete
 * one of the indexed profile picture URLs.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.Network {
    public class REQ_PROFILE_UPDATE : Req_Base {
    }

    public class RES_PROFILE_UPDATE : Res_Base {
        public RsDBProfile dbProfile;
        public List<RsFriendInfo> VisitFriendInfo = new List<RsFriendInfo>();
    }

    public class REQ_GET_USER_PROFILE : Req_Base {
        public string UserName;
    }

    public class RES_GET_USER_PROFILE : Res_Base {
        public RsFriendInfo friend;
    }

    public class REQ_PROFILE_EDIT_INFO : Req_Base {
        public int gender;
        public DateTime birthday;
        public bool showbirthday;
    }

    public class RES_PROFILE_EDIT_INFO : Res_Base {
        public RsDBProfile dbProfile;
    }

    public class REQ_PROFILE_EDIT_MESSAGE : Req_Base {
        public string EditTodayMessage;
    }

    public class RES_PROFILE_EDIT_MESSAGE : Res_Base {
        public string EditTodayMessage;
    }

    public class REQ_PROFILE_EDIT_FRIEND : Req_Base {
        /// <summary>
        /// Bit flags with one power of two per action, so values can be combined. None is 1, not 0,
        /// and Block_AddFollow is RemoveBlock plus AddFriend, that is 64 | 8 = 72.
        /// </summary>
        public enum eEditState {
            None = 1,
            AddFavorite = 2,
            RemoveFavorite = 4,
            AddFriend = 8,
            RemoveFriend = 16,
            AddBlock = 32,
            RemoveBlock = 64,
            AutoAddFriend = 128,
            Block_AddFollow = RemoveBlock | AddFriend,
        }

        public eEditState EditState;
        public string FriendId;
    }

    public class RES_PROFILE_EDIT_FRIEND : Res_Base {
        public REQ_PROFILE_EDIT_FRIEND.eEditState EditState;
        public string FriendId;
        public RsFriendInfo AddFriendInfo;
        public RsFriendInfo UpdateFriendInfo;
        public string FriendNickName;
        /// <summary>
        /// Starts as true, so it reads as success unless set otherwise.
        /// </summary>
        public bool IsSuccess = true;
    }

    /// <summary>
    /// GetMainProfileUrl treats main index values 1 to 3 as the three picture URLs and any other
    /// value as none.
    /// </summary>
    public class REQ_SET_MAINPROFILE_IDX : Req_Base {
        public int Idx;
    }

    public class RES_SET_MAINPROFILE_IDX : Res_Base {
        public int Idx;
    }

    public class REQ_CHANGE_PROFILE_URL : Req_Base {
        public int Idx;
    }

    /// <summary>
    /// Returns the new URL for the picture slot given by Idx.
    /// </summary>
    public class RES_CHANGE_PROFILE_URL : Res_Base {
        public string Url;
        public int Idx;
    }

    public class REQ_DELETE_PROFILE_URL : Req_Base {
        public int Idx;
    }

    public class RES_DELETE_PROFILE_URL : Res_Base {
        public int Idx;
    }
}
