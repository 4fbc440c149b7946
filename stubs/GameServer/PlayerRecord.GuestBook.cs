// The game server's stand-in: what it keeps per player for the guest book.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The entries written in this player's guest book (GuestBook fields, comment = the host's answer).</summary>
        public List<JsonObject> GuestBooks = new List<JsonObject>();

        /// <summary>What others did in this player's guest book (PlayerNotice fields, noticeGroup 1).</summary>
        public List<JsonObject> GuestBookNotices = new List<JsonObject>();

        public int NextGuestBookNo = 1;
    }
}
