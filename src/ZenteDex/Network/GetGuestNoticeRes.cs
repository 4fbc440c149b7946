/*
 * The notice comes back as a GuestBook object.
 */
namespace ZenteDex.Network
{
    public class GetGuestNoticeRes : Res_Valrinor
    {
        public GuestBook guestBook;
    }
}
