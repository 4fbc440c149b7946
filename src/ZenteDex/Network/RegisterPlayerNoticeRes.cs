/*
 * Empty response with no fields beyond the base response type.
 */
namespace ZenteDex.Network
{
    public class RegisterPlayerNoticeRes : Res_Valrinor
    {
    }
}
