/*
 * Response returning lists of UserStackItem and UserDressroomItem records together with a single
 * UserMoney.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuySeasonShopSetItemsRes : Res_Valrinor
	{
		public const long serialVersionUID = 2156789505318757639L;

		public List<UserStackItem> userStackItems;

		public List<UserDressroomItem> userDressroomItems;

		public UserMoney money;
	}
}
