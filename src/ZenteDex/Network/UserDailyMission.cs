/*
 * Header for a daily mission: mission time, open level and a state from 0 to 2, where the unset 0
 * equals STATE_PROGRESSING.
 */
namespace ZenteDex.Network 
{
	public class UserDailyMission
	{
        public const long serialVersionUID = -8577994503890420786L;
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;
        public const int STATE_REWARDED = 2;

        public long missionTime;
        public int openLevel;
        public int state;
	}
}
