/*
 * Reply listing the UserGreeting entries returned for the requested player.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetGreetingsRes : Res_Valrinor
    {
        public List<UserGreeting> greetings;
    }
}
