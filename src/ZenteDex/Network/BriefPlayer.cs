/*
 * Holds a short player summary: id, nickname, profile URL and level, with no logic.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class BriefPlayer
    {
        public string playerId;
        public string nickname;
        public string profileUrl;
        public int level;
    }
}
