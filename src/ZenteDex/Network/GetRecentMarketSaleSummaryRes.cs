/*
 * Aggregated recent market figures for one item: the sum, min, max and average of item counts as
 * ints and of prices as longs, plus a popularPrice.
 */
namespace ZenteDex.Network
{
    public class GetRecentMarketSaleSummaryRes : Res_Valrinor
    {
        public const long serialVersionUID = 3833310438677115236L;

        public int itemId;

        public int sumItemCount;

        public int minItemCount;

        public int maxItemCount;

        public int avgItemCount;

        public long sumItemPrice;

        public long minItemPrice;

        public long maxItemPrice;

        public long avgItemPrice;

        public long popularPrice;
    }
}
