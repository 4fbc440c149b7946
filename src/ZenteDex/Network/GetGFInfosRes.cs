/*
 * Reply mapping int ids to UserGFInfo, in a field named npcGoodFeelExps.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class GetGFInfosRes : Res_Valrinor
    {
        public Dictionary<int, UserGFInfo> npcGoodFeelExps;
    }
}
