/*
 * Packets for a cheat command exchange. The request sends free text in cheatMessage. The response
 * reports which Command the text resolved to, with the refreshed user record and any field objects
 * grouped by zone.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class RES_CMD_RESULT {
        public List<string> subParams = new List<string>();
        /// <summary>
        /// Defaults to SUCCESS, so a result that is never assigned reads as success.
        /// </summary>
        public Ref_CmdResult cmdResult = Ref_CmdResult.SUCCESS;
    }

    public class REQ_CHEAT_COMMAND : Req_Base {
        /// <summary>
        /// Defaults to true, so the inventory limit check is skipped unless the sender clears it.
        /// </summary>
        public bool IgnoreInventoryMaxCheck = true;
        public string cheatMessage;
    }

    public class RES_CHEAT_COMMAND : Res_Base {
        public enum Command {
            None,
            GetGold,
            GetCash_free,
            GetHeart,
            GetActionPoint,
            GetItem,
            GetAllMaterialItems,
            GetAllUseItems,
            GetAllFurnitureItems,
            GetAllClothItems,
            GetAllEatableItems,
            SetUserLevel,
            AddUserExp,
            SetWorldLevel,
            AddWorldExp,
            SetCraftingLevel,
            AddCraftingExp,
            AddInventorySlotCount,
            SetShopNpcDayofWeek,
            ZoneOpen,
            QuestAdd,
        }

        public Command cheatCommand;

        public RsDBUser dbUser;
        public Dictionary<int, List<RsDBFieldObject>> zoneOpenDic;
    }
}
