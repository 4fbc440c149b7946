/*
 * Notice with text, begin and end times, and audit fields for who registered and changed it.
 */
namespace ZenteDex.Network
{
    public class SimpleNotice
    {
        public enum State
        {
            INACTIVE = 0,
            ACTIVE = 1,
        }

        public int seq;
        public string content;
        /// <summary>
        /// This is an int, not the State enum, and its unset value of 0 equals INACTIVE.
        /// </summary>
        public int state;
        public long beginTime;
        public long endTime;
        public string regUserId;
        public string modUserId;
        public long regTime;
        public long modTime;
    }
}
