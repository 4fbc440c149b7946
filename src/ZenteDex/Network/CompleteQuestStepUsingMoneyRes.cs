/*
 * Response with the UserQuest, an int price type with a long fee, deleted dressroom ids as longs,
 * and an int-to-int subratedUserStackItems map.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class CompleteQuestStepUsingMoneyRes : Res_Valrinor
	{
		public UserQuest userQuest;

		public int priceType;

		public long feeAmount;

		public List<long> deletedDressroomItems;

		public Dictionary<int, int> subratedUserStackItems;
	}
}
