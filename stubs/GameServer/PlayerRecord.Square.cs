// The game server's stand-in: what it keeps per player for the square.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The square channel the player is in (0: none).</summary>
        public int SquareChannel;

        /// <summary>The player as the channel shows it (PlayerInfo2: nickname, properties, location).</summary>
        public JsonObject SquarePlayer;
    }
}
