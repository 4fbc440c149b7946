/*
 * Request that removes one article, named by articleId, via removeArticle. The reply echoes the
 * removed id.
 */
namespace ZenteDex.Network
{
    public class RemoveArticleReq : Req_Valrinor
    {
        public string articleId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get {
                return "myhome_social://v1/timeline/article/removeArticle";
            }
        }
    }
}
