/*
 * Pairs a Reward with its item-add result and a UserZoneEx.
 */
namespace ZenteDex.Network
{
    public class GivenReward
    {
        public Reward reward;
        public AddingUserItemResult addingUserItemResult;
        public UserZoneEx userZoneEx;
    }
}
