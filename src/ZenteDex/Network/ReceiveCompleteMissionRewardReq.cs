/*
 * Request for the completion reward of the mission set stamped missionTime.
 */
namespace ZenteDex.Network
{
	public class ReceiveCompleteMissionRewardReq : Req_Valrinor
	{
		public long missionTime;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/mission/receiveCompleteReward";
			}
		}
	}
}
