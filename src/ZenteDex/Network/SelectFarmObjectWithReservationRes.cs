/*
 * Reservation result: updated money, the field object id, its reserved farm data list, and changed
 * stack items.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SelectFarmObjectWithReservationRes : Res_Valrinor
    {
        public const long serialVersionUID = -8366281007087633560L;

        public UserMoney money;

        public long userFieldObjectId;

        public List<UserFarmData> reservedFarmData;

        public ModifiedInfo<int, UserStackItem> modifiedStackItems;
    }
}
