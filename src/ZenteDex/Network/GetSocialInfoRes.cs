/*
 * Reply with followee and follower counts and todayVisitCount, all as ints.
 */
namespace ZenteDex.Network
{
    public class GetSocialInfoRes : Res_Valrinor
    {
        public int followeeCount;

        public int followerCount;

        public int todayVisitCount;
    }
}
