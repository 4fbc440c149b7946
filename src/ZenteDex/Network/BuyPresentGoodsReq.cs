/*
 * Request with a present shop id, a receiver id string and message text; Url returns
 * shop/buy/present.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyPresentGoodsReq : Req_Valrinor
	{
		public int presentShopId;

		public string receiverId;

		public string presentMessage;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/buy/present";
			}
		}
	}
}
