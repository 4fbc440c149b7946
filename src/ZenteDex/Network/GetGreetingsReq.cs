/*
 * Request for the greetings of the player named by playerId, via getGreetings.
 */
namespace ZenteDex.Network
{
    public class GetGreetingsReq : Req_Valrinor
    {
        public string playerId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/getGreetings";
            }
        }
    }
}
