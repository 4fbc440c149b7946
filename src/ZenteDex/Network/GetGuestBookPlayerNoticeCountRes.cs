/*
 * Carries only the player notice count returned by the server.
 */
namespace ZenteDex.Network
{
    public class GetGuestBookPlayerNoticeCountRes : Res_Valrinor
    {
        public int playerNoticeCount;
    }
}
