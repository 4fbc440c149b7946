/*
 * Request with no fields, asking for the client's storage configuration from game/getS3Config.
 */
namespace ZenteDex.Network
{
    public class GetS3ConfigReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/game/getS3Config";
            }
        }
    }
}
