/*
 * Request to claim one message box attachment: messageId with its itemId and amount.
 */
namespace ZenteDex.Network
{
	public class GetAttachedBenefitReq : Req_Valrinor
	{
		public string messageId;

		public int itemId;

		public int amount;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/messageBox/getAttachedBenefit";
			}
		}
	}
}
