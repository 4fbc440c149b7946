/*
 * Parameterless request to the user/leave route. LeaveRes carries no fields.
 */
namespace ZenteDex.Network
{
    public class LeaveReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/leave";
            }
        }
    }
}
