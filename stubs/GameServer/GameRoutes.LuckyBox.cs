// The game server's stand-in: lucky boxes. The boxes, their goods and M-point values are
// read from the game data files; a draw gives the box's first goods (by SortIndex). Opened with a ticket or the box's price.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int LuckyTicketItemId = 21501;

        /// <summary>The boxes on sale; a new player gets one lucky ticket in the bag.</summary>
        [LoginPart]
        void LuckyBoxLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            login["luckyBoxes"] = GetLuckyBoxes(record, null)["luckyBoxes"].DeepClone();
            if (!record.TicketGiven)
            {
                record.TicketGiven = true;
                AddStack(record, LuckyTicketItemId, 1);
                login["userInfo"]["stackItemInventory"] = record.UserInfo()["stackItemInventory"].DeepClone();
            }
        }

        [Route("luckyBox/get/luckybox")]
        JsonObject GetLuckyBoxes(PlayerRecord record, JsonObject body)
        {
            JsonArray boxes = new JsonArray();
            foreach (long[] row in DataRows("SELECT LBId, SortIndex, SaleRate, IconTag FROM LuckyBoxInfo", "LuckyBoxInfo", -1))
            {
                boxes.Add(new JsonObject
                {
                    ["id"] = row[0], ["sortIndex"] = row[1], ["saleRate"] = row[2], ["iconTag"] = row[3],
                    ["show"] = true, ["useDate"] = false, ["startTime"] = 0, ["endTime"] = 4102444800000L,
                });
            }
            return new JsonObject { ["luckyBoxes"] = boxes, ["userLuckyBoxInfos"] = new JsonObject() };
        }

        [Route("luckyBox/dailyRewardCount/get")]
        JsonObject GetDailyLuckyBoxRewardCount(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["rewardCounts"] = new JsonObject() };
        }

        /// <summary>Takes count x the box's ticket count of tickets; gives count draws and their M-points.</summary>
        [Route("luckyBox/buyWithTicket")]
        object BuyLuckyBoxWithTicket(PlayerRecord record, JsonObject body)
        {
            int boxId = Int(body, "luckyBoxId");
            int ticketId = Int(body, "ticketItemId");
            int count = Math.Max(1, Int(body, "count"));
            int tickets = count * (int)Data("LuckyBoxInfo", "LBId", boxId, "LBTicketItemCnt");
            int have;
            record.StackItems.TryGetValue(ticketId, out have);
            if (ticketId != Data("LuckyBoxInfo", "LBId", boxId, "LBTicketItemId") || have < tickets)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            AddStack(record, ticketId, -tickets);
            return Draws(record, boxId, count, count * Data("LuckyBoxInfo", "LBId", boxId, "GetMPointValue_1"), ticketId);
        }

        /// <summary>Charges the box's price in its price type (its ten-price for ten); gives count draws and their M-points.</summary>
        [Route("luckyBox/buyWithMoney")]
        object BuyLuckyBoxWithMoney(PlayerRecord record, JsonObject body)
        {
            int boxId = Int(body, "luckyBoxId");
            int count = Int(body, "count") == 10 ? 10 : 1;
            long price = Data("LuckyBoxInfo", "LBId", boxId, count == 10 ? "LBBuyPriceValue_10" : "LBBuyPriceValue_1");
            if (price <= 0 || !Pay(record, (int)Data("LuckyBoxInfo", "LBId", boxId, "LBBuyPriceType"), price))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            return Draws(record, boxId, count, Data("LuckyBoxInfo", "LBId", boxId, count == 10 ? "GetMPointValue" : "GetMPointValue_1"), 0);
        }

        /// <summary>count draws of the box's first goods and the M-points; the answer of both buy routes.</summary>
        JsonObject Draws(PlayerRecord record, int boxId, int count, long mPoint, int ticketId)
        {
            long[] goods = DataRows("SELECT LBRewardId, ItemId, ItemValue FROM LBGoods WHERE LBId = @id ORDER BY SortIndex", "LBGoods", boxId)[0];
            AddStack(record, (int)goods[1], (int)goods[2] * count);
            record.MPoint += mPoint;
            JsonArray rewardIds = new JsonArray();
            for (int i = 0; i < count; ++i)
            {
                rewardIds.Add(goods[0]);
            }
            return new JsonObject
            {
                ["money"] = record.Money(),
                ["rewardIds"] = rewardIds,
                ["stackItemInventory"] = ticketId == 0 ? StackChanges(record, (int)goods[1]) : StackChanges(record, ticketId, (int)goods[1]),
            };
        }

        /// <summary>Changes M-points for one of the box's goods, at the box's M-point value for its grade.</summary>
        [Route("luckyBox/buyLuckyBoxGoods")]
        object BuyLuckyBoxGoods(PlayerRecord record, JsonObject body)
        {
            int rewardId = Int(body, "luckyBoxRewardId");
            int boxId = (int)Data("LBGoods", "LBRewardId", rewardId, "LBId");
            string[] values = (DataText("LuckyBoxInfo", "LBId", boxId, "MPointGradeValue") ?? string.Empty).Split('|');
            int grade = (int)Data("LBGoods", "LBRewardId", rewardId, "LBItemGrade");
            long price = grade < values.Length && values[grade].Length > 0 ? long.Parse(values[grade]) : 0;
            if (boxId != Int(body, "luckyBoxId") || price <= 0 || record.MPoint < price)
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            int itemId = (int)Data("LBGoods", "LBRewardId", rewardId, "ItemId");
            record.MPoint -= price;
            AddStack(record, itemId, (int)Data("LBGoods", "LBRewardId", rewardId, "ItemValue"));
            return new JsonObject { ["money"] = record.Money(), ["stackItemInventory"] = StackChanges(record, itemId) };
        }

        [Route("user/setEtcDatum")]
        JsonObject SetEtcDatum(PlayerRecord record, JsonObject body)
        {
            string key1 = (string)body["key1"] ?? string.Empty;
            if (!record.EtcData.ContainsKey(key1))
            {
                record.EtcData[key1] = new Dictionary<string, string>();
            }
            record.EtcData[key1][(string)body["key2"] ?? string.Empty] = (string)body["val"];
            return new JsonObject();
        }

        static JsonObject StackChanges(PlayerRecord record, params int[] itemIds)
        {
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            foreach (int itemId in itemIds)
            {
                if (record.StackItems.ContainsKey(itemId))
                    updated[itemId.ToString()] = record.StackItem(itemId);
                else
                    removed.Add(itemId);
            }
            return new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed };
        }

        /// <summary>The rows of a query on one game data table (integer columns; @id is the given id).</summary>
        static List<long[]> DataRows(string query, string table, int id)
        {
            List<long[]> rows = new List<long[]>();
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + GameDataFile(table) + ";Read Only=True;Pooling=False"))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    command.Parameters.AddWithValue("@id", id);
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long[] row = new long[reader.FieldCount];
                            for (int i = 0; i < row.Length; ++i)
                                row[i] = reader.IsDBNull(i) ? 0 : Convert.ToInt64(reader.GetValue(i));
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }
    }
}
