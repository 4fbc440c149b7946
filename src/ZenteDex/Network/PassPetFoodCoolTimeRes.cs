/*
 * Cool time skip result: the changed pet and updated money.
 */
namespace ZenteDex.Network
{
    public class PassPetFoodCoolTimeRes : Res_Valrinor
    {
        public const long serialVersionUID = 3419073233099068381L;

        public UserPetInfo changedUserPetInfo;

        public UserMoney userMoney;
    }
}
