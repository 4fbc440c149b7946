/*
 * Response with a UserMoney, an int npcShopId and a long buyTime.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class SetStockTimeOfNpcShopRes : Res_Valrinor
	{
		public UserMoney money;

		public int npcShopId;

		public long buyTime;
	}
}
