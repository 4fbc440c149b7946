/*
 * Reply with two string id lists: article ids and notice ids.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetArticleIdsRes : Res_Valrinor
    {
        public List<string> articleIds;

        public List<string> noticeIds;
    }
}
