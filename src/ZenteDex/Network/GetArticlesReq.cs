/*
 * Batch request that fetches several articles by a list of string articleIds, via the getArticles
 * route.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetArticlesReq : Req_Valrinor
    {
        public List<string> articleIds;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getArticles";
            }
        }
    }
}
