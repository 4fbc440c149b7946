/*
 * Request with no fields; Url returns promotion/checkInGamePromotion.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class CheckInGamePromotionReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/promotion/checkInGamePromotion";
			}
		}
	}
}
