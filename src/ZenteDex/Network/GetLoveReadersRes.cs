/*
 * Reply with one page of BriefPlayer entries and an int loveCount.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetLoveReadersRes : Res_Valrinor
    {
        public List<BriefPlayer> players;

        public int loveCount;
    }
}
