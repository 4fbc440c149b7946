/*
 * Request for the last login info of the player named by playerId.
 */
namespace ZenteDex.Network
{
    public class GetLastLoginInfoReq : Req_Valrinor
    {
        public string playerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/getLastLoginInfo";
            }
        }
    }
}
