// The game server's stand-in: what it keeps per player for the level.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Levels taken during the request being answered, sent with its answer.</summary>
        public JsonArray LevelUpInfos = new JsonArray();
    }
}
