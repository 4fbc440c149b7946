/*
 * Response reporting the finished quest id, a long exp and int level, given rewards, deleted
 * dressroom ids, an int-to-int subratedUserStackItems map, and a quest group id with its list of
 * finished quest ids.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class FinishQuestRes : Res_Valrinor
	{
		public const long serialVersionUID = -2390134965265411539L;

		public int finishedQuestId;

		public long userExp;

		public int userLevel;

		public List<GivenReward> givenRewards;

		public List<long> deletedDressroomItems;

		public Dictionary<int, int> subratedUserStackItems;

		public List<int> finishedQuestIdByQuestGroupId;

		public int questGroupId;
	}
}
