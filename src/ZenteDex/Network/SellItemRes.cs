/*
 * Response with a UserMoney plus the same two item collections as SellItemReq.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class SellItemRes : Res_Valrinor
	{
		public UserMoney money;

		public List<long> sellUniqItems;

		public Dictionary<int, int> sellStackItems;
	}
}
