/*
 * Message carrying an int-to-int goodsDiscountRateInfo dictionary.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class GoodsDiscountRateInfoGsm : Gsm_Valrinor
	{
		public Dictionary<int, int> goodsDiscountRateInfo;
	}
}
