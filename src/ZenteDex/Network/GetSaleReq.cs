/*
 * Request for a single market sale, named by its string saleId, via getSale.
 */
namespace ZenteDex.Network
{
    public class GetSaleReq : Req_Valrinor
    {
        public string saleId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/market/getSale";
            }
        }
    }
}
