/*
 * Tabs grouped by hundreds, at 101, 201 and 501; NONE is zero and Max is 502.
 */
namespace ZenteDex.GameData
{
	public enum Type_ShopTapType
	{
		TREE = 101,
		LIVESTOCK,
		CRAFT,
		SET,
		DYE,
		POTION,
		SEASONOFF,

		GOLD = 201,
		HEART,
		CASH,

		ROOM = 501,

		Max,
		NONE = 0, // no tab
	}
}
