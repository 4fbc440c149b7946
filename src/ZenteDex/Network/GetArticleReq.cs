/*
 * Request that reads one article, named by articleId, on behalf of readerId, via the getArticle
 * route.
 */
namespace ZenteDex.Network
{
    public class GetArticleReq : Req_Valrinor
    {
        public string readerId;

        public string articleId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getArticle";
            }
        }
    }
}
