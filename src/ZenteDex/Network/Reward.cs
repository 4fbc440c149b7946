/*
 * One reward entry with a type code and value fields for items, npc gf, zones and a male item
 * variant, plus a buffed value.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class Reward
    {
        public const long serialVersionUID = 5954923812908829415L;

        /// <summary>
        /// The types start at 1, so an unset rewardType of 0 matches none of these constants.
        /// </summary>
        public const int REWARD_TYPE_EXP = 1;
        public const int REWARD_TYPE_GOLD = 2;
        public const int REWARD_TYPE_HEART = 3;
        public const int REWARD_TYPE_CASH = 4;
        public const int REWARD_TYPE_ITEM = 5;
        public const int REWARD_TYPE_GF = 6;
        public const int REWARD_TYPE_OPENFIELD = 7;

        public int rewardType;
        public int statusValue;
        public int itemId;
        public int itemCnt;
        public int gfNpcId;
        public int gfValue;
        public int zoneSeq;
        public int zoneId;
        /// <summary>
        /// The fields itemIdForMale and genderCheck sit beside itemId, and nothing in this class
        /// chooses between them.
        /// </summary>
        public int itemIdForMale;
        public bool genderCheck;
        public int buffedValue;
    }
}
