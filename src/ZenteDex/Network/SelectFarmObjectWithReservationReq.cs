/*
 * Request to reserve farming on field object userFieldObjectId with the farm ids in
 * reservedFarmIds, using the farmingWithReservation route instead of the plain farming one.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SelectFarmObjectWithReservationReq : Req_Valrinor
    {
        public const long serialVersionUID = -6159712052363894166L;

        public long userFieldObjectId;

        public List<int> reservedFarmIds;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/farmingWithReservation/select";
            }
        }
    }
}
