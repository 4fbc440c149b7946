/*
 * Chat event like ChatMessage, with two more message types and the same jsonCsm payload string.
 */
namespace ZenteDex.Network
{
    public class ChatMessage2
    {
        public const long serialVersionUID = 3720255991545909324L;

        /// <summary>
        /// From Emotion on, the values are one higher than in ChatMessage.MessageType, so never
        /// convert between the two enums by number.
        /// </summary>
        public enum MessageType
        {
            Move = 0,
            Join = 1,
            Leave = 2,
            Message = 3,
            PlayerNotice = 4,
            Emotion = 5,
            CheckIn = 6,
            CheckOut = 7,
		    ModifyPlayer = 8,
        }

        public MessageType type;
        public string jsonCsm;
    }
}
