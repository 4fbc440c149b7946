/*
 * Request that lists an item for sale with an int price and count. The dressroomItemId field
 * carries a long id for dressroom items.
 */
namespace ZenteDex.Network
{
    public class RegisterSaleReq : Req_Valrinor
    {
        public int itemId;

        public int itemPrice;

        public int itemCount;

        public long dressroomItemId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/market/registerSale";
            }
        }
    }
}
