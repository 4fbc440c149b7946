/*
 * Short profile: id, nickname, level, todayWord, last login time, profile URL and a present-allow
 * setting. UserProfile and UserVisitHistoryEx are built on it.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserBriefProfile
    {
        public const long serialVersionUID = 2825020853888461458L;

        public const int PRESENT_ALL_ALLOW = 0;
        public const int PRESENT_FRIENDS_ALLOW = 1;
        /// <summary>
        /// Deny is -1 and has no alias in AllowType, while an unset presentAllowType is 0, which
        /// equals PRESENT_ALL_ALLOW.
        /// </summary>
        public const int PRESENT_DENY = -1;

        /// <summary>
        /// The same presentAllowType values under the names the screens use.
        /// </summary>
        public static class AllowType
        {
            public const int ALL = PRESENT_ALL_ALLOW;
            public const int ONLY_FRIEND = PRESENT_FRIENDS_ALLOW;
        }

        public string playerId;
        public string nickname;
        public int level;
        public string todayWord;
        public long lastLoginTime;
        public string profileUrl;
        public int presentAllowType;
    }
}
