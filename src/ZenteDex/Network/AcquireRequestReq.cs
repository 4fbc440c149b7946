/*
 * Parameterless request to the acquireRequest route. The reply carries fresh player and NPC
 * requests.
 */
namespace ZenteDex.Network
{
    public class AcquireRequestReq : Req_Valrinor
    {
#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/request/acquireRequest";
            }
        }
    }
}
