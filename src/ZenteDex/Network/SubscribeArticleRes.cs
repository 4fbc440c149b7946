/*
 * Reply echoing the articleId and the addOrSubtract flag.
 */
namespace ZenteDex.Network
{
    public class SubscribeArticleRes : Res_Valrinor
    {
        public string articleId;

        public bool addOrSubtract;
    }
}
