/*
 * Request batching any number of ContinuousBuyGoods entries in one list; Url returns
 * shop/buy/continuous.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class ContinuousBuyGoodsReq : Req_Valrinor
	{
		public List<ContinuousBuyGoods> continuousBuyGoodsList;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/buy/continuous";
			}
		}
	}
}
