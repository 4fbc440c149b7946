/*
 * Chat event: a MessageType tag with values 0 to 6, and its payload held in the string field
 * jsonCsm.
 */
namespace ZenteDex.Network
{
    public class ChatMessage
    {
        public const long serialVersionUID = 3720255991545909324L;

        public enum MessageType
        {
            Move = 0,
            Join = 1,
            Leave = 2,
            Message = 3,
            Emotion = 4,
            CheckIn = 5,
            CheckOut = 6,
        }

        public MessageType type;
        public string jsonCsm;
    }
}
