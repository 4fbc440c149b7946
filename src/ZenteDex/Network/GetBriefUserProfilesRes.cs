/*
 * Reply listing the UserBriefProfile entries returned for the requested players.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetBriefUserProfilesRes : Res_Valrinor
    {
        public List<UserBriefProfile> briefProfiles;
    }
}
