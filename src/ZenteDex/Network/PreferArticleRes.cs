/*
 * Empty reply for preferring an article. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class PreferArticleRes : Res_Valrinor
    {
    }
}
