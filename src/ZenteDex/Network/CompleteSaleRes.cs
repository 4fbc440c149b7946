/*
 * Reply to completing a sale, carrying updated money and the sale itself.
 */
namespace ZenteDex.Network
{
    public class CompleteSaleRes : Res_Valrinor
    {
        public UserMoney money;

        public UserMarketSale sale;
    }
}
