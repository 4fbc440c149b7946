/*
 * Three link actions, from IAP (zero) to CASHSHOPOPEN (two); Max is three.
 */
namespace ZenteDex.GameData
{
	public enum Type_ZinnylinkType
	{
		IAP = 0,
		SHOPOPEN,
		CASHSHOPOPEN,
	
		Max
	}
}
