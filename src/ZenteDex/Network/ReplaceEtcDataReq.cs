/*
 * Request that sends key1 with a map from key2 strings to value strings to the replaceEtcData
 * route, the same shape that setEtcData uses.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class ReplaceEtcDataReq : Req_Valrinor
    {
        public string key1;

        public Dictionary<string, string> key2Values;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/user/replaceEtcData";
            }
        }
    }
}
