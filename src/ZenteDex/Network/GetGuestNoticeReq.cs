/*
 * Request for the notice on host hostId's guest book, through the getGuestNotice social route.
 */
namespace ZenteDex.Network
{
    public class GetGuestNoticeReq : Req_Valrinor
    {
        public string hostId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestNotice";
            }
        }
    }
}
