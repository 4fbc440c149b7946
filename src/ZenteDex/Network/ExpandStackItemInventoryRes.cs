/*
 * Reply with updated money and the id of the expanded stack inventory.
 */
namespace ZenteDex.Network
{
    public class ExpandStackItemInventoryRes : Res_Valrinor
    {
        public UserMoney money;
        
        public int stackItemInventoryId;
    }
}
