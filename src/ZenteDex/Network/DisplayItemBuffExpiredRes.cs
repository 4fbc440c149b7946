/*
 * Expiry result holding itemConsumingBuffInfo, item consuming buffs keyed by int.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class DisplayItemBuffExpiredRes : Res_Valrinor
    {
        public const long serialVersionUID = 5472095919958928718L;

        public Dictionary<int, UserItemConsumingBuff> itemConsumingBuffInfo;
    }
}
