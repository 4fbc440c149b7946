/*
 * Holds the single GuestBook returned for the requested id.
 */
namespace ZenteDex.Network
{
    public class GetGuestBookRes : Res_Valrinor
    {
        public GuestBook guestBook;        
    }
}
