/*
 * Request that cancels the caller's own market sale, named by saleId, via the cancelmySale route.
 */
namespace ZenteDex.Network
{
    public class CancelMySaleReq : Req_Valrinor
    {
        public string saleId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/market/cancelmySale";
            }
        }
    }
}
