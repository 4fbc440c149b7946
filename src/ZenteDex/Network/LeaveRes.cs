/*
 * Empty reply for the leave route. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class LeaveRes : Res_Valrinor
    {
    }
}
