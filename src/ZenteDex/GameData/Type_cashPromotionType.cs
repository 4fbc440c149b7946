/*
 * Three promotion kinds numbered from one, so Max is four, not their count.
 */
namespace ZenteDex.GameData
{
	public enum Type_cashPromotionType
	{
		DISCOUNT = 1,
		FIRSTBUY,
		REGULAR,

		Max
	}
}
