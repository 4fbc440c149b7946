/*
 * Request that sets the int presentAllowType via the setPresentAllowType route on the game user
 * path.
 */
namespace ZenteDex.Network
{
    public class SetPresentAllowTypeReq : Req_Valrinor
    {
        public int presentAllowType;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/setPresentAllowType";
            }
        }
    }
}
