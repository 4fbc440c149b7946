/*
 * Response with a UserMoney and a list of UserNpcShopItem.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetNpcShopGoodsRes : Res_Valrinor
	{
		public UserMoney money;

		public List<UserNpcShopItem> npcShopItems;
	}
}
