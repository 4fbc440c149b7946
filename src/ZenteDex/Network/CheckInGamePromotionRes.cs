/*
 * Response with an int month, two UserPromotionHistory lists, and dailyRewardMaster mapping each
 * int key to a list of PromotionReward entries.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class CheckInGamePromotionRes : Res_Valrinor
	{
		public const long serialVersionUID = 7836992299527235222L;

		public int month;

		public List<UserPromotionHistory> rewards;

		public List<UserPromotionHistory> dailyRewardHistory;

		public Dictionary<int, List<PromotionReward>> dailyRewardMaster;
	}
}
