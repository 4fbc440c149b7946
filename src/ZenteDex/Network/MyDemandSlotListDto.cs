/*
 * Two lists of DemandSlotDto: the user's own slots and the followee slots.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class MyDemandSlotListDto
    {
        public List<DemandSlotDto> mySlots;
        public List<DemandSlotDto> followeeSlots;
    }
}
