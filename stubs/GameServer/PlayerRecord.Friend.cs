// The game server's stand-in: what it keeps per player for friends and profiles.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Ids of the players this player follows, and of those it blocks.</summary>
        public HashSet<string> Follows = new HashSet<string>();
        public HashSet<string> Blocks = new HashSet<string>();

        /// <summary>The profile's word of the day.</summary>
        public string TodayWord = string.Empty;

        /// <summary>Hearts given by friends, by the giver's id.</summary>
        public Dictionary<string, int> HeartsFrom = new Dictionary<string, int>();

        /// <summary>Hearts this player took from friends' plants, in the form of UserHarvestFriendHeart.</summary>
        public List<JsonObject> HeartsTaken = new List<JsonObject>();
    }
}
