/*
 * Three data tabs numbered zero to two; Max is three, their count.
 */
namespace ZenteDex.GameData
{
	public enum Type_TapType
	{
		SHOPGOODSDATA = 0,
		ADMINTOOLDATA,
		APPMARKETDATA,

		Max
	}
}
