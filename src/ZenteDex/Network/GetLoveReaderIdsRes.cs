/*
 * Reply listing the player ids of the article's love readers.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetLoveReaderIdsRes : Res_Valrinor
    {
        public List<string> playerIds;
    }
}
