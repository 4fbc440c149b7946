/*
 * User pet state: pets keyed by long uid, plus the uids of the temporary and equipped pets.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetUserPetInfoRes : Res_Valrinor
    {
        public const long serialVersionUID = -7716313425550981071L;

        public long tempPetUid;

        public long equippedPetUid;

        public Dictionary<long, UserPetInfo> userPetInfoMap;
    }
}
