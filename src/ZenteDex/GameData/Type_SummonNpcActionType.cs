/*
 * Twelve actions numbered from VISIT (one) to FRIENDIDLE; Max is thirteen.
 */
namespace ZenteDex.GameData
{
	public enum Type_SummonNpcActionType
	{
		VISIT = 1,
		BYE,
		IDLE,
		GATHERING,
		FARMING,
		FURNITURE,
		CRAFT,
		SIT1,
		LIE1,
		SIT2,
		TOUCH,
		FRIENDIDLE,
		
		Max
	}
}
