/*
 * Result for one channel: its id, a message id, and separate lists of PlayerInfo and
 * PlayerLocation entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.Network
{
    public class ChannelInfoResult
    {
        public const long serialVersionUID = 3261229095398671645L;

        public int channelId;
        public long messageId;
        public List<PlayerInfo> playerInfos;
        public List<PlayerLocation> playerLocations;
    }
}
