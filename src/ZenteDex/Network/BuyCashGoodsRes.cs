/*
 * Response returning shop and item ids, a UserMoney, and ModifiedInfo sets for stack items (int
 * keys) and dressroom items (long keys).
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyCashGoodsRes : Res_Valrinor
	{
		public int shopId;

		public int itemId;

		public UserMoney userMoney;

		public ModifiedInfo<int, UserStackItem> modifiedStackItems;

		public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
	}
}
