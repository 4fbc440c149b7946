/*
 * Equip result listing the changed pets in a map keyed by long uid.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class EquipPetRes : Res_Valrinor
    {
        public const long serialVersionUID = 1795543211093402669L;

        public Dictionary<long, UserPetInfo> changedUserPetInfoMap;
    }
}
