/*
 * Empty reply for reading a player notice. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class ReadPlayerNoticeRes : Res_Valrinor
    {
    }
}
