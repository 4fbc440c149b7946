// The game server's stand-in: the market - the sales of all players the server holds:
// listing from the bag, search, buying (the seller gets a push), cancelling and collecting the money,
// less the fees that the login's server constants tell the client (its windows show their rates).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int AlreadyCompleteSale = 590014;
        const int MarketPushId = 6;
        const double MarketCommisionRate = 0.1, MarketCancelRate = 0.05;

        [LoginPart]
        void MarketLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            login["userInfo"]["marketUseLimitCount"] = record.MarketUseLimit;
            login["userInfo"]["gameData"]["userMarketId"] = record.MarketId;
            JsonObject constants = login["gmAdminCode"] as JsonObject ?? new JsonObject();
            constants["MARKET_COMMISION_RATE"] = MarketCommisionRate;
            constants["MARKET_CANCEL_RATE"] = MarketCancelRate;
            login["gmAdminCode"] = constants;
            for (int i = 0; i < pushes.Count; i++)
            {
                if (pushes[i].Key.EndsWith("login/UserMarketSalesGsm"))
                {
                    pushes[i] = new KeyValuePair<string, JsonObject>(pushes[i].Key, new JsonObject { ["sales"] = Copy(record.Sales) });
                }
            }
        }

        [Route("market/getMySales")]
        object GetMySales(PlayerRecord record, JsonObject body)
        {
            JsonObject buyers = new JsonObject();
            foreach (JsonObject sale in record.Sales)
            {
                AddBrief(buyers, GameServer.Text(sale, "buyerId"));
            }
            return new JsonObject { ["userMarketId"] = record.MarketId, ["sales"] = Copy(record.Sales), ["salesProfileInfo"] = buyers };
        }

        [Route("market/registerSale")]
        object RegisterSale(PlayerRecord record, JsonObject body)
        {
            int itemId = Int(body, "itemId");
            int count = Int(body, "itemCount");
            int have;
            record.StackItems.TryGetValue(itemId, out have);
            if (count <= 0 || count > have)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            AddStack(record, itemId, -count);
            JsonObject sale = new JsonObject
            {
                ["saleId"] = record.PlayerId + "-" + record.NextSaleNo++,
                ["sellerId"] = record.PlayerId,
                ["state"] = 1,
                ["itemId"] = itemId,
                ["itemPrice"] = Long(body, "itemPrice"),
                ["itemCount"] = count,
                ["buyerId"] = string.Empty,
                ["dressroomItemId"] = 0,
                ["skinColorIdA"] = 0,
                ["skinColorIdB"] = 0,
            };
            record.Sales.Add(sale);
            return new JsonObject { ["sale"] = sale.DeepClone() };
        }

        /// <summary>How many sales on offer each asked item has, over all players.</summary>
        [Route("market/searchSaleSummarys")]
        object SearchSaleSummarys(PlayerRecord record, JsonObject body)
        {
            JsonArray summarys = new JsonArray();
            foreach (JsonNode id in body["itemIds"] as JsonArray ?? new JsonArray())
            {
                int itemId = (int)id;
                summarys.Add(new JsonObject { ["itemId"] = itemId, ["saleCount"] = OnSale(itemId, 1).Count });
            }
            return new JsonObject { ["summarys"] = summarys };
        }

        [Route("market/getSalesByItemId")]
        object GetSalesByItemId(PlayerRecord record, JsonObject body)
        {
            JsonArray sales = new JsonArray();
            JsonObject sellers = new JsonObject();
            List<JsonObject> found = OnSale(Int(body, "itemId"), Int(body, "itemCount"));
            for (int i = Int(body, "offset"); i < found.Count; i++)
            {
                sales.Add(found[i].DeepClone());
                AddBrief(sellers, GameServer.Text(found[i], "sellerId"));
            }
            return new JsonObject { ["sales"] = sales, ["salesProfileInfo"] = sellers };
        }

        /// <summary>The buyer pays the sale's price in gold and gets its items; the seller is told.</summary>
        [Route("market/buySale")]
        object BuySale(PlayerRecord record, JsonObject body)
        {
            JsonObject sale = FindSale(GameServer.Text(body, "saleId"));
            if (sale == null || Int(sale, "state") != 1)
            {
                return Reply.Error(AlreadyCompleteSale, "ALREADY_COMPLETE_SALE");
            }
            int itemId = Int(sale, "itemId");
            int count = Int(sale, "itemCount");
            if (!Pay(record, 0, Long(sale, "itemPrice") * count))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            AddStack(record, itemId, count);
            sale["state"] = 2;
            sale["buyerId"] = record.PlayerId;
            record.MarketUseLimit--;
            JsonObject pushed = new JsonObject
            {
                ["saleId"] = sale["saleId"].DeepClone(),
                ["buyerId"] = record.PlayerId,
                ["buyerNickname"] = record.Nickname ?? string.Empty,
                ["buyerProfileUrl"] = string.Empty,
            };
            _server.Push(GameServer.Text(sale, "sellerId"), null, new JsonObject { ["pushDataId"] = MarketPushId, ["pushData"] = pushed });
            return new JsonObject
            {
                ["sale"] = sale.DeepClone(),
                ["money"] = record.Money(),
                ["sendPost"] = false,
                ["addedStackItem"] = record.StackItem(itemId),
                ["userMarketUseLimitCount"] = record.MarketUseLimit,
            };
        }

        /// <summary>A sale still on offer is taken back for the cancel fee in gold: its items return to the bag.</summary>
        [Route("market/cancelmySale")]
        object CancelMySale(PlayerRecord record, JsonObject body)
        {
            JsonObject sale = OwnSale(record, GameServer.Text(body, "saleId"));
            if (sale == null || Int(sale, "state") != 1)
            {
                return Reply.Error(AlreadyCompleteSale, "ALREADY_COMPLETE_SALE");
            }
            if (!Pay(record, 0, Fee(sale, MarketCancelRate)))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            record.Sales.Remove(sale);
            int itemId = Int(sale, "itemId");
            AddStack(record, itemId, Int(sale, "itemCount"));
            return new JsonObject { ["money"] = record.Money(), ["sendPost"] = false, ["addedStackItem"] = record.StackItem(itemId) };
        }

        /// <summary>The money of a sold sale, less the market's fee, goes to the seller.</summary>
        [Route("market/completeSale")]
        object CompleteSale(PlayerRecord record, JsonObject body)
        {
            JsonObject sale = OwnSale(record, GameServer.Text(body, "saleId"));
            if (sale == null || Int(sale, "state") != 2)
            {
                return Reply.Error(AlreadyCompleteSale, "ALREADY_COMPLETE_SALE");
            }
            record.Sales.Remove(sale);
            Pay(record, 0, Fee(sale, MarketCommisionRate) - Long(sale, "itemPrice") * Int(sale, "itemCount"));
            return new JsonObject { ["money"] = record.Money(), ["sale"] = sale.DeepClone() };
        }

        [Route("user/profile/get")]
        object GetProfile(PlayerRecord record, JsonObject body)
        {
            PlayerRecord target = _server.FindPlayer(GameServer.Text(body, "targetPlayerId")) ?? record;
            return new JsonObject { ["profile"] = target.Profile(), ["equipedDressroomItems"] = new JsonArray() };
        }

        /// <summary>The sale's total times the rate, rounded down (66 gold at 10%: 6).</summary>
        static long Fee(JsonObject sale, double rate)
        {
            return (long)(Long(sale, "itemPrice") * Int(sale, "itemCount") * rate);
        }

        List<JsonObject> OnSale(int itemId, int minCount)
        {
            List<JsonObject> found = new List<JsonObject>();
            foreach (PlayerRecord player in _server.Players())
            {
                foreach (JsonObject sale in player.Sales)
                {
                    if (Int(sale, "itemId") == itemId && Int(sale, "state") == 1 && Int(sale, "itemCount") >= minCount)
                    {
                        found.Add(sale);
                    }
                }
            }
            return found;
        }

        JsonObject FindSale(string saleId)
        {
            foreach (PlayerRecord player in _server.Players())
            {
                JsonObject sale = OwnSale(player, saleId);
                if (sale != null)
                {
                    return sale;
                }
            }
            return null;
        }

        static JsonObject OwnSale(PlayerRecord record, string saleId)
        {
            return record.Sales.Find(s => GameServer.Text(s, "saleId") == saleId);
        }

        void AddBrief(JsonObject briefs, string playerId)
        {
            PlayerRecord player = string.IsNullOrEmpty(playerId) ? null : _server.FindPlayer(playerId);
            if (player != null)
            {
                briefs[playerId] = new JsonObject { ["playerId"] = playerId, ["nickname"] = player.Nickname ?? string.Empty, ["profileUrl"] = string.Empty };
            }
        }

        static JsonArray Copy(List<JsonObject> sales)
        {
            JsonArray copy = new JsonArray();
            foreach (JsonObject sale in sales)
            {
                copy.Add(sale.DeepClone());
            }
            return copy;
        }
    }
}
