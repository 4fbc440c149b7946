/*
 * Request with one isForceUpdate flag, false unless set; Url returns shop/get/npcshopgoods.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetNpcShopGoodsReq : Req_Valrinor
	{
		public bool isForceUpdate;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/get/npcshopgoods";
			}
		}
	}
}
