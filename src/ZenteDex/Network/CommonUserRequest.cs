/*
 * Base request record with player id, state and times; UserNpcRequest and UserPlayerRequest extend
 * it.
 */
namespace ZenteDex.Network
{
    public class CommonUserRequest
    {
        /// <summary>
        /// State values run from 0 to 3, and the unset state of 0 equals STATE_REGISTER.
        /// </summary>
        public const int STATE_REGISTER = 0;
        public const int STATE_COMPLETE = 1;
        public const int STATE_WAIT = 2;
        public const int STATE_TERMINATE = 3;

        public string playerId;
        public int state;
        public long regTime;
        public long modTime;
    }
}
