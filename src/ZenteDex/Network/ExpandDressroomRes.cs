/*
 * Reply with updated money and the id of the expanded dressroom.
 */
namespace ZenteDex.Network
{
    public class ExpandDressroomRes : Res_Valrinor
    {
        public UserMoney money;
        
        public int dressroomId;
    }
}
