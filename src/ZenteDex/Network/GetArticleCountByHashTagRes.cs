/*
 * Reply holding the number of articles found for the hash tag.
 */
namespace ZenteDex.Network
{
    public class GetArticleCountByHashTagRes : Res_Valrinor
    {
        public int count;
    }
}
