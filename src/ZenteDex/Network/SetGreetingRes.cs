/*
 * Empty reply for setting one greeting. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class SetGreetingRes : Res_Valrinor
    {
    }
}
