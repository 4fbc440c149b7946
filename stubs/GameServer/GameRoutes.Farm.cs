// The game server's stand-in: farming and crafting - planting a seed on a plot, ampoules, harvest,
// crafting from a recipe. Growth times, seeds, harvests and recipes are read from the game data files.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>The plots of a new home (item id, tile x, y): the seed plot, the pumpkin plot, the heart flower bed, the mine.</summary>
        static readonly int[][] StartPlots = { new[] { 18101, 2, 8 }, new[] { 18102, 1, 5 }, new[] { 23101, 0, 10 }, new[] { 18106, 11, 1 } };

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
                AddExp(record, Data("FarmData", "FarmId", farmId, "UserExp"));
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

        /// <summary>Farms reserved on an object (a mine) queue up: each grows after the one before it.</summary>
        [Route("field/farmingWithReservation/select")]
        object FarmReserve(PlayerRecord record, JsonObject body)
        {
            long id = Long(body, "userFieldObjectId");
            if (!record.FieldObjects.ContainsKey(id))
            {
                return Reply.Error(GameServer.BadRequest, "NO_OBJECT");
            }
            JsonArray list;
            if (!record.Reservations.TryGetValue(id, out list))
            {
                record.Reservations[id] = list = new JsonArray();
            }
            long now = GameServer.NowMilliseconds();
            long start = list.Count > 0 ? Math.Max(now, (long)list[list.Count - 1]["harvestTime"]) : now;
            foreach (JsonNode node in body["reservedFarmIds"] as JsonArray ?? new JsonArray())
            {
                int farmId = (int)node;
                long end = start + Data("FarmData", "FarmId", farmId, "GrowthTime") * 1000;
                list.Add(new JsonObject
                {
                    ["userFieldObjectId"] = id, ["farmingDataId"] = farmId, ["seedTime"] = start, ["harvestTime"] = end,
                    ["regTime"] = now + list.Count, ["ampouleItemId"] = 0, ["ampouleCount"] = 0,
                });
                start = end;
            }
            return new JsonObject
            {
                ["money"] = record.Money(),
                ["userFieldObjectId"] = id,
                ["reservedFarmData"] = list.DeepClone(),
                ["modifiedStackItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
            };
        }

        /// <summary>An ampoule makes the picked reservations ready at once.</summary>
        [Route("field/farmingWithReservation/useAmpoule")]
        object FarmReserveAmpoule(PlayerRecord record, JsonObject body)
        {
            long id = Long(body, "userFieldObjectId");
            int ampoule = Int(body, "usedAmpouleItemId");
            JsonArray times = body["targetFarmDataRegTimes"] as JsonArray ?? new JsonArray();
            int have;
            record.StackItems.TryGetValue(ampoule, out have);
            JsonArray list;
            if (have < times.Count || !record.Reservations.TryGetValue(id, out list))
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            foreach (JsonObject farm in list)
            {
                foreach (JsonNode time in times)
                {
                    if ((long)farm["regTime"] == (long)time)
                    {
                        farm["ampouleItemId"] = ampoule;
                        farm["ampouleCount"] = 1;
                        farm["harvestTime"] = GameServer.NowMilliseconds();
                    }
                }
            }
            AddStack(record, ampoule, -times.Count);
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            if (record.StackItems.ContainsKey(ampoule)) updated[ampoule.ToString()] = record.StackItem(ampoule);
            else removed.Add(ampoule);
            return new JsonObject
            {
                ["stackItemInfo"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed },
                ["userFieldObjectId"] = id,
                ["reservedFarmData"] = list.DeepClone(),
            };
        }

        /// <summary>A dug reservation goes to the bag (its farm's harvest) and leaves the queue.</summary>
        [Route("field/farmingWithReservation/harvest")]
        object FarmReserveHarvest(PlayerRecord record, JsonObject body)
        {
            long id = Long(body, "harvestFarmObjectId");
            long regTime = Long(body, "reservedFarmRegTime");
            JsonArray list;
            JsonObject farm = null;
            if (record.Reservations.TryGetValue(id, out list))
            {
                foreach (JsonObject one in list)
                {
                    if ((long)one["regTime"] == regTime) farm = one;
                }
            }
            if (farm == null || (long)farm["harvestTime"] > GameServer.NowMilliseconds() + 2000)
            {
                return Reply.Error(GameServer.BadRequest, "NOT_GROWN");
            }
            list.Remove(farm);
            int farmId = (int)farm["farmingDataId"];
            int itemId = int.Parse(DataText("FarmData", "FarmId", farmId, "GetItemId").Split('|')[0]);
            AddStack(record, itemId, int.Parse(DataText("FarmData", "FarmId", farmId, "GetItemValue").Split('|')[0]));
            record.Exp += Data("FarmData", "FarmId", farmId, "UserExp");
            return new JsonObject
            {
                ["userExp"] = record.Exp,
                ["userLevel"] = record.Level,
                ["money"] = record.Money(),
                ["stackItemInventory"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject { [itemId.ToString()] = record.StackItem(itemId) }, ["removed"] = new JsonArray() },
                ["removedFarmRegTime"] = regTime,
            };
        }

        /// <summary>A mine's next slot row (farmSlotIndex) is paid in the price type asked, at that row's price for it, and kept.</summary>
        [Route("field/farmingWithReservation/slot/size/expand")]
        object FarmSlotExpand(PlayerRecord record, JsonObject body)
        {
            long id = Long(body, "userFieldObjectId");
            int index = Int(body, "farmSlotIndex"), priceType = Int(body, "priceType");
            if (!record.FieldObjects.ContainsKey(id) || DataText("FarmSlotData", "FarmSlotIndex", index, "FarmSlotId") == null)
            {
                return Reply.Error(GameServer.BadRequest, "NO_SLOT");
            }
            int at = Array.IndexOf((DataText("FarmSlotData", "FarmSlotIndex", index, "SlotOpenPriceType") ?? "").Split('|'), priceType.ToString());
            if (at < 0 || !Pay(record, priceType, long.Parse(DataText("FarmSlotData", "FarmSlotIndex", index, "SlotOpenPriceValue").Split('|')[at])))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            record.FarmSlots[id] = new JsonObject
            {
                ["userFieldObjectId"] = id, ["farmSlotId"] = Data("FarmSlotData", "FarmSlotIndex", index, "FarmSlotId"),
                ["farmSlotIndex"] = index, ["slotSize"] = Data("FarmSlotData", "FarmSlotIndex", index, "FarmSlotCnt"),
            };
            return new JsonObject { ["money"] = record.Money(), ["userFarmSlotData"] = record.FarmSlots[id].DeepClone() };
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
            AddExp(record, Data("CraftingData", "CraftId", craftId, "UserExp") * times);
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
