/*
 * Holds a gfExp value and a haveGotten flag for one npc id.
 */
namespace ZenteDex.Network 
{
    public class UserGFInfo
    {
        public const long serialVersionUID = -4565891799246908604L;

        public int npcId;
        public int gfExp;
        public bool haveGotten;
    }
}
