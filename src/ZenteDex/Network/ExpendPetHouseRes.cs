/*
 * Pet house change result giving the house id before and after, plus money.
 */
namespace ZenteDex.Network
{
    public class ExpendPetHouseRes : Res_Valrinor
    {
        public const long serialVersionUID = 6208231194399139787L;

        public int beforePetHouseId;

        public int afterPetHouseId;

        public UserMoney userMoney;
    }
}
