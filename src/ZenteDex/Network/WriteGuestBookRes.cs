/*
 * Returns the newly written entry as a GuestBook.
 */
namespace ZenteDex.Network
{
    public class WriteGuestBookRes : Res_Valrinor
    {
        public GuestBook guestBook;
    }
}
