/*
 * Packet pairs for the shop: buying a single good, a set or selected season goods, fetching the
 * NPC shop with an optional forced refresh, and paying to skip a good's restock time. Purchase
 * responses report spending as a map from price type to amount. Single purchases also return
 * inventory and field changes and the changed shop item.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class REQ_GOODS_BUY : Req_Base {
        public Goods_BuyPlaceType BuyPlaceType;
        public int ShopGoodsId;
        public int ItemId;
        public int ItemValue;
        /// <summary>
        /// ParentUniqueKey, Field_ID, the base tile X and Y and IsFlip carry placement data for a
        /// purchase that goes onto a field.
        /// </summary>
        public long ParentUniqueKey;
        public int Field_ID;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;
        public bool IsFlip;
    }

    public class RES_GOODS_BUY : Res_Base {
        public string ItemName;
        public int Field_ID;

        public int ShopGoodsId;
        public RsDBShopNpcItem ChangeShopGoodsItem;
        public Goods_BuyPlaceType BuyPlaceType;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
        public Dictionary<Ref_PriceType, int> PriceDict = new Dictionary<Ref_PriceType, int>();
        public RsDBProfile Profile;
    }

    public class REQ_SETGOODS_BUY : Req_Base {
        public int ShopSetId;
    }

    public class RES_SETGOODS_BUY : Res_Base {
        public string ItemName;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        public Dictionary<Ref_PriceType, int> PriceDict = new Dictionary<Ref_PriceType, int>();
    }

    public class REQ_GOODS_NPCSHOP : Req_Base {
        public bool IsForceUpdate;
    }

    /// <summary>
    /// Cost as one price type and value, sent together with the NPC shop record.
    /// </summary>
    public class RES_GOODS_NPCSHOP : Res_Base {
        public int PriceValue;
        public Ref_PriceType PriceType;
        public RsDBShopNpc dbShopNpc;
    }

    public class REQ_GOODS_PASS_STOCKTIME : Req_Base {
        public int ShopGoodsId;
    }

    /// <summary>
    /// Cost of skipping the restock wait for the named good, as a price type and value.
    /// </summary>
    public class RES_GOODS_PASS_STOCKTIME : Res_Base {
        public int ShopGoodsId;
        public Ref_PriceType PriceType;
        public int PriceValue;
    }

    public class REQ_SEASONGOODS_BUY : Req_Base {
        public List<int> SelectItemIdxs;
        /// <summary>
        /// Total price of the selected items, as sent by the client.
        /// </summary>
        public int SelectAllPrice;
    }

    public class RES_SEASONGOODS_BUY : Res_Base {
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        public Dictionary<Ref_PriceType, int> PriceDict = new Dictionary<Ref_PriceType, int>();
    }
}
