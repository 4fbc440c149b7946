/*
 * Holds only the unread count returned by getUnreadCount.
 */
namespace ZenteDex.Network
{
    public class GetUnreadCountRes : Res_Valrinor
    {
        public int count;
    }
}
