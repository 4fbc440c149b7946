/*
 * Holds one reward: an int rewardType with status, item, gf and buffed values.
 */
namespace ZenteDex.Network
{
	public class NpcRequestReward
	{
		/// <summary>
		/// The types are numbered 1 to 6, matching QuestReward's first six; rewardType is a plain
		/// int that nothing here limits to them.
		/// </summary>
		public const int REWARD_TYPE_EXP = 1;
		public const int REWARD_TYPE_GOLD = 2;
		public const int REWARD_TYPE_HEART = 3;
		public const int REWARD_TYPE_CASH = 4;
		public const int REWARD_TYPE_ITEM = 5;
		public const int REWARD_TYPE_GF = 6;
		public int rewardType;
		public int statusValue;
		public int itemId;
		public int itemCnt;
		public int gfNpcId;
		public int gfValue;
		public int buffedValue;
	}
}
