// The game server's stand-in: what it keeps per player for the room.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Set once the starting furniture has been given.</summary>
        public bool RoomGiven;

        /// <summary>The player's fields (the home, field 1, and a small room) with their names.</summary>
        public JsonArray Fields = new JsonArray(
            new JsonObject { ["fieldSeq"] = 1, ["fieldId"] = 1, ["fieldName"] = string.Empty, ["level"] = 1 },
            new JsonObject { ["fieldSeq"] = 15001, ["fieldId"] = 15001, ["fieldName"] = string.Empty, ["level"] = 1 });

        /// <summary>The open zones (the home's living room and yard, the small room's back yard of the yard's group, at first).</summary>
        public JsonArray Zones = new JsonArray(
            new JsonObject { ["zoneSeq"] = 1, ["fieldSeq"] = 1, ["zoneId"] = 1, ["zoneGroupId"] = 1 },
            new JsonObject { ["zoneSeq"] = 2, ["fieldSeq"] = 1, ["zoneId"] = 2, ["zoneGroupId"] = 2 },
            new JsonObject { ["zoneSeq"] = 15003, ["fieldSeq"] = 15001, ["zoneId"] = 15003, ["zoneGroupId"] = 2 });
    }
}
