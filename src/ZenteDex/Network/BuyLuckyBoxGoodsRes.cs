/*
 * Result of buying lucky box goods: new money plus changed stack and dressroom items.
 */
namespace ZenteDex.Network
{
	public class BuyLuckyBoxGoodsRes : Res_Valrinor
	{
		public UserMoney money;

		public ModifiedInfo<int, UserStackItem> stackItemInventory;

		public ModifiedInfo<long, UserDressroomItem> dressroomItem;
	}
}
