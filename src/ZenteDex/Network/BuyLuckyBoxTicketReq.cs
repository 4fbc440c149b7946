/*
 * Request to draw from a lucky box using a ticket item; it has the same fields as the money draw
 * plus ticketItemId, which names the ticket spent.
 */
namespace ZenteDex.Network
{
    public class BuyLuckyBoxTicketReq : Req_Valrinor
    {
        public int ticketItemId;

        public int luckyBoxId;

        public int count;

        public int channelNumber;

        public int luckyBoxGroupId;

        public int fieldId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/luckyBox/buyWithTicket";
            }
        }
    }
}
