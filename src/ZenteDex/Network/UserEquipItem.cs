/*
 * Item with a long id, an item id and two skin colors; it is standalone and not derived from
 * UserItem.
 */
namespace ZenteDex.Network 
{
	public class UserEquipItem
	{
		public long id;
        public int itemId;
        public int skinColorIdA;
        public int skinColorIdB;
	}
}
