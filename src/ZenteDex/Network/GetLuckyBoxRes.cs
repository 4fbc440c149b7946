/*
 * Lucky box list plus the user's lucky box info keyed by int.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetLuckyBoxRes : Res_Valrinor
    {
        public List<LuckyBox> luckyBoxes;

        public Dictionary<int, UserLuckyBoxInfo> userLuckyBoxInfos;
    }
}
