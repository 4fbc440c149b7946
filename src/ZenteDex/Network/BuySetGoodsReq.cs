/*
 * Request carrying only a shopSetId; Url returns shop/buy/setgoods.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuySetGoodsReq : Req_Valrinor
	{
		public int shopSetId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/buy/setgoods";
			}
		}
	}
}
