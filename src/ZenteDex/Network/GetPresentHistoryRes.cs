/*
 * Response listing UserPresentHistory entries plus UserBriefProfile values keyed by string.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetPresentHistoryRes : Res_Valrinor
	{
		public List<UserPresentHistory> histories;

		public Dictionary<string, UserBriefProfile> receiverProfileInfo;
	}
}
