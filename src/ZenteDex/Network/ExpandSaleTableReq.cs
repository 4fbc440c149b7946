/*
 * Parameterless request that expands the player's market sale table via the expandSaleTable route.
 */
namespace ZenteDex.Network
{
    public class ExpandSaleTableReq : Req_Valrinor
    {
#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/market/expandSaleTable";
            }
        }
    }
}
