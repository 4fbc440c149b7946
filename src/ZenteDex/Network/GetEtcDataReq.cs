/*
 * Request for the etc data stored under one key1, via the getEtcData route.
 */
namespace ZenteDex.Network
{
    public class GetEtcDataReq : Req_Valrinor
    {
        public string key1;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/user/getEtcData";
            }
        }
    }
}
