/*
 * Request listing unique items as long ids and stack items as an int-to-int dictionary; Url
 * returns shop/sell/item.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class SellItemReq : Req_Valrinor
	{
		public List<long> sellUniqItems;

		public Dictionary<int, int> sellStackItems;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/sell/item";
			}
		}
	}
}
