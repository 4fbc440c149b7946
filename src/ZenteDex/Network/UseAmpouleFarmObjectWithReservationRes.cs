/*
 * Reservation ampoule result: changed stack items, the field object id, and its reserved farm data
 * list.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UseAmpouleFarmObjectWithReservationRes : Res_Valrinor
    {
        public const long serialVersionUID = 305549449170936253L;

        public ModifiedInfo<int, UserStackItem> stackItemInfo;

        public long userFieldObjectId;

        public List<UserFarmData> reservedFarmData;
    }
}
