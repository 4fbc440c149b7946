// The game server's stand-in: what it keeps per player for the market.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The player's sales (UserMarketSale fields; state 1 on sale, 2 sold).</summary>
        public List<JsonObject> Sales = new List<JsonObject>();

        /// <summary>The market's row of MarketExpandData (its slot count).</summary>
        public int MarketId = 1;

        /// <summary>Market purchases left today.</summary>
        public int MarketUseLimit = 100;

        public int NextSaleNo = 1;
    }
}
