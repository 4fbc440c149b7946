/*
 * Records a player's mission id and target id for one mission time.
 */
namespace ZenteDex.Network 
{
	public class UserDailyMissionStepHistory
	{
        public string playerId;
        public long missionTime;
        public int missionId;
        public string targetId;
        public long regTime;
	}
}
