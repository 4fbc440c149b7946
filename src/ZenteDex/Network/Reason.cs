/*
 * Tags a resource change with a Code, a reason id and a description, plus a cost and a currency
 * string, with no logic.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class Reason
    {
        /// <summary>
        /// Every member has an explicit number from 0 to 42 with no gaps, so reordering the lines
        /// keeps the values, but a new member needs an unused number such as 43 to avoid a clash.
        /// </summary>
        public enum Code
        {
            changeCharPart = 0,
            changeColor = 1,
            questReward = 2,
			finishQuest = 3,
            endUserMarketSale = 4,
            cancelUserMarketSale = 5,
            buyUserMarketSale = 6,
            completeUserMarketSale = 7,
            expandUserMarketSale = 8,
            openZone = 9,
            deployFieldObject = 10,
            sellFieldObject = 11,
            storeFieldObject = 12,
            sellUserStackInventoryItem = 13,
            changeZoneSkin = 14,
            sellZoneSkin = 15,
            storeZoneSkin = 16,
            selectFarmingObject = 17,
            harvestFarmingObject = 18,
            completeFarmingObject = 19,
            craftItem = 20,
            upgradeFieldObject = 21,
            eatFood = 22,
            putAwayPlate = 23,
            harvestHeart = 24,
            buyItem = 25,
            sellItem = 26,
            forcedUpdateNpcShop = 27,
            setStockTime = 28,
            registerUserRequest = 29,
            cancelUserRequest = 30,
            registerSale = 31,
            buySale = 32,
            cancelSale = 33,
            accomplishUserPlayerRequest = 34,
            accomplishUserNpcRequest = 35,
            cashResetUserPlayerRequest = 36,
            cashResetUserNpcRequest = 37,
            openMessage = 38,
            writeGameFeed = 39,
            competeTutorial = 40,
            levelUp = 41,
            completeQuestStepUsingMoney = 42
        }

        public Code code;
        public string reasonId;
        public string description;

        /// <summary>
        /// The cost is a long and costCurrency is a free string; nothing in this class restricts
        /// the currency names.
        /// </summary>
        public string costCurrency;
        public long cost;
    }
}
