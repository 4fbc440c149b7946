/*
 * Request that expands the dressroom item inventory identified by dressroomId, via the
 * dressroomItemInventory expand route.
 */
namespace ZenteDex.Network
{
    public class ExpandDressroomReq : Req_Valrinor
    {
        public int dressroomId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/dressroomItemInventory/expand";
            }
        }
    }
}
