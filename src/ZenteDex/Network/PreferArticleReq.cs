/*
 * Request that changes a preference on the article named by articleId. The addOrSubtract flag
 * picks between adding and removing it.
 */
namespace ZenteDex.Network
{
    public class PreferArticleReq : Req_Valrinor
    {
        public string articleId;

        public bool addOrSubtract;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/preferArticle";
            }
        }
    }
}
