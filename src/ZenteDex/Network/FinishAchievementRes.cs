/*
 * Response holding user experience as a long, the user level and a GivenReward.
 */
namespace ZenteDex.Network
{
    public class FinishAchievementRes : Res_Valrinor
    {
        public long    userExp;
        
        public int userLevel;
        
        public GivenReward givenReward;
    }
}
