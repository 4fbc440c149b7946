/*
 * Empty reply for setting greetings. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class SetGreetingsRes : Res_Valrinor
    {
    }
}
