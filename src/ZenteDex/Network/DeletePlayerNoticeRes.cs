/*
 * Empty reply for deleting a player notice. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class DeletePlayerNoticeRes : Res_Valrinor
    {
    }
}
