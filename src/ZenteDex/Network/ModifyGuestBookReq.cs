/*
 * Request to edit guest book entry guestBookId, sending the new content with the guest's id,
 * nickname and level.
 */
namespace ZenteDex.Network
{
    public class ModifyGuestBookReq : Req_Valrinor
    {
        public string guestBookId;

        public string guestId;

        public string content;

        public string nickname;

        public int level;

        public override string Url
        {
            get
            {
                return "myhome_social://v1/guestbook/modifyGuestBook";
            }
        }
    }
}
