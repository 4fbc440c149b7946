/*
 * Leftover food is put away; only updated money comes back.
 */
namespace ZenteDex.Network
{
    public class PutAwayRemainedFoodRes : Res_Valrinor
    {
        public const long serialVersionUID = -7472066551108280829L;

        public UserMoney money;
    }
}
