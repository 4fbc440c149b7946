/*
 * Parameterless request to getMySales for the caller's own market sales.
 */
namespace ZenteDex.Network
{
    public class GetMySalesReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/market/getMySales";
            }
        }
    }
}
