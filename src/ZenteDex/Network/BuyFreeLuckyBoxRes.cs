/*
 * Result of a free lucky box draw: a single rewardId plus the updated box state, money and changed
 * inventories.
 */
namespace ZenteDex.Network
{
    public class BuyFreeLuckyBoxRes : Res_Valrinor
    {
        public UserLuckyBoxInfo userLuckyBoxInfo;

        public UserMoney money;

        public int rewardId;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;

        public ModifiedInfo<long, UserDressroomItem> dressroomItem;
    }
}
