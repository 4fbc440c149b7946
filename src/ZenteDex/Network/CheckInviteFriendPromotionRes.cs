/*
 * Response with one UserPromotionHistory reward, a long invitingCount and a UserMoney.
 */
namespace ZenteDex.Network
{
	public class CheckInviteFriendPromotionRes : Res_Valrinor
	{
		public const long serialVersionUID = 7949665716988564081L;

		public UserPromotionHistory reward;

		public long invitingCount;

		public UserMoney money;
	}
}
