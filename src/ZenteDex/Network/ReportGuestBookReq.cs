/*
 * Social request to report the guest book entry guestBookId through the reportGuestBook route.
 */
namespace ZenteDex.Network
{
    public class ReportGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/reportGuestBook";
            }
        }
    }
}
