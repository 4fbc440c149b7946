/*
 * Price kinds with fixed values; NONE is GOLD, and Max is set to 100.
 */
namespace ZenteDex.GameData
{
	public enum Type_LBBuyPriceType
	{
		GOLD = 0,
		CASH = 1,
		HEART = 2,
		FREE = 3,
		MATERIAL = 4,
		MPOINT = 5,

		REALCASH = 98,

		DEFAULT = 99,

		Max = 100,
		NONE = GOLD,
	}
}
