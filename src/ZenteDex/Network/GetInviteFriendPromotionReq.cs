/*
 * Request with no fields; Url returns promotion/getInviteFriendPromotion.
 */
namespace ZenteDex.Network
{
	public class GetInviteFriendPromotionReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/promotion/getInviteFriendPromotion";
			}
		}
	}
}
