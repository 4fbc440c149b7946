/*
 * Paged request for player notices: offset and limit pick the page, and beforeDays is sent
 * alongside.
 */
namespace ZenteDex.Network
{
    public class GetGuestBookPlayerNoticesReq : Req_Valrinor
    {
        public int offset;

        public int limit;

        public int beforeDays;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBookPlayerNotices";
            }
        }
    }
}
