/*
 * Request joining a purchase (shop and item ids, item value, long total price) with placement
 * data: zone, parent id, x and y position, a flip flag, plus place type, set and popup promotion
 * ids.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyGoodsReq : Req_Valrinor
	{
		public int shopId;

		public int itemId;

		public int itemValue;

		public long totalItemPrice;

		public int zoneSeq;

		public long parentId;

		public int posX;

		public int posY;

		public bool isFlip;

		public int buyPlaceType;

		public int shopSetId;

		public int popupPromotionId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/buy/goods2";
			}
		}
	}
}
