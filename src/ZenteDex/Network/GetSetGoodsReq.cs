/*
 * Request with no fields; Url returns shop/get/setgoods.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetSetGoodsReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/get/setgoods";
			}
		}
	}
}
