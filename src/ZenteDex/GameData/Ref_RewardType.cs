/*
 * Names reward kinds with explicit values 0–8, and Max 9.
 */
using ZenteDex;

namespace ZenteDex.GameData
{
	public enum Ref_RewardType 
	{
        NONE = 0,
        EXP = 1,    
        GOLD = 2,    
        HEART = 3,    
        CASH = 4,    
        ITEM = 5,    
        GOODFEELING = 6,
        ZONE = 7,    
        MPOINT = 8,
        Max = 9,
        /// <summary>
        /// Guestbook shares value 6 with GOODFEELING, so the two names compare equal.
        /// </summary>
        Guestbook = GOODFEELING,
	}
}
