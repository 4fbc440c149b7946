// The game server's stand-in: what the guide book asks (NPC friendship, the items collected so far).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>No NPC friendship is kept yet: every NPC page of the book is locked.</summary>
        [Route("user/gfinfos/get")]
        JsonObject GetGFInfos(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["npcGoodFeelExps"] = new JsonObject() };
        }

        /// <summary>An item counts as collected once the player holds it.</summary>
        [Route("user/getUserCollectionBookItems")]
        JsonObject GetUserCollectionBookItems(PlayerRecord record, JsonObject body)
        {
            JsonObject items = new JsonObject();
            foreach (KeyValuePair<int, int> item in record.StackItems)
            {
                items[item.Key.ToString()] = new JsonObject { ["itemId"] = item.Key, ["regTime"] = GameServer.NowMilliseconds() };
            }
            return new JsonObject { ["userCollectionBookItems"] = items };
        }
    }
}
