/*
 * Empty reply for reporting an article. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class ReportArticleRes : Res_Valrinor
    {
    }
}
