/*
 * Six link actions numbered zero to five; Max is six, their count.
 */
namespace ZenteDex.GameData
{
	public enum Type_MyhomelinkType
	{
		IAP = 0,
		SHOPOPEN,
		CASHSHOPOPEN,
		VISITFRIEND,
		UIOPEN,
		MOVEFIELD,
	
		Max
	}
}
