/*
 * Records an old and a new 64-bit item id plus an Int32 slot.
 */
using System;

namespace ZenteDex.Network
{
    public class ChangingEquipmentInfo
    {
        public Int64 oldItemId;
        public Int64 newItemId;
        public Int32 newSlot;
    }
}
