/*
 * Response holding the presentShopId alongside a UserMoney.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyPresentGoodsRes : Res_Valrinor
	{
		public const long serialVersionUID = -5069148191341033071L;

		public int presentShopId;

		public UserMoney userMoney;
	}
}
