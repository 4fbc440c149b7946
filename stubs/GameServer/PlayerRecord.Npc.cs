// The game server's stand-in: what it keeps per player for NPC requests (issue 20).
using System.Collections.Generic;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Open NPC requests: request id -> RequestData id.</summary>
        public Dictionary<long, int> NpcRequests;
    }
}
