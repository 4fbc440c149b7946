/*
 * Request for a recent market sale summary of one item, named by its int itemId.
 */
namespace ZenteDex.Network
{
    public class GetRecentMarketSaleSummaryReq : Req_Valrinor
    {
        public int itemId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/market/getRecentMarketSaleSummary";
            }
        }
    }
}
