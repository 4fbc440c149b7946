/*
 * Reply to cancelling a player request, carrying only the updated money.
 */
namespace ZenteDex.Network
{
    public class CancelUserPlayerRequestRes : Res_Valrinor
    {
        public UserMoney money;
    }
}
