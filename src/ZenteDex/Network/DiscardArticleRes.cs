/*
 * Empty reply for discarding an article. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class DiscardArticleRes : Res_Valrinor
    {
    }
}
