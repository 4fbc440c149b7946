/*
 * Request whose type is sent as a string rather than the nested Type enum, which numbers its three
 * members 0 to 2.
 */
namespace ZenteDex.Network
{
	public class CheckKakaoFeedPromotionReq : Req_Valrinor
	{
		public enum Type
		{
			kakaoBadge = 0,
			kakaoFeed = 1,
			kakaoShare = 2
		}

		public string type;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/promotion/checkKakaoFeedPromotion";
			}
		}
	}
}
