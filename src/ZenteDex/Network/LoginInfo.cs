/*
 * Four counters for notices and unread items, held together as one record.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class LoginInfo
    {
        public int playerNoticeCount;
        public int timelineUnreadCount;
        public int guestBookNoticeCount;
        public int guestBookUnreadCount;
    }
}
