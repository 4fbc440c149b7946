/*
 * Farming selection result: the fieldSeq it applies to, updated money, changed stack and dressroom
 * items, and updated field objects keyed by long id.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SelectFarmObjectRes : Res_Valrinor
    {
        public const long serialVersionUID = -5847856597768779477L;

        public int fieldSeq;

        public UserMoney money;

        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;

        public Dictionary<long, UserFieldObject> updatedUserFieldObjects;
    }
}
