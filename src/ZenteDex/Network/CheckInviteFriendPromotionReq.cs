/*
 * Request with no fields; Url returns the promotion/checkInviteFriendPromotion address.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class CheckInviteFriendPromotionReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/promotion/checkInviteFriendPromotion";
			}
		}
	}
}
