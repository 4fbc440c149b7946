/*
 * Full profile built on UserBriefProfile, adding five more profile URLs, look ids, star tree,
 * gender, birthday and its visibility, title, account flags, a greeting setting and the equipped
 * pet.
 */
using ZenteDex;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserProfile : UserBriefProfile
    {
        public const long serialVersionUID = 1563791319578048444L;
        public const int status_nomal = 0;
        public const int status_onCsProcessing = 1;
        public const int status_deleted = -1;

        public string profile1Url;
        public string profile2Url;
        public string profile3Url;
        public string profile4Url;
        public string profile5Url;
        /// <summary>
        /// These look fields repeat the ones in UserAvatar.
        /// </summary>
        public int characterId;
        public int eyeColorId;
        public int hairSkinId;
        public int hairColorId;
        public int clothSkinId;
        public int bodyColorId;
        public int faceSkinId;
        public int starTree;
        public int gender;
        public long birthday;
        public bool showBirthday;
        public int titleId;
        public bool kakaoUser;
        public int welvevioUser;
        public bool greetingSetting;
        /// <summary>
        /// This is an int pet id, unlike the long pet uids in UserInfo.
        /// </summary>
        public int equippedPetId;
        public int equippedPetEvolutionStep;
    }
}
