/*
 * Request that sends a candidate nickname to the profile checkNickname route on the game scheme.
 */
namespace ZenteDex.Network
{
    public class CheckNicknameReq : Req_Valrinor
    {
        public string nickname;
        
        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/profile/checkNickname";
            }
        }
    }
}
