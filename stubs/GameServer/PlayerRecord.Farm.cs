// The game server's stand-in: what it keeps per player for farming and crafting (issue 18).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Plots that hold or held a plant, by field object id, in the form of UserFieldObject.</summary>
        public Dictionary<long, JsonObject> Plots = new Dictionary<long, JsonObject>();

        /// <summary>Set once the starting seeds have been given.</summary>
        public bool SeedsGiven;
    }
}
