/*
 * A DemandSlot that also carries a Demand object.
 */
namespace ZenteDex.Network
{
    public class DemandSlotDto : DemandSlot
    {
        public Demand demand;
    }
}
