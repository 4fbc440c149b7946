/*
 * Lock result carrying the changed pet as changedUserPetInfo.
 */
namespace ZenteDex.Network
{
    public class LockPetRes : Res_Valrinor
    {
        public const long serialVersionUID = 197858227150346402L;

        public UserPetInfo changedUserPetInfo;
    }
}
