/*
 * Reply with the user market id, the caller's sales, and brief profiles keyed by string id.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetMySalesRes : Res_Valrinor
    {
        public int userMarketId;

        public List<UserMarketSale> sales;

        public Dictionary<string, UserBriefProfile> salesProfileInfo;
    }
}
