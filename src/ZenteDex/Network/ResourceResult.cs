/*
 * Money changes as a ChangingMoneyInfo for each Ref_PriceType, plus deltaExp, deltaNpcGF and an
 * npcId.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class ResourceResult
    {
        public Dictionary<Ref_PriceType, ChangingMoneyInfo> changingMoneyInfoMap;
        public int deltaExp;
        public int deltaNpcGF;
        public int npcId;
    }
}
