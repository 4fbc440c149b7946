/*
 * Reply with the list of UserEtcData entries for the key1.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetEtcDataRes : Res_Valrinor
    {
        public List<UserEtcData> userEtcData;
    }
}
