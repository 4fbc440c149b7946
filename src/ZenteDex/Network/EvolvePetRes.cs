/*
 * Evolve result: the changed pet, updated money, and stack items changed by the evolve.
 */
namespace ZenteDex.Network
{
    public class EvolvePetRes : Res_Valrinor
    {
        public const long serialVersionUID = 8990953895149710568L;

        public ModifiedInfo<int, UserStackItem> stackItemInventory;

        public UserPetInfo changedUserPetInfo;

        public UserMoney userMoney;
    }
}
