/*
 * Response with two int sale group values, one for cash goods and one for the present shop.
 */
namespace ZenteDex.Network
{
	public class GetSaleGroupRes : Res_Valrinor
	{
		public int cashGoodsSaleGroup;

		public int presentShopSaleGroup;
	}
}
