/*
 * Default action result carrying the changed pet's state as changedUserPetInfo.
 */
namespace ZenteDex.Network
{
    public class DoDefaultActionRes : Res_Valrinor
    {
        public const long serialVersionUID = 2760855824309313856L;

        public UserPetInfo changedUserPetInfo;
    }
}
