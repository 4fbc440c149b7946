/*
 * Reply listing the article ids found for the hash tag page.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetArticleIdsByHashTagRes : Res_Valrinor
    {
        public List<string> articleIds;
    }
}
