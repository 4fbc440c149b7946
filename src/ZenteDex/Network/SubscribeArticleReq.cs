/*
 * Request that subscribes to or unsubscribes from the article in articleId, with addOrSubtract
 * choosing the direction.
 */
namespace ZenteDex.Network
{
    public class SubscribeArticleReq : Req_Valrinor
    {
        public string articleId;

        public bool addOrSubtract;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get {
                return "myhome_social://v1/timeline/article/subscribeArticle";
            }
        }
    }
}
