/*
 * A reward record like NpcRequestReward, with zone, male item id and gender check fields added.
 */
namespace ZenteDex.Network
{
	public class QuestReward
	{
		public const int REWARD_TYPE_EXP = 1;
		public const int REWARD_TYPE_GOLD = 2;
		public const int REWARD_TYPE_HEART = 3;
		public const int REWARD_TYPE_CASH = 4;
		public const int REWARD_TYPE_ITEM = 5;
		public const int REWARD_TYPE_GF = 6;
		/// <summary>
		/// Only QuestReward defines value 7; values 1 to 6 match NpcRequestReward's constants.
		/// </summary>
		public const int REWARD_TYPE_OPENFIELD = 7;
		public int rewardType;
		public int statusValue;
		public int itemId;
		public int itemCnt;
		public int gfNpcId;
		public int gfValue;
		public int zoneId;
		public int itemIdForMale;
		public bool genderCheck;
	}
}
