/*
 * Request to write a guest book entry on host hostId's book as guest guestId, with type, nickname
 * and level; its route is under myhome_game timeline.
 */
namespace ZenteDex.Network
{
    public class WriteGuestBookReq : Req_Valrinor
    {
        public string hostId;

        public string guestId;

        public string content;

        public string type;

        public string nickname;

        public int level;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/timeline/writeGuestBook";
            }
        }
    }
}
