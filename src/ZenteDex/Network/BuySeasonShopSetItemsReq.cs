/*
 * Request listing set item ids with a single int price type and one long price value covering the
 * whole list; Url returns shop/buy/seasonshopSetItems.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class BuySeasonShopSetItemsReq : Req_Valrinor
	{
		public List<int> setItemIdList;

		public int priceType;

		public long priceValue;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/buy/seasonshopSetItems";
			}
		}
	}
}
