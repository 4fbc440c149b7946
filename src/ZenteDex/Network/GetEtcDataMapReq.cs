/*
 * Request for etc data under several first-level keys at once. Each string in key1s names one key1
 * group.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetEtcDataMapReq : Req_Valrinor
    {
        public List<string> key1s;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/user/getEtcDataMap";
            }
        }
    }
}
