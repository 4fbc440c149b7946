/*
 * Response identifying the removed pet by long uid and int id, with two int-to-int maps for
 * default and rare reward items.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class ReleasePetRes : Res_Valrinor
	{
		public const long serialVersionUID = -6703385154197145397L;

		public long removedPetUid;

		public int removedPetId;

		public Dictionary<int, int> defaultRewardItemMap;

		public Dictionary<int, int> rewardRareItemMap;
	}
}
