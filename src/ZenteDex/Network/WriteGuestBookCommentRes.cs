/*
 * Returns the guest book entry with the comment, plus an errCode.
 */
namespace ZenteDex.Network
{
    public class WriteGuestBookCommentRes : Res_Valrinor
    {
        public GuestBook guestBook;
        public int errCode;
    }
}
