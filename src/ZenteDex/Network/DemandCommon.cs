/*
 * Shared base that holds only demandId; Demand and DemandSlot inherit it.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class DemandCommon
    {
        public string demandId;
    }
}
