/*
 * Collection book entry: an item id and its registration time.
 */
namespace ZenteDex.Network 
{
	public class UserCollectionBookItem
	{
        public const long serialVersionUID = 5140157209266368000L;
        public int itemId;
        public long regTime;
	}
}
