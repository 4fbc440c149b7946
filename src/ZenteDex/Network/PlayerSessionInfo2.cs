/*
 * The fields of PlayerSessionInfo plus modifyTime, in a separate class with the same constant;
 * PlayerInfo2 is built on it.
 */
namespace ZenteDex.Network
{
    public class PlayerSessionInfo2
    {
        public const long serialVersionUID = -3903515906708714702L;

        public string playerId;
        public int channelId;
        public string sessionId;
        public string sessionAddress;
        public long modifyTime;
    }
}
