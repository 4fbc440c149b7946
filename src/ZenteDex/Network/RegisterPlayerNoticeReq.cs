/*
 * Social request to register a notice of type noticeType from player fromPlayerId to player
 * toPlayerId.
 */
namespace ZenteDex.Network
{
    public class RegisterPlayerNoticeReq : Req_Valrinor
    {
        public string toPlayerId;

        public string noticeType;

        public string fromPlayerId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/registerPlayerNotice";
            }
        }
    }
}
