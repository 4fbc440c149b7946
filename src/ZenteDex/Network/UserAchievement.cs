/*
 * One achievement's state, step type and progress id, with progress measured against a target
 * value.
 */
namespace ZenteDex.Network
{
    public class UserAchievement
    {
        /// <summary>
        /// State values run from 0 to 3, and the unset state of 0 equals STATE_PROGRESSING.
        /// </summary>
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;
        public const int STATE_REWARDED = 2;
        public const int STATE_END = 3;

        public int achieveId;
        public int state;
        public int stepType;
        public int progressId;
        public long progressValue;
        public long targetValue;
    }
}
