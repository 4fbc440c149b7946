/*
 * Pairs an item id with a sale count.
 */
namespace ZenteDex.Network
{
    public class SaleSummaryInfo
    {
        public int itemId;
        public int saleCount;
    }
}
