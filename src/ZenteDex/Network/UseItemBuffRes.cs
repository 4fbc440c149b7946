/*
 * Buff use result: stack items changed by the use, and item consuming buffs keyed by int.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UseItemBuffRes : Res_Valrinor
    {
        public const long serialVersionUID = -8134470664713897892L;

        public ModifiedInfo<int, UserStackItem> stackItemInfo;

        public Dictionary<int, UserItemConsumingBuff> itemConsumingBuffInfo;
    }
}
