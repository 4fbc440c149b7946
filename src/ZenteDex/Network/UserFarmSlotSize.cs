/*
 * Links a user field object to a farm item and a slot size id.
 */
namespace ZenteDex.Network 
{
	public class UserFarmSlotSize
	{
		public long userFieldObjectId;
        public int farmItemId;
        public int slotSizeId;
	}
}
