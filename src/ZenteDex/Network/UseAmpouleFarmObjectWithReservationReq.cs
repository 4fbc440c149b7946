/*
 * Reservation form of the ampoule request: one ampoule item, usedAmpouleItemId, on field object
 * userFieldObjectId, targeting the entries listed in targetFarmDataRegTimes.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UseAmpouleFarmObjectWithReservationReq : Req_Valrinor
    {
        public long userFieldObjectId;

        public int usedAmpouleItemId;

        public List<long> targetFarmDataRegTimes;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/farmingWithReservation/useAmpoule";
            }
        }
    }
}
