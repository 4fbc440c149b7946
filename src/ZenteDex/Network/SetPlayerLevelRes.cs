/*
 * Empty reply for setting the player level. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class SetPlayerLevelRes : Res_Valrinor
    {
    }
}
