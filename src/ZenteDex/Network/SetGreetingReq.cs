/*
 * Request that sets a single greeting for playerId, chosen by int greetingType and index, along
 * with the greeting text.
 */
namespace ZenteDex.Network
{
    public class SetGreetingReq : Req_Valrinor
    {
        public string playerId;
        
        public int greetingType;

        public int index;
        
        public string greeting;
        
        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/setGreeting";
            }
        }
    }
}
