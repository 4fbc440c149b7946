// The game server's stand-in: the room (issue 15) - starting furniture, the room's name, zones.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>
        /// A new player's bag gets a sofa and a lamp, and the home's table and chair stand in the player's record
        /// (so they can be moved, stored and sold); placed objects get ids above the field preset's.
        /// </summary>
        [LoginPart]
        void RoomLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.RoomGiven)
            {
                record.RoomGiven = true;
                record.NextObjectId = Math.Max(record.NextObjectId, 15000);
                AddStack(record, 15001, 1);
                AddStack(record, 15002, 1);
                login["userInfo"]["stackItemInventory"] = record.UserInfo()["stackItemInventory"].DeepClone();
                foreach (int[] piece in new[] { new[] { 1002, 3, 3 }, new[] { 1001, 5, 3 } })
                {
                    long id = record.NewObjectId();
                    record.FieldObjects[id] = new JsonObject { ["id"] = id, ["itemId"] = piece[0], ["zoneSeq"] = 1, ["parentId"] = 0, ["posX"] = piece[1], ["posY"] = piece[2], ["isFlip"] = false, ["state"] = 0, ["upgradeTime"] = 0 };
                }
                login["userFieldData"] = record.FieldData();
            }
        }

        /// <summary>
        /// Room editing: new objects get ids and are placed (taken from the bag), moved ones take their
        /// new place, stored ones go back to the bag, sold ones are removed and paid their sell price.
        /// </summary>
        [Route("field/edit")]
        static JsonObject FieldEdit(PlayerRecord record, JsonObject body)
        {
            JsonObject added = new JsonObject();
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            JsonObject stackUpdated = new JsonObject();
            HashSet<int> stackChanged = new HashSet<int>();

            foreach (JsonNode node in body["deployNewFieldObjects"] as JsonArray ?? new JsonArray())
            {
                JsonObject source = node == null ? null : node["fieldObject"] as JsonObject;
                if (source == null)
                {
                    continue;
                }
                long id = record.NewObjectId();
                JsonObject fieldObject = (JsonObject)source.DeepClone();
                fieldObject["id"] = id;
                record.FieldObjects[id] = fieldObject;
                added[id.ToString()] = fieldObject.DeepClone();
                int placed = Int(fieldObject, "itemId");
                AddStack(record, placed, -1);
                stackChanged.Add(placed);
            }

            foreach (JsonNode node in body["moveFieldObjects"] as JsonArray ?? new JsonArray())
            {
                JsonObject source = node == null ? null : node["fieldObject"] as JsonObject;
                long id = source == null ? 0 : Long(source, "id");
                JsonObject fieldObject;
                if (id == 0 || !record.FieldObjects.TryGetValue(id, out fieldObject))
                {
                    continue;
                }
                foreach (string key in new[] { "parentId", "zoneSeq", "posX", "posY", "isFlip" })
                {
                    if (source.ContainsKey(key))
                    {
                        fieldObject[key] = source[key] == null ? null : source[key].DeepClone();
                    }
                }
                updated[id.ToString()] = fieldObject.DeepClone();
            }

            foreach (JsonNode node in body["storeFieldObjectIds"] as JsonArray ?? new JsonArray())
            {
                long id;
                JsonObject fieldObject;
                if (node == null || !long.TryParse(node.ToString(), out id) || !record.FieldObjects.TryGetValue(id, out fieldObject))
                {
                    continue;
                }
                record.FieldObjects.Remove(id);
                removed.Add(id);
                int itemId = Int(fieldObject, "itemId");
                AddStack(record, itemId, 1);
                stackChanged.Add(itemId);
            }

            foreach (JsonNode node in body["sellFieldObjectIds"] as JsonArray ?? new JsonArray())
            {
                long id;
                JsonObject fieldObject;
                if (node != null && long.TryParse(node.ToString(), out id) && record.FieldObjects.Remove(id, out fieldObject))
                {
                    removed.Add(id);
                    int itemId = Int(fieldObject, "itemId");
                    Pay(record, (int)Data("ItemData", "ItemId", itemId, "SellPriceType"), -Data("ItemData", "ItemId", itemId, "SellPriceValue"));
                }
            }

            JsonArray stackRemoved = new JsonArray();
            foreach (int itemId in stackChanged)
            {
                if (record.StackItems.ContainsKey(itemId))
                {
                    stackUpdated[itemId.ToString()] = record.StackItem(itemId);
                }
                else
                {
                    stackRemoved.Add(itemId);
                }
            }

            return new JsonObject
            {
                ["fieldSeq"] = Int(body, "fieldSeq"),
                ["money"] = record.Money(),
                ["fieldObjects"] = new JsonObject { ["added"] = added, ["updated"] = updated, ["removed"] = removed },
                ["stackItemInventory"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = stackUpdated, ["removed"] = stackRemoved },
                ["changeSkin"] = body["changeSkin"] == null ? new JsonArray() : body["changeSkin"].DeepClone(),
            };
        }

        /// <summary>A room's new name, kept with the player's fields.</summary>
        [Route("field/name/change")]
        static JsonObject FieldNameChange(PlayerRecord record, JsonObject body)
        {
            int fieldSeq = Int(body, "fieldSeq");
            foreach (JsonNode field in record.Fields)
            {
                if (Int((JsonObject)field, "fieldSeq") == fieldSeq)
                {
                    field["fieldName"] = (string)body["fieldName"];
                }
            }
            return new JsonObject { ["fieldSeq"] = fieldSeq };
        }

        /// <summary>A zone opened: paid its price in the asked currency and kept with the open zones.</summary>
        [Route("field/zone/open")]
        static object OpenZone(PlayerRecord record, JsonObject body)
        {
            int zoneId = Int(body, "zoneId");
            if (!Pay(record, Int(body, "priceType"), Data("ZoneList", "ZoneId", zoneId, "BuyPriceValue")))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            JsonObject zone = new JsonObject
            {
                ["zoneSeq"] = zoneId, ["fieldSeq"] = Int(body, "fieldSeq"), ["zoneId"] = zoneId,
                ["zoneGroupId"] = Data("ZoneList", "ZoneId", zoneId, "ZoneGroupId"),
            };
            record.Zones.Add(zone);
            return new JsonObject { ["fieldSeq"] = Int(body, "fieldSeq"), ["money"] = record.Money(), ["zone"] = zone.DeepClone() };
        }

        /// <summary>A room one level up, paid the level's upgrade price.</summary>
        [Route("field/upgrade")]
        static object FieldUpgrade(PlayerRecord record, JsonObject body)
        {
            int fieldSeq = Int(body, "fieldSeq");
            JsonObject field = (JsonObject)record.Fields.First(f => Int((JsonObject)f, "fieldSeq") == fieldSeq);
            int fieldId = Int(field, "fieldId"), level = Int(field, "level");
            string[] types = DataText("FieldList", "FieldId", fieldId, "UpgradePriceTypeList").Split('|');
            string[] prices = DataText("FieldList", "FieldId", fieldId, "UpgradePriceValue").Split('|');
            if (!Pay(record, int.Parse(types[level - 1]), long.Parse(prices[level - 1])))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            field["level"] = level + 1;
            return new JsonObject { ["fieldSeq"] = fieldSeq, ["upgradedUserField"] = field.DeepClone(), ["money"] = record.Money() };
        }
    }
}
