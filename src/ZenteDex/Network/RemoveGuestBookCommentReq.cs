/*
 * Social request to remove the comment on guest book entry guestBookId.
 */
namespace ZenteDex.Network
{
    public class RemoveGuestBookCommentReq : Req_Valrinor
    {
        public string guestBookId;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/removeGuestBookComment";
            }
        }
    }
}
