/*
 * Session record with player id, channel id, session id and session address; PlayerInfo is built
 * on it.
 */
namespace ZenteDex.Network
{
    public class PlayerSessionInfo
    {
        public const long serialVersionUID = -3903515906708714702L;

        public string playerId;
        public int channelId;
        public string sessionId;
        public string sessionAddress;
    }
}
