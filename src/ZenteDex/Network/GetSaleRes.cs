/*
 * Reply carrying the single UserMarketSale that matches the requested saleId.
 */
namespace ZenteDex.Network
{
    public class GetSaleRes : Res_Valrinor
    {
        public UserMarketSale sale;
    }
}
