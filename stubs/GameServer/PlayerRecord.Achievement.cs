// The game server's stand-in: the player's achievements (their states) and the title in use.
using System.Collections.Generic;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Achievement id: state once completed (1) or rewarded (2).</summary>
        public Dictionary<int, int> AchieveStates = new Dictionary<int, int>();

        /// <summary>The achievement whose title is in use (0: none).</summary>
        public int TitleId;
    }
}
