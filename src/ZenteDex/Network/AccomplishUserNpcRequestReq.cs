/*
 * Request that accomplishes one NPC request, identified by the long npcRequestId, through the
 * myhome_game accomplishUserNpcRequest route.
 */
namespace ZenteDex.Network
{
    public class AccomplishUserNpcRequestReq : Req_Valrinor
    {
        public long npcRequestId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/request/accomplishUserNpcRequest";
            }
        }
    }
}
