// The game server's stand-in: what the guide book asks (NPC friendship, the items collected so far).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>The NPCs met and their friendship: a met NPC's page of the book is open.</summary>
        [Route("user/gfinfos/get")]
        JsonObject GetGFInfos(PlayerRecord record, JsonObject body)
        {
            JsonObject infos = new JsonObject();
            foreach (KeyValuePair<int, int> npc in record.NpcGfExp)
            {
                infos[npc.Key.ToString()] = NpcGfInfo(npc.Key, npc.Value);
            }
            return new JsonObject { ["npcGoodFeelExps"] = infos };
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
