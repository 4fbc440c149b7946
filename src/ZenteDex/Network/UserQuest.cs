/*
 * A quest's state, its list of steps, and a read flag.
 */
using System.Collections.Generic;

namespace ZenteDex.Network 
{
	public class UserQuest
    {
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;
        public const int STATE_REWARDED = 2;
        public const int STATE_END = 3;

        /// <summary>
        /// READ_STATE is 1, so an unset readState of 0 equals UNREAD_STATE.
        /// </summary>
        public const int READ_STATE = 1;
        public const int UNREAD_STATE = 0;

        public int questId;
        public int state;
        public List<UserQuestStep> userQuestSteps;
        public int readState;
    }
}
