// The game server's stand-in: the room - starting furniture, the room's name, zones, visiting and swapping a room.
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
                foreach (int[] piece in new[] { new[] { 1002, 1, 3, 3 }, new[] { 1001, 1, 5, 3 }, new[] { 32002, 15003, 10, 5 } })
                {
                    long id = record.NewObjectId();
                    record.FieldObjects[id] = new JsonObject { ["id"] = id, ["itemId"] = piece[0], ["zoneSeq"] = piece[1], ["parentId"] = 0, ["posX"] = piece[2], ["posY"] = piece[3], ["isFlip"] = false, ["state"] = 0, ["upgradeTime"] = 0 };
                }
                login["userFieldData"] = record.FieldData();
            }
            login["userInfo"]["decoInfo"] = new JsonObject();
        }

        /// <summary>A room visited: its zones and the objects standing in them.</summary>
        [Route("field/objectList/get")]
        static JsonObject FieldObjectList(PlayerRecord record, JsonObject body)
        {
            int fieldSeq = Int(body, "fieldSeq");
            JsonArray zones = new JsonArray();
            JsonArray objects = new JsonArray();
            foreach (JsonObject zone in record.Zones.Where(z => Int((JsonObject)z, "fieldSeq") == fieldSeq))
            {
                zones.Add(zone.DeepClone());
                foreach (JsonObject fieldObject in record.FieldObjects.Values.Where(o => Int(o, "zoneSeq") == Int(zone, "zoneSeq")))
                {
                    objects.Add(fieldObject.DeepClone());
                }
            }
            return new JsonObject { ["fieldSeq"] = fieldSeq, ["userZones"] = zones, ["fieldObjects"] = objects };
        }

        /// <summary>
        /// A room swapped into the home: for each zone of the room, the objects of the home's zone of the same group
        /// and the room zone's objects change places (zones keep their fields), kept in the record.
        /// </summary>
        [Route("field/zone/swap")]
        static object SwapZone(PlayerRecord record, JsonObject body)
        {
            int roomSeq = Int(body, "roomFieldSeq");
            Func<int, JsonObject[]> zonesOf = seq => record.Zones.Select(z => (JsonObject)z).Where(z => Int(z, "fieldSeq") == seq).ToArray();
            JsonObject homeField = (JsonObject)record.Fields.FirstOrDefault(f => Int((JsonObject)f, "fieldSeq") == 1);
            JsonObject roomField = (JsonObject)record.Fields.FirstOrDefault(f => Int((JsonObject)f, "fieldSeq") == roomSeq);
            Dictionary<int, int> moves = new Dictionary<int, int>();
            foreach (JsonObject roomZone in zonesOf(roomSeq))
            {
                JsonObject homeZone = zonesOf(1).FirstOrDefault(z => Int(z, "zoneGroupId") == Int(roomZone, "zoneGroupId"));
                if (homeZone == null)
                {
                    return Reply.Error(GameServer.BadRequest, "NO_ZONE");
                }
                moves[Int(roomZone, "zoneSeq")] = Int(homeZone, "zoneSeq");
                moves[Int(homeZone, "zoneSeq")] = Int(roomZone, "zoneSeq");
            }
            if (roomField == null || homeField == null || moves.Count == 0)
            {
                return Reply.Error(GameServer.BadRequest, "NO_ROOM");
            }
            JsonObject homeAdded = new JsonObject(), roomAdded = new JsonObject();
            JsonArray homeRemoved = new JsonArray(), roomRemoved = new JsonArray();
            foreach (JsonObject fieldObject in record.FieldObjects.Values)
            {
                int to;
                if (moves.TryGetValue(Int(fieldObject, "zoneSeq"), out to))
                {
                    bool toHome = zonesOf(1).Any(z => Int(z, "zoneSeq") == to);
                    (toHome ? roomRemoved : homeRemoved).Add(Long(fieldObject, "id"));
                    fieldObject["zoneSeq"] = to;
                    (toHome ? homeAdded : roomAdded)[Long(fieldObject, "id").ToString()] = fieldObject.DeepClone();
                }
            }
            Func<JsonObject[], JsonObject> zoneMap = list => { JsonObject map = new JsonObject(); foreach (JsonObject z in list) map[Int(z, "zoneSeq").ToString()] = z.DeepClone(); return map; };
            return new JsonObject
            {
                ["myhomeFieldSeq"] = 1, ["roomFieldSeq"] = roomSeq, ["decoInfo"] = new JsonObject(),
                ["myhomeField"] = homeField.DeepClone(), ["roomField"] = roomField.DeepClone(),
                ["myhomeFieldZones"] = zoneMap(zonesOf(1)), ["roomFieldZones"] = zoneMap(zonesOf(roomSeq)),
                ["myhomeFieldObjects"] = new JsonObject { ["added"] = homeAdded, ["updated"] = new JsonObject(), ["removed"] = homeRemoved },
                ["roomFieldObjects"] = new JsonObject { ["added"] = roomAdded, ["updated"] = new JsonObject(), ["removed"] = roomRemoved },
            };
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
