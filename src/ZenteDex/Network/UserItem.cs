/*
 * Base item with a long instance id and an int item id; UserStackItem and UserDressroomItem extend
 * it.
 */
namespace ZenteDex.Network
{
    public class UserItem
    {
        public const long serialVersionUID = 9091317305586166144L;

        public long id;
        public int itemId;
    }
}
