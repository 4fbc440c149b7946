/*
 * Response with an int-to-int goodsDiscountRateInfo dictionary.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetGoodsDiscountRateRes : Res_Valrinor
	{
		public Dictionary<int, int> goodsDiscountRateInfo;
	}
}
