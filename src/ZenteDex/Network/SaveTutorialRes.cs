/*
 * Tutorial save reply: the save point, an int completedAllTutorial, a popUp flag, money, the
 * dressroom list, stack item changes and popup promotions.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SaveTutorialRes : Res_Valrinor
    {
        public int savePointId;

        public int completedAllTutorial;

        public bool popUp;

        public UserMoney money;

        public List<UserDressroomItem> dressroom;
        
        public ModifiedInfo<int, UserStackItem> stackItemInventory;
        
        public List<UserPopupPromotion> userPopupPromotions;
    }
}
