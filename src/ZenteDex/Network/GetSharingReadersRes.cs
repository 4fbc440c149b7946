/*
 * Reply with one page of BriefPlayer entries and an int sharingCount.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetSharingReadersRes : Res_Valrinor
    {
        public List<BriefPlayer> players;

        public int sharingCount;
    }
}
