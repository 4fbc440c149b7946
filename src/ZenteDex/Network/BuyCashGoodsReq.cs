/*
 * Request naming a shop entry and item value with a long total price; Url returns
 * shop/buy/cashGoods.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyCashGoodsReq : Req_Valrinor
	{
		public int shopId;

		public int itemValue;

		public long totalItemPrice;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/buy/cashGoods";
			}
		}
	}
}
