/*
 * Request to exchange count of an item, naming it by itemId and by dressroomItemId.
 */
namespace ZenteDex.Network
{
    public class ExchangeItemReq : Req_Valrinor
    {
        public int itemId;

        public long dressroomItemId;

        public int count;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/item/exchange";
            }
        }
    }
}
