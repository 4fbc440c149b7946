/*
 * Request that sends a new nickname to the user/change/nickname route on the game scheme.
 */
namespace ZenteDex.Network
{
    public class ChangeNicknameReq : Req_Valrinor
    {
        public string nickname;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/change/nickname";
            }
        }
    }
}
