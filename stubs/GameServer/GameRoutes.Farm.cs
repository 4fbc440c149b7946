// The game server's stand-in: farming and crafting (issue 18) - planting a seed on a plot, ampoules, harvest,
// crafting from a recipe. Growth times, seeds, harvests and recipes are read from the game data files.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>The plots of a new home (item id, tile x, y): the seed plot, the pumpkin plot, the heart flower bed.</summary>
        static readonly int[][] StartPlots = { new[] { 18101, 2, 8 }, new[] { 18102, 1, 5 }, new[] { 23101, 0, 10 } };

        /// <summary>A new player's seeds, two ampoules and a recipe; the home's plots placed in the record, so a plant stays after a new start.</summary>
        [LoginPart]
        void FarmLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.PlotsPlaced)
            {
                record.PlotsPlaced = true;
                foreach (int[] plot in StartPlots)
                {
                    long id = record.NewObjectId();
                    record.FieldObjects[id] = new JsonObject { ["id"] = id, ["itemId"] = plot[0], ["zoneSeq"] = 1, ["parentId"] = 0, ["posX"] = plot[1], ["posY"] = plot[2], ["isFlip"] = false, ["state"] = 0, ["upgradeTime"] = 0 };
                }
                login["userFieldData"] = record.FieldData();
            }
            if (!record.SeedsGiven)
            {
                record.SeedsGiven = true;
                AddStack(record, 18011, 3);
                AddStack(record, 18201, 2);
                AddStack(record, 18503, 1);
                login["userInfo"]["stackItemInventory"] = record.UserInfo()["stackItemInventory"].DeepClone();
            }
        }

        /// <summary>Each picked plot takes one seed of its farm from the bag and starts growing now.</summary>
        [Route("field/farming/select")]
        object FarmSelect(PlayerRecord record, JsonObject body)
        {
            JsonObject updated = new JsonObject();
            JsonObject stacks = new JsonObject();
            JsonArray removed = new JsonArray();
            foreach (JsonNode node in body["selectedFarmObjects"] as JsonArray ?? new JsonArray())
            {
                long id = Long((JsonObject)node, "fieldObjectId");
                int farmId = Int((JsonObject)node, "selectedFarmDataId");
                int seed = (int)Data("FarmData", "FarmId", farmId, "UseItemId");
                int have;
                record.StackItems.TryGetValue(seed, out have);
                if (seed > 0 && have <= 0)
                {
                    return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
                }
                if (seed > 0)
                {
                    AddStack(record, seed, -1);
                    if (record.StackItems.ContainsKey(seed)) stacks[seed.ToString()] = record.StackItem(seed);
                    else removed.Add(seed);
                }
                long now = GameServer.NowMilliseconds();
                JsonObject plot;
                if (!record.FieldObjects.TryGetValue(id, out plot))
                {
                    return Reply.Error(GameServer.BadRequest, "NO_PLOT");
                }
                plot["farmingDataId"] = farmId;
                plot["seedTime"] = now;
                plot["harvestTime"] = now + Data("FarmData", "FarmId", farmId, "GrowthTime") * 1000;
                plot["regTime"] = now;
                updated[id.ToString()] = plot.DeepClone();
            }
            return new JsonObject
            {
                ["fieldSeq"] = Int(body, "fieldSeq"),
                ["money"] = record.Money(),
                ["modifiedStackItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = stacks, ["removed"] = removed },
                ["modifiedDressroomItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
                ["updatedUserFieldObjects"] = updated,
            };
        }

        /// <summary>An ampoule from the bag makes the plant ready at once.</summary>
        [Route("field/farming/useAmpoule")]
        object FarmUseAmpoule(PlayerRecord record, JsonObject body)
        {
            JsonObject updated = new JsonObject();
            JsonObject stacks = new JsonObject();
            JsonArray removed = new JsonArray();
            foreach (JsonNode node in body["usedAmpouleFarmObjects"] as JsonArray ?? new JsonArray())
            {
                long id = Long((JsonObject)node, "fieldObjectId");
                int ampoule = Int((JsonObject)node, "usedAmpouleItemId");
                int have;
                record.StackItems.TryGetValue(ampoule, out have);
                JsonObject plot;
                if (have <= 0 || !record.FieldObjects.TryGetValue(id, out plot))
                {
                    return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
                }
                AddStack(record, ampoule, -1);
                if (record.StackItems.ContainsKey(ampoule)) stacks[ampoule.ToString()] = record.StackItem(ampoule);
                else removed.Add(ampoule);
                plot["ampouleItemId"] = ampoule;
                plot["ampouleCount"] = 1;
                plot["harvestTime"] = GameServer.NowMilliseconds();
                updated[id.ToString()] = plot.DeepClone();
            }
            return new JsonObject
            {
                ["fieldSeq"] = Int(body, "fieldSeq"),
                ["stackItemInfo"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = stacks, ["removed"] = removed },
                ["updatedUserFieldObjects"] = updated,
            };
        }

        /// <summary>A grown plant goes to the bag (its farm's harvest) and the plot is free again.</summary>
        [Route("field/farming/harvest")]
        object FarmHarvest(PlayerRecord record, JsonObject body)
        {
            JsonObject updated = new JsonObject();
            JsonObject stacks = new JsonObject();
            foreach (JsonNode node in body["harvestFarmObjects"] as JsonArray ?? new JsonArray())
            {
                long id = Long((JsonObject)node, "fieldObjectId");
                JsonObject plot;
                if (!record.FieldObjects.TryGetValue(id, out plot) || (long)plot["harvestTime"] > GameServer.NowMilliseconds() + 2000 || (int)plot["farmingDataId"] == 0)
                {
                    return Reply.Error(GameServer.BadRequest, "NOT_GROWN");
                }
                int farmId = (int)plot["farmingDataId"];
                string[] items = (DataText("FarmData", "FarmId", farmId, "GetItemId") ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries);
                string[] counts = (DataText("FarmData", "FarmId", farmId, "GetItemValue") ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < items.Length && i < counts.Length; i++)
                {
                    int itemId = int.Parse(items[i]);
                    AddStack(record, itemId, int.Parse(counts[i]));
                    stacks[itemId.ToString()] = record.StackItem(itemId);
                }
                record.Exp += Data("FarmData", "FarmId", farmId, "UserExp");
                plot["farmingDataId"] = 0;
                plot["seedTime"] = 0;
                plot["harvestTime"] = 0;
                plot["ampouleItemId"] = 0;
                plot["ampouleCount"] = 0;
                updated[id.ToString()] = plot.DeepClone();
            }
            return new JsonObject
            {
                ["decoInfo"] = null,
                ["fieldSeq"] = Int(body, "fieldSeq"),
                ["userExp"] = record.Exp,
                ["userLevel"] = record.Level,
                ["stackItemInventory"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = stacks, ["removed"] = new JsonArray() },
                ["fieldObjects"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = new JsonArray() },
            };
        }

        /// <summary>A recipe takes its materials from the bag (count times) and gives its item.</summary>
        [Route("field/object/craft")]
        object Craft(PlayerRecord record, JsonObject body)
        {
            int craftId = Int(body, "craftingId");
            int times = Math.Max(1, Int(body, "count"));
            string[] need = (DataText("CraftingData", "CraftId", craftId, "ReqItemId") ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries);
            string[] needCounts = (DataText("CraftingData", "CraftId", craftId, "ReqItemValue") ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < need.Length && i < needCounts.Length; i++)
            {
                int have;
                record.StackItems.TryGetValue(int.Parse(need[i]), out have);
                if (have < int.Parse(needCounts[i]) * times)
                {
                    return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
                }
            }
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            for (int i = 0; i < need.Length && i < needCounts.Length; i++)
            {
                int itemId = int.Parse(need[i]);
                AddStack(record, itemId, -int.Parse(needCounts[i]) * times);
                if (record.StackItems.ContainsKey(itemId)) updated[itemId.ToString()] = record.StackItem(itemId);
                else removed.Add(itemId);
            }
            int made = int.Parse(DataText("CraftingData", "CraftId", craftId, "GetItemId").Split('|')[0]);
            AddStack(record, made, int.Parse(DataText("CraftingData", "CraftId", craftId, "GetItemValue").Split('|')[0]) * times);
            updated[made.ToString()] = record.StackItem(made);
            record.Exp += Data("CraftingData", "CraftId", craftId, "UserExp") * times;
            return new JsonObject
            {
                ["craftingId"] = craftId,
                ["userLevel"] = record.Level,
                ["userExp"] = record.Exp,
                ["money"] = record.Money(),
                ["modifiedStackItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed },
                ["modifiedDressroomItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
                ["gachaRareItems"] = new JsonObject(),
                ["buffedExp"] = 0,
                ["buffedItemInfo"] = new JsonObject(),
            };
        }
    }
}
