/*
 * Packets for the player market: listing the user's own market, putting an item up for sale,
 * cancelling a listing, browsing products by item id with per-seller details, buying another
 * user's listing, collecting sale proceeds and opening another slot. Responses that end a listing
 * return Remove_MarketUniqueKey so the client can drop that entry. Responses that move items
 * return inventory changes.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class REQ_MARKET_MY_LIST : Req_Base {
    }

    public class RES_MARKET_MY_LIST : Res_Base {
        public RsDBMarket dbMarket;
    }


    /// <summary>
    /// Names the offered item by id and by unique key, with a count and two skin color ids;
    /// RewardUnitValue travels with it as the listing value.
    /// </summary>
    public class REQ_MARKET_SIGNUP : Req_Base {
        public int RewardUnitValue;
        public int ItemCount;
        public int ItemId;
        public long ItemUniqueKey;
        public int SkinColorIdA;
        public int SkinColorIdB;
    }

    public class RES_MARKET_SIGNUP : Res_Base {
        public RsDBMarketItem AddMarketItem;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }

    public class REQ_MARKET_CANCEL : Req_Base {
        public long MarketUniqueKey;
    }

    public class RES_MARKET_CANCEL : Res_Base {
        public eMarketItemState MarketItemState; //판매상태
        public RsDBProfile Profile;
        public long Remove_MarketUniqueKey;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }

    public class REQ_MARKET_PRODUCT_LIST : Req_Base {
        public List<int> ProductItemIdList = new List<int>();
    }

    public class RES_MARKET_PRODUCT_LIST : Res_Base {
        /// <summary>
        /// Maps each requested item id to an int value for that item.
        /// </summary>
        public Dictionary<int, int> ProductItemIdDict = new Dictionary<int, int>();
    }

    public class REQ_MARKET_PRODUCT_DETAIL : Req_Base {
        public int ItemId;
    }

    /// <summary>
    /// Two maps keyed by long, one holding seller profiles and one holding market items for ItemId.
    /// </summary>
    public class RES_MARKET_PRODUCT_DETAIL : Res_Base {
        public int ItemId;
        public Dictionary<long, RsDBProfile> UserProfileDict = new Dictionary<long, RsDBProfile>();
        public Dictionary<long, RsDBMarketItem> UserProductDict = new Dictionary<long, RsDBMarketItem>();
    }

    /// <summary>
    /// Names the seller by user id and the listing by its unique key.
    /// </summary>
    public class REQ_MARKET_PURCHASE : Req_Base {
        public string MarketUserID;
        public long MarketUniqueKey;
    }

    public class RES_MARKET_PURCHASE : Res_Base {
        public int PurchaseItemId;
        public eMarketItemState MarketItemState; //판매상태
        public RsDBProfile Profile;
        public long Remove_MarketUniqueKey;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }

    public class REQ_MARKET_RECEIVE_REWARD : Req_Base {
        public long MarketUniqueKey;
    }

    public class RES_MARKET_RECEIVE_REWARD : Res_Base {
        public RsDBProfile Profile;
        public long Remove_MarketUniqueKey;
    }

    public class REQ_MARKET_OPEN_SLOT : Req_Base {
    }

    public class RES_MARKET_OPEN_SLOT : Res_Base {
        /// <summary>
        /// Id of the next expansion step after the slot opens, sent with the refreshed profile.
        /// </summary>
        public int NextMarketExpandId;
        public RsDBProfile Profile;
    }
}
