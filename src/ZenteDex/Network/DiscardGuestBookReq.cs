/*
 * Request to discard the guest book entry guestBookId, sent to a myhome_social route rather than a
 * game route.
 */
namespace ZenteDex.Network
{
    public class DiscardGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/discardGuestBook";
            }
        }
    }
}
