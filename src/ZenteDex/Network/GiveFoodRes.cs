/*
 * Feeding result: the food item id used, the changed pet, and changed stack items.
 */
namespace ZenteDex.Network
{
    public class GiveFoodRes : Res_Valrinor
    {
        public const long serialVersionUID = -1289486770349550519L;

        public int foodItemId;

        public UserPetInfo changedUserPetInfo;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;
    }
}
