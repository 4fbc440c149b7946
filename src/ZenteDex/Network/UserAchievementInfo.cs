/*
 * Groups UserAchievement objects into four maps with int keys, named for the progressing,
 * completed, rewarded and ended states; the int key type matches the type of achieveId.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserAchievementInfo
    {
        public Dictionary<int, UserAchievement> processingUserAchievementMap;
        public Dictionary<int, UserAchievement> completedUserAchievementMap;
        public Dictionary<int, UserAchievement> rewardedUserAchievementMap;
        public Dictionary<int, UserAchievement> endedUserAchievementMap;
    }
}
