// The game server's stand-in: the bag - selling stack items, extending the bag, opening
// random boxes. Prices and box contents are read from the game data files (Resources/GameData).
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int NotEnoughItem = 304002;
        const int NotEnoughPrice = 302004;

        /// <summary>A new player's bag: carrots, a treasure box and a select box.</summary>
        [LoginPart]
        void BagLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.BagGiven)
            {
                record.BagGiven = true;
                AddStack(record, 3002, 10);
                AddStack(record, 17001, 1);
                AddStack(record, 17003, 1);
                login["userInfo"]["stackItemInventory"] = record.UserInfo()["stackItemInventory"].DeepClone();
            }
            login["userInfo"]["gameData"]["inventoryId"] = record.InventoryId;
        }

        [Route("shop/sell/item")]
        object SellItem(PlayerRecord record, JsonObject body)
        {
            JsonObject sold = body["sellStackItems"] as JsonObject ?? new JsonObject();
            foreach (KeyValuePair<string, JsonNode> pair in sold)
            {
                int count = (int)pair.Value;
                int have;
                record.StackItems.TryGetValue(int.Parse(pair.Key), out have);
                if (count <= 0 || count > have)
                {
                    return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
                }
            }
            foreach (KeyValuePair<string, JsonNode> pair in sold)
            {
                int itemId = int.Parse(pair.Key);
                int count = (int)pair.Value;
                AddStack(record, itemId, -count);
                Pay(record, (int)Data("ItemData", "ItemId", itemId, "SellPriceType"), -Data("ItemData", "ItemId", itemId, "SellPriceValue") * count);
            }
            return new JsonObject { ["money"] = record.Money(), ["sellStackItems"] = sold.DeepClone(), ["sellUniqItems"] = new JsonArray() };
        }

        [Route("user/stackItemInventory/expand")]
        object ExpandBag(PlayerRecord record, JsonObject body)
        {
            int id = Int(body, "stackItemInventoryId");
            if (!Pay(record, (int)Data("InventoryExpandData", "InvenId", id, "BuyPriceType"), Data("InventoryExpandData", "InvenId", id, "BuyPriceValue")))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            record.InventoryId = id;
            return new JsonObject { ["money"] = record.Money(), ["stackItemInventoryId"] = id };
        }

        /// <summary>A random box gives the first item of its first reward list.</summary>
        [Route("item/openRandomBox")]
        object OpenRandomBox(PlayerRecord record, JsonObject body)
        {
            int boxItemId = Int(body, "boxItemId");
            int have;
            record.StackItems.TryGetValue(boxItemId, out have);
            if (have <= 0)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            int boxId = (int)Data("ItemData", "ItemId", boxItemId, "BoxId");
            int itemId = int.Parse(DataText("BoxData", "BoxId", boxId, "RanRew1ItemIdList").Split('|')[0]);
            int count = int.Parse(DataText("BoxData", "BoxId", boxId, "RanRew1CntList").Split('|')[0]);
            return OpenBox(record, boxItemId, new[] { new KeyValuePair<int, int>(itemId, count) });
        }

        /// <summary>A select box gives each picked item of its list, with the count its list names.</summary>
        [Route("item/selectBox")]
        object SelectBox(PlayerRecord record, JsonObject body)
        {
            int boxItemId = Int(body, "boxItemId");
            int have;
            record.StackItems.TryGetValue(boxItemId, out have);
            if (have <= 0)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            int boxId = (int)Data("ItemData", "ItemId", boxItemId, "BoxId");
            string[] ids = (DataText("BoxData", "BoxId", boxId, "SelRewItemIdList") ?? "").Split('|');
            string[] counts = (DataText("BoxData", "BoxId", boxId, "SelRewCntList") ?? "").Split('|');
            List<KeyValuePair<int, int>> picked = new List<KeyValuePair<int, int>>();
            foreach (JsonNode node in body["selectItemIdList"] as JsonArray ?? new JsonArray())
            {
                int at = Array.IndexOf(ids, ((int)node).ToString());
                if (at < 0)
                {
                    return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
                }
                picked.Add(new KeyValuePair<int, int>((int)node, int.Parse(counts[at])));
            }
            return OpenBox(record, boxItemId, picked);
        }

        /// <summary>Takes one box from the bag and puts its rewards in: the rewards and the bag's changes.</summary>
        JsonObject OpenBox(PlayerRecord record, int boxItemId, IEnumerable<KeyValuePair<int, int>> rewards)
        {
            AddStack(record, boxItemId, -1);
            JsonObject updated = new JsonObject();
            JsonArray given = new JsonArray();
            foreach (KeyValuePair<int, int> item in rewards)
            {
                AddStack(record, item.Key, item.Value);
                updated[item.Key.ToString()] = record.StackItem(item.Key);
                JsonObject reward = new JsonObject { ["rewardType"] = 5, ["itemId"] = item.Key, ["itemCnt"] = item.Value };
                JsonObject added = new JsonObject { ["itemId"] = item.Key, ["itemCnt"] = item.Value, ["ids"] = new JsonArray() };
                given.Add(new JsonObject { ["reward"] = reward, ["addingUserItemResult"] = added });
            }
            JsonArray removed = new JsonArray();
            if (record.StackItems.ContainsKey(boxItemId))
            {
                updated[boxItemId.ToString()] = record.StackItem(boxItemId);
            }
            else
            {
                removed.Add(boxItemId);
            }
            return new JsonObject
            {
                ["givenRewards"] = given,
                ["modifiedStackItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed },
                ["modifiedUserDressroomItems"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
            };
        }

        static void AddStack(PlayerRecord record, int itemId, int count)
        {
            int have;
            record.StackItems.TryGetValue(itemId, out have);
            record.StackItems[itemId] = have + count;
            if (have + count <= 0)
            {
                record.StackItems.Remove(itemId);
            }
        }

        /// <summary>Takes a price (a negative one gives): false when the player has too little.</summary>
        static bool Pay(PlayerRecord record, int priceType, long price)
        {
            switch (priceType)
            {
                case 0:
                    if (record.Gold < price) return false;
                    record.Gold -= price;
                    return true;
                case 1:
                    if (record.CashFree < price) return false;
                    record.CashFree -= (int)price;
                    return true;
                case 2:
                    if (record.Heart < price) return false;
                    record.Heart -= (int)price;
                    return true;
            }
            return false;
        }

        static long Data(string table, string key, int id, string column)
        {
            string text = DataText(table, key, id, column);
            return string.IsNullOrEmpty(text) ? 0 : long.Parse(text);
        }

        static string DataText(string table, string key, int id, string column)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + GameDataFile(table) + ";Read Only=True;Pooling=False"))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT \"" + column + "\" FROM \"" + table + "\" WHERE \"" + key + "\" = @id";
                    command.Parameters.AddWithValue("@id", id);
                    object value = command.ExecuteScalar();
                    return value == null || value is DBNull ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        static string GameDataFile(string table)
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string path = Path.Combine(d.FullName, "Resources", "GameData", table + ".bytes");
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
            }
            throw new FileNotFoundException("game data " + table);
        }
    }
}
