/*
 * Reply carrying the single Article that was requested by id.
 */
namespace ZenteDex.Network
{
    public class GetArticleRes : Res_Valrinor
    {
        public Article article;
    }
}
