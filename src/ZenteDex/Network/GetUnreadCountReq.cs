/*
 * Social request with no fields, asking the guest book service for an unread count.
 */
namespace ZenteDex.Network
{
    public class GetUnreadCountReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/getUnreadCount";
            }
        }
    }
}
