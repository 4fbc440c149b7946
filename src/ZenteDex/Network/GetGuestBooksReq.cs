/*
 * Paged request for the guest book entries of host hostId, using offset and limit to select the
 * page.
 */
namespace ZenteDex.Network
{
    public class GetGuestBooksReq : Req_Valrinor
    {
        public string hostId;

        public int offset;

        public int limit;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBooks";
            }
        }
    }
}
