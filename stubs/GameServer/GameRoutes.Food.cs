// The game server's stand-in: food. Plates in the room keep their remaining count and password
// in the field object; a friend eats with the right password; the owner's record keeps who ate.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int CookiePlate = 19201, NoRemainedFood = 303503, StillRemainedFood = 303506, UncorrectFoodPassword = 303508;

        /// <summary>A new player's cookie plate set out in the room; who ate from the plates (FoodInfosGsm).</summary>
        [LoginPart]
        void FoodLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.FoodGiven)
            {
                record.FoodGiven = true;
                long id = record.NewObjectId();
                record.FieldObjects[id] = new JsonObject
                {
                    ["id"] = id, ["itemId"] = CookiePlate, ["zoneSeq"] = 1, ["parentId"] = 0, ["posX"] = 3, ["posY"] = 6, ["isFlip"] = false,
                    ["remainedCount"] = (int)Data("ItemData", "ItemId", CookiePlate, "EatableCnt"), ["isSetPassword"] = false, ["passwordColor"] = 0, ["password"] = new JsonArray(),
                };
                login["userFieldData"] = record.FieldData();
            }
            for (int i = 0; i < pushes.Count; i++)
            {
                if (pushes[i].Key.EndsWith("login/FoodInfosGsm"))
                {
                    pushes[i] = new KeyValuePair<string, JsonObject>(pushes[i].Key, new JsonObject { ["foodInfos"] = FoodEaten(record, 0) });
                }
            }
        }

        static JsonArray FoodEaten(PlayerRecord record, long fieldObjectId)
        {
            JsonArray list = new JsonArray();
            foreach (JsonObject eaten in record.FoodEaten)
            {
                if (fieldObjectId == 0 || Long(eaten, "userFieldObjectId") == fieldObjectId) list.Add(eaten.DeepClone());
            }
            return list;
        }

        [Route("field/foodinfo/get")]
        JsonObject FoodInfoGet(PlayerRecord record, JsonObject body) { return new JsonObject { ["foodInfos"] = FoodEaten(record, Long(body, "fieldObjectId")) }; }

        [Route("field/foodinfos/get")]
        JsonObject FoodInfosGet(PlayerRecord record, JsonObject body) { return new JsonObject { ["foodInfos"] = FoodEaten(record, 0) }; }

        [Route("field/food/password/set")]
        JsonObject FoodPasswordSet(PlayerRecord record, JsonObject body)
        {
            JsonObject changed = new JsonObject();
            foreach (JsonNode node in body["foodObjects"] as JsonArray ?? new JsonArray())
            {
                JsonObject fieldObject;
                if (node is JsonObject set && record.FieldObjects.TryGetValue(Long(set, "fieldObjectId"), out fieldObject))
                {
                    fieldObject["isSetPassword"] = true;
                    fieldObject["passwordColor"] = Int(set, "passwordColor");
                    fieldObject["password"] = set["password"]?.DeepClone() ?? new JsonArray();
                    changed[Long(set, "fieldObjectId").ToString()] = fieldObject.DeepClone();
                }
            }
            return new JsonObject { ["fieldObjects"] = changed };
        }

        [Route("field/food/password/release")]
        JsonObject FoodPasswordRelease(PlayerRecord record, JsonObject body)
        {
            JsonObject changed = new JsonObject();
            foreach (JsonNode node in body["fieldObjectIds"] as JsonArray ?? new JsonArray())
            {
                long id;
                JsonObject fieldObject;
                if (node != null && long.TryParse(node.ToString(), out id) && record.FieldObjects.TryGetValue(id, out fieldObject))
                {
                    fieldObject["isSetPassword"] = false;
                    fieldObject["password"] = new JsonArray();
                    changed[id.ToString()] = fieldObject.DeepClone();
                }
            }
            return new JsonObject { ["fieldObjects"] = changed };
        }

        /// <summary>Emptied plates are taken from the room; each gives its EatableCnt in hearts.</summary>
        [Route("field/food/putAwayEmptyPlateList")]
        object PutAwayEmptyPlates(PlayerRecord record, JsonObject body)
        {
            foreach (JsonNode node in body["fieldObjectIds"] as JsonArray ?? new JsonArray())
            {
                long id;
                JsonObject plate;
                if (node == null || !long.TryParse(node.ToString(), out id) || !record.FieldObjects.TryGetValue(id, out plate) || Int(plate, "remainedCount") > 0)
                {
                    return Reply.Error(StillRemainedFood, "STILL_REMAINED_FOOD_ON_PLATE");
                }
                record.FieldObjects.Remove(id);
                record.FoodEaten.RemoveAll(e => Long(e, "userFieldObjectId") == id);
                Pay(record, 2, -Data("ItemData", "ItemId", Int(plate, "itemId"), "EatableCnt"));
            }
            return new JsonObject { ["money"] = record.Money(), ["stackItemInventory"] = PetStacks(record) };
        }

        /// <summary>A friend eats from the owner's plate: the password must match unless ignored; the owner's record keeps the eater.</summary>
        [Route("field/food/eat")]
        object FoodEat(PlayerRecord record, JsonObject body)
        {
            PlayerRecord owner = _server.FindPlayer(GameServer.Text(body, "ownerId"));
            JsonObject plate = null;
            if (owner == null || !owner.FieldObjects.TryGetValue(Long(body, "fieldObjectId"), out plate) || Int(plate, "remainedCount") <= 0)
            {
                return Reply.Error(NoRemainedFood, "NO_REMAINED_FOOD");
            }
            if (Bool(plate, "isSetPassword") && !Bool(body, "ignorePassword") && (plate["password"] ?? new JsonArray()).ToJsonString() != (body["password"] ?? new JsonArray()).ToJsonString())
            {
                return Reply.Error(UncorrectFoodPassword, "UNCORRECT_FOOD_PASSWORD");
            }
            plate["remainedCount"] = Int(plate, "remainedCount") - 1;
            owner.FoodEaten.Add(new JsonObject
            {
                ["userFieldObjectId"] = Long(body, "fieldObjectId"), ["orderNo"] = owner.FoodEaten.Count + 1, ["ownerId"] = owner.PlayerId, ["eaterId"] = record.PlayerId,
                ["regTime"] = GameServer.NowMilliseconds(), ["eaterNickName"] = record.Nickname, ["profileUrl"] = string.Empty,
            });
            int hearts = (int)Data("ItemData", "ItemId", Int(plate, "itemId"), "EatFriendRewHeartCnt");
            Pay(record, 2, -hearts);
            return new JsonObject { ["foodCountOnToday"] = 1, ["remainCount"] = Int(plate, "remainedCount"), ["money"] = record.Money(), ["modifiedInventoryStackItems"] = PetStacks(record) };
        }
    }
}
