/*
 * One quest step: ids, step type, state, a long progress value and a modification time; the state
 * and check-type constants each start at 0.
 */
namespace ZenteDex.Network
{
    public class UserQuestStep
    {
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;
        
        public const int CHECK_TYPE_BY_ACTION = 0;
        public const int CHECK_TYPE_AT_VIEW = 1;
        
        public int questId; 
        public int stepId; 
        public int stepType; 
        public int state;
        public long val; 
        public long modTime;
    }
}
