/*
 * Response with lists of inventory stack items and dressroom items plus a UserMoney.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuySetGoodsRes : Res_Valrinor
	{
		public List<UserStackItem> inventoryItems;

		public List<UserDressroomItem> dressroomItems;

		public UserMoney money;
	}
}
