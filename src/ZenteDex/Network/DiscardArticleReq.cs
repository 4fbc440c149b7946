/*
 * Request that discards one timeline article, named by its string articleId, via the
 * discardArticle route.
 */
namespace ZenteDex.Network
{
    public class DiscardArticleReq : Req_Valrinor
    {
        public string articleId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/discardArticle";
            }
        }
    }
}
