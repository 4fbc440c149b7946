/*
 * Request with no fields; Url returns shop/get/goodsDiscountRate.
 */
namespace ZenteDex.Network
{
	public class GetGoodsDiscountRateReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/get/goodsDiscountRate";
			}
		}
	}
}
