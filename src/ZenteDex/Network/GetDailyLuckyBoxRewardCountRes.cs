/*
 * Daily reward counts keyed by int, as GmDailyLuckyBoxRewardCount values.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetDailyLuckyBoxRewardCountRes : Res_Valrinor
    {
        public Dictionary<int, GmDailyLuckyBoxRewardCount> rewardCounts;
    }
}
