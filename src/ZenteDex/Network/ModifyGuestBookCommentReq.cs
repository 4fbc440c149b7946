/*
 * Request to replace the comment on guest book entry guestBookId with the comment text given.
 */
namespace ZenteDex.Network
{
    public class ModifyGuestBookCommentReq : Req_Valrinor
    {
        public string guestBookId;

        public string comment;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/modifyGuestBookComment";
            }
        }
    }
}
