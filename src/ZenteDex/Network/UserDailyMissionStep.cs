/*
 * One step of a daily mission: board, mission and step ids and types, a state, and a long progress
 * value.
 */
namespace ZenteDex.Network 
{
	public class UserDailyMissionStep
	{
        public const long serialVersionUID = -595333125852017109L;
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;
        public const int STATE_REWARDED = 2;

        /// <summary>
        /// These check types run from 0 to 2; UserQuestStep has only the first two and no history
        /// type.
        /// </summary>
        public const int CHECK_TYPE_BY_ACTION = 0;
        public const int CHECK_TYPE_AT_VIEW = 1;
        public const int CHECK_TYPE_BY_HISTORY = 2;

        public long missionTime;
        public int boardId;
        public int missionId;
        public int missionType;
        public int stepType;
        public int state;
        public long val;
	}
}
