/*
 * Response with a PromotionMaster list and a UserPromotionHistory list.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetTodayInGamePromotionsRes : Res_Valrinor
	{
		public List<PromotionMaster> promotionMasters;

		public List<UserPromotionHistory> userPromotionHistories;
	}
}
