/*
 * Request that sets etc data under key1 from a map of key2 strings to value strings, via
 * setEtcData.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class SetEtcDataReq : Req_Valrinor
    {
        public string key1;

        public Dictionary<string, string> key2Values;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/user/setEtcData";
            }
        }
    }
}
