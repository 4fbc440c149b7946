/*
 * Buff state after removal, as item consuming buffs keyed by int.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RemoveItemBuffRes : Res_Valrinor
    {
        public const long serialVersionUID = -4566307902161738236L;

        public Dictionary<int, UserItemConsumingBuff> itemConsumingBuffInfo;
    }
}
