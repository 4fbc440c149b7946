/// <summary>
/// The kinds a server reward names in Reward.rewardType (the same numbers as its REWARD_TYPE_*
/// constants): exp, gold, jewel (hearts), free money (cash) and items.
/// </summary>
public enum eRewardType
{
	userExp = 1,
	gold = 2,
	jewel = 3,
	moneyFree = 4,
	item = 5,
}
