/*
 * Reply carrying the Article that writeUserArticle created.
 */
namespace ZenteDex.Network
{
    public class WriteUserArticleRes : Res_Valrinor
    {
        public Article article;
    }
}
