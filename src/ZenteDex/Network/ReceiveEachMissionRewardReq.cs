/*
 * Request for the reward of one mission, missionId, within the mission set stamped missionTime.
 */
namespace ZenteDex.Network
{
    public class ReceiveEachMissionRewardReq : Req_Valrinor
    {
        public long missionTime;

        public int missionId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/mission/receiveEachReward";
            }
        }
    }
}
