/*
 * Result of a catch attempt, carrying the caught pet as tempUserPetInfo.
 */
namespace ZenteDex.Network
{
    public class CatchPetRes : Res_Valrinor
    {
        public const long serialVersionUID = 5365225839872441227L;

        public UserPetInfo tempUserPetInfo;
    }
}
