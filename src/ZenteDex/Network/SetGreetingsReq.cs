/*
 * Request that sends a list of UserGreeting entries for playerId in one call, unlike the
 * single-greeting SetGreetingReq.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SetGreetingsReq : Req_Valrinor
    {
        public string playerId;

        public List<UserGreeting> greetings;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/setGreetings";
            }
        }
    }
}
