/*
 * Response with lists of UserShopSetItem and UserShopSetInfo.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class GetSetGoodsRes : Res_Valrinor
	{
		public List<UserShopSetItem> shopSetItems;

		public List<UserShopSetInfo> shopSetInfos;
	}
}
