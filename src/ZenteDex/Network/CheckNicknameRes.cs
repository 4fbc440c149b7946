/*
 * Nickname check reply that echoes the nickname, with an int errorCode and a bannedWord string.
 */
namespace ZenteDex.Network
{
    public class CheckNicknameRes : Res_Valrinor
    {
        public int errorCode;

        public string nickname;
        
        public string bannedWord;
    }
}
