/*
 * Putting away a plate returns updated money and changed stack items.
 */
namespace ZenteDex.Network
{
	public class PutAwayPlateRes : Res_Valrinor
	{
		public UserMoney money;

		public ModifiedInfo<int, UserStackItem> stackItemInventory;
	}
}
