/*
 * Request with one int shopId; Url returns shop/set/stocktime.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class SetStockTimeOfNpcShopReq : Req_Valrinor
	{
		public int shopId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/set/stocktime";
			}
		}
	}
}
