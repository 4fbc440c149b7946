/*
 * Reply listing the article ids found for that author's page.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetArticleIdsOfAuthorRes : Res_Valrinor
    {
        public List<string> articleIds;
    }
}
