/*
 * Response holding a list of UserBriefProfile entries.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetBlockInfosRes : Res_Valrinor
	{
		public List<UserBriefProfile> briefProfiles;
	}
}
