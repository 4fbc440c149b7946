/*
 * Reply carrying the UserMarketSale that the registerSale route created.
 */
namespace ZenteDex.Network
{
    public class RegisterSaleRes : Res_Valrinor
    {
        public UserMarketSale sale;
    }
}
