/*
 * Request to fetch the single guest book entry identified by guestBookId.
 */
namespace ZenteDex.Network
{
    public class GetGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBook";
            }
        }
    }
}
