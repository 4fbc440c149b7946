/*
 * Seven sources numbered zero to six; NONE is 99, so Max is 100.
 */
namespace ZenteDex.GameData
{
	public enum Type_ItemGetType
	{
		FARMING = 0,
		CRAFTING,
		FARMINGRARE,
		CRAFTINGRARE,
		SHOP,
		UNIQUE,
		UPGRADE,
		NONE = 99,

		Max
	}
}
