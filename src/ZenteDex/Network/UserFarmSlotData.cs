/*
 * Farm slot id, index and size for one user field object.
 */
namespace ZenteDex.Network 
{
	public class UserFarmSlotData
	{
		public long userFieldObjectId;
        public int farmSlotId;
        public int farmSlotIndex;
        public int slotSize;
    }
}
