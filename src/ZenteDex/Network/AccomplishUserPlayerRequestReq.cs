/*
 * Request that accomplishes a player request. Unlike the NPC variant, it names the request by a
 * string requestId.
 */
namespace ZenteDex.Network
{
    public class AccomplishUserPlayerRequestReq : Req_Valrinor
    {
        public string requestId;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/request/accomplishUserPlayerRequest";
            }
        }
    }
}
