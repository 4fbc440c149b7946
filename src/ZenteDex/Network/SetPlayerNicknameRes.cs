/*
 * Empty reply for setting the social nickname. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class SetPlayerNicknameRes : Res_Valrinor
    {
    }
}
