/*
 * Reply listing the Article objects for the requested ids.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetArticlesRes : Res_Valrinor
    {
        public List<Article> articles;
    }
}
