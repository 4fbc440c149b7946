/*
 * Social request to write the comment text on guest book entry guestBookId.
 */
namespace ZenteDex.Network
{
    public class WriteGuestBookCommentReq : Req_Valrinor
    {
        public string guestBookId;

        public string comment;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/writeGuestBookComment";
            }
        }
    }
}
