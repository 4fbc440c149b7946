/*
 * Bundles an npc flag with brief and full user profiles and a social entity.
 */
using System;

namespace ZenteDex.Network
{
    public class FriendInfo
    {
        public Boolean npc;
        public UserBriefProfile briefProfile;
        public UserProfile profile;
        public ValrinorSocialEntity socialInfo;
    }
}
