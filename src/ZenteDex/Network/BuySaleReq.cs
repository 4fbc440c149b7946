/*
 * Request that buys one market sale, named by its string saleId, via the buySale route.
 */
namespace ZenteDex.Network
{
    public class BuySaleReq : Req_Valrinor
    {
        public string saleId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/market/buySale";
            }
        }
    }
}
