// The game server's stand-in: the shops' requests. Goods are charged the price the request carries;
// the shop's made-up set goods are kept here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int ShopSetId = 21001;

        /// <summary>The made-up set: (set item index, item id, count).</summary>
        static readonly int[][] ShopSetItems = { new[] { 21001, 21001, 1 }, new[] { 21002, 1001, 1 } };

        const int ShopSetPrice = 600;

        static Reply NotEnoughMoney()
        {
            return Reply.Error(GameServer.BadRequest, "NOT_ENOUGH_MONEY");
        }

        /// <summary>
        /// A bought item is placed in the room when the request names a zone, else it goes to the
        /// inventory (itemValue pieces, at least one). The request's totalItemPrice is charged in
        /// the item's price type.
        /// </summary>
        [Route("shop/buy/goods2")]
        object BuyGoods(PlayerRecord record, JsonObject body)
        {
            int itemId = Int(body, "itemId");
            if (!Pay(record, (int)Data("ItemData", "ItemId", itemId, "BuyPriceType"), Long(body, "totalItemPrice")))
            {
                return NotEnoughMoney();
            }
            JsonObject data = new JsonObject
            {
                ["shopId"] = Int(body, "shopId"),
                ["money"] = record.Money(),
                ["reason"] = string.Empty,
            };

            if (Data("ShopGoods", "ShopID", Int(body, "shopId"), "ShopType") == NpcShop)
            {
                NpcShopBuyTimes(record)[Int(body, "shopId")] = GameServer.NowMilliseconds();
                data["npcShopItem"] = NpcShopItem(record, Int(body, "shopId"));
            }
            if (Int(body, "zoneSeq") > 0)
            {
                data["fieldObject"] = Place(record, itemId, body);
            }
            else
            {
                AddStack(record, itemId, Math.Max(1, Int(body, "itemValue")));
                data["stackItemInventory"] = record.StackItem(itemId);
            }
            return data;
        }

        /// <summary>A bought piece placed where the request puts it; kept in the player's room.</summary>
        static JsonNode Place(PlayerRecord record, int itemId, JsonObject body)
        {
            long id = record.NewObjectId();
            JsonObject fieldObject = new JsonObject
            {
                ["id"] = id,
                ["parentId"] = Long(body, "parentId"),
                ["zoneSeq"] = Int(body, "zoneSeq"),
                ["itemId"] = itemId,
                ["state"] = 0,
                ["upgradeTime"] = 0,
                ["isFlip"] = Bool(body, "isFlip"),
                ["posX"] = Int(body, "posX"),
                ["posY"] = Int(body, "posY"),
                ["remainedCount"] = 0,
            };
            record.FieldObjects[id] = fieldObject;
            return fieldObject.DeepClone();
        }

        /// <summary>
        /// Pieces bought one after another in the shop's edit mode: each is charged the price its
        /// entry carries, in the item's price type, and placed where it was put.
        /// </summary>
        [Route("shop/buy/continuous")]
        object BuyContinuous(PlayerRecord record, JsonObject body)
        {
            JsonObject[] goods = (body["continuousBuyGoodsList"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToArray();
            int priceType = goods.Length > 0 ? (int)Data("ItemData", "ItemId", Int(goods[0], "itemId"), "BuyPriceType") : 0;
            if (goods.Length == 0 || !Pay(record, priceType, goods.Sum(g => Long(g, "totalItemPrice"))))
            {
                return NotEnoughMoney();
            }
            JsonArray placed = new JsonArray();
            foreach (JsonObject g in goods)
            {
                placed.Add(Place(record, Int(g, "itemId"), g));
            }
            return new JsonObject { ["money"] = record.Money(), ["decoInfo"] = null, ["fieldObjectList"] = placed };
        }

        const int NpcShop = 3;

        /// <summary>The NPC shop's made-up goods (ShopGoods rows of shop type 3).</summary>
        static readonly int[] NpcShopGoods = { 21611 };

        /// <summary>When each player last bought each NPC shop goods (ms), kept while the server runs.</summary>
        static readonly Dictionary<string, Dictionary<int, long>> s_NpcShopBuyTimes = new Dictionary<string, Dictionary<int, long>>();

        static Dictionary<int, long> NpcShopBuyTimes(PlayerRecord record)
        {
            lock (s_NpcShopBuyTimes)
            {
                Dictionary<int, long> times;
                if (!s_NpcShopBuyTimes.TryGetValue(record.PlayerId, out times))
                    s_NpcShopBuyTimes[record.PlayerId] = times = new Dictionary<int, long>();
                return times;
            }
        }

        static JsonObject NpcShopItem(PlayerRecord record, int shopId)
        {
            long bought;
            NpcShopBuyTimes(record).TryGetValue(shopId, out bought);
            return new JsonObject { ["shopId"] = shopId, ["prevBuyTime"] = bought };
        }

        /// <summary>The NPC shop's goods with when the player last bought each.</summary>
        [Route("shop/get/npcshopgoods")]
        JsonObject GetNpcShopGoods(PlayerRecord record, JsonObject body)
        {
            JsonArray items = new JsonArray();
            foreach (int shopId in NpcShopGoods)
            {
                items.Add(NpcShopItem(record, shopId));
            }
            return new JsonObject { ["money"] = record.Money(), ["npcShopItems"] = items };
        }

        /// <summary>The cash shop lists CashGoodsInfo rows of sale group 1; the gift shop, group 2.</summary>
        [Route("shop/get/salegroup")]
        JsonObject GetSaleGroup(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["cashGoodsSaleGroup"] = 1, ["presentShopSaleGroup"] = 2 };
        }

        [Route("shop/get/setgoods")]
        JsonObject GetSetGoods(PlayerRecord record, JsonObject body)
        {
            JsonArray items = new JsonArray();
            foreach (int[] item in ShopSetItems)
            {
                items.Add(new JsonObject { ["shopSetItemIndex"] = item[0], ["shopSetId"] = ShopSetId, ["itemId"] = item[1], ["itemValue"] = item[2] });
            }
            JsonObject info = new JsonObject
            {
                ["shopSetId"] = ShopSetId,
                ["name_Kor"] = "침실 세트", ["name_Eng"] = "Bedroom set", ["name_Jpn"] = "寝室セット",
                ["desc_Kor"] = string.Empty, ["desc_Eng"] = string.Empty, ["desc_Jpn"] = string.Empty,
                ["bannerResName"] = string.Empty, ["iconResName"] = string.Empty, ["previewResName"] = _server.ImageUrl("set_preview_21001.png"),
                ["buyPriceType"] = 0,
                ["buyPriceValue"] = ShopSetPrice,
                ["saleRate"] = 0,
                ["iconTag"] = 0,
                ["sortIndex"] = 1,
                ["startDate"] = 0,
                ["endDate"] = 4102444800000L,
                ["showSalesDay"] = false,
            };
            return new JsonObject { ["shopSetItems"] = items, ["shopSetInfos"] = new JsonArray(info) };
        }

        /// <summary>The whole set, at the set's price, into the inventory.</summary>
        [Route("shop/buy/setgoods")]
        object BuySetGoods(PlayerRecord record, JsonObject body)
        {
            if (Int(body, "shopSetId") != ShopSetId || !Pay(record, 0, ShopSetPrice))
            {
                return NotEnoughMoney();
            }
            JsonArray items = new JsonArray();
            foreach (int[] item in ShopSetItems)
            {
                AddStack(record, item[1], item[2]);
                items.Add(record.StackItem(item[1]));
            }
            return new JsonObject { ["inventoryItems"] = items, ["money"] = record.Money() };
        }
    
        const int SeasonSetId = 21301;

        /// <summary>The season-off sets on sale: the made-up one, as its data row has it.</summary>
        [Route("shop/get/seasonshopset")]
        JsonObject GetSeasonShopSet(PlayerRecord record, JsonObject body)
        {
            JsonObject set = new JsonObject { ["seasonSetId"] = SeasonSetId };
            foreach (string column in new[] { "SetItemType", "SaleRate", "IconTag", "SortIndex" })
            {
                set[char.ToLowerInvariant(column[0]) + column.Substring(1)] = Data("SeasonShopSetInfo", "SeasonSetId", SeasonSetId, column);
            }
            return new JsonObject { ["seasonShopSetList"] = new JsonArray(set) };
        }

        /// <summary>The chosen season-off items, one each, into the bag, charged the price the request carries.</summary>
        [Route("shop/buy/seasonshopSetItems")]
        object BuySeasonShopSetItems(PlayerRecord record, JsonObject body)
        {
            JsonArray chosen = body["setItemIdList"] as JsonArray ?? new JsonArray();
            if (chosen.Count == 0 || !Pay(record, Int(body, "priceType"), Long(body, "priceValue")))
            {
                return NotEnoughMoney();
            }
            JsonArray items = new JsonArray();
            foreach (JsonNode index in chosen)
            {
                int itemId = (int)Data("SeasonShopSetItem", "SetItemIndex", index.GetValue<int>(), "ItemId");
                AddStack(record, itemId, 1);
                items.Add(record.StackItem(itemId));
            }
            return new JsonObject { ["userStackItems"] = items, ["money"] = record.Money() };
        }

        /// <summary>
        /// A gift of the gift shop, charged its data price, arrives as mail in the receiver's post box
        /// (the friend's present mail type, with the sender's nickname); the sender's history keeps it.
        /// </summary>
        [Route("shop/buy/present")]
        object BuyPresent(PlayerRecord record, JsonObject body)
        {
            int id = Int(body, "presentShopId");
            int itemId = (int)Data("PresentShopInfo", "PresentShopId", id, "PresentItemId");
            PlayerRecord receiver = Other(body, "receiverId");
            if (itemId == 0 || receiver == null)
            {
                return Reply.Error(309005, "PRESENT_SHOP_BUY_FAILED");
            }
            if (!Pay(record, (int)Data("PresentShopInfo", "PresentShopId", id, "BuyPriceType"), Data("PresentShopInfo", "PresentShopId", id, "BuyPriceValue")))
            {
                return NotEnoughMoney();
            }
            string message = GameServer.Text(body, "presentMessage");
            JsonArray items = new JsonArray(new JsonObject { ["itemId"] = itemId.ToString(), ["itemCode"] = itemId.ToString(), ["quantity"] = (int)Data("PresentShopInfo", "PresentShopId", id, "PresentItemValue") });
            JsonObject map = new JsonObject { ["mailboxSendingType"] = 10, ["senderNickname"] = record.Nickname, ["senderProfile"] = string.Empty };
            // in the admin box, where the post box shows a friend's present with its message
            string mailId = _server.SendMessage(receiver.PlayerId, record.PlayerId, "Present", message, "admin", items, map);
            record.PresentHistories.Add(new JsonObject
            {
                ["seq"] = record.PresentHistories.Count + 1, ["presentShopId"] = id, ["senderId"] = record.PlayerId, ["receiverId"] = receiver.PlayerId,
                ["presentMessageId"] = mailId, ["message"] = message, ["regTime"] = GameServer.NowMilliseconds(),
            });
            return new JsonObject { ["presentShopId"] = id, ["userMoney"] = record.Money() };
        }

        /// <summary>The sender's gifts, newest first, a page at a time, with the receivers' profiles.</summary>
        [Route("shop/get/presentHistories")]
        JsonObject PresentHistories(PlayerRecord record, JsonObject body)
        {
            JsonArray histories = new JsonArray();
            JsonObject profiles = new JsonObject();
            foreach (JsonObject history in Enumerable.Reverse(record.PresentHistories).Skip(Int(body, "offset")).Take(Int(body, "limit")))
            {
                histories.Add(history.DeepClone());
                PlayerRecord receiver = _server.FindPlayer(history["receiverId"].ToString());
                if (receiver != null)
                    profiles[receiver.PlayerId] = receiver.Profile();
            }
            return new JsonObject { ["histories"] = histories, ["receiverProfileInfo"] = profiles };
        }
}
}
