// The game server's stand-in: what it keeps per player for the post box and the options.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Set once the welcome mails have been sent.</summary>
        public bool PostGiven;

        /// <summary>Who may send gifts (the options' gift setting): 0 all, 1 friends, -1 nobody.</summary>
        public int PresentAllowType;

        /// <summary>The gifts this player sent (UserPresentHistory), oldest first.</summary>
        public List<JsonObject> PresentHistories = new List<JsonObject>();
    }
}
