/*
 * Reply echoing the id of the article that was removed.
 */
namespace ZenteDex.Network
{
    public class RemoveArticleRes : Res_Valrinor
    {
        public string removedArticleId;
    }
}
