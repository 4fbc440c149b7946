/*
 * Request that cancels a player request, named by its string requestId, via the
 * cancelUserPlayerRequest route.
 */
namespace ZenteDex.Network
{
    public class CancelUserPlayerRequestReq : Req_Valrinor
    {
        public string requestId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/request/cancelUserPlayerRequest";
            }
        }
    }
}
