// The game server's stand-in: what it keeps per player for NPC requests, the player's own requests and the exchange machine.
using System.Collections.Generic;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Open NPC requests: request id -> RequestData id.</summary>
        public Dictionary<long, int> NpcRequests;

        /// <summary>The player's own requests (UserPlayerRequest).</summary>
        public List<System.Text.Json.Nodes.JsonObject> MyRequests = new List<System.Text.Json.Nodes.JsonObject>();

        /// <summary>A new player's exchange machine was placed.</summary>
        public bool ExchangeMachineGiven;

        /// <summary>The NPCs met (npc id -> friendship exp); null until the first login, when the visiting merchant is met.</summary>
        public Dictionary<int, int> NpcGfExp;
    }
}
