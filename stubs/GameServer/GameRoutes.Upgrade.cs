// The game server's stand-in: upgrading a placed object (issue 17). The next grade's materials
// (ItemData ReqItemId/ReqItemValue) leave the bag, the object waits its GrowthTime, then becomes the next grade.
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>The placed object's record; a preset object first upgraded takes its item and place from its preset row.</summary>
        static JsonObject Upgraded(PlayerRecord record, long id)
        {
            JsonObject placed;
            if (record.FieldObjects.TryGetValue(id, out placed) || record.Upgraded.TryGetValue(id, out placed))
            {
                return placed;
            }
            int itemId = (int)Data("FieldPreset", "CreateIndex", (int)id, "ItemId");
            if (itemId <= 0)
            {
                return null;
            }
            placed = new JsonObject
            {
                ["id"] = id, ["parentId"] = 0, ["zoneSeq"] = 1, ["itemId"] = itemId, ["state"] = 0, ["upgradeTime"] = 0, ["isFlip"] = false,
                ["posX"] = Data("FieldPreset", "CreateIndex", (int)id, "TileCoordX"), ["posY"] = Data("FieldPreset", "CreateIndex", (int)id, "TileCoordY"), ["remainedCount"] = 0,
            };
            record.Upgraded[id] = placed;
            return placed;
        }

        [Route("field/object/upgrade/begin")]
        object UpgradeBegin(PlayerRecord record, JsonObject body)
        {
            JsonObject placed = Upgraded(record, Long(body, "fieldObjectId"));
            int target = Int(body, "targetItemId");
            if (placed == null || target <= 0)
            {
                return Reply.Error(GameServer.BadRequest, "NO_OBJECT");
            }
            string[] need = (DataText("ItemData", "ItemId", target, "ReqItemId") ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries);
            string[] needCounts = (DataText("ItemData", "ItemId", target, "ReqItemValue") ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < need.Length && i < needCounts.Length; i++)
            {
                int have;
                record.StackItems.TryGetValue(int.Parse(need[i]), out have);
                if (have < int.Parse(needCounts[i]))
                {
                    return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
                }
            }
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            for (int i = 0; i < need.Length && i < needCounts.Length; i++)
            {
                int itemId = int.Parse(need[i]);
                AddStack(record, itemId, -int.Parse(needCounts[i]));
                if (record.StackItems.ContainsKey(itemId)) updated[itemId.ToString()] = record.StackItem(itemId);
                else removed.Add(itemId);
            }
            placed["state"] = 1;
            placed["upgradeTime"] = GameServer.NowMilliseconds() + Data("ItemData", "ItemId", target, "GrowthTime") * 1000;
            return new JsonObject
            {
                ["money"] = record.Money(),
                ["updatedFieldObject"] = placed.DeepClone(),
                ["modifiedStackItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed },
                ["modifiedDressroomItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
            };
        }

        [Route("field/object/upgrade/complete")]
        object UpgradeComplete(PlayerRecord record, JsonObject body)
        {
            JsonObject placed = Upgraded(record, Long(body, "fieldObjectId"));
            if (placed == null || (int?)placed["state"] != 1
                || (!Bool(body, "isPass") && (long)placed["upgradeTime"] > GameServer.NowMilliseconds() + 2000))
            {
                return Reply.Error(GameServer.BadRequest, "NOT_UPGRADED");
            }
            placed["itemId"] = Int(body, "targetItemId");
            placed["state"] = 0;
            placed["upgradeTime"] = 0;
            return new JsonObject
            {
                ["decoInfo"] = null,
                ["isPass"] = Bool(body, "isPass"),
                ["money"] = record.Money(),
                ["updatedFieldObject"] = placed.DeepClone(),
            };
        }
    }
}
