/*
 * Reply carrying the Article as it stands after the modification.
 */
namespace ZenteDex.Network
{
    public class ModifyArticleRes : Res_Valrinor
    {
        public Article article;
    }
}
