/*
 * Request with no fields; Url returns shop/get/salegroup.
 */
namespace ZenteDex.Network
{
	public class GetSaleGroupReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/get/salegroup";
			}
		}
	}
}
