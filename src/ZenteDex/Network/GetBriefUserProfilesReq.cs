/*
 * Request for brief profiles of several players at once, listed by string targetPlayerIds, via
 * briefProfiles/get.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetBriefUserProfilesReq : Req_Valrinor
    {
        public List<string> targetPlayerIds;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/briefProfiles/get";
            }
        }
    }
}
