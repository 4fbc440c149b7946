/*
 * Reply with a page of sales and brief profiles keyed by string.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetSalesByItemIdRes : Res_Valrinor
    {
        public List<UserMarketSale> sales;
        
        public Dictionary<string, UserBriefProfile> salesProfileInfo;
    }
}
