/*
 * Seven worlds numbered zero to six; COMINGSOON is 100, so Max is 101.
 */
namespace ZenteDex.GameData
{
	public enum Type_WorldType
	{
		AVATAR = 0,
		HOME,
		SHOP,
		FISHING,
		MINING,
		LOGGING,
		FARMING,
		COMINGSOON = 100,

		Max
	}
}
