/*
 * Message carrying a list of UserMarketSale entries.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class UserMarketSalesGsm : Gsm_Valrinor
	{
		public List<UserMarketSale> sales;
	}
}
