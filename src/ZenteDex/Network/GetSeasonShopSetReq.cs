/*
 * Request with no fields; Url returns shop/get/seasonshopset.
 */
namespace ZenteDex.Network
{
	public class GetSeasonShopSetReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/get/seasonshopset";
			}
		}
	}
}
