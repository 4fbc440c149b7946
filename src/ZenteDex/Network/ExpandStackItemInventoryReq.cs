/*
 * Request that expands the stack item inventory identified by stackItemInventoryId, via the
 * stackItemInventory expand route.
 */
namespace ZenteDex.Network
{
    public class ExpandStackItemInventoryReq : Req_Valrinor
    {
        public int stackItemInventoryId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/stackItemInventory/expand";
            }
        }
    }
}
