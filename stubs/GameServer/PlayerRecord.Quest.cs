// The game server's stand-in: the player's quests, login bonus, achievements and title.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Quests given and not yet finished, by quest id (UserQuest).</summary>
        public Dictionary<int, JsonObject> Quests = new Dictionary<int, JsonObject>();

        /// <summary>Quest ids already given once (a finished quest is not given again).</summary>
        public HashSet<int> QuestsGiven = new HashSet<int>();

        /// <summary>The UTC day (yyyy-MM-dd) of the last login bonus, and how many were taken.</summary>
        public string LoginBonusDay;
        public int LoginBonusCount;

        /// <summary>The UTC month (yyyy-MM) of the last monthly bonus, and how many were taken in it.</summary>
        public string MonthlyBonusMonth;
        public int MonthlyBonusCount;

        public JsonObject QuestsJson()
        {
            JsonObject quests = new JsonObject();
            foreach (KeyValuePair<int, JsonObject> pair in Quests)
            {
                quests[pair.Key.ToString()] = pair.Value.DeepClone();
            }
            return quests;
        }
    }
}
