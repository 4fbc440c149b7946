/*
 * Describes a money change: a price type, a signed Int64 delta, a Reason and a target NPC id.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class ChangingMoneyInfo
    {
        public Ref_PriceType priceType;
        public Int64 delta;
        public Reason reason;
        public Int32 targetNpcId;
    }
}
