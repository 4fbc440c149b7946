/*
 * Cancellation result: updated money, a post flag, and the returned stack or dressroom item.
 */
namespace ZenteDex.Network
{
    public class CancelMySaleRes : Res_Valrinor
    {
        public UserMoney money;

        public bool sendPost;

        public UserStackItem addedStackItem;

        public UserDressroomItem addedDressroomItem;
    }
}
