// The game server's stand-in: NPC requests. A player's board holds the NPC requests of
// the RequestData rows; accomplishing one takes its items from the bag and gives its rewards. The
// player's own requests are kept (their price paid); the
// exchange machine stands in a new player's room; an exchange takes the items and gives the
// ExchangeItemData row's rewards. An NPC met (the visiting merchant) can be invited to a plate: he eats a
// piece, his NpcInviteRewTable row's item arrives and his friendship grows.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        static readonly int[] NpcRequestRows = { 20001, 20002 };

        static JsonObject NpcRequest(PlayerRecord record, long id, int dataId, int state)
        {
            return new JsonObject { ["id"] = id, ["requestDataId"] = dataId, ["playerId"] = record.PlayerId, ["state"] = state, ["regTime"] = GameServer.NowMilliseconds(), ["modTime"] = GameServer.NowMilliseconds() };
        }

        static Dictionary<long, int> NpcRequests(PlayerRecord record)
        {
            if (record.NpcRequests == null)
            {
                record.NpcRequests = new Dictionary<long, int>();
                foreach (int row in NpcRequestRows)
                {
                    record.NpcRequests[record.NewObjectId()] = row;
                }
            }
            return record.NpcRequests;
        }

        [Route("request/getMyRequests")]
        JsonObject GetMyRequests(PlayerRecord record, JsonObject body)
        {
            JsonArray npc = new JsonArray();
            foreach (KeyValuePair<long, int> pair in NpcRequests(record))
            {
                npc.Add(NpcRequest(record, pair.Key, pair.Value, 0));
            }
            JsonArray mine = new JsonArray();
            foreach (JsonObject request in record.MyRequests)
            {
                mine.Add(request.DeepClone());
            }
            return new JsonObject { ["myRequests"] = mine, ["friendRequests"] = new JsonArray(), ["npcRequests"] = npc };
        }

        [Route("request/accomplishUserNpcRequest")]
        object AccomplishNpcRequest(PlayerRecord record, JsonObject body)
        {
            long id = Long(body, "npcRequestId");
            int dataId;
            if (!NpcRequests(record).TryGetValue(id, out dataId))
            {
                return Reply.Error(GameServer.BadRequest, "NO_REQUEST");
            }
            int itemId = (int)Data("RequestData", "RequestId", dataId, "RequestItemId");
            int count = (int)Data("RequestData", "RequestId", dataId, "RequestItemValue");
            int have;
            record.StackItems.TryGetValue(itemId, out have);
            if (have < count)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            AddStack(record, itemId, -count);
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            if (record.StackItems.ContainsKey(itemId)) updated[itemId.ToString()] = record.StackItem(itemId); else removed.Add(itemId);
            for (int i = 1; i <= 3; i++)
            {
                long type = Data("RequestData", "RequestId", dataId, "RewType" + i);
                long value = Data("RequestData", "RequestId", dataId, "RewStatusValue" + i);
                int rewItem = (int)Data("RequestData", "RequestId", dataId, "RewItemId" + i);
                switch (type)
                {
                    case 1: AddExp(record, value); break;
                    case 2: record.Gold += value; break;
                    case 3: record.Heart += (int)value; break;
                    case 4: record.CashFree += (int)value; break;
                    case 5:
                        AddStack(record, rewItem, (int)Data("RequestData", "RequestId", dataId, "RewItemCnt" + i));
                        updated[rewItem.ToString()] = record.StackItem(rewItem);
                        break;
                }
            }
            NpcRequests(record).Remove(id);
            return new JsonObject
            {
                ["userExp"] = record.Exp,
                ["userLevel"] = record.Level,
                ["money"] = record.Money(),
                ["completedNpcRequest"] = NpcRequest(record, id, dataId, 1),
                ["newNpcRequests"] = new JsonArray(),
                ["sendPostReward"] = false,
                ["modifiedNpcGfInfos"] = new JsonObject(),
                ["modifiedStackItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed },
                ["modifiedDressroomItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
            };
        }

        [Route("request/getRecentRequestSummary")]
        JsonObject GetRecentRequestSummary(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["itemId"] = Long(body, "itemId") };
        }

        [Route("request/registerUserPlayerRequest")]
        object RegisterUserPlayerRequest(PlayerRecord record, JsonObject body)
        {
            long count = Long(body, "itemCount"), price = Long(body, "itemPrice");
            if (!Pay(record, 0, count * price))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            JsonObject request = new JsonObject
            {
                ["id"] = record.NewObjectId().ToString(), ["requester"] = record.PlayerId, ["playerId"] = record.PlayerId, ["itemId"] = Long(body, "itemId"),
                ["itemCount"] = count, ["unitPrice"] = price, ["fee"] = 0, ["shareTime"] = 0, ["state"] = 0, ["regTime"] = GameServer.NowMilliseconds(), ["modTime"] = GameServer.NowMilliseconds(),
            };
            record.MyRequests.Add(request);
            return new JsonObject { ["money"] = record.Money(), ["playerRequest"] = request.DeepClone() };
        }

        const int ExchangeMachine = 22101;

        [LoginPart]
        void ExchangeMachineLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.ExchangeMachineGiven)
            {
                record.ExchangeMachineGiven = true;
                long id = record.NewObjectId();
                record.FieldObjects[id] = new JsonObject { ["id"] = id, ["itemId"] = ExchangeMachine, ["zoneSeq"] = 1, ["parentId"] = 0, ["posX"] = 5, ["posY"] = 9, ["isFlip"] = false };
                login["userFieldData"] = record.FieldData();
            }
        }

        [Route("item/exchange")]
        object ExchangeItem(PlayerRecord record, JsonObject body)
        {
            int itemId = (int)Long(body, "itemId");
            int count = (int)Long(body, "count");
            string rewardIds = DataText("ExchangeItemData", "ItemId", itemId, "RewItemId");
            int have;
            record.StackItems.TryGetValue(itemId, out have);
            if (rewardIds == null || count < 1 || have < count)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            string[] rewardValues = DataText("ExchangeItemData", "ItemId", itemId, "RewItemValue").Split('|');
            AddStack(record, itemId, -count);
            JsonObject rewards = new JsonObject();
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            if (record.StackItems.ContainsKey(itemId)) updated[itemId.ToString()] = record.StackItem(itemId); else removed.Add(itemId);
            string[] ids = rewardIds.Split('|');
            for (int i = 0; i < ids.Length; i++)
            {
                int reward = int.Parse(ids[i]);
                AddStack(record, reward, int.Parse(rewardValues[i]) * count);
                rewards[ids[i]] = int.Parse(rewardValues[i]) * count;
                updated[ids[i]] = record.StackItem(reward);
            }
            return new JsonObject
            {
                ["rewardItems"] = new JsonObject { ["itemEntryMap"] = rewards },
                ["rareRewardItems"] = new JsonObject { ["itemEntryMap"] = new JsonObject() },
                ["senedMail"] = false,
                ["stackItemInfo"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed },
                ["dressroomItemInfo"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
                ["usedMoney"] = new JsonObject { ["gold"] = 0, ["heart"] = 0, ["cashFree"] = 0, ["cashPay"] = 0, ["mPoint"] = 0 },
                ["resultMoney"] = record.Money(),
            };
        }
        const int Merchant = 1, InviteCoolSeconds = 3;

        static JsonObject NpcGfInfo(int npcId, int exp) { return new JsonObject { ["npcId"] = npcId, ["gfExp"] = exp, ["haveGotten"] = true }; }

        [LoginPart]
        void NpcGfLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (record.NpcGfExp == null)
            {
                record.NpcGfExp = new Dictionary<int, int> { [Merchant] = 0 };
            }
            JsonObject infos = new JsonObject();
            foreach (KeyValuePair<int, int> npc in record.NpcGfExp)
            {
                infos[npc.Key.ToString()] = NpcGfInfo(npc.Key, npc.Value);
            }
            login["userInfo"]["npcGoodFeelExps"] = infos;
        }

        /// <summary>A met NPC eats a piece of the plate ("npc." and his id, as the client reads eaters); his reward row's item goes to the bag.</summary>
        [Route("field/food/invitenpc")]
        object InviteNpcFood(PlayerRecord record, JsonObject body)
        {
            int npcId = Int(body, "npcId");
            long plateId = Long(body, "fieldObjectId");
            JsonObject plate;
            if (record.NpcGfExp == null || !record.NpcGfExp.ContainsKey(npcId) || DataText("NpcInviteRewTable", "NpcId", npcId, "NpcRewId") == null)
            {
                return Reply.Error(GameServer.BadRequest, "NOT_INVITABLE_NPC");
            }
            if (!record.FieldObjects.TryGetValue(plateId, out plate) || Int(plate, "remainedCount") <= 0)
            {
                return Reply.Error(NoRemainedFood, "NO_REMAINED_FOOD");
            }
            plate["remainedCount"] = Int(plate, "remainedCount") - 1;
            JsonObject piece = new JsonObject
            {
                ["userFieldObjectId"] = plateId, ["orderNo"] = record.FoodEaten.Count + 1, ["ownerId"] = record.PlayerId, ["eaterId"] = "npc." + npcId.ToString("000"), ["regTime"] = GameServer.NowMilliseconds(),
            };
            JsonObject eaten = (JsonObject)piece.DeepClone();
            eaten["eaterNickName"] = string.Empty;
            eaten["profileUrl"] = string.Empty;
            record.FoodEaten.Add(eaten);
            int rewId = (int)Data("NpcInviteRewTable", "NpcId", npcId, "NpcRewId"), itemId = (int)Data("NpcInviteRewTable", "NpcRewId", rewId, "RewItemId");
            AddStack(record, itemId, (int)Data("NpcInviteRewTable", "NpcRewId", rewId, "RewItemValue"));
            record.NpcGfExp[npcId] += (int)Data("NpcInviteRewTable", "NpcRewId", rewId, "RewGFValue");
            return new JsonObject
            {
                ["remainCount"] = Int(plate, "remainedCount"), ["money"] = record.Money(), ["npcRewId"] = rewId, ["newAtePiece"] = piece,
                ["userInviteNpcFood"] = new JsonObject { ["npcId"] = npcId, ["releaseCoolTime"] = GameServer.NowMilliseconds() + InviteCoolSeconds * 1000L },
                ["modifiedInventoryStackItems"] = PetStacks(record, itemId),
                ["modifiedNpcGfInfos"] = new JsonObject { [npcId.ToString()] = NpcGfInfo(npcId, record.NpcGfExp[npcId]) },
            };
        }
    }
}
