/*
 * Keep result giving the changed pets in a map keyed by long uid.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class KeepPetRes : Res_Valrinor
    {
        public const long serialVersionUID = -3787029155606540343L;

        public Dictionary<long, UserPetInfo> changedUserPetInfoMap;
    }
}
