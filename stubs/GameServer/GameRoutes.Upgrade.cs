// The game server's stand-in: upgrading a placed object. The next grade's materials
// (ItemData ReqItemId/ReqItemValue) leave the bag, the object waits its GrowthTime, then becomes the next grade.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int CookingTable = 18401;

        /// <summary>A new player's cooking table, placed in the record so that its grade stays.</summary>
        [LoginPart]
        void CookingTableLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.CookingTableGiven)
            {
                record.CookingTableGiven = true;
                long id = record.NewObjectId();
                record.FieldObjects[id] = new JsonObject { ["id"] = id, ["itemId"] = CookingTable, ["zoneSeq"] = 1, ["parentId"] = 0, ["posX"] = 6, ["posY"] = 1, ["isFlip"] = false, ["state"] = 0, ["upgradeTime"] = 0 };
                login["userFieldData"] = record.FieldData();
            }
        }

        static JsonObject PlacedObject(PlayerRecord record, long id)
        {
            JsonObject placed;
            return record.FieldObjects.TryGetValue(id, out placed) ? placed : null;
        }

        [Route("field/object/upgrade/begin")]
        object UpgradeBegin(PlayerRecord record, JsonObject body)
        {
            JsonObject placed = PlacedObject(record, Long(body, "fieldObjectId"));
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
            JsonObject placed = PlacedObject(record, Long(body, "fieldObjectId"));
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
