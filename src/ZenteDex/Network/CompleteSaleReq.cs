/*
 * Request that completes a market sale, named by its string saleId, via the completeSale route.
 */
namespace ZenteDex.Network
{
    public class CompleteSaleReq : Req_Valrinor
    {
        public string saleId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/market/completeSale";
            }
        }
    }
}
