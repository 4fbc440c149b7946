/*
 * Exploration confirm result: the changed pet, changed stack items, and rewardItemInfo as a map
 * from int key to int value.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ConfirmExplorePetRes : Res_Valrinor
    {
        public const long serialVersionUID = -5091290646106584004L;

        public UserPetInfo changedUserPetInfo;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;

        public Dictionary<int, int> rewardItemInfo;
    }
}
