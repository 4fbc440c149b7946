/*
 * Social request to remove the guest book entry guestBookId through the removeGuestBook route.
 */
namespace ZenteDex.Network
{
    public class RemoveGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/removeGuestBook";
            }
        }
    }
}
