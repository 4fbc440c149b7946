/*
 * Result of a ticket draw, shaped the same as the money draw result: rewardIds, money and
 * inventory changes.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class BuyLuckyBoxTicketRes : Res_Valrinor
    {
        public UserMoney money;

        public List<int> rewardIds;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;

        public ModifiedInfo<long, UserDressroomItem> dressroomItem;
    }
}
