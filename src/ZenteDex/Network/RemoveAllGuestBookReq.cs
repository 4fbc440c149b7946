/*
 * Social request to remove all guest book entries, sending a single guestBookId.
 */
namespace ZenteDex.Network
{
    public class RemoveAllGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/removeAllGuestBook";
            }
        }
    }
}
