/*
 * Reply holding the int playerNoticeCount from the playernotice route.
 */
namespace ZenteDex.Network
{
    public class GetPlayerNoticeCountRes : Res_Valrinor
    {
        public int playerNoticeCount;
    }
}
