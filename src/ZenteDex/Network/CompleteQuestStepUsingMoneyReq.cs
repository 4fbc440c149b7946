/*
 * Request holding an int quest id and an int quest step id.
 */
namespace ZenteDex.Network
{
	public class CompleteQuestStepUsingMoneyReq : Req_Valrinor
	{
		public int questId;

		public int questStepId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/quest/completeQuestStepUsingMoney";
			}
		}
	}
}
