/*
 * Plain record of one channel's id, type, message sequence, member count and registration time.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class ChannelInfo
    {
        public const long serialVersionUID = 4535518607703512814L;

        public enum ChannelType
        {
            /// <summary>
            /// This is the only member and its value is 0, so an unset type reads as Normal.
            /// </summary>
            Normal = 0,
        }

        public int id;
        public ChannelType type;
        public long currentMessageSeq;
        public int memberCount;
        public long regTime;
    }
}
