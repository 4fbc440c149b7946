/*
 * One pet: ids, exp, evolution step, gf point, buff, name, timers for name change, default act,
 * food and exploring, stack counts, and equip, temp and lock flags.
 */
namespace ZenteDex.Network 
{
	public class UserPetInfo
	{
        public const long serialVersionUID = 2333174622721680786L;

        public long petUid;
        public int petId;
        public int petExp;
        public int evolutionStep;
        public int petGFPoint;
        public int buffId;
        public string petName;
        public long freeChangeNameTime;
        public long defaultActExpireTime;
        public int foodItemId; 
        public long foodExpireTime; 
        /// <summary>
        /// The field evStepAtExplore is kept apart from evolutionStep, just as originStackCount is
        /// kept apart from exploreStackCount.
        /// </summary>
        public int evStepAtExplore; 
        public long exploreStartTime; 
        public int exploreTermSec;
        public int originStackCount; 
        public int exploreStackCount; 
        public long gfPointCheckTime; 
        public long keepTime; 
        public bool isEquip;
        public bool isTemp; 
        public bool isLocked;
    }
}
