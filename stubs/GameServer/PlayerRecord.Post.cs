// The game server's stand-in: what it keeps per player for the post box and the options (issue 26).
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Set once the welcome mails have been sent.</summary>
        public bool PostGiven;
    }
}
