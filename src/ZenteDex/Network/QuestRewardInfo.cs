/*
 * Reward amounts for exp, gold, heart and cash, together with field sequence, zone sequence and
 * zone id values.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class QuestRewardInfo
    {
        public int exp;
        public int gold;
        public int heart;
        public int cash;
        public int fieldSeq;
        public int zoneSeq;
        public int zoneId;
    }
}
