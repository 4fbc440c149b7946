/*
 * Request that replaces the content of the article named by articleId, via modifyArticle. The
 * reply returns the resulting Article.
 */
namespace ZenteDex.Network
{
    public class ModifyArticleReq : Req_Valrinor
    {
        public string articleId;

        public string content;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/modifyArticle";
            }
        }
    }
}
