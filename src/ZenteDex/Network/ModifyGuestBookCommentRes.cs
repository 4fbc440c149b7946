/*
 * Returns the updated guest book entry and an errCode.
 */
namespace ZenteDex.Network
{
    public class ModifyGuestBookCommentRes : Res_Valrinor
    {
        public GuestBook guestBook;

        public int errCode;
    }
}
