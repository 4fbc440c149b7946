/*
 * Social request with no fields, asking for the number of guest book player notices.
 */
namespace ZenteDex.Network
{
    public class GetGuestBookPlayerNoticeCountReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getGuestBookPlayerNoticeCount";
            }
        }
    }
}
