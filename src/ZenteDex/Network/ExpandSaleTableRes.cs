/*
 * Reply with the user market id and updated money after expansion.
 */
namespace ZenteDex.Network
{
    public class ExpandSaleTableRes : Res_Valrinor
    {
        public int userMarketId;

        public UserMoney money;
    }
}
