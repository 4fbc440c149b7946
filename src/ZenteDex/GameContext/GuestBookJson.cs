/*
 * Shape of a guestbook entry's JSON content. RsFriendAvatarManager parses it to get the visitor's
 * name, avatar and message.
 */
using UnityEngine;

namespace ZenteDex.GameContext{
    public class GuestBookJson
    {
        public string userId;
        public string nickName;
        public int level;
        public string profileUrl;
        public string avatarJson;
        public string content;
    }
}
