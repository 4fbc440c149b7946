/*
 * One page of player notices, returned as playerNotices.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetGuestBookPlayerNoticesRes : Res_Valrinor
    {
        public List<PlayerNotice> playerNotices;
    }
}
