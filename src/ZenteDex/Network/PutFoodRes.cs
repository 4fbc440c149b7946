/*
 * Response with food item, grade, pet and buff ids, an isSuccess flag and ModifiedInfo for stack
 * items keyed by int.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class PutFoodRes : Res_Valrinor
	{
		public const long serialVersionUID = 2213192408180195855L;

		public int foodItemId;

		public int grade;

		public int petId;

		public int buffId;

		public bool isSuccess;

		public ModifiedInfo<int, UserStackItem> stackItemInventory;
	}
}
