/*
 * Empty reply for linking a Welvevio account. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class LinkWelvevioAccountRes : Res_Valrinor
    {
    }
}
