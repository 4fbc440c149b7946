/*
 * Ranks minigame results from SS (value 0) down to D (5); Max is 6.
 */
using ZenteDex;

namespace ZenteDex.GameData
{
	public enum Ref_MinigameResultGrade 
	{
		SS,
		S,
		A,
		B,
		C,
		D,
		Max,
	}
}
