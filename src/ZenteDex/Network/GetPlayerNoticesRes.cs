/*
 * Reply listing the PlayerNotice entries for the requested page.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetPlayerNoticesRes : Res_Valrinor
    {
        public List<PlayerNotice> playerNotices;
    }
}
