/*
 * Tutorial reward reply: the tutorial id, last step, updated money, and stack and dressroom item
 * change sets.
 */
namespace ZenteDex.Network
{
    public class RewardTutorialRes : Res_Valrinor
    {
        public int tutorialId;

        public int lastTutorialStep;

        public UserMoney money;

        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
    }
}
