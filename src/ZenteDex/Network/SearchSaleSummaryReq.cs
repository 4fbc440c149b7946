/*
 * Request for sale summaries of several items at once, listed as int itemIds, via
 * searchSaleSummarys.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SearchSaleSummaryReq : Req_Valrinor
    {
        public List<int> itemIds;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/market/searchSaleSummarys";
            }
        }
    }
}
