/*
 * Reply listing SaleSummaryInfo entries for the requested item ids.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SearchSaleSummaryRes : Res_Valrinor
    {
        public List<SaleSummaryInfo> summarys;
    }
}
