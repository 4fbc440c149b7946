// The game server's stand-in: the player's daily missions for the day (rewards taken).
using System.Collections.Generic;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The UTC day the missions below belong to (yyyy-MM-dd).</summary>
        public string DailyMissionDay;

        /// <summary>Missions whose reward was taken that day.</summary>
        public HashSet<int> DailyMissionsRewarded = new HashSet<int>();

        /// <summary>The day's board reward was taken.</summary>
        public bool DailyMissionBoardRewarded;
    }
}
