/*
 * Response carrying a single UserPromotionHistory named reward.
 */
namespace ZenteDex.Network
{
	public class CheckKakaoFeedPromotionRes : Res_Valrinor
	{
		public UserPromotionHistory reward;
	}
}
