/*
 * Chat server record: id, address string, and registration and modification times.
 */
namespace ZenteDex.Network
{
    public class ChatServerInfo2
    {
        public const long serialVersionUID = 3720255991545909324L;

        public int id;
        public string serverAddress;
        public long regTime;
        public long modTime;
    }
}
