/*
 * Channel record with the same fields as ChannelInfo, plus a member map of PlayerInfo2 keyed by
 * string and a string-to-string channelObject map.
 */
using System.Collections.Generic;
using ZenteDex.Network;

namespace ZenteDex.Network
{
    public class ChannelInfo2
    {
        /// <summary>
        /// This value is the same as ChannelInfo's constant, although the two classes share no base
        /// type.
        /// </summary>
        public const long serialVersionUID = 4535518607703512814L;

        public enum ChannelType
        {
            Normal = 0,
        }

        public int id;
        public ChannelType type;
        public long currentMessageSeq;
        public long regTime;
        public int memberCount;
        public Dictionary<string, PlayerInfo2> memberMap;
        public Dictionary<string, string> channelObject;
    }
}
