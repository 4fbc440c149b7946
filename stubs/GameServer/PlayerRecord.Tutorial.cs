// The game server's stand-in: what it keeps per player for the tutorial and account creation.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The tutorial's save points reached, in order (UserTutorial: savePointId, tutorialId, rewardId).</summary>
        public List<JsonObject> Tutorials = new List<JsonObject>();
    }
}
