/*
 * Request for the profile of the player named by targetPlayerId, through the profile/get route.
 */
namespace ZenteDex.Network
{
    public class GetProfileReq : Req_Valrinor
    {
        public string targetPlayerId;
        
        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/profile/get";
            }
        }
    }
}
