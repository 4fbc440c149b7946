/*
 * A UserItem with a stack count.
 */
namespace ZenteDex.Network
{
    public class UserStackItem : UserItem
    {
        public int count;
    }
}
