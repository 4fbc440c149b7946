/*
 * Player progress and currency: level, exp, gold, heart, free and paid cash, storage ids,
 * counters, daily reset time, tutorial state and pet house id.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserGameData
    {
        /// <summary>
        /// The tutorial constants run from 0 to 2, with 0 as the progressing state.
        /// </summary>
        public const int TUTORIAL_STATE_PROGRESSING = 0;
        public const int TUTORIAL_STATE_COMPLETE_STEP_1 = 1;
        public const int TUTORIAL_STATE_COMPLETE_ALL = 2;

        public string playerId;
        public int level;
        public long exp;
        public long gold;
        public int heart;
        /// <summary>
        /// Cash is split into separate free and paid int amounts.
        /// </summary>
        public int cashFree;
        public int cashPay;

        public int inventoryId;
        public int dressroomId;
        public int userMarketId;

        public int foodCount;
        public int heartCount;

        public long dailyResetTime;
        public int completedAllTutorial;
        public int petHouseId;
    }
}
