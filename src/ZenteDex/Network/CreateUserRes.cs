/*
 * Empty reply type for user creation. It adds no fields to Res_Valrinor.
 */
namespace ZenteDex.Network
{
    public class CreateUserRes : Res_Valrinor
    {
    }
}
