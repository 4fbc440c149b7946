/*
 * Packet pair for buying several shop goods in one request. The request lists ContinuousBuyGoods
 * entries. The response has the same shape as a single purchase: inventory and field changes,
 * amounts spent per price type and the updated profile.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class REQ_CONTINUORUS_GOODS_BUY : Req_Base {
        public List<ContinuousBuyGoods> continuousBuyGoodsList = new List<ContinuousBuyGoods>();
    }

    public class RES_CONTINUORUS_GOODS_BUY : Res_Base {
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
}
