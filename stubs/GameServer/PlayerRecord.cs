// The game server's stand-in: what it keeps per player, in memory only.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    /// <summary>
    /// One player as the stand-in knows it: ids, the character made at account creation, money,
    /// the items bought into the inventory and the objects placed in the room.
    /// </summary>
    public sealed partial class PlayerRecord
    {
        public string PlayerId;
        public string DeviceId;
        public string AccessToken;
        public string Nickname;
        public bool Created;

        /// <summary>The appearance fields sent with account creation (characterId, gender, ...).</summary>
        public JsonObject Appearance = new JsonObject();

        public int Level = 1;
        public long Exp;
        public long Gold = 1000;
        public int Heart = 10;
        public int CashFree = 10;
        public int CashPay;
        public int CompletedAllTutorial;

        /// <summary>Stack items by item id: count.</summary>
        public Dictionary<int, int> StackItems = new Dictionary<int, int>();

        /// <summary>Objects placed in the room, by object id.</summary>
        public Dictionary<long, JsonObject> FieldObjects = new Dictionary<long, JsonObject>();

        /// <summary>Ids of bought or placed things, unique for this player.</summary>
        public long NextObjectId = 1;

        /// <summary>Custom properties saved through the SDK's profile calls.</summary>
        public JsonObject CustomProperty = new JsonObject();

        public long NewObjectId()
        {
            return NextObjectId++;
        }

        public JsonObject Money()
        {
            return new JsonObject
            {
                ["gold"] = Gold,
                ["heart"] = Heart,
                ["cashFree"] = CashFree,
                ["cashPay"] = CashPay,
                ["mPoint"] = MPoint,
            };
        }

        public JsonObject StackItem(int itemId)
        {
            int count;
            StackItems.TryGetValue(itemId, out count);
            return new JsonObject { ["id"] = itemId, ["itemId"] = itemId, ["count"] = count };
        }

        public JsonObject Profile()
        {
            JsonObject profile = new JsonObject
            {
                ["playerId"] = PlayerId,
                ["nickname"] = Nickname ?? string.Empty,
                ["level"] = Level,
                ["todayWord"] = string.Empty,
                ["lastLoginTime"] = GameServer.NowMilliseconds(),
                ["profileUrl"] = string.Empty,
            };
            foreach (KeyValuePair<string, JsonNode> pair in Appearance)
            {
                profile[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
            }
            return profile;
        }

        public JsonObject GameData()
        {
            return new JsonObject
            {
                ["playerId"] = PlayerId,
                ["level"] = Level,
                ["exp"] = Exp,
                ["gold"] = Gold,
                ["heart"] = Heart,
                ["cashFree"] = CashFree,
                ["cashPay"] = CashPay,
                ["completedAllTutorial"] = CompletedAllTutorial,
                // the first row of each slot-expansion table (InventoryExpandData, DressroomExpandData, PetHouseExpend)
                ["inventoryId"] = 1,
                ["dressroomId"] = 1,
                ["petHouseId"] = 1,
            };
        }

        public JsonObject UserInfo()
        {
            JsonObject stackItems = new JsonObject();
            foreach (int itemId in StackItems.Keys)
            {
                stackItems[itemId.ToString()] = StackItem(itemId);
            }
            return new JsonObject
            {
                ["profile"] = Profile(),
                ["gameData"] = GameData(),
                ["stackItemInventory"] = stackItems,
                ["dressroomItems"] = new JsonObject(),
                ["npcGoodFeelExps"] = new JsonObject(),
                ["quests"] = new JsonObject(),
                ["equipedDressroomItems"] = new JsonObject(),
                ["userLuckyBoxInfos"] = new JsonObject(),
                ["todayEatenFoods"] = new JsonObject(),
                ["itemConsumingBuffs"] = new JsonObject(),
                ["userCollectionBookItems"] = new JsonObject(),
                ["userPetInfo"] = new JsonObject(),
            };
        }

        public JsonObject FieldData()
        {
            JsonArray objects = new JsonArray();
            foreach (JsonObject fieldObject in FieldObjects.Values)
            {
                objects.Add(fieldObject.DeepClone());
            }
            return new JsonObject
            {
                ["playerId"] = PlayerId,
                ["fields"] = Fields.DeepClone(),
                ["zones"] = Zones.DeepClone(),
                ["myhomeFieldObjects"] = objects,
                ["userFarmSlotDataMap"] = FarmSlotData(),
                ["reservedFarmDataList"] = ReservedFarmData(),
            };
        }
    }
}
