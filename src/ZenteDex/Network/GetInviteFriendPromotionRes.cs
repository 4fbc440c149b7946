/*
 * Response with a PromotionReward list and a long invitingCount.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class GetInviteFriendPromotionRes : Res_Valrinor
	{
		public List<PromotionReward> inviteFriendRewardMaster;

		public long invitingCount;
	}
}
