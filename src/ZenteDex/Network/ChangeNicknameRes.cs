/*
 * Nickname change reply: an int errorCode, the bannedWord string, and updated money.
 */
namespace ZenteDex.Network
{
    public class ChangeNicknameRes : Res_Valrinor
    {
        public int errorCode;

        public string bannedWord;

        public UserMoney money;
    }
}
