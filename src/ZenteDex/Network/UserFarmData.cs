/*
 * Farming state: seed and harvest times, a farm data id, buffed exp and amount, ampoule use, and
 * gacha and quest item lists. UserFieldObject and UserReservedFarmingData inherit it.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserFarmData
    {
        public const long serialVersionUID = 3936923542196256197L;

        public long seedTime;
        public long harvestTime;
        public int farmingDataId;
        public int buffedFarmExp;
        public int buffedFarmAmount;
        public int ampouleItemId;
        public int ampouleCount;
        public int ampouleEffectExp;
        /// <summary>
        /// The ids and amounts sit in separate lists, and nothing in this class keeps the pairs the
        /// same length.
        /// </summary>
        public List<int> gachaRareItemIdList;
        public List<int> gachaRareItemAmountList;
        public List<int> questItemIdList;
        public List<int> questItemAmountList;
        public long regTime;
    }
}
