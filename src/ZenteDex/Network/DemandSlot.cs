/*
 * Slot record that inherits demandId and adds owner, type, state, times and a wait-complete time.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class DemandSlot : DemandCommon
    {
        public enum Type
        {
            MY = 0,
            FOLLOWEE = 1,
        }

        public enum State
        {
            REGISTER = 0,
            WAIT = 1,
            COMPLETE = 2,
            TERMINATE = 3,
        }

        public string ownerId;
        /// <summary>
        /// Type and state are strings, not the nested enums, and this State numbers COMPLETE as 2
        /// while Demand.State numbers it 1.
        /// </summary>
        public string type;
        public string state;
        public long regTime;
        public long modTime;
        public long waitCompleteTime;
    }
}
