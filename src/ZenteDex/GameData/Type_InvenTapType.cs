/*
 * Four inventory tabs numbered one to four after NONE (zero); Max is five.
 */
namespace ZenteDex.GameData
{
	public enum Type_InvenTapType
	{
		NONE = 0,
		PRUDUCETAP,
		PLACETAP,
		MATERIALTAP,
		USETAP,

		Max
	}
}
