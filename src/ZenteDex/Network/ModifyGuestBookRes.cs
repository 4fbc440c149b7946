/*
 * Returns the edited guest book entry and an errCode.
 */
namespace ZenteDex.Network
{
    public class ModifyGuestBookRes : Res_Valrinor
    {
        public GuestBook guestBook;

        public int errCode;
    }
}
