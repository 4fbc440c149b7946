/*
 * Rename result carrying the changed pet, updated money, an errorCode and a bannedWord string.
 */
namespace ZenteDex.Network
{
    public class ChangePetNameRes : Res_Valrinor
    {
        public const long serialVersionUID = -8929695614153231038L;

        public UserPetInfo changedUserPetInfo;

        public UserMoney userMoney;

        public int errorCode;

        public string bannedWord;
    }
}
