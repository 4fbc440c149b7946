/*
 * Exchange result holding normal and rare reward entries, a senedMail flag, changed stack and
 * dressroom items, and both the money used and the resulting money.
 */
namespace ZenteDex.Network
{
    public class ExchangeItemRes : Res_Valrinor
    {
        public const long serialVersionUID = -6156829589586889093L;

        public ItemEntry rewardItems;

        public ItemEntry rareRewardItems;

        public bool senedMail;

        public ModifiedInfo<int, UserStackItem> stackItemInfo;

        public ModifiedInfo<long, UserDressroomItem> dressroomItemInfo;

        public UserMoney usedMoney;

        public UserMoney resultMoney;
    }
}
