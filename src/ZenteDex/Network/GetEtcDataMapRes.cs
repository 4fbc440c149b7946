/*
 * Reply mapping key1 strings to lists of UserEtcData.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetEtcDataMapRes : Res_Valrinor
    {
        public Dictionary<string, List<UserEtcData>> userEtcDataMap;
    }
}
